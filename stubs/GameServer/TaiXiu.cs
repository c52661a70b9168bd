// Stand-in for the game server's Tài Xỉu (dice) game, code 10: rounds on a timer, bets, cân kèo, payouts and the lists.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class ServerOptions
	{
		public double TaiXiuBetSeconds = 30, TaiXiuCanKeoSeconds = 3, TaiXiuOpenSeconds = 5, TaiXiuResultSeconds = 5;
		public long TaiXiuMinZen = 1000, TaiXiuMinGold = 1;
	}

	public partial class Account
	{
		public int TaiXiuMoney = 1;
		public long TaiXiuWonZen, TaiXiuWonGold;
	}

	public partial class Server
	{
		const int TX = 10, TAI = 0, XIU = 1, ZEN = 1, GOLD = 2;
		const int WaitToBet = 0, WaitToCanKeo = 1, WaitToOpen = 2, WaitToReturnResult = 3;

		class TxBet { public Account Account; public int Side, Money; public long Amount, Win; }

		class TxRound { public long Id; public int D1, D2, D3; public List<TxBet> Bets = new List<TxBet>(); public int Sum => D1 + D2 + D3; }

		readonly HashSet<Session> txJoined = new HashSet<Session>();
		readonly List<TxRound> txDone = new List<TxRound>();
		readonly Random txRandom = new Random();
		TxRound txRound;
		int txStatus;
		DateTime txPhaseEnd;

		partial void RegisterTaiXiu()
		{
			OnMini(TX, 301, TxJoin);
			OnMini(TX, 445, TxPlaceBet);
			OnMini(TX, 446, (s, p) => txJoined.Remove(s));
			OnMini(TX, 447, TxChangeMoney);
			OnMini(TX, 448, (s, p) => SendMini(s, TX, 448, new Dictionary<byte, object> { { 2, TxRecent().Select(TxDetail).ToArray() } }));
			OnMini(TX, 449, (s, p) => SendMini(s, TX, 449, new Dictionary<byte, object> { { 1, TxList() }, { 2, txDone.Skip(Math.Max(0, txDone.Count - 100)).Select(r => r.Sum).ToArray() } }));
			OnMini(TX, 450, TxRanking);
			OnMini(TX, 451, TxHistory);
			OnDisconnect(s => txJoined.Remove(s));
		}

		void TxJoin(Session s, Dictionary<byte, object> p)
		{
			if (txRound == null) TxStartRound();
			txJoined.Add(s);
			Dictionary<byte, object> state = TxState(s);
			state[23] = s.Account.TaiXiuMoney;
			SendMini(s, TX, 400, state);
			SendMini(s, TX, 407, new Dictionary<byte, object> { { 1, TxOwn(s.Account, TAI, ZEN) }, { 2, TxOwn(s.Account, XIU, ZEN) }, { 3, TxOwn(s.Account, TAI, GOLD) }, { 4, TxOwn(s.Account, XIU, GOLD) } });
			SendMini(s, TX, 449, new Dictionary<byte, object> { { 1, TxList() } });
		}

		void TxPlaceBet(Session s, Dictionary<byte, object> p)
		{
			Account a = s.Account;
			int money = Convert.ToInt32(p[1]), side = Convert.ToInt32(p[3]);
			long amount = Convert.ToInt64(p[2]);
			long balance = money == GOLD ? a.Gold : a.Zen;
			if (txStatus != WaitToBet || amount < (money == GOLD ? Options.TaiXiuMinGold : Options.TaiXiuMinZen) || amount > balance) return;
			if (money == GOLD) a.Gold -= amount; else a.Zen -= amount;
			TxBet bet = txRound.Bets.FirstOrDefault(b => b.Account == a && b.Side == side && b.Money == money);
			if (bet == null) txRound.Bets.Add(bet = new TxBet { Account = a, Side = side, Money = money });
			bet.Amount += amount;
			SendMini(s, TX, 403, new Dictionary<byte, object> { { 1, bet.Amount }, { 2, side }, { 3, money } });
			TxBroadcast();
		}

		void TxChangeMoney(Session s, Dictionary<byte, object> p)
		{
			Account a = s.Account;
			a.TaiXiuMoney = Convert.ToInt32(p[1]) == GOLD ? ZEN : GOLD;
			int m = a.TaiXiuMoney;
			SendMini(s, TX, 406, new Dictionary<byte, object> {
				{ 1, TxPlayers(TAI, m) }, { 2, TxPlayers(XIU, m) }, { 3, TxTotal(TAI, m) }, { 4, TxTotal(XIU, m) },
				{ 5, TxOwn(a, TAI, m) }, { 6, TxOwn(a, XIU, m) }, { 7, a.Zen }, { 8, a.Gold }, { 9, m }, { 10, txRound.Id } });
		}

		void TxRanking(Session s, Dictionary<byte, object> p)
		{
			bool gold = Convert.ToInt32(p[1]) == GOLD;
			object[][] rows = Accounts.Values.Select(a => new { a, won = gold ? a.TaiXiuWonGold : a.TaiXiuWonZen }).Where(x => x.won > 0)
				.OrderByDescending(x => x.won).Take(10).Select(x => new object[] { x.a.DisplayName ?? x.a.Name, x.won }).ToArray();
			SendMini(s, TX, 450, new Dictionary<byte, object> { { 2, rows } });
		}

		void TxHistory(Session s, Dictionary<byte, object> p)
		{
			int money = Convert.ToInt32(p[1]);
			object[][] rows = Enumerable.Reverse(txDone).SelectMany(r => r.Bets.Where(b => b.Account == s.Account && b.Money == money)
				.Select(b => new object[] { r.Id, b.Side, r.D1, r.D2, r.D3, b.Amount, b.Win })).Take(50).ToArray();
			SendMini(s, TX, 451, new Dictionary<byte, object> { { 2, rows } });
		}

		void TxStartRound()
		{
			txRound = new TxRound { Id = txDone.Count > 0 ? txDone[txDone.Count - 1].Id + 1 : 1 };
			TxPhase(WaitToBet, Options.TaiXiuBetSeconds, TxCanKeo);
		}

		// The larger side is cut down to the smaller one's total; each of its bettors gets back a share of the excess.
		void TxCanKeo()
		{
			foreach (int money in new[] { ZEN, GOLD }) {
				long tai = TxTotal(TAI, money), xiu = TxTotal(XIU, money);
				if (tai == xiu) continue;
				int big = tai > xiu ? TAI : XIU;
				long total = Math.Max(tai, xiu), keep = Math.Min(tai, xiu);
				foreach (TxBet b in txRound.Bets.Where(b => b.Side == big && b.Money == money).ToList()) {
					long refund = (long)((decimal)b.Amount * (total - keep) / total);
					b.Amount -= refund;
					if (money == GOLD) b.Account.Gold += refund; else b.Account.Zen += refund;
					foreach (Session s in Sessions.Where(x => x.Account == b.Account))
						SendMini(s, TX, 404, new Dictionary<byte, object> { { 1, refund }, { 2, b.Amount }, { 3, money }, { 4, big } });
				}
				txRound.Bets.RemoveAll(b => b.Amount == 0);
			}
			TxPhase(WaitToCanKeo, Options.TaiXiuCanKeoSeconds, TxOpen);
		}

		void TxOpen()
		{
			txRound.D1 = txRandom.Next(1, 7);
			txRound.D2 = txRandom.Next(1, 7);
			txRound.D3 = txRandom.Next(1, 7);
			TxPhase(WaitToOpen, Options.TaiXiuOpenSeconds, TxResult);
		}

		void TxResult()
		{
			int winner = txRound.Sum > 10 ? TAI : XIU;
			HashSet<Session> told = new HashSet<Session>(txJoined);
			foreach (TxBet b in txRound.Bets) {
				if (b.Side == winner) {
					b.Win = b.Amount * 2;
					if (b.Money == GOLD) { b.Account.Gold += b.Win; b.Account.TaiXiuWonGold += b.Amount; } else { b.Account.Zen += b.Win; b.Account.TaiXiuWonZen += b.Amount; }
				}
				foreach (Session s in Sessions.Where(x => x.Account == b.Account)) {
					told.Add(s);
					if (b.Win > 0) SendMini(s, TX, 452, new Dictionary<byte, object> { { 1, b.Amount }, { 2, b.Money } });
				}
			}
			foreach (Session s in told) SendMini(s, TX, 402, new Dictionary<byte, object> { { 1, s.Account.Zen }, { 2, s.Account.Gold } });
			txDone.Add(txRound);
			TxPhase(WaitToReturnResult, Options.TaiXiuResultSeconds, TxStartRound);
			foreach (Session s in txJoined) SendMini(s, TX, 449, new Dictionary<byte, object> { { 1, TxList() } });
		}

		void TxPhase(int status, double seconds, Action next)
		{
			txStatus = status;
			txPhaseEnd = DateTime.UtcNow.AddSeconds(seconds);
			TxBroadcast();
			Schedule(seconds, next);
		}

		void TxBroadcast()
		{
			foreach (Session s in txJoined) SendMini(s, TX, 401, TxState(s));
		}

		Dictionary<byte, object> TxState(Session s)
		{
			Dictionary<byte, object> p = new Dictionary<byte, object> {
				{ 1, (int)Math.Ceiling(Math.Max(0, (txPhaseEnd - DateTime.UtcNow).TotalSeconds)) }, { 2, txRound.Id },
				{ 3, TxPlayers(TAI, ZEN) }, { 4, TxPlayers(XIU, ZEN) }, { 5, TxTotal(TAI, ZEN) }, { 6, TxTotal(XIU, ZEN) },
				{ 7, TxPlayers(TAI, GOLD) }, { 8, TxPlayers(XIU, GOLD) }, { 9, TxTotal(TAI, GOLD) }, { 10, TxTotal(XIU, GOLD) },
				{ 12, s.Account.Zen }, { 13, s.Account.Gold }, { 14, txStatus }, { 15, Options.TaiXiuMinZen }, { 16, Options.TaiXiuMinGold } };
			if (txStatus == WaitToOpen) {
				p[20] = txRound.D1;
				p[21] = txRound.D2;
				p[22] = txRound.D3;
			}
			return p;
		}

		long TxPlayers(int side, int money) => txRound.Bets.LongCount(b => b.Side == side && b.Money == money);

		long TxTotal(int side, int money) => txRound.Bets.Where(b => b.Side == side && b.Money == money).Sum(b => b.Amount);

		long TxOwn(Account a, int side, int money) => txRound.Bets.Where(b => b.Account == a && b.Side == side && b.Money == money).Sum(b => b.Amount);

		IEnumerable<TxRound> TxRecent() => Enumerable.Reverse(txDone).Take(20);

		object[][] TxList() => TxRecent().Select(r => new object[] { r.Id, r.D1, r.D2, r.D3 }).ToArray();

		object TxDetail(TxRound r) => new object[] { r.Id, r.D1, r.D2, r.D3, r.Bets.Select(b => (object)new object[] { b.Account.DisplayName ?? b.Account.Name, b.Side, b.Money, b.Amount }).ToArray() };
	}
}
