// Stand-in for DOTween's DG.Tweening.ShortcutExtensions: tweens started from a Transform.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private sealed class RotateQuaternionTweener : Tweener
        {
            private readonly Transform _target;
            private readonly Quaternion _endValue;
            private Quaternion _startValue;
            private bool _started;

            public RotateQuaternionTweener(Transform target, Quaternion endValue, float duration) : base(duration, false)
            {
                _target = target;
                _endValue = endValue;
            }

            protected override bool Apply()
            {
                // A destroyed target ends the tween.
                if (_target == null)
                {
                    return true;
                }
                if (!_started)
                {
                    _started = true;
                    _startValue = _target.rotation;
                }
                float t = EasedPosition();
                _target.rotation = Quaternion.Lerp(_startValue, _endValue, t);
                return t >= 1f;
            }
        }

        /// <summary>Turns target to endValue over duration seconds, from the rotation it has on the next frame.</summary>
        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            RotateQuaternionTweener tween = new RotateQuaternionTweener(target, endValue, duration);
            tween.Play();
            return tween;
        }
    }
}
