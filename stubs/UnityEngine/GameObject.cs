// Stand-in for Unity's engine classes (Unity is not on this machine): GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool isAsset, dying;
		readonly Transform tr;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			EngineHost.objects.Add(this);
		}

		public Transform transform { get { return tr; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get { return activeSelfFlag && !dying && !isAsset && !destroyed && (tr.parentT == null || tr.parentT.go.activeInHierarchy); }
		}

		internal bool inAsset { get { return tr.root.go.isAsset; } }

		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			activeSelfFlag = value;
			EngineHost.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is Behaviour b) EngineHost.behaviours.Add(b);
			EngineHost.Sync(c);
			return c;
		}

		public T GetComponent<T>() { return components.Find(c => c is T) is T t ? t : default(T); }

		public T[] GetComponents<T>() { return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (includeInactive || activeInHierarchy)
			{
				T t = GetComponent<T>();
				if (t != null) return t;
			}
			foreach (Transform child in tr.children)
			{
				T t = child.go.GetComponentInChildren<T>(includeInactive);
				if (t != null) return t;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive)
		{
			if (includeInactive || activeInHierarchy) list.AddRange(GetComponents<T>());
			foreach (Transform child in tr.children) child.go.Collect(list, includeInactive);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!EngineHost.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		/// <summary>
		/// Matches only on the object's own name. Unity's GameObject.Find treats a name containing
		/// '/' as a path through the hierarchy, but here such a name matches nothing unless an
		/// object is literally named that way.
		/// </summary>
		public static GameObject Find(string name)
		{
			return EngineHost.AllObjects.Find(go => go.activeInHierarchy && go.name == name);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
