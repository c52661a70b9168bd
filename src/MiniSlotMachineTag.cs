/// <summary>
/// Chest game operation codes; MiniSlotMachineManager sends the M_ codes 480 and 481.
/// </summary>
public class MiniSlotMachineTag
{
    public const int M_CREATE_MINI_SLOT_MACHINE = 480;
    public const int M_OPEN_BOX_MINI_SLOT_MACHINE = 481;
    public const int S_CREATE_MINI_SLOT_MACHINE = 490;
	public const int S_OPEN_BOX_MINI_SLOT_MACHINE = 491;
}
