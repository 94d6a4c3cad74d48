// Stand-in for UnityEngine.Camera (engine): nothing is drawn; screen and world points map one to
// one, so a press and release without movement is no drag.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (var go in StandIn.Engine.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						var cam = go.GetComponent<Camera>();
						if (cam && cam.enabled) return cam;
					}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}
}
