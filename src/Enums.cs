public delegate void EndCallback();

public enum TypeMoney
{
	none,
	Zen,
	Gold
}

/// <summary>
/// Main games are numbered from 1 in the order of the server's game list; the mini games keep
/// the codes they send under key 102.
/// </summary>
public enum GameCode
{
	NONE = 0,
	BA_CAY = 1,
	TIEN_LEN_MIEN_NAM = 2,
	PHOM = 3,
	SAM = 4,
	POKER = 5,
	XOC_DIA = 6,
	CO_TUONG = 7,
	TAI_XIU = 10,
	TCC = 11,
	SLOT_MACHINE = 12
}

public enum RoomType
{
	BINH_DAN = 1
}

public enum RoomStatus
{
}

public enum BoardStatus
{
	PLAYING = 1,
	FINISHED = 2
}

public enum PlayerStatus
{
	NONE,
	VIEWING,
	PLAYING,
	FINISHED
}

public enum TelcoCode
{
}

public enum TypeMail
{
}

public enum TypeBoard
{
	DEFAULT
}

public enum LoginType
{
	NORMAL,
	FACEBOOK,
	VEGASDK
}

public enum ScreenCode
{
	LOGIN,
	REGISTER,
	LIST_GAMES,
	LIST_BOARDS,
	LIST_MINI_GAMES,
	BOARD
}
