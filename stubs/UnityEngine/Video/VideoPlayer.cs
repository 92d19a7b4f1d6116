// Stand-in for UnityEngine.Video.VideoPlayer: play state, audio track settings and target texture are
// kept; no video is decoded: the clip is blank and of no length, so playing reaches its end point on the next
// frame.
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        private readonly Dictionary<ushort, bool> _audioTracks = new Dictionary<ushort, bool>();
        private readonly Dictionary<ushort, float> _volumes = new Dictionary<ushort, float>();

        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        public RenderTexture targetTexture { get; set; }

        private bool _playing;

        public void Play()
        {
            _playing = true;
            PlayerLoopRunner.AddDelayed(Time.time, () =>
            {
                if (_playing && loopPointReached != null) loopPointReached(this);
            });
        }

        public void Stop()
        {
            _playing = false;
        }

        public void EnableAudioTrack(ushort trackIndex, bool enabled)
        {
            _audioTracks[trackIndex] = enabled;
        }

        public void SetDirectAudioVolume(ushort trackIndex, float volume)
        {
            _volumes[trackIndex] = volume;
        }
    }
}
