// Stand-in for UnityEngine.Collider and the collider shapes: values only (no physics runs).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;
    }

    public class CapsuleCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
    }
}
