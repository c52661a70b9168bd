// Stand-in for the NGUI toolkit's widgets and layout (outside code, not on this machine).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	public string text = "";
	public Effect effectStyle;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UIPanel : UIRect
{
	public int depth;
	[SerializeField] float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = value; }
	}
}

// Lays out its active children in one row, cellWidth apart; while enabled it does so on the next
// frame and then switches itself off.
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public Comparison<Transform> onCustomSort;

	void Update()
	{
		Reposition();
		enabled = false;
	}

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf)
				list.Add(child);
		}
		if (onCustomSort != null)
			list.Sort(onCustomSort);
		for (int i = 0; i < list.Count; i++)
			list[i].localPosition = new Vector3(i * cellWidth, 0f, 0f);
	}
}

// The view scrolls by moving its own transform; ResetPosition puts it back where it started.
public class UIScrollView : MonoBehaviour
{
	Vector3 mStart;
	bool mStarted;

	void Awake()
	{
		mStart = transform.localPosition;
		mStarted = true;
	}

	public void ResetPosition()
	{
		if (mStarted)
			transform.localPosition = mStart;
	}
}
