/*
 * Orientation options with explicit values, so XForward is 3 and YForward is 4.
 */
namespace BezierSolution
{
	public enum LookAtMode
	{
		None = 0,
		ZForward = 1,
		SplineExtraData = 2,
		XForward = 3,
		YForward = 4,
	}
}
