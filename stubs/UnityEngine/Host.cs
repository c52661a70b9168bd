// Stand-in for Unity's engine classes (Unity is not on this machine): the player loop, coroutines, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		internal static bool inFrame;
		internal static int deferDepth;
		internal static string activeScene = "";
		static string pendingScene;

		public static readonly List<Action> FrameHooks = new List<Action>();
		public static Vector3 MousePosition;
		public static bool QuitRequested;
		public static string LastOpenedUrl;

		public static string PlayerPrefsPath
		{
			get { return PlayerPrefs.path; }
			set { PlayerPrefs.path = value; PlayerPrefs.Load(); }
		}

		public static List<GameObject> AllObjects
		{
			get { return objects.FindAll(o => !o.destroyed && !o.inAsset); }
		}

		public static void Reset()
		{
			for (int round = 0; round < 3 && objects.Count > 0; round++)
			{
				foreach (GameObject go in objects.ToArray())
					if (go.transform.parent == null) DestroyObject(go);
				objects.RemoveAll(o => o.destroyed);
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			resources.Clear();
			scenes.Clear();
			FrameHooks.Clear();
			keysPressed.Clear();
			keysDown.Clear();
			inFrame = false;
			deferDepth = 0;
			activeScene = "";
			pendingScene = null;
			MousePosition = Vector3.zero;
			QuitRequested = false;
			LastOpenedUrl = null;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.frameCount = 0;
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void RegisterResource(string path, Object asset)
		{
			resources[path] = asset;
			if (asset is GameObject go) MakePrefab(go);
		}

		// Turns a built object tree into a prefab asset: out of the scene, no scripts run on it, kept across scene loads.
		static void MakePrefab(GameObject go)
		{
			go.transform.SetParent(null, false);
			go.isAsset = true;
			Refresh(go);
		}

		public static void PressKey(KeyCode k) { keysPressed.Add(k); }

		public static void Run(float seconds, float dt = 0.02f)
		{
			for (int n = (int)Math.Ceiling(seconds / dt - 1e-3); n > 0; n--) Tick(dt);
		}

		public static bool RunUntil(Func<bool> cond, float maxSeconds = 10f, float dt = 0.02f)
		{
			float end = Time.time + maxSeconds;
			while (!cond())
			{
				if (Time.time >= end) return false;
				Tick(dt);
				Thread.Sleep(1);
			}
			return true;
		}

		/// <summary>
		/// Runs one frame in this order: frame hooks, any queued scene load, Start, Update,
		/// coroutine steps, LateUpdate, then queued destroys. Unlike Unity's player loop, it never
		/// calls FixedUpdate.
		/// </summary>
		public static void Tick(float dt = 0.02f)
		{
			if (inFrame) return;
			inFrame = true;
			try
			{
				Time.deltaTime = dt;
				Time.time += dt;
				Time.frameCount++;
				keysDown.Clear();
				keysDown.UnionWith(keysPressed);
				keysPressed.Clear();
				foreach (Action hook in FrameHooks.ToArray()) Guard(hook);
				if (pendingScene != null)
				{
					string s = pendingScene;
					pendingScene = null;
					LoadScene(s);
				}
				Behaviour[] all = behaviours.ToArray();
				foreach (Behaviour b in all)
					if (b.onEnabled && !b.started && !b.destroyed)
					{
						b.started = true;
						if (Call(b, "Start") is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
					}
				foreach (Behaviour b in all)
					if (b.onEnabled && b.started && !b.destroyed) Call(b, "Update");
				foreach (Coroutine c in coroutines.ToArray())
					if (!c.done && c.Ready()) c.Step();
				var resumed = new HashSet<Coroutine>();
				for (bool again = true; again; )
				{
					again = false;
					foreach (Coroutine c in coroutines.ToArray())
						if (!c.done && c.wait is Coroutine inner && inner.done && resumed.Add(c)) { c.Step(); again = true; }
				}
				coroutines.RemoveAll(c => c.done);
				foreach (Behaviour b in all)
					if (b.onEnabled && b.started && !b.destroyed) Call(b, "LateUpdate");
				while (pendingDestroy.Count > 0)
				{
					Object o = pendingDestroy[0];
					pendingDestroy.RemoveAt(0);
					Object.DestroyImmediate(o);
				}
			}
			finally
			{
				inFrame = false;
				keysDown.Clear();
			}
		}

		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.isAsset && go.transform.parent == null) DestroyObject(go);
			activeScene = name;
			deferDepth++;
			try { build(); }
			finally { deferDepth--; }
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray()) Sync(c);
		}

		internal static void RequestScene(string name)
		{
			// Outside a frame, the scene loads at once, before LoadScene returns. Unity always
			// waits until the next frame to load.
			if (inFrame) pendingScene = name;
			else LoadScene(name);
		}

		// Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's activity.
		internal static void Sync(Component c)
		{
			var b = c as Behaviour;
			if (b == null || deferDepth > 0 || b.destroyed) return;
			if (c.gameObject.activeInHierarchy && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			bool active = c.gameObject.activeInHierarchy;
			bool on = active && b.enabledFlag && !b.destroyed;
			if (on != b.onEnabled)
			{
				b.onEnabled = on;
				Call(b, on ? "OnEnable" : "OnDisable");
			}
			if (!active && b is MonoBehaviour mb) mb.StopAllCoroutines();
		}

		internal static void Refresh(GameObject go)
		{
			if (deferDepth > 0) return;
			foreach (Component c in go.components.ToArray()) Sync(c);
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		internal static void DestroyObject(GameObject go)
		{
			if (go.destroyed) return;
			MarkDying(go);
			int defer = deferDepth;
			deferDepth = 0;
			try { Refresh(go); }
			finally { deferDepth = defer; }
			CallDestroy(go);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			MarkDestroyed(go);
		}

		static void MarkDying(GameObject go)
		{
			go.dying = true;
			foreach (Transform t in go.transform.children) MarkDying(t.gameObject);
		}

		static void CallDestroy(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour b && b.awoken) Call(b, "OnDestroy");
			foreach (Transform t in go.transform.children.ToArray()) CallDestroy(t.gameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				if (c is Behaviour b) behaviours.Remove(b);
			}
			foreach (Transform t in go.transform.children) MarkDestroyed(t.gameObject);
		}

		internal static void DestroyComponent(Component c)
		{
			// Destroying a Transform silently does nothing here, whereas Unity refuses with a
			// logged error.
			if (c is Transform) return;
			if (c is Behaviour b)
			{
				if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
				if (b is MonoBehaviour mb) mb.StopAllCoroutines();
				if (b.awoken) Call(b, "OnDestroy");
				behaviours.Remove(b);
			}
			c.gameObject.components.Remove(c);
			c.destroyed = true;
		}

		static MethodInfo Find(Type type, string name, bool allowArg)
		{
			string key = type.FullName + ":" + name + ":" + allowArg;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= (allowArg ? 1 : 0) && !mi.IsGenericMethodDefinition)
					{
						m = mi;
						if (mi.GetParameters().Length == 1) break;
					}
			methods[key] = m;
			return m;
		}

		internal static object Call(Behaviour b, string name) { return Invoke(b, name, null, false); }

		// Calls a method by name as Unity does (any access level); logs what it throws. Returns its result.
		internal static object Invoke(Component c, string name, object value, bool allowArg)
		{
			MethodInfo m = Find(c.GetType(), name, allowArg);
			if (m == null) return null;
			try { return m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && Find(c.GetType(), name, true) != null)
				{
					any = true;
					Invoke(c, name, value, true);
				}
			return any;
		}

		internal static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(owner, routine, methodName);
			owner.routines.Add(c);
			coroutines.Add(c);
			c.Step();
			return c;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal readonly string methodName;
		internal bool done;
		internal object wait;
		int waitFrame;
		float until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.methodName = methodName;
			stack.Push(routine);
		}

		internal void Stop()
		{
			done = true;
			owner.routines.Remove(this);
		}

		internal bool Ready()
		{
			if (wait is WaitForSeconds) return Time.frameCount > waitFrame && Time.time + 1e-4f >= until;
			if (wait is Coroutine c) return c.done;
			return Time.frameCount > waitFrame;
		}

		internal void Step()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (done) return;
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) { Stop(); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator inner) { stack.Push(inner); continue; }
				wait = y;
				waitFrame = Time.frameCount;
				if (y is WaitForSeconds w) until = Time.time + w.seconds;
				return;
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = EngineHost.activeScene }; }

		public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }
	}
}
