// Stand-in for DG.Tweening.TweenExtensions (tween library): killing one tween.
namespace DG.Tweening
{
	public static class TweenExtensions
	{
		/// <summary>Removes the tween; with complete it first jumps to the end and calls OnComplete.</summary>
		public static void Kill(this Tween t, bool complete = false) { t.Stop(complete); }
	}
}
