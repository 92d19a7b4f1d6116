// Stand-in for Bezier Solution's BezierWalkerWithSpeed: walks the spline at speed world units a second.
namespace BezierSolution
{
	public class BezierWalkerWithSpeed : BezierWalker
	{
		public float speed = 5f;

		protected override float Advance( float normalizedT, bool forward, float deltaTime )
		{
			spline.MoveAlongSpline( ref normalizedT, forward ? speed * deltaTime : -speed * deltaTime );
			return normalizedT;
		}
	}
}
