// Stand-in for the Spine runtime's Spine.Skeleton. No skeleton data (art) is loaded here, so the
// skeleton has no bones or slots and its setup pose is the empty pose.
namespace Spine
{
	public class Skeleton
	{
		/// <summary>Puts the bones and slots back to the setup pose; with no bones there is nothing to move.</summary>
		public void SetToSetupPose()
		{
		}
	}
}
