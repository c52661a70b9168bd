/*
 * Formats money with "." as the thousands separator and "," as the decimal separator. With
 * is_short, amounts of a thousand or more are divided by 1000 until they are below 1000 or reach
 * B, then rounded to two decimals: 1234567 becomes 1234.567, then 1.234567, giving "1,23M".
 */
using System;
using System.Globalization;

public class AppUtils
{
	private static readonly NumberFormatInfo MoneyFormat = new NumberFormatInfo { NumberGroupSeparator = ".", NumberDecimalSeparator = "," };

	private static readonly string[] Units = { "K", "M", "B" };

	/// <summary>
	/// "1.234.567", or with is_short "1,23M" (K, M, B from a thousand up).
	/// </summary>
	public static string FormatMoney(long money, bool is_short = false, string prefix = "", string suffix = "")
	{
		string amount;
		if (is_short && Math.Abs(money) >= 1000)
		{
			double value = money;
			int unit = -1;
			// The unit stops at B, so larger amounts keep growing in front of it:
			// 5,000,000,000,000 gives "5000B".
			while (Math.Abs(value) >= 1000 && unit < Units.Length - 1)
			{
				value /= 1000;
				unit++;
			}
			amount = Math.Round(value, 2).ToString("0.##", MoneyFormat) + Units[unit];
		}
		else
		{
			amount = money.ToString("#,##0", MoneyFormat);
		}
		return prefix + amount + suffix;
	}
}
