// Stand-in for the game server's slot machine and its chest bonus game (the real server is not on this machine).
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Kp.BaseMiniGame.Games.SlotMachineCommon;

namespace GameServer
{
	public partial class ServerOptions
	{
		// What each currency's jackpot pool starts from, and falls back to after a hit.
		public long SlotJackpotSeed = 1000000;
		// Seed of the symbols and chests; none draws a new one.
		public int? SlotSeed;
	}

	public partial class Account
	{
		internal SlotPlayer Slot = new SlotPlayer();
	}

	class SlotPlayer
	{
		public int Type = 1, BetIndex, Lines = 5, Free;
		public long FreeWin;
		public SlotChest Chest;
	}

	class SlotChest
	{
		public long Phien, Total, Nhan = 1;
		public int Type, BetPerLine, Opens;
		public int[] Codes;
		public List<int> Opened = new List<int>();
	}

	class SlotRecord
	{
		public long Phien, Cost, Win;
		public int Type;
		public Account Account;
	}

	public partial class Server
	{
		// SlotMachine.Code on the wire: MiniGameManager registers it as GameCode.SLOT_MACHINE.
		const int SlotCode = 12;
		const int SlotZen = 1, SlotGold = 2;
		const int SymJackpot = 0, SymScatter = 5, SymBonus = 6;
		// Pay of a line in bets per line for 3, 4 and 5 in a row, by symbol; five jackpots also win the pool.
		static readonly int[][] slotPays = { new[] { 20, 100, 500 }, new[] { 10, 50, 200 }, new[] { 5, 20, 100 }, new[] { 3, 10, 50 }, new[] { 2, 5, 20 } };
		// Chest codes 0-15 add this many bets per line, 16-19 raise the multiplier, 20-23 give 3 more opens.
		static readonly int[] chestValues = { 25, 25, 35, 35, 50, 50, 60, 60, 75, 75, 100, 125, 150, 175, 200, 400 };
		const int ChestCount = 24;
		// How often each symbol comes up on a cell left to chance.
		static readonly int[] slotWeights = { 2, 5, 8, 11, 14, 1, 1 };

		Random slotRandom;
		readonly HashSet<Session> slotPlayers = new HashSet<Session>();
		readonly List<SlotRecord> slotRecords = new List<SlotRecord>();
		readonly List<SlotRecord> slotJackpots = new List<SlotRecord>();
		long[] slotPool;
		long slotPhien;

		partial void RegisterSlot()
		{
			slotRandom = Options.SlotSeed.HasValue ? new Random(Options.SlotSeed.Value) : new Random();
			slotPool = new long[] { 0, Options.SlotJackpotSeed, Options.SlotJackpotSeed };
			OnMini(SlotCode, 301, slotJoin);
			OnMini(SlotCode, 1, slotSpin);
			OnMini(SlotCode, 500, slotChangeMoney);
			OnMini(SlotCode, 480, slotCreateChest);
			OnMini(SlotCode, 481, slotOpenChest);
			OnMini(SlotCode, 512, slotHistory);
			OnMini(SlotCode, 513, slotRanking);
			OnMini(SlotCode, 515, slotJackpotWinners);
			OnDisconnect(s => slotPlayers.Remove(s));
		}

		static long slotBalance(Account a, int type)
		{
			return type == SlotZen ? a.Zen : a.Gold;
		}

		static void slotPay(Account a, int type, long amount)
		{
			if (type == SlotZen) a.Zen += amount;
			else a.Gold += amount;
		}

		void slotError(Session s, int subOp, string message)
		{
			SendMini(s, SlotCode, subOp, new Dictionary<byte, object> { { 1, message } });
		}

		void slotJoin(Session s, Dictionary<byte, object> p)
		{
			Account a = s.Account;
			SlotPlayer sp = a.Slot;
			slotPlayers.Add(s);
			SlotChest c = sp.Chest;
			if (c != null) {
				SendMini(s, SlotCode, 301, new Dictionary<byte, object> {
					{ 1, c.Type }, { 2, true }, { 3, c.Phien }, { 4, c.Opens }, { 5, c.Total }, { 6, c.Nhan },
					{ 7, c.Opened.ToArray() }, { 8, c.Opened.Select(i => c.Codes[i]).ToArray() } });
				return;
			}
			if (sp.Free == 0 && p.TryGetValue(1, out object t) && (Convert.ToInt32(t) == SlotZen || Convert.ToInt32(t) == SlotGold))
				sp.Type = Convert.ToInt32(t);
			SendMini(s, SlotCode, 301, new Dictionary<byte, object> {
				{ 1, sp.Type }, { 2, false }, { 3, slotPhien }, { 4, sp.Free }, { 5, slotPool[SlotZen] }, { 6, slotPool[SlotGold] },
				{ 7, a.Zen }, { 8, a.Gold }, { 24, sp.BetIndex }, { 25, sp.Lines } });
		}

