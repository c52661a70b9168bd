using ExitGames.Client.Photon;

namespace Photon.LoadBalancing.KpServer.BaseMiniGame.Games
{
	/// <summary>
	/// A mini game that MiniGameManager registers under its Code and hands the replies of its code.
	/// </summary>
	public interface IGame
	{
		int Code { get; set; }

		string Name { get; set; }

		bool Enable { get; set; }

		int Sort { get; set; }

		string Icon { get; set; }

		void OnOperationResponse(int subOperationCode, OperationResponse operationResponse);

		void OnCloseGame();
	}
}
