// Stands in for the native side of the store, ad and sign-in plugins answering the game: each answer comes on the
// main thread on a later frame (after the call that asked for it has returned), run by a hidden object.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PluginCallbacks : MonoBehaviour
{
	private static PluginCallbacks s_runner;
	private static readonly List<Action> s_pending = new List<Action>();
	private static readonly Func<bool> s_busy = () => s_runner != null && s_pending.Count > 0;

	internal static void Post(Action answer)
	{
		if (s_runner == null)
		{
			// a fresh world: answers meant for the old one are dropped
			s_pending.Clear();
			GameObject obj = new GameObject("PluginCallbacks");
			obj.hideFlags = HideFlags.HideAndDontSave;
			DontDestroyOnLoad(obj);
			s_runner = obj.AddComponent<PluginCallbacks>();
		}
		if (!Engine.BusyChecks.Contains(s_busy))
		{
			Engine.BusyChecks.Add(s_busy);
		}
		s_pending.Add(answer);
	}

	// The handlers of an event whose objects still live (a handler on a destroyed object is skipped).
	internal static T Live<T>(T handlers) where T : Delegate
	{
		Delegate live = null;
		if (handlers != null)
		{
			foreach (Delegate handler in handlers.GetInvocationList())
			{
				UnityEngine.Object target = handler.Target as UnityEngine.Object;
				if (!(handler.Target is UnityEngine.Object) || target != null)
				{
					live = Delegate.Combine(live, handler);
				}
			}
		}
		return (T)live;
	}

	void Update()
	{
		Action[] due = s_pending.ToArray();
		s_pending.Clear();
		foreach (Action answer in due)
		{
			answer();
		}
	}
}
