/*
 * Awake fills Games with the three board controllers, and every later call relies on that table.
 * SendMessage wraps any parameter set in operation 101. JoinGameRequest builds the set for the
 * join sub-operation. OnOperationResponse reads the game and sub-operation from a reply and passes
 * both, with the whole response, to that game.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.LoadBalancing.KpServer.BaseMiniGame.Games;
using UnityEngine;

/// <summary>
/// Registers the mini games under their codes and routes operation 101: key 102 is the game's
/// code, key 103 the sub-operation.
/// </summary>
public class MiniGameManager : MonoBehaviour
{
	public const byte OPERATION_CODE = 101;

	public const int JOIN_GAME = 301;

	public static MiniGameManager Instance;

	public PanelMiniGame MiniGameObject;

	public TaiXiuBoardController TaiXiu;

	public TccBoardController Tcc;

	public SlotMachine SlotMachine;

	public Dictionary<int, IGame> Games = new Dictionary<int, IGame>();

	private void Awake()
	{
		Instance = this;
		register(TaiXiu, GameCode.TAI_XIU, "Tài Xỉu");
		register(Tcc, GameCode.TCC, "Tôm Cua Cá");
		register(SlotMachine, GameCode.SLOT_MACHINE, "Slot");
	}

	private void register(IGame game, GameCode code, string name)
	{
		game.Code = (int)code;
		game.Name = name;
		// Sort takes the code's value, so the games order by their codes.
		game.Sort = (int)code;
		game.Enable = true;
		Games[(int)code] = game;
	}

	public static void SendMessage(Dictionary<byte, object> parameters)
	{
		// The third argument asks Photon for reliable delivery.
		PhotonNetwork.networkingPeer.OpCustom(OPERATION_CODE, parameters, true);
	}

	public static void OnOperationResponse(OperationResponse operation_response)
	{
		int code = (int)operation_response[102];
		int subOperationCode = (int)operation_response[103];
		// A game code not registered in Awake makes the Dictionary indexer throw
		// KeyNotFoundException.
		Instance.Games[code].OnOperationResponse(subOperationCode, operation_response);
	}

	public static void JoinGameRequest(GameCode game_id)
	{
		GameController.onLoading(true);
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[102] = (int)game_id;
		parameters[103] = JOIN_GAME;
		SendMessage(parameters);
	}
}
