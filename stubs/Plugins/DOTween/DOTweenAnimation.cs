// Stand-in for DOTween Pro (DG.Tweening.DOTweenAnimation): a tween set up on the object (here a move of its local position to
// endValueV3), played, paused and restarted by the scripts; the inspector's step/complete events are message names sent to the
// object and its parents.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1f;
        /// <summary>How many times it plays; -1 for ever.</summary>
        public int loops = 1;
        public Ease easeType = Ease.OutQuad;
        /// <summary>The local position the object moves to.</summary>
        public Vector3 endValueV3;
        public bool autoPlay = true;
        /// <summary>Message sent at the end of each loop.</summary>
        public string onStepComplete;
        /// <summary>Message sent at the end of the last loop.</summary>
        public string onComplete;

        private Tweener mTween;
        private Vector3 mStart;

        private void Start()
        {
            if (mTween != null)
                return;
            CreateTween();
            mTween.isPlaying = autoPlay;
        }

        public void DOPlay()
        {
            if (mTween == null)
                CreateTween();
            mTween.isPlaying = true;
        }

        public void DOPause()
        {
            if (mTween != null)
                mTween.isPlaying = false;
        }

        /// <summary>Plays again from the start.</summary>
        public void DORestart()
        {
            if (mTween == null || !mTween.isActive)
                CreateTween();
            else
                mTween.Rewind();
            mTween.isPlaying = true;
        }

        private void CreateTween()
        {
            if (mTween == null)
                mStart = transform.localPosition;
            Tweener t = new Tweener();
            t.target = transform;
            t.duration = duration;
            t.loops = loops;
            t.ease = easeType;
            t.onStartup = () => transform.localPosition = mStart;
            t.onApply = position => transform.localPosition = mStart + (endValueV3 - mStart) * position;
            t.onStepComplete = () => SendUpwards(onStepComplete);
            t.onComplete = () => SendUpwards(onComplete);
            DOTween.Add(t);
            mTween = t;
        }

        private void SendUpwards(string message)
        {
            if (string.IsNullOrEmpty(message))
                return;
            for (Transform t = transform; t != null; t = t.parent)
                t.gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }
    }
}
