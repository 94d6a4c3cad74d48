// Stand-in for DG.Tweening.Core.DOGetter<T> (tween library): reads the value DOTween.To moves.
namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
}
