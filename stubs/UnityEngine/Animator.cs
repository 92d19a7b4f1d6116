// Stand-in for UnityEngine.Animator: keeps the state it was told to play, layer weights and speed;
// nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, float> _layerWeights = new Dictionary<int, float>();
        private readonly Dictionary<int, AnimatorStateInfo> _states = new Dictionary<int, AnimatorStateInfo>();

        public bool keepAnimatorControllerStateOnDisable { get; set; }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public float speed { get; set; } = 1f;

        /// <summary>A name's hash (FNV-1a): the same name always gives the same id.</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name)
                {
                    h ^= c;
                    h *= 16777619;
                }
                return (int)h;
            }
        }

        /// <summary>True when the controller has a clip whose name hashes to stateID.</summary>
        public bool HasState(int layerIndex, int stateID)
        {
            if (runtimeAnimatorController == null) return false;
            foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
            {
                if (clip != null && StringToHash(clip.name) == stateID) return true;
            }
            return false;
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            _states[layer] = new AnimatorStateInfo(stateNameHash, normalizedTime);
        }

        /// <summary>
        /// The duration is ignored: the state starts at once, at time 0 on layer 0, with none of
        /// Unity's blend.
        /// </summary>
        public void CrossFade(int stateHashName, float normalizedTransitionDuration)
        {
            Play(stateHashName, 0, 0f);
        }

        /// <summary>
        /// normalizedTime stays at the value Play stored, since nothing advances it here as Unity's
        /// playback would.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info;
            return _states.TryGetValue(layerIndex, out info) ? info : new AnimatorStateInfo(0, 0f);
        }

        public float GetLayerWeight(int layerIndex)
        {
            float w;
            return _layerWeights.TryGetValue(layerIndex, out w) ? w : (layerIndex == 0 ? 1f : 0f);
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            _layerWeights[layerIndex] = weight;
        }
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int shortNameHash, float normalizedTime)
        {
            this.shortNameHash = shortNameHash;
            this.normalizedTime = normalizedTime;
        }

        public int shortNameHash { get; }

        public float normalizedTime { get; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    /// <summary>A controller's clips with some replaced, looked up by the original clip's name.</summary>
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private readonly AnimationClip[] _originals;

        public AnimatorOverrideController(RuntimeAnimatorController controller)
        {
            _originals = (AnimationClip[])controller.animationClips.Clone();
            animationClips = (AnimationClip[])controller.animationClips.Clone();
        }

        public AnimationClip this[string name]
        {
            get
            {
                int i = System.Array.FindIndex(_originals, c => c != null && c.name == name);
                return i < 0 ? null : animationClips[i];
            }
            set
            {
                int i = System.Array.FindIndex(_originals, c => c != null && c.name == name);
                if (i >= 0) animationClips[i] = value ?? _originals[i];
            }
        }
    }
}
