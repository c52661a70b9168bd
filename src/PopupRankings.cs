/*
 * Opens the popup and selects the given tab; an index at or past the count leaves the tabs as they
 * were.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupRankings : MonoBehaviour
{
	public List<UIToggle> Tabs = new List<UIToggle>();

	public void show(int tab)
	{
		gameObject.SetActive(true);
		if (tab < Tabs.Count)
		{
			Tabs[tab].value = true;
		}
	}
}
