// Stand-in for DOTween (DG.Tweening.Core.TweenerCore): a tweener with its end value and plug-in options (the path tween).
namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 endValue;
        public TPlugOptions plugOptions;
    }
}
