// Stand-in for DG.Tweening.Plugins.Options (tween library): src imports the namespace but uses nothing in it.
namespace DG.Tweening.Plugins.Options
{
	internal static class NamespaceMarker { }
}
