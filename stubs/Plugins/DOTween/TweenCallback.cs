// Stand-in for DOTween (DG.Tweening.TweenCallback): a tween callback without arguments.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