		void slotSpin(Session s, Dictionary<byte, object> p)
		{
			Account a = s.Account;
			SlotPlayer sp = a.Slot;
			if (sp.Chest != null) {
				slotError(s, 0, "Bạn còn lượt mở rương thưởng");
				return;
			}
			bool free = sp.Free > 0;
			if (!free) {
				int betIndex = (int)p[1], lineCount = (int)p[2], money = Convert.ToInt32(p[3]);
				if (betIndex < 0 || betIndex >= PayData.betting.Length || lineCount < 1 || lineCount > 50 || (money != SlotZen && money != SlotGold)) {
					slotError(s, 0, "Mức cược không hợp lệ");
					return;
				}
				sp.BetIndex = betIndex;
				sp.Lines = lineCount;
				sp.Type = money;
			}
			int type = sp.Type, bet = PayData.betting[sp.BetIndex];
			long cost = free ? 0 : (long)bet * sp.Lines;
			if (cost > slotBalance(a, type)) {
				slotError(s, 501, type == SlotZen ? "Bạn không đủ Zen để quay" : "Bạn không đủ Gold để quay");
				return;
			}
			slotPay(a, type, -cost);
			long zenAfterBet = a.Zen, goldAfterBet = a.Gold;
			slotPool[type] += cost / 100;

			// The requested scatter and bonus counts land on that many reels; the other cells then hold line symbols only.
			int scatters = (int)p[4], bonuses = (int)p[5];
			int[][] reels = new int[5][];
			for (int r = 0; r < 5; r++) {
				reels[r] = new int[3];
				for (int row = 0; row < 3; row++)
					reels[r][row] = slotSymbol(scatters + bonuses > 0 ? SymScatter : PayData.totalSymbols);
			}
			slotPlace(reels, SymScatter, scatters);
			slotPlace(reels, SymBonus, bonuses);

			List<int> lines = new List<int>(), types = new List<int>(), counts = new List<int>();
			long win = 0, jackpot = 0;
			for (int l = 0; l < sp.Lines; l++) {
				int first = reels[0][PayData.line[l, 0]], n = 1;
				if (first >= SymScatter) continue;
				while (n < 5 && reels[n][PayData.line[l, n]] == first) n++;
				if (n < 3) continue;
				lines.Add(l);
				types.Add(first);
				counts.Add(n);
				win += (long)bet * slotPays[first][n - 3];
				if (first == SymJackpot && n == 5) {
					jackpot += slotPool[type];
					slotPool[type] = Options.SlotJackpotSeed;
				}
			}
			win += jackpot;
			slotPay(a, type, win);
			long phien = ++slotPhien;
			slotRecords.Add(new SlotRecord { Phien = phien, Cost = cost, Win = win, Type = type, Account = a });
			if (jackpot > 0) slotJackpots.Add(new SlotRecord { Phien = phien, Win = jackpot, Type = type, Account = a });

			int scatterCount = reels.Sum(r => r.Count(x => x == SymScatter));
			int bonusCount = reels.Sum(r => r.Count(x => x == SymBonus));
			if (free) {
				sp.Free--;
				sp.FreeWin += win;
			} else {
				sp.FreeWin = 0;
			}
			if (scatterCount >= 3) sp.Free += 5 * (scatterCount - 2);
			bool endFree = free && sp.Free == 0;

			Dictionary<byte, object> reply = new Dictionary<byte, object> {
				{ 1, reels }, { 2, win }, { 3, sp.Free }, { 4, type }, { 5, phien },
				{ 6, lines.ToArray() }, { 7, types.ToArray() }, { 8, counts.ToArray() },
				{ 9, slotPool[SlotGold] }, { 10, slotPool[SlotZen] }, { 11, zenAfterBet }, { 12, goldAfterBet }, { 13, a.Zen }, { 14, a.Gold },
				{ 15, sp.BetIndex }, { 16, sp.Lines }, { 17, bonusCount >= 3 }, { 21, endFree ? sp.FreeWin : 0L }, { 22, endFree } };
			if (bonusCount >= 3) {
				sp.Chest = new SlotChest { Phien = phien, Type = type, BetPerLine = bet, Opens = bonusCount, Codes = Enumerable.Range(0, ChestCount).OrderBy(i => slotRandom.Next()).ToArray() };
				reply[18] = sp.Chest.Opens;
				reply[19] = sp.Chest.Total;
				reply[20] = sp.Chest.Nhan;
			}
			if (jackpot > 0) reply[25] = jackpot;
			SendMini(s, SlotCode, 1, reply);
			foreach (Session other in slotPlayers)
				if (other != s) SendMini(other, SlotCode, 502, new Dictionary<byte, object> { { 1, slotPool[SlotGold] }, { 2, slotPool[SlotZen] }, { 3, type } });
		}

