/*
 * A singleton that lays the session list out under a grid, growing a pool of items as needed and
 * hiding the surplus.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhiensManager : MonoBehaviour
{
	public static PhiensManager Instance;

	public GameObject Item;

	private List<ItemInfoPhien> items = new List<ItemInfoPhien>();

	private void Awake()
	{
		Instance = this;
	}

	// One item per session, newest first; items made for an earlier list are reused.
	public void CreateList(GameObject parent, GameObject item, object[][] listPhien)
	{
		for (int i = 0; i < items.Count; i++)
		{
			// With 5 pooled items and 3 sessions, items 3 and 4 are hidden here.
			items[i].gameObject.SetActive(i < listPhien.Length);
		}
		for (int i = 0; i < listPhien.Length; i++)
		{
			if (i >= items.Count)
			{
				items.Add(NGUITools.AddChild(parent, item).GetComponent<ItemInfoPhien>());
			}
			items[i].gameObject.SetActive(true);
			items[i].setData(listPhien[i], i);
		}
		// Lays the grid out again after items were shown, hidden or added.
		parent.GetComponent<UIGrid>().Reposition();
	}
}
