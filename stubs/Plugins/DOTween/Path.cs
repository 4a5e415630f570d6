// Stand-in for DOTween (DG.Tweening.Plugins.Core.PathCore.Path): the path of a DOPath tween, from the target's start position
// through the waypoints (straight or Catmull-Rom), walked at an even speed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>
    /// Samples a polyline from the start and waypoints (Catmull-Rom segments get max(1, resolution)
    /// points, with mirrored end points), stores running lengths, then GetPoint clamps perc to 0–1
    /// and interpolates within the segment holding that distance.
    /// </summary>
    public class Path
    {
        private List<Vector3> mPoints = new List<Vector3>();
        private List<float> mDistances = new List<float>();

        internal Path(PathType type, Vector3 start, Vector3[] waypoints, int resolution)
        {
            List<Vector3> wps = new List<Vector3>();
            wps.Add(start);
            wps.AddRange(waypoints);
            mPoints.Add(start);
            for (int i = 0; i + 1 < wps.Count; i++)
            {
                if (type == PathType.CatmullRom)
                {
                    Vector3 p0 = i > 0 ? wps[i - 1] : wps[i] + (wps[i] - wps[i + 1]);
                    Vector3 p3 = i + 2 < wps.Count ? wps[i + 2] : wps[i + 1] + (wps[i + 1] - wps[i]);
                    int steps = Math.Max(1, resolution);
                    for (int s = 1; s <= steps; s++)
                        mPoints.Add(CatmullRom(p0, wps[i], wps[i + 1], p3, (float)s / steps));
                }
                else
                {
                    mPoints.Add(wps[i + 1]);
                }
            }
            float total = 0f;
            mDistances.Add(0f);
            for (int i = 1; i < mPoints.Count; i++)
            {
                total += Vector3.Distance(mPoints[i - 1], mPoints[i]);
                mDistances.Add(total);
            }
        }

        /// <summary>The point at the share perc (0 to 1) of the path's length.</summary>
        internal Vector3 GetPoint(float perc)
        {
            float total = mDistances[mDistances.Count - 1];
            float d = Math.Max(0f, Math.Min(1f, perc)) * total;
            for (int i = 1; i < mPoints.Count; i++)
            {
                if (d <= mDistances[i])
                {
                    float length = mDistances[i] - mDistances[i - 1];
                    float t = length > 0f ? (d - mDistances[i - 1]) / length : 1f;
                    return mPoints[i - 1] + (mPoints[i] - mPoints[i - 1]) * t;
                }
            }
            return mPoints[mPoints.Count - 1];
        }

        private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t;
            float t3 = t2 * t;
            return (p1 * 2f + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * t2 + (p1 * 3f - p0 - p2 * 3f + p3) * t3) * 0.5f;
        }
    }
}
