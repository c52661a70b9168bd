using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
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
		GameController.Instance.Toast.gameObject.SetActive(false);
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

	static Dictionary<FieldInfo, object> initialStatics;

	// The game's static fields back to the values they had at the first start, as in a new process.
	static void ResetStatics()
	{
		if (initialStatics == null)
		{
			initialStatics = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(GameController).Assembly.GetTypes())
			{
				if (t.ContainsGenericParameters)
				{
					continue;
				}
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsLiteral && !f.IsInitOnly)
					{
						initialStatics[f] = f.GetValue(null);
					}
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> field in initialStatics)
		{
			field.Key.SetValue(null, field.Value);
		}
	}
}
