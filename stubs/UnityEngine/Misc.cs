// Stand-in for Unity's engine classes (Unity is not on this machine): Debug, Input, Application, SystemInfo, Screen, Camera, audio, colliders, resources, attributes.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine(e); }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }

		public static Vector3 mousePosition { get { return EngineHost.MousePosition; } }
	}

	public enum KeyCode
	{
		None = 0, Return = 13, Escape = 27
	}

	public static class Application
	{
		/// <summary>
		/// Only saves PlayerPrefs and raises QuitRequested. The process keeps running, and no
		/// OnApplicationQuit is called, unlike a Unity player, which exits.
		/// </summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			EngineHost.QuitRequested = true;
		}

		/// <summary>
		/// Only records the URL; nothing is opened.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.LastOpenedUrl = url; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] h = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(h).ToLowerInvariant();
			}
		}

		public static string deviceModel { get { return Environment.MachineName; } }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1280 by 720 and never follows a real window, as Unity's
		/// does.
		/// </summary>
		public static int width { get; } = 1280;
		public static int height { get; } = 720;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;

		// An orthographic camera: orthographicSize world units from the screen's middle to its top edge.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float k = orthographicSize / (Screen.height * 0.5f);
			return transform.position + new Vector3((p.x - Screen.width * 0.5f) * k, (p.y - Screen.height * 0.5f) * k, p.z);
		}
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		float playingUntil = -1f;

		// True while a clip started by Play or PlayOneShot is still sounding.
		public bool isPlaying { get { return isActiveAndEnabled && Time.time < playingUntil; } }

		public void Play() { PlayOneShot(clip); }

		public void PlayOneShot(AudioClip shot, float volumeScale = 1f)
		{
			if (shot != null && isActiveAndEnabled) playingUntil = Math.Max(playingUntil, Time.time + shot.length / Math.Abs(pitch));
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class TextAsset : Object
	{
		readonly byte[] data;

		internal TextAsset(byte[] data) { this.data = data; }

		public string text { get { return Encoding.UTF8.GetString(data); } }
	}

	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml" };

		/// <summary>
		/// Registered resources are looked up first. After that, only TextAssets are read from
		/// files under Assets/Resources beside the executable; any other type not registered gives
		/// null.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			Object o;
			if (EngineHost.resources.TryGetValue(path, out o)) return o as T;
			if (typeof(T) != typeof(TextAsset)) return null;
			foreach (string ext in textExtensions)
			{
				string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = System.IO.Path.GetFileName(path) } as T;
			}
			return null;
		}
	}

	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
