using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using UnityEngine;

/// <summary>
/// The host: the server stand-in in-process (or the one already running), the main scene, and the
/// frame loop through the main flow (connect, log in, lobby, Tài Xỉu, a bet, one round), printing
/// what the screen shows.
/// </summary>
static class Program
{
	static HashSet<string> shown = new HashSet<string>();

	static int Main(string[] args)
	{
		if (args.Length < 2)
		{
			Console.WriteLine("usage: dotnet run --project example -- <name> <password>");
			return 2;
		}
		Server server = new Server(new ServerOptions { TaiXiuBetSeconds = 10 });
		try
		{
			server.Start();
		}
		catch (SocketException)
		{
			Console.WriteLine("Dùng máy chủ đang chạy trên 127.0.0.1:4530");
		}
		Scene.Register();
		EngineHost.LoadScene("Main");
		try
		{
			return Run(args[0], args[1]);
		}
		finally
		{
			PhotonNetwork.Disconnect();
			server.Stop();
		}
	}

	static int Run(string name, string password)
	{
		if (!Step("Kết nối 127.0.0.1:4530", () => PhotonNetwork.room != null))
		{
			return 1;
		}
		PanelLogin login = GameController.Instance.PanelLogin;
		login.inputUsername.value = name;
		login.inputPassword.value = password;
		login.onLoginClick();
		Step("Đăng nhập " + name, () => GameController.IsLogin || GameController.Instance.Toast.gameObject.activeSelf);
		if (!GameController.IsLogin)
		{
			return 1;
		}
		GameItem taiXiu = GameController.Instance.PanelGeneral.Grid.GetComponentsInChildren<GameItem>().First(item => item.GameId == GameCode.TAI_XIU);
		UICamera.Click(taiXiu.gameObject);
		Step("Mở Tài Xỉu", () => MiniGameManager.Instance.TaiXiu.gameObject.activeSelf && !GameController.Instance.Loading.activeSelf);
		string session = TaiXiuManager.Instance.txPhien.text;
		TaiXiuManager.Instance.inputBetTai.value = "10000";
		TaiXiuManager.Instance.btBetTai();
		Step("Đặt 10.000 Zen cửa Tài", () => GameController.Instance.Toast.gameObject.activeSelf);
		Step("Chờ hết phiên", () => TaiXiuManager.Instance.txPhien.text != session, 60);
		return 0;
	}

	/// <summary>
	/// Runs frames at the clock's pace until done, printing each text as it appears on screen.
	/// </summary>
	static bool Step(string title, Func<bool> done, float seconds = 20)
	{
		Console.WriteLine("== " + title);
		DateTime end = DateTime.Now.AddSeconds(seconds);
		bool result;
		while (!(result = done()) && DateTime.Now < end)
		{
			EngineHost.Tick(0.02f);
			Thread.Sleep(20);
			Print();
		}
		Print();
		return result;
	}

	static void Print()
	{
		string[] texts = Scene.Screen().Split('\n');
		foreach (string text in texts)
		{
			if (!shown.Contains(text))
			{
				Console.WriteLine("   " + text.Replace("\n", " / "));
			}
		}
		shown = new HashSet<string>(texts);
	}
}
