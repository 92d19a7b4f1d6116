// Stand-in for FairyGUI's GProgressBar: min, max and value, shown as a percent title and a bar width.
using System;
using FairyGUI.Utils;

namespace FairyGUI
{
    public class GProgressBar : GComponent
    {
        private double _min;
        private double _max = 100;
        private double _value = 50;
        private GObject _titleObject;
        private GObject _barObject;
        private float _barMaxWidth;

        /// <summary>The percent in the title is rounded up instead of down.</summary>
        public bool IsCeiling { get; set; }

        internal override void ConstructExtension(XML xml)
        {
            _titleObject = GetChild("title");
            _barObject = GetChild("bar");
            if (_barObject != null)
                _barMaxWidth = _barObject.width;
            Update(_value);
        }

        public double min
        {
            get { return _min; }
            set
            {
                _min = value;
                Update(_value);
            }
        }

        public double max
        {
            get { return _max; }
            set
            {
                _max = value;
                Update(_value);
            }
        }

        public double value
        {
            get { return _value; }
            set
            {
                GTween.Kill(this, TweenPropType.Progress, false);
                _value = value;
                Update(_value);
            }
        }

        public GTweener TweenValue(double value, float duration)
        {
            double oldValule;
            GTweener twener = GTween.GetTween(this, TweenPropType.Progress);
            if (twener != null)
            {
                oldValule = twener.value.d;
                twener.Kill(false);
            }
            else
                oldValule = _value;
            _value = value;
            return GTween.ToDouble(oldValule, _value, duration).SetTarget(this, TweenPropType.Progress);
        }

        /// <summary>Shows the given value (the tween calls it on each step).</summary>
        public void Update(double newValue)
        {
            // The title here always shows a percent, and only the bar's width changes. FairyGUI
            // also has title styles that show the value and the max, and can fill a vertical or
            // reversed bar.
            double percent = _max == _min ? 0 : Math.Min(Math.Max((newValue - _min) / (_max - _min), 0), 1);
            if (_titleObject != null)
            {
                double p = percent * 100;
                _titleObject.text = (IsCeiling ? Math.Ceiling(p) : Math.Floor(p)) + "%";
            }
            if (_barObject != null)
                _barObject.width = (float)(_barMaxWidth * percent);
        }
    }
}
