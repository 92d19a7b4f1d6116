// Stand-in for UnityEngine.AI: navigation meshes are baked art and none is loaded here; a loaded scene is an
// empty open ground, so every point lies on its mesh and a path runs straight from the agent to the target.
// Its triangles are none (nothing to draw); the obstacle keeps its values.
namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }

        /// <summary>The loaded navigation mesh's triangles: none is loaded, so no vertex and no index.</summary>
        public static NavMeshTriangulation CalculateTriangulation()
        {
            return new NavMeshTriangulation { vertices = new Vector3[0], indices = new int[0] };
        }
    }

    public struct NavMeshTriangulation
    {
        public Vector3[] vertices;
        public int[] indices;
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        public float acceleration { get; set; } = 8f;
        public float angularSpeed { get; set; } = 120f;
        public int areaMask { get; set; } = -1;
        public bool autoBraking { get; set; } = true;
        public bool autoRepath { get; set; } = true;
        public bool autoTraverseOffMeshLink { get; set; } = true;
        public float speed { get; set; } = 3.5f;

        public bool isOnNavMesh { get { return enabled; } }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.Straight(transform.position, targetPosition);
            return true;
        }
    }

    public sealed class NavMeshObstacle : Behaviour
    {
        public bool carving { get; set; }

        public NavMeshObstacleShape shape { get; set; } = NavMeshObstacleShape.Box;
    }

    public enum NavMeshObstacleShape
    {
        Capsule = 0,
        Box = 1,
    }

    public sealed class NavMeshPath
    {
        public Vector3[] corners { get; private set; } = new Vector3[0];

        public NavMeshPathStatus status { get; private set; } = NavMeshPathStatus.PathInvalid;

        internal void Straight(Vector3 from, Vector3 to)
        {
            corners = new[] { from, to };
            status = NavMeshPathStatus.PathComplete;
        }
    }

    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2,
    }
}
