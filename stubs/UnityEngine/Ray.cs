// Stand-in for UnityEngine.Ray and UnityEngine.RaycastHit.
namespace UnityEngine
{
    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; set; }

        /// <summary>
        /// The setter stores the vector unnormalized, unlike Unity, which normalizes it.
        /// </summary>
        public Vector3 direction { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Vector3 point { get; set; }

        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }
}
