// Stand-in for the Unity engine's Physics: the world's settings and colliders; nothing is simulated here.
namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>The acceleration of gravity, the engine's default 9.81 down.</summary>
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
    }

    /// <summary>The shape an object is touched and clicked by; it only marks the object here.</summary>
    public class Collider : Component
    {
    }
}
