// Stand-in for UnityEngine.Events.UnityEvent (engine): the game adds no listener, so Invoke calls nothing.
using System;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent
	{
		public void Invoke() { }
	}
}
