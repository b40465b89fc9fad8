// Stand-in for DOTween's update loop (placeholder: filled by the tween work).
namespace DG.Tweening
{
    internal static class TweenRunner
    {
        internal static void Update(float deltaTime)
        {
        }

        internal static void Reset()
        {
        }
    }
}
