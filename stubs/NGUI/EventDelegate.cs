// Stand-in for the NGUI toolkit's EventDelegate (outside code, not on this machine).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// A callback kept in the event lists of buttons, toggles, sliders and tweens. A method of a
// MonoBehaviour is kept as target and method name, so copies of a prefab call their own copy.
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
		mTarget = call.Target as MonoBehaviour;
		if (!ReferenceEquals(mTarget, null))
			mMethodName = call.Method.Name;
	}

	Callback Get()
	{
		if (mCallback == null && mTarget != null)
		{
			for (Type t = mTarget.GetType(); t != null && mCallback == null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null)
					mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, m);
			}
		}
		return mCallback;
	}

	// Runs the callback unless its MonoBehaviour has been destroyed.
	public bool Execute()
	{
		if (!ReferenceEquals(mTarget, null) && mTarget == null)
			return false;
		Callback call = Get();
		if (call == null)
			return false;
		call();
		return true;
	}

	// Runs every delegate that was in the list when the call began, even if one of them changes it.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate del in list.ToArray())
			del.Execute();
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		return Add(list, callback);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate del in list)
			if (del.Get() == callback)
				return del;
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}
}
