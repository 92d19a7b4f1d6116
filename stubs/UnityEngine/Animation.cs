// Stand-in for UnityEngine.Animation (the legacy animation component): clips and their states keep their
// values; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        /// <summary>
        /// Nothing fills _states: lookups give null and Play(name) false, unlike Unity with its
        /// assigned clips.
        /// </summary>
        private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                return _states.TryGetValue(name, out state) ? state : null;
            }
        }

        public int GetClipCount()
        {
            return _states.Count;
        }

        public bool Play()
        {
            return clip != null;
        }

        public bool Play(string animation)
        {
            return _states.ContainsKey(animation);
        }

        public void Sample()
        {
        }

        public void Stop()
        {
        }
    }
}
