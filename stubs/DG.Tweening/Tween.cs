// Stand-in for DOTween's tweens (no engine here): a linear tween over game time on one target, advanced by TweenRunner.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode
    {
        Fast
    }

    public class Tween
    {
        private readonly float m_Duration;
        private readonly System.Action<float> m_Apply;
        private float m_Elapsed;
        private TweenCallback m_OnComplete;

        internal Tween(UnityEngine.Object target, float duration, System.Action<float> apply)
        {
            this.target = target;
            m_Duration = duration;
            m_Apply = apply;
            TweenRunner.Add(this);
        }

        internal UnityEngine.Object target { get; }

        // Completed tweens are always removed; keeping one alive would change nothing here.
        public Tween SetAutoKill(bool autoKillOnCompletion)
        {
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            m_OnComplete = action;
            return this;
        }

        // Moves the tween on by deltaTime; true once it has reached its end value.
        internal bool Advance(float deltaTime)
        {
            m_Elapsed += deltaTime;
            float p = m_Elapsed >= m_Duration - 0.0001f ? 1f : m_Elapsed / m_Duration;
            m_Apply(p);
            return p >= 1f;
        }

        internal void Complete()
        {
            if (m_OnComplete != null)
            {
                m_OnComplete();
            }
        }
    }
}
