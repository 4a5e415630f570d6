// Stand-in for DOTween (DG.Tweening.TweenCallback<T>): a tween callback that gets the tweened value.
namespace DG.Tweening
{
    public delegate void TweenCallback<in T>(T value);
}
