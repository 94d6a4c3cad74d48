// Stand-in for DG.Tweening.Plugins.Core.PathCore (tween library): src imports the namespace but uses nothing in it.
namespace DG.Tweening.Plugins.Core.PathCore
{
	internal static class NamespaceMarker { }
}
