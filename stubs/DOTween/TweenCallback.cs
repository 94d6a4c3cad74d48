// Stand-in for DG.Tweening.TweenCallback and TweenCallback<T> (tween library): the callback delegates.
namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate void TweenCallback<in T>(T value);
}
