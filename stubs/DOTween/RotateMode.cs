// Stand-in for DG.Tweening.RotateMode (tween library): how rotation tweens reach their end value.
namespace DG.Tweening
{
	public enum RotateMode
	{
		Fast,
		FastBeyond360,
		LocalAxisAdd
	}
}
