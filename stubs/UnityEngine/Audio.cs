// Stand-in for UnityEngine's audio types (AudioClip, AudioListener, AudioSource): values only, no sound.
// A source plays while its clip lasts (art clips have no length here) or while it loops.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class AudioSource : Behaviour
    {
        private bool _playing;
        private float _startTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float maxDistance { get; set; } = 500f;
        public float minDistance { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public AudioRolloffMode rolloffMode { get; set; }
        public float spatialBlend { get; set; }
        public float volume { get; set; } = 1f;

        public bool isPlaying
        {
            get { return _playing && clip != null && (loop || Time.time - _startTime < clip.length); }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            _playing = true;
            _startTime = Time.time + delay;
        }

        public void Pause()
        {
            _playing = false;
        }

        public void Stop()
        {
            _playing = false;
        }
    }
}
