// Stand-in for DOTween (DG.Tweening.DOTween): keeps the running tweens, advances them each frame (through a hidden
// DOTweenComponent made on first use) and kills them by target or id.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static List<Tween> sTweens = new List<Tween>();
        private static DOTweenComponent sRunner;

        /// <summary>Kills the tweens with this target or id (completing them first if complete); returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in sTweens.ToArray())
            {
                if (!t.isActive || !(Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId)))
                    continue;
                count++;
                if (complete)
                    t.Complete();
                t.isActive = false;
            }
            sTweens.RemoveAll(t => !t.isActive);
            return count;
        }

        internal static void Add(Tween tween)
        {
            if (sRunner == null)
            {
                // A new runner means a fresh start: the tweens of the ended objects go.
                sTweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                sRunner = go.AddComponent<DOTweenComponent>();
            }
            sTweens.Add(tween);
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in sTweens.ToArray())
            {
                if (!t.isActive || !t.isPlaying)
                    continue;
                // As DOTween's safe mode: a tween whose target was destroyed is killed.
                if (t.target is UnityEngine.Object && (UnityEngine.Object)t.target == null)
                {
                    t.isActive = false;
                    continue;
                }
                t.Update(deltaTime);
            }
            sTweens.RemoveAll(t => !t.isActive);
        }
    }
}
