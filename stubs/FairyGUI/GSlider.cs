// Stand-in for FairyGUI's GSlider: min, max and value that a drag changes, with onChanged.
using System;
using FairyGUI.Utils;

namespace FairyGUI
{
    public class GSlider : GComponent
    {
        private double _min;
        private double _max = 100;
        private double _value = 50;
        private GObject _titleObject;

        internal override void ConstructExtension(XML xml)
        {
            _titleObject = GetChild("title");
            Update();
        }

        public EventListener onChanged
        {
            get { return GetListener("onChanged"); }
        }

        public double min
        {
            get { return _min; }
            set
            {
                _min = value;
                Update();
            }
        }

        public double max
        {
            get { return _max; }
            set
            {
                _max = value;
                Update();
            }
        }

        public double value
        {
            get { return _value; }
            set
            {
                _value = value;
                Update();
            }
        }

        /// <summary>What dragging the grip does: moves the value (kept within min and max) and calls onChanged.</summary>
        public void SimulateDrag(double newValue)
        {
            newValue = Math.Min(Math.Max(newValue, _min), _max);
            if (newValue == _value)
                return;
            _value = newValue;
            Update();
            DispatchEvent("onChanged", null);
        }

        private void Update()
        {
            // Only the title follows the value here. FairyGUI also resizes the bar and moves the
            // grip.
            if (_titleObject != null)
                _titleObject.text = (_max == _min ? 0 : Math.Floor((_value - _min) / (_max - _min) * 100)) + "%";
        }
    }
}
