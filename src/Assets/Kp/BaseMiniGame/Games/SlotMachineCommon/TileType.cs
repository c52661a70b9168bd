namespace Assets.Kp.BaseMiniGame.Games.SlotMachineCommon
{
	/// <summary>
	/// The reel symbols; the value is the symbol's number on the wire and in its sprite name.
	/// </summary>
	public enum TileType
	{
		Jackpot, Seven, Bar, Bell, Cherry, Scatter, Bonus
	}
}
