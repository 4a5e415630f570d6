// Stand-in for DOTween (DG.Tweening.PathType): straight segments or a Catmull-Rom curve through the waypoints.
namespace DG.Tweening
{
    public enum PathType
    {
        Linear = 0,
        CatmullRom = 1,
    }
}
