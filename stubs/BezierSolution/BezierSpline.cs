// Stand-in for Bezier Solution's BezierSpline component (the game's src/BezierSolution holds the library's
// enums and delegates, not the class): a chain of BezierPoint children joined by cubic curves.
using System.Collections.Generic;
using UnityEngine;

namespace BezierSolution
{
	public class BezierSpline : MonoBehaviour
	{
		/// <summary>The points in path order.</summary>
		public List<BezierPoint> endPoints = new List<BezierPoint>();

		/// <summary>When set, the last point joins back to the first.</summary>
		public bool loop { get; set; }

		public int Count { get { return endPoints.Count; } }

		/// <summary>Creates a point as a child of the spline and puts it at index in the path.</summary>
		public BezierPoint InsertNewPointAt( int index )
		{
			GameObject pointObject = new GameObject( "Point" );
			pointObject.transform.SetParent( transform, false );
			BezierPoint point = pointObject.AddComponent<BezierPoint>();
			endPoints.Insert( index, point );
			point.Refresh();
			return point;
		}

		private int SegmentCount { get { return endPoints.Count < 2 ? 0 : ( loop ? endPoints.Count : endPoints.Count - 1 ); } }

		/// <summary>Finds the segment and the t within it for a normalizedT over the whole spline.</summary>
		private int Segment( float normalizedT, out float localT )
		{
			int segments = SegmentCount;
			float t = Mathf.Clamp01( normalizedT ) * segments;
			int index = System.Math.Min( (int) t, segments - 1 );
			localT = t - index;
			return index;
		}

		public Vector3 GetPoint( float normalizedT )
		{
			float t;
			int index = Segment( normalizedT, out t );
			BezierPoint start = endPoints[index], end = endPoints[( index + 1 ) % endPoints.Count];
			float u = 1f - t;
			return u * u * u * start.CachedPosition + 3f * u * u * t * start.CachedFollowingControlPoint
				+ 3f * u * t * t * end.CachedPrecedingControlPoint + t * t * t * end.CachedPosition;
		}

		/// <summary>Derivative of the curve with respect to normalizedT.</summary>
		public Vector3 GetTangent( float normalizedT )
		{
			float t;
			int index = Segment( normalizedT, out t );
			BezierPoint start = endPoints[index], end = endPoints[( index + 1 ) % endPoints.Count];
			float u = 1f - t;
			Vector3 derivative = 3f * u * u * ( start.CachedFollowingControlPoint - start.CachedPosition )
				+ 6f * u * t * ( end.CachedPrecedingControlPoint - start.CachedFollowingControlPoint )
				+ 3f * t * t * ( end.CachedPosition - end.CachedPrecedingControlPoint );
			return derivative * SegmentCount;
		}

		/// <summary>The points' normals blended along the segment.</summary>
		public Vector3 GetNormal( float normalizedT )
		{
			float t;
			int index = Segment( normalizedT, out t );
			BezierPoint start = endPoints[index], end = endPoints[( index + 1 ) % endPoints.Count];
			return Vector3.Lerp( start.normal, end.normal, t ).normalized;
		}

		/// <summary>
		/// Moves normalizedT so that the point on the curve travels about deltaMovement world units
		/// (negative goes backwards); the result is not clamped.
		/// </summary>
		public void MoveAlongSpline( ref float normalizedT, float deltaMovement, int steps = 3 )
		{
			float stepMovement = deltaMovement / steps;
			for( int i = 0; i < steps; i++ )
			{
				float speed = GetTangent( normalizedT ).magnitude;
				if( speed < 1e-5f )
					return;
				normalizedT += stepMovement / speed;
			}
		}

		/// <summary>True when the spline has at least one segment to walk.</summary>
		internal bool CanWalk { get { return SegmentCount > 0; } }
	}
}
