namespace valdero
{
	/// <summary>
	/// The own rounds, newest first. Rows: round, board, dice, stake, result.
	/// </summary>
	public class TccHistory : TccListPopup
	{
		protected override int SubCode
		{
			get { return 9; }
		}
	}
}
