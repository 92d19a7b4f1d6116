// Stand-in for FairyGUI's GLabel: a component with a title and an icon.
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public class GLabel : GComponent
    {
        private string _title;
        private string _icon;
        private Color _titleColor = Color.black;
        private int _titleFontSize = 12;
        private GObject _titleObject;
        private GObject _iconObject;

        internal override void ConstructExtension(XML xml)
        {
            _titleObject = GetChild("title");
            _iconObject = GetChild("icon");
            if (_title != null)
                title = _title;
            if (_icon != null)
                icon = _icon;
        }

        public string title
        {
            get { return _titleObject != null ? _titleObject.text : _title; }
            set
            {
                _title = value;
                if (_titleObject != null)
                    _titleObject.text = value;
            }
        }

        public override string text
        {
            get { return title; }
            set { title = value; }
        }

        public override string icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                if (_iconObject != null)
                    _iconObject.icon = value;
            }
        }

        public Color titleColor
        {
            get { return _titleColor; }
            set
            {
                _titleColor = value;
                GTextField tf = _titleObject as GTextField;
                if (tf != null)
                    tf.color = value;
            }
        }

        public int titleFontSize
        {
            // Returns the stored size (12 until set) here; FairyGUI's GLabel reads it from the
            // title text field.
            get { return _titleFontSize; }
            set
            {
                _titleFontSize = value;
                GTextField tf = _titleObject as GTextField;
                if (tf != null)
                    tf.textFormat.size = value;
            }
        }
    }
}
