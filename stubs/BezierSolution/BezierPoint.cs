// Stand-in for Bezier Solution's BezierPoint: an end point of a BezierSpline with its two control points.
using UnityEngine;

namespace BezierSolution
{
	public class BezierPoint : MonoBehaviour
	{
		/// <summary>Extra data carried by a point (see ExtraDataLerpFunction).</summary>
		public struct ExtraData
		{
		}

		private Vector3 _precedingControlPointLocalPosition = new Vector3( -1f, 0f, 0f );
		private Vector3 _followingControlPointLocalPosition = new Vector3( 1f, 0f, 0f );
		private Vector3 _normal = Vector3.up;

		internal Vector3 CachedPosition { get; private set; }
		internal Vector3 CachedPrecedingControlPoint { get; private set; }
		internal Vector3 CachedFollowingControlPoint { get; private set; }

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		/// <summary>Control point before this point, in the point's local space.</summary>
		public Vector3 precedingControlPointLocalPosition
		{
			get { return _precedingControlPointLocalPosition; }
			set { _precedingControlPointLocalPosition = value; }
		}

		/// <summary>Control point after this point, in the point's local space.</summary>
		public Vector3 followingControlPointLocalPosition
		{
			get { return _followingControlPointLocalPosition; }
			set { _followingControlPointLocalPosition = value; }
		}

		public Vector3 normal
		{
			get { return _normal; }
			set { _normal = value; }
		}

		/// <summary>Takes the point's current transform and control points into the curve.</summary>
		public void Refresh()
		{
			CachedPosition = transform.position;
			CachedPrecedingControlPoint = ToWorld( _precedingControlPointLocalPosition );
			CachedFollowingControlPoint = ToWorld( _followingControlPointLocalPosition );
		}

		private Vector3 ToWorld( Vector3 localPosition )
		{
			return transform.position + transform.rotation * localPosition;
		}
	}
}
