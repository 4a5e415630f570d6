// Stand-in for DOTween (DG.Tweening.PathMode): how a path tween orients its target; the scripts use Full3D.
namespace DG.Tweening
{
    public enum PathMode
    {
        Full3D = 1,
    }
}
