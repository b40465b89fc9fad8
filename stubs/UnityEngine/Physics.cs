// Stand-in for Unity's physics (placeholder: filled by the physics work).
namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        internal static void Step()
        {
        }

        internal static void Reset()
        {
        }
    }
}
