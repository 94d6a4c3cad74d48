// Stand-in for DG.Tweening.Tweener (tween library): a tween of one value; the setup reads the start value and returns the setter.
using System;

namespace DG.Tweening
{
	public class Tweener : Tween
	{
		readonly Func<Action<float>> setup;
		Action<float> apply;

		internal Tweener(object target, float duration, Func<Action<float>> setup)
		{
			this.target = target;
			this.duration = duration;
			this.setup = setup;
		}

		internal override void Begin() { apply = setup?.Invoke(); }
		internal override void Apply(float position) { apply?.Invoke(position); }
	}
}
