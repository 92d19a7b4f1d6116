// Stand-in for the Spine runtime's Spine.Unity.SkeletonRenderer: the component that holds a skeleton
// (nothing is drawn here).
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonRenderer : MonoBehaviour
	{
		public Skeleton skeleton = new Skeleton();
	}
}
