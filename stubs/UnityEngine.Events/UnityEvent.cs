// Stand-in for UnityEngine.Events.UnityEvent (engine): a list of listeners called by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent
	{
		readonly List<Action> listeners = new List<Action>();

		public void AddListener(Action call) { listeners.Add(call); }
		public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
	}
}
