/// <summary>
/// Names a currency for display; any value other than Gold yields Zen.
/// </summary>
public class NameTypeMoney
{
	public static string Get(TypeMoney type_money)
	{
		return type_money == TypeMoney.Gold ? "Gold" : "Zen";
	}
}
