// Stand-in for DOTween (DG.Tweening.Tweener): a tween of values (DOVirtual.Float, the Transform shortcuts).
namespace DG.Tweening
{
    public class Tweener : Tween
    {
    }
}
