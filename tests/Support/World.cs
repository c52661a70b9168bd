using System;
using System.IO;
using System.Reflection;
using GameServer;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One app run for a test: the server stand-in in-process on loopback, a fresh engine, the main
/// scene loaded, the game's static state as a new process would have it.
/// </summary>
public static class World
{
	public static Server Server;

	public static Server Start(ServerOptions options = null, bool withServer = true)
	{
		Stop();
		EngineHost.Reset();
		EngineHost.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "unity-stand-in", "test-" + Guid.NewGuid().ToString("N") + ".json");
		ResetStatics();
		WelsaLinSdk.Instance = new WelsaLinSdk();
		if (withServer)
		{
			Server = new Server(options ?? new ServerOptions());
			Server.Start();
		}
		Scene.Register();
		EngineHost.LoadScene("Main");
		return Server;
	}

	/// <summary>
	/// Waits for the connection the app opens at start, then logs in through the login screen.
	/// True when logged in; else the refusal is on the screen.
	/// </summary>
	public static bool Login(string name, string password)
	{
		RunUntil(() => PhotonNetwork.room != null);
		PanelLogin login = GameController.Instance.PanelLogin;
		login.inputUsername.value = name;
		login.inputPassword.value = password;
		login.onLoginClick();
		RunUntil(() => GameController.IsLogin || GameController.Instance.Toast.gameObject.activeSelf);
		return GameController.IsLogin;
	}

	public static bool RunUntil(Func<bool> condition, float maxSeconds = 10f)
	{
		return EngineHost.RunUntil(condition, maxSeconds);
	}

	public static void Stop()
	{
		PhotonNetwork.Disconnect();
		if (Server != null)
		{
			Server.Stop();
			Server = null;
		}
	}

	public static string Screen()
	{
		return Scene.Screen();
	}

	// Static fields back to their initial values, as in a new process.
	static void ResetStatics()
	{
		foreach (Type t in typeof(GameController).Assembly.GetTypes())
		{
			if (t.ContainsGenericParameters)
			{
				continue;
			}
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsLiteral && !f.IsInitOnly)
				{
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				}
			}
			if (t.TypeInitializer != null)
			{
				t.TypeInitializer.Invoke(null, null);
			}
		}
	}
}
