// Stand-in for DG.Tweening.DOTweenModuleUI (tween library's UI module): tweens of anchored positions, colours and fades.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class DOTweenModuleUI
	{
		/// <summary>
		/// snapping is ignored here; in DOTween it rounds the tweened values to whole numbers.
		/// </summary>
		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return DOTween.Add(target, duration, () =>
			{
				Vector2 from = target.anchoredPosition;
				return p => target.anchoredPosition = Vector2.LerpUnclamped(from, endValue, p);
			});
		}

		public static Tweener DOColor(this Image target, Color endValue, float duration)
		{
			return DOTween.Add(target, duration, () =>
			{
				Color from = target.color;
				return p => target.color = Color.LerpUnclamped(from, endValue, p);
			});
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return DOTween.Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
		}

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return DOTween.Float(target, () => target.color.a, a =>
			{
				Color c = target.color;
				c.a = a;
				target.color = c;
			}, endValue, duration);
		}
	}
}
