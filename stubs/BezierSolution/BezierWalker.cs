// Stand-in for Bezier Solution's BezierWalker: the common part of the walkers that carry their object
// along a BezierSpline each frame, facing the way they go.
using UnityEngine;
using UnityEngine.Events;

namespace BezierSolution
{
	public abstract class BezierWalker : MonoBehaviour
	{
		public BezierSpline spline;
		public TravelMode travelMode;

		/// <summary>Raised when the walker reaches an end of the path.</summary>
		public UnityEvent onPathCompleted = new UnityEvent();

		/// <summary>Raised after each frame in which the walker moved.</summary>
		public UnityEvent onMoveed = new UnityEvent();

		private float _normalizedT;
		private bool _isGoingForward = true;

		/// <summary>Position on the path, 0 at the start and 1 at the end.</summary>
		public float NormalizedT
		{
			get { return _normalizedT; }
			set { _normalizedT = value; }
		}

		/// <summary>The next normalizedT from the current one, going forward or back.</summary>
		protected abstract float Advance( float normalizedT, bool forward, float deltaTime );

		/// <summary>Looks along direction, rolled about it so that its up side turns to normal.</summary>
		private static Quaternion Facing( Vector3 direction, Vector3 normal )
		{
			Quaternion look = Quaternion.LookRotation( direction );
			Vector3 up = look * Vector3.up;
			Vector3 wantedUp = normal - Vector3.Project( normal, direction );
			if( wantedUp.magnitude < 1e-4f )
				return look;
			float roll = Vector3.Angle( up, wantedUp );
			if( Vector3.Angle( Vector3.Cross( up, wantedUp ), direction ) > 90f )
				roll = -roll;
			return Quaternion.AngleAxis( roll, direction ) * look;
		}

		private void Update()
		{
			if( spline == null || !spline.CanWalk || ( travelMode == TravelMode.Once && _normalizedT >= 1f ) )
				return;

			float target = Advance( _normalizedT, _isGoingForward, Time.deltaTime );
			bool reachedEnd = false;
			if( travelMode == TravelMode.Once )
			{
				if( target >= 1f )
				{
					target = 1f;
					reachedEnd = true;
				}
			}
			else if( travelMode == TravelMode.Loop )
			{
				if( target >= 1f )
				{
					target -= Mathf.Floor( target );
					reachedEnd = true;
				}
			}
			else
			{
				if( target >= 1f )
				{
					target = 2f - target;
					_isGoingForward = false;
					reachedEnd = true;
				}
				else if( target <= 0f )
				{
					target = -target;
					_isGoingForward = true;
					reachedEnd = true;
				}
			}

			_normalizedT = target;
			transform.position = spline.GetPoint( target );
			Vector3 direction = spline.GetTangent( target );
			if( !_isGoingForward )
				direction = -direction;
			if( direction.magnitude > 1e-4f )
				transform.rotation = Facing( direction, spline.GetNormal( target ) );
			onMoveed.Invoke();

			if( reachedEnd )
				onPathCompleted.Invoke();
		}
	}
}
