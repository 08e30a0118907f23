// Stand-in for the Unity engine's Physics: the world's settings, colliders and rigidbodies' state;
// nothing is simulated here.
namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>The acceleration of gravity, the engine's default 9.81 down.</summary>
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
    }

    /// <summary>A body under physics; it keeps what scripts set and moves nothing.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        /// <summary>Moved only by scripts, not by the physics, while set.</summary>
        public bool isKinematic { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;
    }

    /// <summary>The shape an object is touched and clicked by; it only marks the object here.</summary>
    public class Collider : Component
    {
    }

    /// <summary>A box-shaped collider; its size (local, a unit cube by default) is kept as set.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }
}
