// Stand-in for DG.Tweening.Tween (tween library): one timed animation or delayed call, stepped by DOTween's frame tick.
using System;
using DG.Tweening.Core.Easing;
using UnityEngine.StandIn;

namespace DG.Tweening
{
	public abstract class Tween
	{
		const double Epsilon = 1e-4;

		internal object target, id;
		internal float delay, duration;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete, onUpdate;
		internal bool killed;
		double elapsed;
		bool started;

		/// <summary>Reads the start value (once, when the delay is over).</summary>
		internal abstract void Begin();
		/// <summary>Sets the value for an eased position (0 = start, 1 = end).</summary>
		internal abstract void Apply(float position);

		internal void Step(float deltaTime)
		{
			elapsed += deltaTime;
			if (elapsed + Epsilon < delay) return;
			double time = elapsed - delay;
			bool done = loops >= 0 && time + Epsilon >= duration * Math.Max(loops, 1);
			Move(done ? EndPosition() : Position(time));
			if (onUpdate != null && !killed) Engine.Guard(() => onUpdate());
			if (done && !killed) Complete();
		}

		internal void Stop(bool complete)
		{
			if (killed) return;
			if (!complete) { DOTween.Remove(this); return; }
			Move(EndPosition());
			Complete();
		}

		void Move(float position)
		{
			if (!started)
			{
				started = true;
				Engine.Guard(Begin);
			}
			Engine.Guard(() => Apply(EaseCurves.Evaluate(ease, position)));
		}

		void Complete()
		{
			DOTween.Remove(this);
			if (onComplete != null) Engine.Guard(() => onComplete());
		}

		float Position(double time)
		{
			if (duration <= 0) return 1;
			double loop = Math.Floor(time / duration);
			float position = (float)(time / duration - loop);
			return loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - position : position;
		}

		float EndPosition() { return loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0 : 1; }
	}
}
