// Stand-in for the ease functions of DG.Tweening.Core.Easing (tween library): position 0..1 to eased 0..1.
using UnityEngine;

namespace DG.Tweening.Core.Easing
{
	internal static class EaseCurves
	{
		const float Back = 1.70158f;

		internal static float Evaluate(Ease ease, float t)
		{
			if (t <= 0) return 0;
			if (t >= 1) return 1;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InQuad: return t * t;
				case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
				case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
				case Ease.InBack: return t * t * ((Back + 1) * t - Back);
				case Ease.OutBack: t -= 1; return t * t * ((Back + 1) * t + Back) + 1;
				case Ease.OutElastic: return Mathf.Pow(2, -10 * t) * Mathf.Sin((10 * t - 0.75f) * 2 * Mathf.PI / 3) + 1;
				case Ease.InOutExpo: return t < 0.5f ? Mathf.Pow(2, 20 * t - 10) / 2 : 1 - Mathf.Pow(2, 10 - 20 * t) / 2;
				// Unlisted eases fall back to OutQuad here; DOTween computes each one.
				default: return t * (2 - t);
			}
		}
	}
}
