// Stand-in for the messenger the scripts use for events, which no registry serves: listeners by
// event name, with no argument or one. A broadcast with no listener does nothing.
using System;
using System.Collections.Generic;

public static class Messenger {
	static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	public static void AddListener(string eventType, Action handler) { Add(eventType, handler); }

	public static void Broadcast(string eventType) {
		Action handler = Get(eventType) as Action;
		if (handler != null)
			handler();
	}

	/// <summary>
	/// Drops every listener, before a new scene is built.
	/// </summary>
	public static void Cleanup() { eventTable.Clear(); }

	internal static void Add(string eventType, Delegate handler) {
		eventTable[eventType] = Delegate.Combine(Get(eventType), handler);
	}

	internal static Delegate Get(string eventType) {
		Delegate d;
		eventTable.TryGetValue(eventType, out d);
		return d;
	}
}

public static class Messenger<T> {
	public static void AddListener(string eventType, Action<T> handler) { Messenger.Add(eventType, handler); }

	public static void Broadcast(string eventType, T arg) {
		Action<T> handler = Messenger.Get(eventType) as Action<T>;
		if (handler != null)
			handler(arg);
	}
}
