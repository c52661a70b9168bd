using UnityEngine;

public class PopupSettings : MonoBehaviour
{
	private static PopupSettings instance;

	public UILabel lblQuitBoard;

	private void Awake()
	{
		instance = this;
	}

	public static PopupSettings GetInstance()
	{
		return instance;
	}

	public void show()
	{
		gameObject.SetActive(true);
	}
}
