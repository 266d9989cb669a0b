// Stand-in for the plugins' event base (UnionAssets.FLE.EventDispatcher): a MonoBehaviour that calls
// the listeners added for an event name, in the order they were added.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
	public class EventDispatcher : MonoBehaviour
	{
		readonly Dictionary<string, List<Action<object>>> listeners = new Dictionary<string, List<Action<object>>>();

		public void addEventListener(string eventName, Action<object> handler)
		{
			if (!listeners.ContainsKey(eventName))
				listeners[eventName] = new List<Action<object>>();
			listeners[eventName].Add(handler);
		}

		public void dispatch(string eventName)
		{
			dispatch(eventName, null);
		}

		public void dispatch(string eventName, object data)
		{
			if (listeners.TryGetValue(eventName, out List<Action<object>> handlers))
				foreach (Action<object> handler in handlers.ToArray())
					handler(data);
		}
	}
}
