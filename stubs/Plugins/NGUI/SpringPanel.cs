// Stand-in for NGUI (SpringPanel): springs a scroll view's panel to a local position over the frames.
using System;
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    private bool mMoving;

    /// <summary>Starts (or retargets) the spring on the object and returns it.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
            sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.mMoving = true;
        return sp;
    }

    private void Update()
    {
        if (!mMoving)
            return;
        // NGUI's spring: each millisecond closes strength/1000 of the remaining distance.
        float ms = Math.Min(Time.deltaTime, 1f) * 1000f;
        float factor = 1f - (float)Math.Pow(1f - 0.001f * strength, ms);
        Vector3 pos = transform.localPosition;
        pos = pos + (target - pos) * factor;
        if (Vector3.Distance(pos, target) < 0.1f)
        {
            pos = target;
            mMoving = false;
        }
        transform.localPosition = pos;
    }
}
