/*
 * Shows the shop panel by activating its object; nothing else happens.
 */
using UnityEngine;

public class ShopPanel : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
	}
}
