// Stand-in for UnityEngine.Behaviour (engine): a component that can be enabled and disabled.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
					Engine.Send(mb, value ? "OnEnable" : "OnDisable");
			}
		}

		public bool isActiveAndEnabled { get { return isEnabled && !destroyed && gameObject.activeInHierarchy; } }
	}
}
