// Stand-in for DG.Tweening.LoopType (tween library): Restart starts each loop over, Yoyo goes back and forth.
namespace DG.Tweening
{
	public enum LoopType
	{
		Restart,
		Yoyo
	}
}
