// Stand-in for the NGUI toolkit's NGUITools helpers (outside code, not on this machine).
using UnityEngine;

public static class NGUITools
{
	// A copy of prefab placed under parent at its origin, unscaled.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
		return go;
	}
}
