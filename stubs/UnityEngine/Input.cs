// Stand-in for UnityEngine.Input (engine): keys and the mouse as the host feeds them.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseDown; }
		public static bool GetMouseButton(int button) { return button == 0 && Engine.mouseHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.mouseUp; }
		public static Vector3 mousePosition { get { return Engine.mousePosition; } }
	}
}
