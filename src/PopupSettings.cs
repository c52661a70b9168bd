using UnityEngine;

public class PopupSettings : MonoBehaviour
{
	public UILabel lblQuitBoard;

	/// <summary>
	/// GameController's settings popup, whether or not it has been opened yet.
	/// </summary>
	public static PopupSettings GetInstance()
	{
		return GameController.Instance.PopupSettings;
	}

	public void show()
	{
		gameObject.SetActive(true);
	}
}
