// Stand-in for DOTween (DG.Tweening.Core.DOTweenComponent): the hidden component on the kept "[DOTween]" object that
// advances the tweens every frame.
using UnityEngine;

namespace DG.Tweening.Core
{
    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
