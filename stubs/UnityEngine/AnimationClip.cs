// Stand-in for UnityEngine.AnimationClip, AnimationEvent and AnimationState: an animation's values only.
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        /// <summary>
        /// Settable here; Unity's clip length is read-only.
        /// </summary>
        public float length { get; set; }

        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }

        public float time { get; set; }
    }

    public sealed class AnimationState
    {
        public float length { get; set; }

        public float time { get; set; }
    }
}
