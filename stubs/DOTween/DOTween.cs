// Stand-in for DG.Tweening.DOTween (tween library): the tween list, ticked once a frame by the engine stand-in, and its kills.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.StandIn;

namespace DG.Tweening
{
	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static bool hooked;

		internal static Tweener Add(object target, float duration, Func<Action<float>> setup)
		{
			if (!hooked)
			{
				hooked = true;
				Engine.frameSystems.Add(Tick);
				Engine.resetHooks.Add(() => Clear());
			}
			var tween = new Tweener(target, duration, setup);
			tweens.Add(tween);
			return tween;
		}

		internal static Tweener Float(object target, Func<float> get, Action<float> set, float endValue, float duration)
		{
			return Add(target, duration, () =>
			{
				float from = get();
				return p => set(p == 1 ? endValue : from + (endValue - from) * p);
			});
		}

		static void Tick()
		{
			foreach (var tween in tweens.ToArray())
			{
				if (tween.killed) continue;
				if (tween.target is UnityEngine.Object o && !o) Remove(tween);
				else tween.Step(Time.deltaTime);
			}
		}

		internal static void Remove(Tween tween)
		{
			tween.killed = true;
			tweens.Remove(tween);
		}

		internal static void KillWhere(Func<Tween, bool> match, bool complete)
		{
			foreach (var tween in tweens.Where(match).ToArray()) tween.Stop(complete);
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Float(null, () => getter(), x => setter(x), endValue, duration);
		}

		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return Add(null, duration, () =>
			{
				int from = getter();
				return p => setter((int)Math.Round(from + (endValue - from) * (double)p));
			});
		}

		/// <summary>
		/// Matches only an id given by SetId, unlike DOTween, whose Kill also matches a tween's
		/// target.
		/// </summary>
		public static void Kill(object id, bool complete = false) { KillWhere(t => Equals(t.id, id), complete); }
		public static void KillAll(bool complete = false) { KillWhere(t => true, complete); }

		/// <summary>
		/// destroy is ignored here; in DOTween it also destroys DOTween's own object and resets its
		/// settings.
		/// </summary>
		public static void Clear(bool destroy = false)
		{
			foreach (var tween in tweens) tween.killed = true;
			tweens.Clear();
		}
	}
}
