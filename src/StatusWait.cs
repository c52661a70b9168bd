/// <summary>
/// Four waiting states, declared in order with the values 0 to 3.
/// </summary>
public enum StatusWait
{
	WaitToBet,
	WaitToCanKeo,
	WaitToOpen,
	WaitToReturnResult
}
