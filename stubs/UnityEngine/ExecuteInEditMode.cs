// Stand-in for UnityEngine.ExecuteInEditMode (engine, editor only).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }
}
