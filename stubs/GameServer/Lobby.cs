// Stand-in for the game server's lobby: login, logout, the game list, board lists, quick play, advertisements, and its web address (version config, maintenance status).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public partial class ServerOptions
	{
		public long StartZen = 100000, StartGold = 1000;
		public bool MuaZen = true, MuaGold = true, NapThe = true, DoiThuong = true;
		public int TimeReady = 10;
		public bool Maintain;
		public string MaintainMessage = "Máy chủ đang bảo trì, vui lòng quay lại sau";
	}

	public class GameInfo
	{
		public int Code, Sort, MaxPlayer;
		public string Name;
		public bool Active;
	}

	public class Advertisement
	{
		public int Id;
		public string Title, Detail, Link, Image;
	}

	public partial class Server
	{
		const int LoginNormal = 0;

		// The main games in the order of the client's game codes (1..7).
		public readonly List<GameInfo> Games = new List<GameInfo> {
			new GameInfo { Code = 1, Name = "Ba Cây", Sort = 1, Active = true, MaxPlayer = 6 },
			new GameInfo { Code = 2, Name = "Tiến Lên Miền Nam", Sort = 2, Active = true, MaxPlayer = 4 },
			new GameInfo { Code = 3, Name = "Phỏm", Sort = 3, Active = true, MaxPlayer = 4 },
			new GameInfo { Code = 4, Name = "Sâm", Sort = 4, Active = true, MaxPlayer = 5 },
			new GameInfo { Code = 5, Name = "Poker", Sort = 5, Active = true, MaxPlayer = 6 },
			new GameInfo { Code = 6, Name = "Xóc Đĩa", Sort = 6, Active = true, MaxPlayer = 8 },
			new GameInfo { Code = 7, Name = "Cờ Tướng", Sort = 7, Active = true, MaxPlayer = 2 },
		};

		public readonly List<Advertisement> Advertisements = new List<Advertisement> {
			new Advertisement { Id = 1, Title = "Chào mừng tân thủ", Detail = "Đăng nhập lần đầu nhận ngay Zen và Gold", Link = "", Image = "" },
			new Advertisement { Id = 2, Title = "Đua top Tài Xỉu", Detail = "Top thắng Tài Xỉu mỗi tuần nhận thưởng", Link = "", Image = "" },
		};

		static HttpListener http;
		static Server httpServer;

		partial void RegisterLobby()
		{
			OnMain(MessageTag.M_LOGIN, Login);
			OnMain(MessageTag.M_LOGOUT, (s, p) => {
				s.Account = null;
				SendMain(s, MessageTag.S_LOGOUT, null);
			});
			OnMain(MessageTag.M_ADVERTISEMENTS, (s, p) => SendMain(s, MessageTag.S_ADVERTISEMENTS, new Dictionary<byte, object> {
				{ 1, Advertisements.Select(a => a.Id).ToArray() },
				{ 2, Advertisements.Select(a => a.Title).ToArray() },
				{ 3, Advertisements.Select(a => a.Detail).ToArray() },
				{ 4, Advertisements.Select(a => a.Link).ToArray() },
				{ 5, Advertisements.Select(a => a.Image).ToArray() },
			}));
			OnMain(MessageTag.M_BOARD_LIST, BoardList);
			OnMain(MessageTag.M_JOIN_BOARD, (s, p) => {
				if (!RefuseGuest(s, MessageTag.S_BOARD_INFO)) JoinBoard(s, 0, Convert.ToInt64(p[1]), 0);
			});
			OnMain(MessageTag.M_PLAY, (s, p) => {
				if (!RefuseGuest(s, MessageTag.S_BOARD_INFO)) JoinBoard(s, Convert.ToInt32(p[1]), 0, Convert.ToInt32(p[2]));
			});
			Schedule(0, StartHttp);
		}

		void Login(Session s, Dictionary<byte, object> p)
		{
			int type = Convert.ToInt32(p[1]);
			string name = ((string)p[2] ?? "").Trim();
			string displayName = (string)p[3];
			string password = (string)p[5] ?? "";
			if (name == "") {
				SendMain(s, MessageTag.S_LOGIN, null, 1, "Vui lòng nhập tên đăng nhập");
				return;
			}
			Account account;
			if (!Accounts.TryGetValue(name, out account)) {
				account = new Account { Id = Accounts.Count + 1, Name = name, DisplayName = string.IsNullOrEmpty(displayName) ? name : displayName, Password = password, Zen = Options.StartZen, Gold = Options.StartGold };
				Accounts[name] = account;
			} else if (type == LoginNormal && account.Password != password) {
				SendMain(s, MessageTag.S_LOGIN, null, 2, "Sai mật khẩu");
				return;
			}
			foreach (Session other in Sessions.Where(o => o != s && o.Account == account).ToArray()) {
				SendMain(other, MessageTag.S_LOGGED_BY_ANOTHER, null);
				Kick(other);
			}
			s.Account = account;
			SendMain(s, MessageTag.S_LOGIN, new Dictionary<byte, object> {
				{ 1, account.Id },
				{ 2, account.Name },
				{ 3, account.Zen },
				{ 4, account.Gold },
				{ 5, Games.Select(g => g.Code).ToArray() },
				{ 6, Games.Select(g => g.Name).ToArray() },
				{ 7, Games.Select(g => g.Sort).ToArray() },
				{ 8, Games.Select(g => g.Active).ToArray() },
				{ 9, Games.Select(g => g.MaxPlayer).ToArray() },
			});
		}

		void BoardList(Session s, Dictionary<byte, object> p)
		{
			if (RefuseGuest(s, MessageTag.S_BOARD_LIST)) return;
			int game = Convert.ToInt32(p[1]);
			int typeMoney = Convert.ToInt32(p[3]);
			List<Board> boards = BoardsOf(game, typeMoney);
			SendMain(s, MessageTag.S_BOARD_LIST, new Dictionary<byte, object> {
				{ 1, game },
				{ 2, boards.Select(b => b.Id).ToArray() },
				{ 3, boards.Select(b => "Bàn " + b.Id).ToArray() },
				{ 4, boards.Select(b => b.Bet).ToArray() },
				{ 5, boards.Select(b => b.MaxPlayer).ToArray() },
				{ 6, boards.Select(b => b.Seated.Count()).ToArray() },
				{ 7, typeMoney },
			});
		}

		// A refusal for requests that need a logged-in player; true when refused.
		bool RefuseGuest(Session s, int tag)
		{
			if (s.Account != null) return false;
			SendMain(s, tag, null, 3, "Bạn chưa đăng nhập");
			return true;
		}

		// The web address lives as long as the process; it answers for the server started last,
		// and with 503 while that server is stopped.
		void StartHttp()
		{
			httpServer = this;
			if (http != null) return;
			http = new HttpListener();
			http.Prefixes.Add("http://127.0.0.1:" + Options.HttpPort + "/");
			http.Start();
			new Thread(ServeHttp) { IsBackground = true, Name = "GameServer http" }.Start();
		}

		static void ServeHttp()
		{
			while (true) {
				HttpListenerContext context = http.GetContext();
				Server server = httpServer;
				ServerOptions o = server.Options;
				string path = context.Request.Url.AbsolutePath;
				object body = null;
				if (path == "/version") {
					body = new { o.MuaZen, o.MuaGold, o.NapThe, o.DoiThuong, TimeReady = o.TimeReady.ToString() };
				} else if (path == "/maintain") {
					body = new { o.Maintain, Message = o.MaintainMessage };
				}
				context.Response.StatusCode = !server.running ? 503 : body == null ? 404 : 200;
				byte[] bytes = Encoding.UTF8.GetBytes(context.Response.StatusCode == 200 ? JsonSerializer.Serialize(body) : "");
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}
	}
}
