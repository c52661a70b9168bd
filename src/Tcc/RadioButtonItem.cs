using System.Collections.Generic;
using UnityEngine;

namespace valdero
{
	/// <summary>
	/// A row of buttons of which one is chosen; each button has a child "Highlight".
	/// </summary>
	public class RadioButtonItem : MonoBehaviour
	{
		public List<GameObject> GameObjects;

		public void onShowHighlightClick(int index)
		{
			for (int i = 0; i < GameObjects.Count; i++)
			{
				GameObjects[i].transform.FindChild("Highlight").gameObject.SetActive(i == index);
			}
		}
	}
}
