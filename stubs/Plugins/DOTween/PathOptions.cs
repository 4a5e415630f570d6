// Stand-in for DOTween (DG.Tweening.Plugins.Options.PathOptions): a path tween's look-ahead.
namespace DG.Tweening.Plugins.Options
{
    public struct PathOptions
    {
        /// <summary>How far ahead on the path (share of it) the target looks; 0: its rotation is left alone.</summary>
        public float lookAhead;
    }
}
