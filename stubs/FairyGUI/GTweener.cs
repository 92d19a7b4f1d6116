// Stand-in for FairyGUI's GTweener: one tween from a start to an end value over a duration, with ease and callbacks.
using System;

namespace FairyGUI
{
    public class GTweener
    {
        internal object _target;
        internal TweenPropType _propType;
        internal bool _killed;
        internal float _delay;
        internal float _duration;
        internal int _valueSize;
        internal readonly TweenValue _startValue = new TweenValue();
        internal readonly TweenValue _endValue = new TweenValue();
        private readonly TweenValue _value = new TweenValue();
        private EaseType _easeType = EaseType.QuadOut;
        private object _userData;
        private float _elapsedTime;
        private bool _ended;
        private GTweenCallback _onUpdate;
        private GTweenCallback _onComplete;
        private GTweenCallback1 _onUpdate1;
        private GTweenCallback1 _onComplete1;

        public object target
        {
            get { return _target; }
        }

        public TweenValue value
        {
            get { return _value; }
        }

        public TweenValue startValue
        {
            get { return _startValue; }
        }

        public TweenValue endValue
        {
            get { return _endValue; }
        }

        public object userData
        {
            get { return _userData; }
        }

        public bool completed
        {
            get { return _ended; }
        }

        public GTweener SetDelay(float value)
        {
            _delay = value;
            return this;
        }

        public GTweener SetEase(EaseType value)
        {
            _easeType = value;
            return this;
        }

        public GTweener SetUserData(object value)
        {
            _userData = value;
            return this;
        }

        public GTweener SetTarget(object value)
        {
            return SetTarget(value, TweenPropType.None);
        }

        /// <summary>The object the tween drives: a GProgressBar's value (Progress) or a GObject's place (XY).</summary>
        public GTweener SetTarget(object value, TweenPropType propType)
        {
            _target = value;
            _propType = propType;
            return this;
        }

        public GTweener OnUpdate(GTweenCallback callback)
        {
            _onUpdate = callback;
            return this;
        }

        public GTweener OnUpdate(GTweenCallback1 callback)
        {
            _onUpdate1 = callback;
            return this;
        }

        public GTweener OnComplete(GTweenCallback callback)
        {
            _onComplete = callback;
            return this;
        }

        public GTweener OnComplete(GTweenCallback1 callback)
        {
            _onComplete1 = callback;
            return this;
        }

        /// <summary>Stops the tween; with complete it first jumps to the end and calls OnComplete.</summary>
        public void Kill(bool complete = false)
        {
            if (_killed)
                return;
            if (complete && !_ended)
            {
                _elapsedTime = _delay + _duration;
                Apply(1);
                _ended = true;
                CallUpdate();
                CallComplete();
            }
            _killed = true;
        }

        /// <summary>
        /// These steps never repeat, yoyo, pause or scale time, which FairyGUI's GTweener can do
        /// through SetRepeat, SetPaused and SetTimeScale.
        /// </summary>
        internal void Update(float dt)
        {
            if (_ended)
            {
                _killed = true;
                return;
            }
            _elapsedTime += dt;
            if (_elapsedTime < _delay)
                return;
            float t = _duration > 0 ? Math.Min((_elapsedTime - _delay) / _duration, 1) : 1;
            Apply(Ease(t));
            if (t >= 1)
                _ended = true;
            CallUpdate();
            if (_ended)
            {
                CallComplete();
                _killed = true;
            }
        }

        private void Apply(float ratio)
        {
            _value.x = _startValue.x + (_endValue.x - _startValue.x) * ratio;
            _value.y = _startValue.y + (_endValue.y - _startValue.y) * ratio;
            _value.d = _startValue.d + (_endValue.d - _startValue.d) * ratio;
            // Only Progress and XY targets are changed here. FairyGUI's GTweener sets every
            // property kind it defines on its target, such as alpha, scale or size, but in this
            // stub any other kind leaves the target as it was.
            if (_propType == TweenPropType.Progress)
            {
                GProgressBar bar = _target as GProgressBar;
                if (bar != null)
                    bar.Update(_value.d);
            }
            else if (_propType == TweenPropType.XY)
            {
                GObject obj = _target as GObject;
                if (obj != null && !obj.isDisposed)
                    obj.SetXY(_value.x, _value.y);
            }
        }

        private float Ease(float t)
        {
            switch (_easeType)
            {
                case EaseType.SineIn:
                    return (float)(1 - Math.Cos(t * Math.PI / 2));
                case EaseType.SineOut:
                    return (float)Math.Sin(t * Math.PI / 2);
                case EaseType.SineInOut:
                    return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1));
                case EaseType.QuadIn:
                    return t * t;
                case EaseType.QuadOut:
                    return -t * (t - 2);
                case EaseType.QuadInOut:
                    return t < 0.5f ? 2 * t * t : -2 * t * t + 4 * t - 1;
                case EaseType.CubicIn:
                    return t * t * t;
                case EaseType.CubicOut:
                    {
                        float u = t - 1;
                        return u * u * u + 1;
                    }
                case EaseType.CubicInOut:
                    {
                        if (t < 0.5f)
                            return 4 * t * t * t;
                        float u = 2 * t - 2;
                        return 0.5f * u * u * u + 1;
                    }
                // Any other ease type runs linear in this stub. FairyGUI has a curve for each kind
                // it lists, such as elastic, back or bounce.
                default:
                    return t;
            }
        }

        private void CallUpdate()
        {
            if (_onUpdate1 != null)
                _onUpdate1(this);
            if (_onUpdate != null)
                _onUpdate();
        }

        private void CallComplete()
        {
            if (_onComplete1 != null)
                _onComplete1(this);
            if (_onComplete != null)
                _onComplete();
        }
    }
}