		// A symbol below count, drawn by its weight.
		int slotSymbol(int count)
		{
			int r = slotRandom.Next(slotWeights.Take(count).Sum()), i = 0;
			while (r >= slotWeights[i]) r -= slotWeights[i++];
			return i;
		}

		// Puts count of symbol on as many different reels, each on a row not yet holding a scatter or bonus.
		void slotPlace(int[][] reels, int symbol, int count)
		{
			foreach (int r in Enumerable.Range(0, 5).OrderBy(i => slotRandom.Next()).Take(count)) {
				int[] rows = Enumerable.Range(0, 3).Where(row => reels[r][row] < SymScatter).ToArray();
				reels[r][rows[slotRandom.Next(rows.Length)]] = symbol;
			}
		}

		void slotChangeMoney(Session s, Dictionary<byte, object> p)
		{
			Account a = s.Account;
			a.Slot.Type = Convert.ToInt32(p[1]) == SlotZen ? SlotGold : SlotZen;
			SendMini(s, SlotCode, 500, new Dictionary<byte, object> { { 1, slotPool[a.Slot.Type] }, { 2, a.Slot.Type }, { 3, slotBalance(a, a.Slot.Type) } });
		}

		// A chest game with nothing open yet comes back with every chest closed; one already begun shows its open chests.
		void slotCreateChest(Session s, Dictionary<byte, object> p)
		{
			SlotChest c = s.Account.Slot.Chest;
			if (c == null) {
				slotError(s, 0, "Không có lượt chơi thưởng");
				return;
			}
			bool fresh = c.Opened.Count == 0;
			SendMini(s, SlotCode, 490, new Dictionary<byte, object> {
				{ 1, fresh }, { 2, c.Phien }, { 3, c.Opens }, { 4, c.Total }, { 5, c.Nhan },
				{ 6, fresh ? Enumerable.Range(0, ChestCount).ToArray() : c.Opened.ToArray() },
				{ 7, fresh ? new int[0] : c.Opened.Select(i => c.Codes[i]).ToArray() } });
		}

		void slotOpenChest(Session s, Dictionary<byte, object> p)
		{
			Account a = s.Account;
			SlotChest c = a.Slot.Chest;
			int pos = (int)p[1];
			Dictionary<byte, object> reply = new Dictionary<byte, object> { { 1, c != null }, { 6, -1 }, { 7, pos } };
			if (c != null && !c.Opened.Contains(pos)) {
				int code = c.Codes[pos];
				c.Opens--;
				c.Opened.Add(pos);
				if (code < chestValues.Length) c.Total += (long)chestValues[code] * c.BetPerLine;
				else if (code < 20) c.Nhan++;
				else c.Opens += 3;
				reply[2] = c.Phien;
				reply[3] = c.Opens;
				reply[4] = c.Total;
				reply[5] = c.Nhan;
				reply[6] = code;
				if (c.Opens == 0) {
					long reward = c.Total * c.Nhan;
					slotPay(a, c.Type, reward);
					slotRecords.Add(new SlotRecord { Phien = c.Phien, Win = reward, Type = c.Type, Account = a });
					a.Slot.Chest = null;
					reply[8] = reward;
					reply[9] = slotBalance(a, c.Type);
					reply[10] = c.Type;
				}
			}
			SendMini(s, SlotCode, 491, reply);
		}

		void slotHistory(Session s, Dictionary<byte, object> p)
		{
			int type = Convert.ToInt32(p[1]), id = Convert.ToInt32(p[2]);
			object[][] rows = slotRecords.Where(r => r.Type == type && r.Account.Id == id).Reverse().Take(20)
				.Select(r => new object[] { r.Phien, r.Account.Id, r.Account.DisplayName ?? r.Account.Name, r.Cost, r.Win }).ToArray();
			SendMini(s, SlotCode, 512, new Dictionary<byte, object> { { 2, rows } });
		}

		void slotRanking(Session s, Dictionary<byte, object> p)
		{
			int type = Convert.ToInt32(p[1]);
			object[][] rows = slotRecords.Where(r => r.Type == type).GroupBy(r => r.Account)
				.Select(g => new object[] { g.Key.Id, g.Key.DisplayName ?? g.Key.Name, g.Sum(r => r.Win) })
				.Where(row => (long)row[2] > 0).OrderByDescending(row => (long)row[2]).Take(10).ToArray();
			SendMini(s, SlotCode, 513, new Dictionary<byte, object> { { 2, rows } });
		}

		void slotJackpotWinners(Session s, Dictionary<byte, object> p)
		{
			int type = Convert.ToInt32(p[1]);
			object[][] rows = slotJackpots.Where(r => r.Type == type).Reverse().Take(20)
				.Select(r => new object[] { r.Phien, r.Account.DisplayName ?? r.Account.Name, r.Win }).ToArray();
			SendMini(s, SlotCode, 514, new Dictionary<byte, object> { { 2, rows } });
		}
	}
}
