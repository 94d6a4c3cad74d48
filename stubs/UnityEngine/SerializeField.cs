// Stand-in for UnityEngine.SerializeField (engine): a private field that is saved and copied.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
