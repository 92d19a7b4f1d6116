// Stand-in for Bezier Solution's BezierWalkerWithTime: walks the whole spline in travelTime seconds.
namespace BezierSolution
{
	public class BezierWalkerWithTime : BezierWalker
	{
		/// <summary>Seconds from one end of the spline to the other.</summary>
		public float travelTime = 5f;

		protected override float Advance( float normalizedT, bool forward, float deltaTime )
		{
			float step = travelTime > 0f ? deltaTime / travelTime : 1f;
			return forward ? normalizedT + step : normalizedT - step;
		}
	}
}
