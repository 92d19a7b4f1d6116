// Stand-in for UnityEngine.Bounds: an axis-aligned box with real math.
namespace UnityEngine
{
    public struct Bounds
    {
        private Vector3 _center;
        private Vector3 _extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            _center = center;
            _extents = size * 0.5f;
        }

        public Vector3 center
        {
            get { return _center; }
            set { _center = value; }
        }

        public Vector3 size
        {
            get { return _extents * 2f; }
            set { _extents = value * 0.5f; }
        }

        /// <summary>
        /// Read-only here; Unity's Bounds also lets min and max be set.
        /// </summary>
        public Vector3 min { get { return _center - _extents; } }

        public Vector3 max { get { return _center + _extents; } }

        public void Encapsulate(Bounds bounds)
        {
            Vector3 a = min, b = max, c = bounds.min, d = bounds.max;
            Vector3 lo = new Vector3(System.Math.Min(a.x, c.x), System.Math.Min(a.y, c.y), System.Math.Min(a.z, c.z));
            Vector3 hi = new Vector3(System.Math.Max(b.x, d.x), System.Math.Max(b.y, d.y), System.Math.Max(b.z, d.z));
            _center = (lo + hi) * 0.5f;
            _extents = (hi - lo) * 0.5f;
        }
    }
}
