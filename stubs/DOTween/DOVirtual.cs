// Stand-in for DOTween's DG.Tweening.DOVirtual: tweens without a target.
namespace DG.Tweening
{
    public static class DOVirtual
    {
        private sealed class DelayedCallTween : Tween
        {
            private readonly float _delay;
            private readonly TweenCallback _callback;

            public DelayedCallTween(float delay, TweenCallback callback, bool ignoreTimeScale) : base(ignoreTimeScale)
            {
                _delay = delay;
                _callback = callback;
            }

            protected override bool Apply()
            {
                if (Elapsed < _delay)
                {
                    return false;
                }
                _callback?.Invoke();
                return true;
            }
        }

        /// <summary>Calls callback once delay seconds have passed on the player loop.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            DelayedCallTween tween = new DelayedCallTween(delay, callback, ignoreTimeScale);
            tween.Play();
            return tween;
        }
    }
}
