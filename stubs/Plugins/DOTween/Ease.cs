// Stand-in for DOTween (DG.Tweening.Ease): the eases the scripts name, plus OutQuad, DOTween's default; DOTween's numbers.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear = 1,
        OutQuad = 6,
        OutCirc = 21,
    }
}
