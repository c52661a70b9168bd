using UnityEngine;

/// <summary>
/// Holds the mini-game boards. The mark tells which mini game is open.
/// </summary>
public class PanelMiniGame : MonoBehaviour
{
	public static PanelMiniGame Instance;

	public GameObject Mark;

	public UILabel lblMark;

	private void Awake()
	{
		Instance = this;
	}

	public void showBoard(GameCode game_id)
	{
		gameObject.SetActive(true);
		lblMark.text = MiniGameManager.Instance.Games[(int)game_id].Name;
		Mark.SetActive(true);
	}

	public void hideMark()
	{
		Mark.SetActive(false);
	}
}
