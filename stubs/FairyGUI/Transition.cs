// Stand-in for FairyGUI's Transition: a named animation of a component; plays for its duration (no keyframes here) and calls back.
namespace FairyGUI
{
    public class Transition
    {
        private readonly GComponent _owner;
        private readonly float _duration;
        private bool _playing;
        private int _totalTimes;
        private PlayCompleteCallback _onComplete;
        private GTweener _tweener;
        private bool _autoPlay;
        private int _autoPlayTimes = 1;
        private float _autoPlayDelay;

        public string name { get; private set; }

        /// <summary>A transition of the owner that takes duration seconds a play.</summary>
        public Transition(GComponent owner, string name, float duration)
        {
            _owner = owner;
            this.name = name;
            _duration = duration;
        }

        public bool playing
        {
            get { return _playing; }
        }

        public void Play()
        {
            Play(1, 0, null);
        }

        public void Play(int times)
        {
            Play(times, 0, null);
        }

        public void Play(PlayCompleteCallback onComplete)
        {
            Play(1, 0, onComplete);
        }

        /// <summary>Plays times times (0 or less: until stopped) after delay seconds, then calls onComplete.</summary>
        public void Play(int times, float delay, PlayCompleteCallback onComplete)
        {
            Stop(true, true);
            _totalTimes = times;
            _onComplete = onComplete;
            _playing = true;
            if (times > 0 && delay <= 0 && _duration <= 0)
            {
                OnPlayCompleted();
                return;
            }
            StartRound(delay);
        }

        public void PlayReverse()
        {
            // This plays forward just as Play does, since the stub has no items to run backward.
            // FairyGUI plays its items from end to start.
            Play(1, 0, null);
        }

        public void PlayReverse(PlayCompleteCallback onComplete)
        {
            Play(1, 0, onComplete);
        }

        private void StartRound(float delay)
        {
            _tweener = GTween.DelayedCall(delay + _duration).SetTarget(this).OnComplete(OnRoundCompleted);
        }

        private void OnRoundCompleted()
        {
            _tweener = null;
            if (!_playing)
                return;
            if (_totalTimes > 0)
            {
                _totalTimes--;
                if (_totalTimes == 0)
                {
                    OnPlayCompleted();
                    return;
                }
            }
            StartRound(0);
        }

        private void OnPlayCompleted()
        {
            _playing = false;
            PlayCompleteCallback func = _onComplete;
            _onComplete = null;
            if (func != null)
                func();
        }

        public void Stop()
        {
            Stop(true, false);
        }

        /// <summary>Stops playing; with processCallback the complete callback still runs.</summary>
        public void Stop(bool setToComplete, bool processCallback)
        {
            if (!_playing)
                return;
            _playing = false;
            // setToComplete is never read here. FairyGUI uses it to set each animated item to its
            // end value, and this stub has no items.
            if (_tweener != null)
            {
                _tweener.Kill(false);
                _tweener = null;
            }
            PlayCompleteCallback func = _onComplete;
            _onComplete = null;
            if (processCallback && func != null)
                func();
        }

        /// <summary>Plays by itself whenever the owner comes on the stage (and now, if it is on the stage).</summary>
        public void SetAutoPlay(bool autoPlay, int times, float delay)
        {
            _autoPlay = autoPlay;
            _autoPlayTimes = times;
            _autoPlayDelay = delay;
            if (autoPlay && _owner.onStage)
                Play(times, delay, null);
            else if (!autoPlay && _owner.onStage)
                Stop();
        }

        internal void OnOwnerStage(bool added)
        {
            if (!_autoPlay)
                return;
            if (added)
                Play(_autoPlayTimes, _autoPlayDelay, null);
            else
                Stop(false, false);
        }
    }
}
