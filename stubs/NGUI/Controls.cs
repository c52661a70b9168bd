// Stand-in for the NGUI toolkit's controls and its tap handling (outside code, not on this machine).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	[SerializeField] string mNormalSprite;

	public bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	// The sprite shown while the button is idle, on the button's own UISprite.
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null)
				sprite.spriteName = value;
		}
	}

	void OnClick()
	{
		if (!isEnabled)
			return;
		UIButton previous = current;
		current = this;
		EventDelegate.Execute(onClick);
		current = previous;
	}
}

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set { Set(value); }
	}

	public void Set(bool state)
	{
		if (mIsActive == state)
			return;
		mIsActive = state;
		EventDelegate.Execute(onChange);
	}

	void OnClick()
	{
		if (enabled)
			value = !value;
	}
}

// A tap gives the input the keyboard focus, which only one input holds at a time.
public class UIInput : MonoBehaviour
{
	static UIInput selection;

	public string value = "";

	public void RemoveFocus()
	{
		if (selection == this)
			selection = null;
	}

	void OnClick()
	{
		selection = this;
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();

	public void Clear()
	{
		items.Clear();
	}
}

public class UISlider : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float mValue;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue)
				return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UICamera : MonoBehaviour
{
	// The camera of the UICamera that handles taps.
	public static Camera currentCamera;

	void OnEnable()
	{
		currentCamera = GetComponent<Camera>();
	}

	// What a tap on go does: nothing through a switched-off collider or a disabled button; else
	// every component of go gets OnClick (the button runs its onClick, a toggle flips).
	public static void Click(GameObject go)
	{
		BoxCollider col = go.GetComponent<BoxCollider>();
		if (col != null && !col.enabled)
			return;
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled)
			return;
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}
