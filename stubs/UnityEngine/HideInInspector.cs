// Stand-in for UnityEngine.HideInInspector (engine, inspector only; the code also puts it on enums).
using System;

namespace UnityEngine
{
	public class HideInInspector : Attribute { }
}
