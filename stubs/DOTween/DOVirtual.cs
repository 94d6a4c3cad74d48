// Stand-in for DG.Tweening.DOVirtual (tween library): delayed calls, a virtual float tween and eased values.
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
	public static class DOVirtual
	{
		/// <summary>
		/// ignoreTimeScale is ignored: the delay counts scaled frame time.
		/// </summary>
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			var tween = DOTween.Add(null, 0, null);
			tween.delay = delay;
			tween.onComplete = callback;
			return tween;
		}

		public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
		{
			return DOTween.Float(null, () => from, x => onVirtualUpdate(x), to, duration);
		}

		public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
		{
			return from + (to - from) * EaseCurves.Evaluate(easeType, lifetimePercentage);
		}
	}
}
