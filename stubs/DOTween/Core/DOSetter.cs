// Stand-in for DG.Tweening.Core.DOSetter<T> (tween library): writes the value DOTween.To moves.
namespace DG.Tweening.Core
{
	public delegate void DOSetter<in T>(T pNewValue);
}
