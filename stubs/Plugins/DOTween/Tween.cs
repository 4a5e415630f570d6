// Stand-in for DOTween (DG.Tweening.Tween): a tween run by DOTween over the engine's frames: each frame it sets its values
// for the eased time, and at the end of its duration (each loop) it calls its callbacks.
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object id;
        internal object target;
        internal float duration;
        /// <summary>How many times it plays; -1 for ever.</summary>
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onStepComplete;
        internal TweenCallback onComplete;
        /// <summary>Takes the start values, on the first update.</summary>
        internal Action onStartup;
        /// <summary>Sets the tweened values for the eased position (0 at the start, 1 at the end).</summary>
        internal Action<float> onApply;
        internal bool isPlaying = true;
        /// <summary>False once the tween is killed or complete.</summary>
        internal bool isActive = true;

        private bool mStarted;
        private float mElapsed;
        private int mCompletedLoops;

        internal void Update(float deltaTime)
        {
            Startup();
            mElapsed += deltaTime;
            if (mElapsed < duration)
            {
                Apply(Evaluate(ease, mElapsed / duration));
                return;
            }
            Apply(1f);
            mCompletedLoops++;
            if (loops >= 0 && mCompletedLoops >= loops)
            {
                Finish();
                return;
            }
            mElapsed = duration > 0f ? Math.Min(mElapsed - duration, duration) : 0f;
            if (onStepComplete != null)
                onStepComplete();
        }

        /// <summary>Back to the start values; it plays again from there.</summary>
        internal void Rewind()
        {
            mElapsed = 0f;
            mCompletedLoops = 0;
            if (mStarted)
                Apply(0f);
        }

        /// <summary>Jumps to the end and calls the callbacks.</summary>
        internal void Complete()
        {
            Startup();
            Apply(1f);
            Finish();
        }

        private void Startup()
        {
            if (mStarted)
                return;
            mStarted = true;
            if (onStartup != null)
                onStartup();
        }

        private void Finish()
        {
            isActive = false;
            if (onStepComplete != null)
                onStepComplete();
            if (onComplete != null)
                onComplete();
        }

        private void Apply(float position)
        {
            if (onApply != null)
                onApply(position);
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutCirc:
                    return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
                default:
                    return -t * (t - 2f);
            }
        }
    }
}
