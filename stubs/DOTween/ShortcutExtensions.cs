// Stand-in for DG.Tweening.ShortcutExtensions (tween library): tweens of transforms and materials, and DOKill by target.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		/// <summary>
		/// snapping is ignored here, unlike DOTween, where it rounds the position to whole numbers.
		/// </summary>
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Add(target, duration, () =>
			{
				Vector3 from = target.localPosition;
				return p => target.localPosition = Vector3.LerpUnclamped(from, endValue, p);
			});
		}

		/// <summary>
		/// snapping is ignored here as well.
		/// </summary>
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Float(target, () => target.localPosition.x, x =>
			{
				Vector3 v = target.localPosition;
				v.x = x;
				target.localPosition = v;
			}, endValue, duration);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, () => target.localRotation, r => target.localRotation = r, endValue, duration, mode);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, () => target.rotation, r => target.rotation = r, endValue, duration, mode);
		}

		static Tweener Rotate(Transform target, Func<Quaternion> get, Action<Quaternion> set, Vector3 endValue, float duration, RotateMode mode)
		{
			return DOTween.Add(target, duration, () =>
			{
				Quaternion from = get();
				if (mode == RotateMode.LocalAxisAdd)
					return p => set(from * Quaternion.Euler(endValue * p));
				if (mode == RotateMode.FastBeyond360)
				{
					Vector3 fromEuler = from.eulerAngles;
					return p => set(Quaternion.Euler(Vector3.LerpUnclamped(fromEuler, endValue, p)));
				}
				Quaternion to = Quaternion.Euler(endValue);
				return p => set(Quaternion.Slerp(from, to, p));
			});
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Add(target, duration, () =>
			{
				Vector3 from = target.localScale;
				return p => target.localScale = Vector3.LerpUnclamped(from, endValue, p);
			});
		}

		/// <summary>Swings the scale by punch, vibrato times, dying out, and ends on the starting scale.</summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			// elasticity is ignored here; in DOTween it sets how far the swing goes back past the
			// starting scale.
			return DOTween.Add(target, duration, () =>
			{
				Vector3 from = target.localScale;
				return p => target.localScale = p >= 1 ? from : from + punch * (Mathf.Sin(Mathf.PI * vibrato * p) * (1 - p));
			});
		}

		/// <summary>Adds by to the scale over the duration, alongside any other scale tween.</summary>
		public static Tweener DOBlendableScaleBy(this Transform target, Vector3 by, float duration)
		{
			return DOTween.Add(target, duration, () =>
			{
				float done = 0;
				return p =>
				{
					target.localScale += by * (p - done);
					done = p;
				};
			});
		}

		public static Tweener DOFade(this Material target, float endValue, float duration)
		{
			return DOTween.Float(target, () => target.color.a, a =>
			{
				Color c = target.color;
				c.a = a;
				target.color = c;
			}, endValue, duration);
		}

		/// <summary>Kills the tweens of this target (a DelayedCall only when SetTarget gave it one); OnComplete runs only with complete.</summary>
		public static void DOKill(this Component target, bool complete = false)
		{
			// A tween whose id, but not target, is this component stays alive here, unlike
			// DOTween's DOKill, which matches either.
			DOTween.KillWhere(t => t.target == (object)target, complete);
		}
	}
}
