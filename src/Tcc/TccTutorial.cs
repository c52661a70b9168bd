namespace valdero
{
	/// <summary>
	/// The TCC board's first-visit tutorial (GameId TCC): its steps in turn, once per player.
	/// </summary>
	public class TccTutorial : LinearTutorial
	{
	}
}
