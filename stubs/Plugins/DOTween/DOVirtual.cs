// Stand-in for DOTween (DG.Tweening.DOVirtual): tweens of a plain value and delayed calls.
namespace DG.Tweening
{
    public static class DOVirtual
    {
        /// <summary>Tweens from from to to over duration seconds, handing each frame's value to onVirtualUpdate.</summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            Tweener t = new Tweener();
            t.duration = duration;
            t.onApply = position => onVirtualUpdate(from + (to - from) * position);
            DOTween.Add(t);
            return t;
        }

        /// <summary>Calls callback after delay seconds (the game never changes the time scale, so ignoreTimeScale changes nothing).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Tweener t = new Tweener();
            t.duration = delay;
            t.ease = Ease.Linear;
            t.onComplete = callback;
            DOTween.Add(t);
            return t;
        }
    }
}
