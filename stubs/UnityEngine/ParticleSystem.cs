// Stand-in for UnityEngine.ParticleSystem: play state and main-module values; no particles.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private bool _loop = true;
        private MinMaxGradient _startColor = Color.white;
        private bool _playing;

        /// <summary>
        /// The system plays only after Play and stops at once. In Unity, playOnAwake (on by
        /// default) starts it, and a default Stop leaves isStopped false until the particles die.
        /// </summary>
        public bool isStopped { get { return !_playing; } }

        public MainModule main { get { return new MainModule(this); } }

        public void Play()
        {
            _playing = true;
        }

        public void Stop()
        {
            _playing = false;
        }

        /// <summary>A view on the system's main values (writes go to the system, as in Unity).</summary>
        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool loop
            {
                get { return _system._loop; }
                set { _system._loop = value; }
            }

            public MinMaxGradient startColor
            {
                get { return _system._startColor; }
                set { _system._startColor = value; }
            }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient { color = color };
            }
        }
    }
}
