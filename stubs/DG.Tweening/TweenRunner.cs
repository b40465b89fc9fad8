// Stand-in for DOTween's update loop (no engine here): Engine.Step advances every live tween once a frame, in creation order.
using System.Collections.Generic;

namespace DG.Tweening
{
    internal static class TweenRunner
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            s_Tweens.Add(tween);
        }

        // Tweens made during this update (e.g. in OnComplete) start with the next one.
        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (!s_Tweens.Contains(tween))
                {
                    continue;
                }
                if (tween.target == null)
                {
                    s_Tweens.Remove(tween);
                    continue;
                }
                if (tween.Advance(deltaTime))
                {
                    s_Tweens.Remove(tween);
                    tween.Complete();
                }
            }
        }

        internal static int Kill(UnityEngine.Object target)
        {
            return s_Tweens.RemoveAll(t => ReferenceEquals(t.target, target));
        }

        internal static void Reset()
        {
            s_Tweens.Clear();
        }
    }
}
