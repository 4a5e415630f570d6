// Stand-in for DOTween (DG.Tweening.ShortcutExtensions): the Transform tweens the scripts use (local X move, path).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Moves the local X from where it is when the tween starts to endValue.</summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            Tweener t = new Tweener();
            t.target = target;
            t.duration = duration;
            float startX = 0f;
            t.onStartup = () => startX = target.localPosition.x;
            t.onApply = position =>
            {
                Vector3 pos = target.localPosition;
                target.localPosition = new Vector3(startX + (endValue - startX) * position, pos.y, pos.z);
            };
            DOTween.Add(t);
            return t;
        }

        /// <summary>Moves the world position from where it is when the tween starts through the waypoints.</summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            TweenerCore<Vector3, Path, PathOptions> t = new TweenerCore<Vector3, Path, PathOptions>();
            t.target = target;
            t.duration = duration;
            t.onStartup = () => t.endValue = new Path(pathType, target.position, path, resolution);
            t.onApply = position =>
            {
                Vector3 pos = t.endValue.GetPoint(position);
                target.position = pos;
                if (t.plugOptions.lookAhead > 0f)
                {
                    Vector3 ahead = t.endValue.GetPoint(position + t.plugOptions.lookAhead);
                    if (ahead != pos)
                        target.rotation = Quaternion.LookRotation(ahead - pos);
                }
            };
            DOTween.Add(t);
            return t;
        }
    }
}
