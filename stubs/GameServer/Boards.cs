// Stand-in for the game server's card boards (Ba Cây ... Cờ tướng, codes 1..7): seats, ready, owner, rounds settled in the board's currency, leaving, settings, chat, Cờ tướng moves relayed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class ServerOptions
	{
		// A card round ends after this many seconds with a winner drawn at random; Cờ tướng ends when a side has no piece left.
		public double BoardRoundSeconds = 5;
		public long BoardJackpotStart = 500000;
		public int? BoardSeed;
	}

	public partial class Account
	{
		public int WinTime, LoseTime;
		public string RegisterTime = DateTime.Now.ToString("dd/MM/yyyy");
	}

	public class Seat
	{
		public Session Session;
		public int Status;
		public bool Ready, Leaving;
		public int Color;
	}

	public class Board
	{
		public long Id;
		public int Game, TypeMoney, MaxPlayer, Status = 2, Round, Turn;
		public long Bet;
		public int OwnerId;
		public Seat[] Seats;
		// Cờ tướng: absolute square (as red sees the board) -> colour of the piece on it.
		public Dictionary<int, int> Pieces = new Dictionary<int, int>();

		public IEnumerable<Seat> Seated => Seats.Where(x => x != null);
	}

	public partial class Server
	{
		const int BdPlaying = 1, BdFinished = 2;
		const int PsViewing = 1, PsPlaying = 2, PsFinished = 3;
		const int GamePoker = 5, GameCotuong = 7, MoneyGold = 2;
		const int SettingBet = 1, SettingMaxPlayer = 2;

		public readonly List<Board> Boards = new List<Board>();
		readonly Dictionary<int, long> jackpots = new Dictionary<int, long>();
		Random boardRandom;
		long boardCount;

		partial void RegisterBoards()
		{
			boardRandom = Options.BoardSeed.HasValue ? new Random(Options.BoardSeed.Value) : new Random();
			OnMain(MessageTag.M_READY, (s, p) => OnSeat(s, (b, seat) => Ready(b, seat, (bool)p[1])));
			OnMain(MessageTag.M_EXIT_BOARD, (s, p) => OnSeat(s, (b, seat) => Exit(b, seat, (bool)p[1])));
			OnMain(MessageTag.M_CHAT, (s, p) => OnSeat(s, (b, seat) => BoardSend(b, MessageTag.S_CHAT, new Dictionary<byte, object> { { 1, s.Account.Id }, { 2, (string)p[1] } })));
			OnMain(MessageTag.M_CHANGE_BOARD_SETTING, (s, p) => OnSeat(s, (b, seat) => ChangeSetting(b, seat, Convert.ToInt32(p[1]), Convert.ToInt64(p[2]))));
			OnMain(MessageTag.M_MOVE, (s, p) => OnSeat(s, (b, seat) => Move(b, seat, Convert.ToInt32(p[1]), Convert.ToInt32(p[2]))));
			OnDisconnect(s => OnSeat(s, (b, seat) => Exit(b, seat, true)));
		}

		void OnSeat(Session s, Action<Board, Seat> action)
		{
			foreach (Board b in Boards) {
				Seat seat = b.Seated.FirstOrDefault(x => x.Session == s);
				if (seat != null) {
					action(b, seat);
					return;
				}
			}
		}

		/// <summary>
		/// The boards of a game in a currency; four are opened at the first request.
		/// </summary>
		public List<Board> BoardsOf(int game, int typeMoney)
		{
			if (!Boards.Any(b => b.Game == game && b.TypeMoney == typeMoney)) {
				foreach (long bet in new long[] { 100, 500, 1000, 5000 }) NewBoard(game, typeMoney, typeMoney == MoneyGold ? bet / 100 : bet);
			}
			return Boards.Where(b => b.Game == game && b.TypeMoney == typeMoney).ToList();
		}

		Board NewBoard(int game, int typeMoney, long bet)
		{
			int max = Games.First(g => g.Code == game).MaxPlayer;
			Board b = new Board { Id = ++boardCount, Game = game, TypeMoney = typeMoney, Bet = Math.Max(1, bet), MaxPlayer = max, Seats = new Seat[max] };
			Boards.Add(b);
			return b;
		}

		long Balance(Account a, int typeMoney) => typeMoney == MoneyGold ? a.Gold : a.Zen;

		/// <summary>
		/// Seats s at board boardId, or with boardId 0 (quick play) at the first board of the game with a free seat whose bet
		/// the player can pay. Refused when the board is full or the balance is under the bet.
		/// </summary>
		public void JoinBoard(Session s, int game, long boardId, int typeMoney)
		{
			Board b;
			if (boardId == 0) {
				long balance = Balance(s.Account, typeMoney);
				b = BoardsOf(game, typeMoney).FirstOrDefault(x => x.Seated.Count() < x.MaxPlayer && x.Bet <= balance)
					?? NewBoard(game, typeMoney, Math.Min(100, balance));
			} else {
				b = Boards.FirstOrDefault(x => x.Id == boardId);
			}
			if (b == null || b.Seated.Count() >= b.MaxPlayer) {
				SendMain(s, MessageTag.S_BOARD_INFO, null, 4, "Bàn đã đầy");
				return;
			}
			if (Balance(s.Account, b.TypeMoney) < b.Bet) {
				SendMain(s, MessageTag.S_BOARD_INFO, null, 5, "Bạn không đủ tiền để vào bàn");
				return;
			}
			OnSeat(s, (old, seat) => Leave(old, seat));
			int pos = Array.IndexOf(b.Seats, null);
			Seat me = b.Seats[pos] = new Seat { Session = s, Status = b.Status == BdPlaying ? PsViewing : PsFinished };
			if (b.Seated.Count() == 1) b.OwnerId = s.Account.Id;
			Account a = s.Account;
			BoardSend(b, MessageTag.S_PLAYER_JOIN_BOARD, new Dictionary<byte, object> {
				{ 1, a.Id }, { 2, a.Name }, { 15, a.DisplayName }, { 3, Balance(a, b.TypeMoney) }, { 4, pos }, { 5, me.Status },
				{ 6, a.WinTime }, { 7, a.LoseTime }, { 8, a.RegisterTime }, { 9, "" }, { 10, "" }, { 11, "" }, { 12, Level(a) },
				{ 13, 0L }, { 40, a.Zen }, { 41, a.Gold }, { 42, Ids(b) },
			}, s);
			SendMain(s, MessageTag.S_BOARD_INFO, BoardInfo(b, me));
			TryStart(b);
		}

		static int Level(Account a) => 1 + (a.WinTime + a.LoseTime) / 10;

		static int[] Ids(Board b) => b.Seated.Select(x => x.Session.Account.Id).ToArray();

		Dictionary<byte, object> BoardInfo(Board b, Seat me)
		{
			Seat[] seated = b.Seated.ToArray();
			Account[] accounts = seated.Select(x => x.Session.Account).ToArray();
			return new Dictionary<byte, object> {
				{ 1, b.Id }, { 2, b.OwnerId }, { 3, b.Status }, { 4, b.Bet }, { 17, b.MaxPlayer }, { 41, b.TypeMoney }, { 12, me.Status },
				{ 5, Ids(b) },
				{ 6, accounts.Select(a => a.Name).ToArray() },
				{ 42, accounts.Select(a => a.DisplayName).ToArray() },
				{ 7, accounts.Select(a => Balance(a, b.TypeMoney)).ToArray() },
				{ 8, seated.Select(x => Array.IndexOf(b.Seats, x)).ToArray() },
				{ 9, seated.Select(x => x.Status).ToArray() },
				{ 10, new int[seated.Length] },
				{ 11, seated.Select(x => x.Ready).ToArray() },
				{ 13, accounts.Select(a => a.WinTime).ToArray() },
				{ 14, accounts.Select(a => a.LoseTime).ToArray() },
				{ 15, accounts.Select(a => a.RegisterTime).ToArray() },
				{ 16, accounts.Select(a => "").ToArray() },
				{ 19, accounts.Select(a => "").ToArray() },
				{ 20, accounts.Select(Level).ToArray() },
				{ 40, new long[seated.Length] },
				{ 43, accounts.Select(a => a.Zen).ToArray() },
				{ 44, accounts.Select(a => a.Gold).ToArray() },
				{ 45, Jackpot(b.Game) },
			};
		}

		long Jackpot(int game) => jackpots.TryGetValue(game, out long j) ? j : (jackpots[game] = Options.BoardJackpotStart);

		void BoardSend(Board b, int tag, Dictionary<byte, object> p, Session except = null)
		{
			foreach (Seat x in b.Seated.ToArray()) {
				if (x.Session != except) SendMain(x.Session, tag, p);
			}
		}

		void Ready(Board b, Seat seat, bool ready)
		{
			if (b.Status != BdFinished) return;
			seat.Ready = ready;
			BoardSend(b, MessageTag.S_PLAYER_READY, new Dictionary<byte, object> { { 1, seat.Session.Account.Id }, { 2, ready } });
			TryStart(b);
		}

		/// <summary>
		/// A round starts when two or more are seated and all are ready; Poker has no ready and starts with two.
		/// </summary>
		void TryStart(Board b)
		{
			Seat[] seated = b.Seated.ToArray();
			if (b.Status != BdFinished || seated.Length < 2 || (b.Game != GamePoker && seated.Any(x => !x.Ready))) return;
			b.Status = BdPlaying;
			int round = ++b.Round;
			foreach (Seat x in seated) {
				x.Status = PsPlaying;
				x.Ready = false;
				x.Color = x.Session.Account.Id == b.OwnerId ? 0 : 1;
			}
			// Key 1: the player who takes red in Cờ tướng (the owner) and moves first.
			BoardSend(b, MessageTag.S_START_GAME, new Dictionary<byte, object> { { 1, b.OwnerId } });
			if (b.Game == GameCotuong) {
				b.Turn = 0;
				b.Pieces.Clear();
				foreach (int x in new[] { 3, 5 }) { b.Pieces[x] = 1; b.Pieces[9 * 16 + x] = 0; }
				foreach (int x in new[] { 1, 7 }) { b.Pieces[2 * 16 + x] = 1; b.Pieces[7 * 16 + x] = 0; }
			} else {
				Schedule(Options.BoardRoundSeconds, delegate {
					if (b.Round != round || b.Status != BdPlaying) return;
					Seat[] playing = b.Seated.Where(x => x.Status == PsPlaying).ToArray();
					End(b, playing[boardRandom.Next(playing.Length)]);
				});
			}
		}

		/// <summary>
		/// The winner takes every other player's bet (2% of it goes to the game's jackpot); balances are sent in seat order.
		/// </summary>
		void End(Board b, Seat winner)
		{
			long won = 0;
			foreach (Seat x in b.Seated.Where(x => x.Status == PsPlaying && x != winner)) {
				Account a = x.Session.Account;
				long lost = Math.Min(b.Bet, Balance(a, b.TypeMoney));
				Pay(a, b.TypeMoney, -lost);
				a.LoseTime++;
				won += lost;
			}
			long fee = won * 2 / 100;
			jackpots[b.Game] = Jackpot(b.Game) + fee;
			Pay(winner.Session.Account, b.TypeMoney, won - fee);
			winner.Session.Account.WinTime++;
			b.Status = BdFinished;
			Seat[] viewers = b.Seated.Where(x => x.Status == PsViewing).ToArray();
			foreach (Seat x in b.Seated) x.Status = PsFinished;
			BoardSend(b, MessageTag.S_END_GAME, new Dictionary<byte, object> {
				{ 1, b.Seated.Select(x => Balance(x.Session.Account, b.TypeMoney)).ToArray() },
				{ 2, new long[b.Seated.Count()] },
				{ 3, winner.Session.Account.Id },
				{ 5, jackpots[b.Game] },
			});
			// Those who sat down during the round get the board afresh, now as players.
			foreach (Seat x in viewers) SendMain(x.Session, MessageTag.S_BOARD_INFO, BoardInfo(b, x));
			foreach (Seat x in b.Seated.Where(x => x.Leaving).ToArray()) Leave(b, x);
			// Poker deals again after a pause as long as it is not playing.
			Schedule(Options.BoardRoundSeconds, () => TryStart(b));
		}

		static void Pay(Account a, int typeMoney, long amount)
		{
			if (typeMoney == MoneyGold) a.Gold += amount; else a.Zen += amount;
		}

		/// <summary>
		/// exit false withdraws a queued exit. A player in a round that is playing is queued until it ends (Cờ tướng: the
		/// round ends at once, lost by the one who leaves); else the player leaves now.
		/// </summary>
		void Exit(Board b, Seat seat, bool exit)
		{
			if (b.Status == BdPlaying && seat.Status == PsPlaying) {
				seat.Leaving = exit;
				SendMain(seat.Session, MessageTag.S_EXIT_BOARD, new Dictionary<byte, object> { { 1, exit } });
				if (exit && b.Game == GameCotuong) End(b, b.Seated.First(x => x != seat && x.Status == PsPlaying));
			} else if (exit) {
				Leave(b, seat);
			}
		}

		void Leave(Board b, Seat seat)
		{
			int id = seat.Session.Account.Id;
			BoardSend(b, MessageTag.S_PLAYER_EXIT_BOARD, new Dictionary<byte, object> { { 1, id } });
			b.Seats[Array.IndexOf(b.Seats, seat)] = null;
			Seat next = b.Seated.FirstOrDefault();
			if (b.OwnerId == id && next != null) {
				b.OwnerId = next.Session.Account.Id;
				BoardSend(b, MessageTag.S_SET_OWNER, new Dictionary<byte, object> { { 1, b.OwnerId } });
			}
		}

		void ChangeSetting(Board b, Seat seat, int code, long value)
		{
			if (seat.Session.Account.Id != b.OwnerId || b.Status != BdFinished) {
				SendMain(seat.Session, MessageTag.S_CHANGE_BOARD_SETTING, null, 6, "Chỉ chủ bàn được đổi khi bàn chưa chơi");
				return;
			}
			if (code == SettingBet) {
				b.Bet = value;
			} else if (code == SettingMaxPlayer && value >= b.Seated.Count() && value <= b.Seats.Length) {
				b.MaxPlayer = (int)value;
			} else {
				return;
			}
			foreach (Seat x in b.Seated) x.Ready = false;
			BoardSend(b, MessageTag.S_CHANGE_BOARD_SETTING, new Dictionary<byte, object> { { 1, code }, { 2, code == SettingBet ? (object)value : (int)value } });
		}

		/// <summary>
		/// A Cờ tướng move in its mover's turn, relayed to the others; taking the last piece of a side ends the round.
		/// </summary>
		void Move(Board b, Seat seat, int from, int to)
		{
			if (b.Game != GameCotuong || b.Status != BdPlaying || seat.Status != PsPlaying || seat.Color != b.Turn
				|| !b.Pieces.TryGetValue(from, out int color) || color != seat.Color) return;
			b.Pieces.Remove(from);
			b.Pieces[to] = color;
			b.Turn = 1 - b.Turn;
			BoardSend(b, MessageTag.S_MOVE, new Dictionary<byte, object> { { 1, from }, { 2, to } }, seat.Session);
			if (!b.Pieces.ContainsValue(1 - color)) End(b, seat);
		}
	}
}
