namespace valdero
{
	public static class TccConst
	{
		public const int GAME_CODE = 11;

		// Chip amounts per board (0..2) and currency; the amount buttons are named by index.
		public static readonly long[] TYPE_AMOUNT_ZEN_1 = new long[] { 100L, 500L, 1000L, 5000L };
		public static readonly long[] TYPE_AMOUNT_ZEN_2 = new long[] { 1000L, 5000L, 10000L, 50000L };
		public static readonly long[] TYPE_AMOUNT_ZEN_3 = new long[] { 10000L, 50000L, 100000L, 500000L };
		public static readonly long[] TYPE_AMOUNT_COIN_1 = new long[] { 1000L, 5000L, 10000L, 50000L };
		public static readonly long[] TYPE_AMOUNT_COIN_2 = new long[] { 10000L, 50000L, 100000L, 500000L };
		public static readonly long[] TYPE_AMOUNT_COIN_3 = new long[] { 100000L, 500000L, 1000000L, 5000000L };

		// The six cells, in the order of the server's cell indexes.
		public static readonly string[] CellSprites = new string[] { "bau", "cua", "tom", "ca", "ga", "nai" };
	}
}
