// Stand-in for the Unity engine (UnityEngine.Behaviour): a component that can be enabled; Awake once and
// OnEnable/OnDisable as it or its object turns on and off (the messages reach MonoBehaviour scripts).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool mEnabled = true;
        internal bool mAwoken;
        internal bool mStarted;
        internal bool mRunning;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                    return;
                mEnabled = value;
                if (mGameObject != null && mGameObject.Live && mGameObject.activeInHierarchy)
                {
                    if (value)
                        Activated();
                    else
                        Deactivated(false);
                }
            }
        }

        /// <summary>Running in the scene: alive, enabled, on an active object.</summary>
        internal bool Running
        {
            get { return !mDestroyed && mEnabled && mGameObject != null && mGameObject.Live && mGameObject.activeInHierarchy; }
        }

        /// <summary>Its object became active (or it was added to an active one, or enabled).</summary>
        internal void Activated()
        {
            if (!mAwoken)
            {
                mAwoken = true;
                Messages.Call(this, "Awake");
            }
            if (mEnabled && !mRunning && !mDestroyed && mGameObject.activeInHierarchy)
            {
                mRunning = true;
                Messages.Call(this, "OnEnable");
            }
        }

        /// <summary>It was disabled, or (objectOff) its object became inactive or is being destroyed.</summary>
        internal virtual void Deactivated(bool objectOff)
        {
            if (mRunning)
            {
                mRunning = false;
                Messages.Call(this, "OnDisable");
            }
        }
    }
}
