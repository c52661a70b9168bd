// Stand-in for the game server's TCC rooms (the six-cell bet game, code 11; the server is not on this machine): three boards, two currencies, one round timer for all.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class ServerOptions
	{
		public double TccBetSeconds = 25;
		public double TccLockSeconds = 5;
		public double TccRevealSeconds = 8;
		public double TccLuckyChance = 2.0 / 3;
	}

	public partial class Server
	{
		const int TccCode = 11;

		// Money index: TypeMoney - 1 (Zen 0, Gold 1).
		class TccViewer
		{
			public int Board;
			public int Money = 1;
		}

		class TccBook
		{
			public long[,,] Stakes = new long[2, 3, 6];
			public long[] Won = new long[2];
			public List<object[]>[] Rounds = { new List<object[]>(), new List<object[]>() };
		}

		readonly Dictionary<Session, TccViewer> tccViewers = new Dictionary<Session, TccViewer>();
		readonly Dictionary<Account, TccBook> tccBooks = new Dictionary<Account, TccBook>();
		readonly List<string> tccShakes = new List<string>();
		readonly Random tccRandom = new Random();
		long[,,] tccTotals = new long[2, 3, 6];
		int[] tccLucky = { -1, 0 };
		int tccPhase, tccTurn;
		double tccPhaseEnd;

		partial void RegisterTcc()
		{
			OnMini(TccCode, 301, TccJoin);
			OnMini(TccCode, 4, TccChange);
			OnMini(TccCode, 3, TccBet);
			OnMini(TccCode, 7, delegate (Session s, Dictionary<byte, object> p) { tccViewers.Remove(s); });
			OnMini(TccCode, 8, TccRanking);
			OnMini(TccCode, 9, TccHistory);
			OnDisconnect(delegate (Session s) { tccViewers.Remove(s); });
		}

		TccBook TccBookOf(Account a)
		{
			TccBook book;
			if (!tccBooks.TryGetValue(a, out book)) tccBooks[a] = book = new TccBook();
			return book;
		}

		static long[] TccRow(long[,,] table, int money, int board)
		{
			long[] row = new long[6];
			for (int c = 0; c < 6; c++) row[c] = table[money - 1, board, c];
			return row;
		}

		int TccSecondsLeft()
		{
			return Math.Max(0, (int)Math.Ceiling(tccPhaseEnd - clock.Elapsed.TotalSeconds));
		}

		void TccPhase(int phase, double seconds, Action next)
		{
			tccPhase = phase;
			tccPhaseEnd = clock.Elapsed.TotalSeconds + seconds;
			Schedule(seconds, next);
		}

		// The board and currency a viewer looks at: its totals, its own stakes.
		Dictionary<byte, object> TccView(Session s, TccViewer v)
		{
			return new Dictionary<byte, object> {
				{ 27, v.Board }, { 21, v.Money },
				{ 25, TccRow(tccTotals, v.Money, v.Board) },
				{ 26, TccRow(TccBookOf(s.Account).Stakes, v.Money, v.Board) },
			};
		}

		void TccJoin(Session s, Dictionary<byte, object> p)
		{
			if (tccPhase == 0) TccNewRound();
			TccViewer v;
			if (!tccViewers.TryGetValue(s, out v)) tccViewers[s] = v = new TccViewer();
			Dictionary<byte, object> r = TccView(s, v);
			r[20] = tccPhase;
			r[23] = TccSecondsLeft();
			r[22] = s.Account.Zen;
			r[36] = s.Account.Gold;
			r[34] = tccTurn;
			r[24] = tccShakes.ToArray();
			SendMini(s, TccCode, 301, r);
		}

		void TccChange(Session s, Dictionary<byte, object> p)
		{
			TccViewer v;
			if (!tccViewers.TryGetValue(s, out v)) return;
			v.Board = Convert.ToInt32(p[27]);
			v.Money = Convert.ToInt32(p[21]);
			SendMini(s, TccCode, 4, TccView(s, v));
		}

		// Refused (not betting time, or more than the balance): the stakes come back unchanged.
		void TccBet(Session s, Dictionary<byte, object> p)
		{
			long[] cells = (long[])p[29];
			int board = Convert.ToInt32(p[27]), money = Convert.ToInt32(p[21]);
			long sum = cells.Sum();
			TccBook book = TccBookOf(s.Account);
			long balance = money == 1 ? s.Account.Zen : s.Account.Gold;
			bool ok = tccPhase == 2 && cells.All(c => c >= 0) && sum <= balance;
			if (ok) {
				if (money == 1) s.Account.Zen -= sum; else s.Account.Gold -= sum;
				for (int c = 0; c < 6; c++) {
					book.Stakes[money - 1, board, c] += cells[c];
					tccTotals[money - 1, board, c] += cells[c];
				}
			}
			SendMini(s, TccCode, 3, new Dictionary<byte, object> { { 26, TccRow(book.Stakes, money, board) }, { 27, board }, { 21, money } });
			if (!ok) return;
			foreach (KeyValuePair<Session, TccViewer> e in tccViewers) {
				if (e.Value.Board == board && e.Value.Money == money) {
					SendMini(e.Key, TccCode, 10, new Dictionary<byte, object> { { 25, TccRow(tccTotals, money, board) }, { 27, board }, { 21, money } });
				}
			}
		}

		void TccNewRound()
		{
			tccTurn++;
			tccTotals = new long[2, 3, 6];
			foreach (TccBook book in tccBooks.Values) book.Stakes = new long[2, 3, 6];
			TccPhase(2, Options.TccBetSeconds, TccClose);
			foreach (Session s in tccViewers.Keys) {
				SendMini(s, TccCode, 2, new Dictionary<byte, object> { { 34, tccTurn }, { 24, tccShakes.ToArray() }, { 23, TccSecondsLeft() } });
			}
		}

		// Betting closed; the lucky cell (in TccLuckyChance of the rounds) pays its level + 1 times.
		void TccClose()
		{
			tccLucky = tccRandom.NextDouble() < Options.TccLuckyChance ? new[] { tccRandom.Next(6), 1 + tccRandom.Next(3) } : new[] { -1, 0 };
			TccPhase(5, Options.TccLockSeconds, TccReveal);
			foreach (KeyValuePair<Session, TccViewer> e in tccViewers) {
				SendMini(e.Key, TccCode, 5, new Dictionary<byte, object> {
					{ 25, TccRow(tccTotals, e.Value.Money, e.Value.Board) }, { 27, e.Value.Board },
					{ 33, tccLucky }, { 23, TccSecondsLeft() },
				});
			}
		}

		// A staked cell showing on k dice pays the stake back plus k times it (times the lucky rate); else the stake is lost.
		void TccReveal()
		{
			int[] dice = { tccRandom.Next(6), tccRandom.Next(6), tccRandom.Next(6) };
			string shake = string.Join("/", dice);
			tccShakes.Add(shake);
			if (tccShakes.Count > 16) tccShakes.RemoveAt(0);
			TccPhase(6, Options.TccRevealSeconds, TccNewRound);
			Dictionary<Account, long[,,]> results = new Dictionary<Account, long[,,]>();
			foreach (KeyValuePair<Account, TccBook> e in tccBooks) {
				long[,,] result = new long[2, 3, 6];
				for (int m = 0; m < 2; m++) {
					for (int b = 0; b < 3; b++) {
						long stake = 0, net = 0;
						for (int c = 0; c < 6; c++) {
							long bet = e.Value.Stakes[m, b, c];
							if (bet == 0) continue;
							int k = dice.Count(d => d == c);
							long won = bet * k * (c == tccLucky[0] ? tccLucky[1] + 1 : 1);
							result[m, b, c] = k > 0 ? won : -bet;
							if (k > 0) {
								e.Value.Won[m] += won;
								if (m == 0) e.Key.Zen += bet + won; else e.Key.Gold += bet + won;
							}
							stake += bet;
							net += result[m, b, c];
						}
						if (stake > 0) e.Value.Rounds[m].Insert(0, new object[] { tccTurn, b + 1, shake, stake, net });
					}
				}
				results[e.Key] = result;
			}
			foreach (KeyValuePair<Session, TccViewer> e in tccViewers) {
				long[,,] result;
				if (!results.TryGetValue(e.Key.Account, out result)) result = new long[2, 3, 6];
				long[] row = TccRow(result, e.Value.Money, e.Value.Board);
				SendMini(e.Key, TccCode, 6, new Dictionary<byte, object> {
					{ 30, dice }, { 32, row }, { 23, TccSecondsLeft() },
					{ 31, Enumerable.Range(0, 18).Sum(i => Math.Max(0, result[0, i / 6, i % 6])) },
					{ 35, Enumerable.Range(0, 18).Sum(i => Math.Max(0, result[1, i / 6, i % 6])) },
					{ 22, e.Key.Account.Zen }, { 36, e.Key.Account.Gold },
				});
			}
		}

		// Rows: rank, name, amount won in the asked currency.
		void TccRanking(Session s, Dictionary<byte, object> p)
		{
			int m = Convert.ToInt32(p[21]) - 1;
			object[][] rows = tccBooks.Where(e => e.Value.Won[m] > 0).OrderByDescending(e => e.Value.Won[m]).Take(10)
				.Select((e, i) => new object[] { i + 1, e.Key.DisplayName ?? e.Key.Name, e.Value.Won[m] }).ToArray();
			SendMini(s, TccCode, 8, new Dictionary<byte, object> { { 2, rows } });
		}

		// Rows: round, board, dice, stake, result (net).
		void TccHistory(Session s, Dictionary<byte, object> p)
		{
			List<object[]> rounds = TccBookOf(s.Account).Rounds[Convert.ToInt32(p[21]) - 1];
			SendMini(s, TccCode, 9, new Dictionary<byte, object> { { 2, rounds.Take(20).ToArray() } });
		}
	}
}
