/*
 * Awake fills the static prefab fields, plus one player-UI prefab for each game keyed in
 * GameConfigs.PlayerUIPositions, so lists need it to have run before they build items.
 */
using UnityEngine;

/// <summary>
/// The prefabs the lists create their items from, loaded from Resources.
/// </summary>
public class ResourceControllers : MonoBehaviour
{
	public static GameObject prefabGameItem;

	public static GameObject prefabBoardItem;

	public static GameObject prefabGMiniInBoard;

	public static GameObject prefabItemHistory;

	private void Awake()
	{
		prefabGameItem = Resources.Load<GameObject>("Prefabs/GameItem");
		prefabBoardItem = Resources.Load<GameObject>("Prefabs/BoardItem");
		prefabGMiniInBoard = Resources.Load<GameObject>("Prefabs/GMiniInBoard");
		prefabItemHistory = Resources.Load<GameObject>("Prefabs/ItemHistory");
		foreach (GameCode game in GameConfigs.PlayerUIPositions.Keys)
		{
			// The path ends with the GameCode's enum name; for TCC it is Prefabs/Players/TCC.
			GameConfigs.PlayerUIs[game] = Resources.Load<GameObject>("Prefabs/Players/" + game);
		}
	}
}
