// Stand-in for the Spine runtime's Spine.Unity.SkeletonAnimation: a skeleton component with its animation tracks.
namespace Spine.Unity
{
	public class SkeletonAnimation : SkeletonRenderer
	{
		private readonly AnimationState _animationState = new AnimationState();

		public AnimationState AnimationState { get { return _animationState; } }
	}
}
