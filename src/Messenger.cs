/*
 * Holds one combined Action per event name: adding chains delegates, removing the last listener
 * drops the key, and dispatching a name with no listeners does nothing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Global string-keyed events: listeners are plain actions, dispatched in the order added.
/// </summary>
public static class Messenger
{
	static readonly Dictionary<string, Action> events = new Dictionary<string, Action>();

	public static void AddListener(string eventName, Action listener)
	{
		// A missing key leaves current null; null plus a listener is just that listener.
		events.TryGetValue(eventName, out Action current);
		events[eventName] = current + listener;
	}

	public static void RemoveListener(string eventName, Action listener)
	{
		if (events.TryGetValue(eventName, out Action current))
		{
			current -= listener;
			if (current == null) events.Remove(eventName);
			else events[eventName] = current;
		}
	}

	public static void DispatchEvent(string eventName)
	{
		if (events.TryGetValue(eventName, out Action current))
		{
			current();
		}
	}
}
