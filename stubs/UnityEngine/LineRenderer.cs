// Stand-in for UnityEngine.LineRenderer: keeps its line's points (nothing is drawn).
using System;

namespace UnityEngine
{
    public sealed class LineRenderer : Renderer
    {
        /// <summary>
        /// Starts with no points; a new Unity LineRenderer has two points.
        /// </summary>
        private Vector3[] _positions = new Vector3[0];

        public int positionCount
        {
            get { return _positions.Length; }
            set { Array.Resize(ref _positions, Math.Max(0, value)); }
        }

        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, _positions, Math.Min(positions.Length, _positions.Length));
        }

        public int GetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, _positions.Length);
            Array.Copy(_positions, positions, n);
            return n;
        }
    }
}
