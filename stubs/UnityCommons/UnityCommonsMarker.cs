// Stand-in for the UnityCommons namespace (a utility library), which src only imports.
namespace UnityCommons
{
	internal class UnityCommonsMarker { }
}
