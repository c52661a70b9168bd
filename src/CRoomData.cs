/// <summary>
/// Plain room record with a bet range, a name and a status.
/// </summary>
public class CRoomData
{
    public int MinBet { get; set; }

    public int MaxBet { get; set; }

    public string Name { get; set; }

    public RoomStatus Status { get; set; }
}
