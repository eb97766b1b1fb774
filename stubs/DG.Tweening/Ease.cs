// Replaces DOTween's Ease: OutQuad is the default.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad
    }
}
