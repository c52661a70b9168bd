using System;

/// <summary>
/// The logged-in player. Setting Zen or Gold raises its change event, so the views showing it
/// refresh (a currency switch sets the balance it now shows).
/// </summary>
public static class Mine
{
	public static event Action OnZenChange;

	public static event Action OnGoldChange;

	private static long zen;

	private static long gold;

	public static int Id { get; set; }

	public static string Name { get; set; }

	public static string Password { get; set; }

	public static string FacebookId { get; set; }

	public static string FacebookName { get; set; }

	public static PlayerStatus Status { get; set; }

	public static int ServerPosition { get; set; }

	public static bool IsBoardOwner { get; set; }

	public static long Zen
	{
		get { return zen; }
		set
		{
			zen = value;
			if (OnZenChange != null) OnZenChange();
		}
	}

	public static long Gold
	{
		get { return gold; }
		set
		{
			gold = value;
			if (OnGoldChange != null) OnGoldChange();
		}
	}

	public static void setBalance(long balance, TypeMoney type_money)
	{
		if (type_money == TypeMoney.Gold)
		{
			Gold = balance;
		}
		else
		{
			Zen = balance;
		}
	}

	public static void clearUserInfor()
	{
		Id = 0;
		Name = null;
		Password = null;
		FacebookId = null;
		FacebookName = null;
		Status = PlayerStatus.NONE;
		ServerPosition = 0;
		IsBoardOwner = false;
		Zen = 0;
		Gold = 0;
		GameController.IsLogin = false;
	}
}
