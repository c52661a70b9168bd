using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-game layout of the card boards and the card sprite names ("&lt;rank&gt;_&lt;suit&gt;").
/// </summary>
public class GameConfigs
{
	public static Dictionary<CardRank, string> CardRankSprites = new Dictionary<CardRank, string>();

	public static Dictionary<CardSuit, string> CardSuitSprites = new Dictionary<CardSuit, string>();

	/// <summary>
	/// The seat prefab of each board game (ResourceControllers loads them).
	/// </summary>
	public static Dictionary<GameCode, GameObject> PlayerUIs = new Dictionary<GameCode, GameObject>();

	public static Dictionary<GameCode, int[]> ClientPositions = new Dictionary<GameCode, int[]>();

	/// <summary>
	/// Seat i of a board, i = client position: 0 at the bottom, the others counter-clockwise.
	/// </summary>
	public static Dictionary<GameCode, Vector3[]> PlayerUIPositions = new Dictionary<GameCode, Vector3[]>();

	static GameConfigs()
	{
		foreach (CardRank rank in Enum.GetValues(typeof(CardRank)))
		{
			CardRankSprites[rank] = ((int)rank + 1).ToString();
		}
		foreach (CardSuit suit in Enum.GetValues(typeof(CardSuit)))
		{
			CardSuitSprites[suit] = suit.ToString().ToLower();
		}
		addBoard(GameCode.BA_CAY, 6);
		addBoard(GameCode.TIEN_LEN_MIEN_NAM, 4);
		addBoard(GameCode.PHOM, 4);
		addBoard(GameCode.SAM, 5);
		addBoard(GameCode.POKER, 6);
		addBoard(GameCode.XOC_DIA, 8);
		addBoard(GameCode.CO_TUONG, 2);
	}

	private static void addBoard(GameCode game, int max_player)
	{
		int[] clientPositions = new int[max_player];
		Vector3[] positions = new Vector3[max_player];
		for (int i = 0; i < max_player; i++)
		{
			double angle = -Math.PI / 2 + 2 * Math.PI * i / max_player;
			clientPositions[i] = i;
			positions[i] = new Vector3((float)Math.Round(420 * Math.Cos(angle)), (float)Math.Round(220 * Math.Sin(angle)), 0);
		}
		ClientPositions[game] = clientPositions;
		PlayerUIPositions[game] = positions;
	}
}
