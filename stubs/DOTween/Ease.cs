// Stand-in for DG.Tweening.Ease (tween library): the ease curves the game names; Unset means the default (OutQuad).
namespace DG.Tweening
{
	public enum Ease
	{
		Unset,
		Linear,
		InQuad,
		OutQuad,
		InOutQuad,
		OutCubic,
		InBack,
		OutBack,
		OutElastic,
		InOutExpo
	}
}
