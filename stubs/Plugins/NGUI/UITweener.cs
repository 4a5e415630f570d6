// Stand-in for NGUI (UITweener): the base of NGUI's tweens; plays its factor from 0 to 1 over duration seconds.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    private float mFactor;
    private bool mPlaying;

    /// <summary>Puts the tween back at its start (factor 0).</summary>
    public void ResetToBeginning()
    {
        mFactor = 0f;
        OnUpdate(0f, false);
    }

    /// <summary>Plays the tween towards its end over the next frames.</summary>
    public void PlayForward()
    {
        mPlaying = true;
    }

    protected void Update()
    {
        if (!mPlaying)
            return;
        mFactor = duration > 0f ? Mathf.Clamp01(mFactor + Time.deltaTime / duration) : 1f;
        bool finished = mFactor >= 1f;
        if (finished)
            mPlaying = false;
        OnUpdate(mFactor, finished);
    }

    /// <summary>Sets what the tween animates for the factor (0 at the start, 1 at the end).</summary>
    protected abstract void OnUpdate(float factor, bool isFinished);
}
