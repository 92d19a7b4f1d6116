// Stand-in for FairyGUI's GButton: a clickable component with title, icon, selected state and modes.
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public class GButton : GComponent
    {
        private string _title;
        private string _icon;
        private bool _selected;
        private Color _titleColor = Color.black;
        private GObject _titleObject;
        private GObject _iconObject;
        private Controller _buttonController;
        private Controller _relatedController;

        public ButtonMode mode { get; set; }
        public string relatedPageId { get; set; }
        public bool changeStateOnClick { get; set; } = true;

        public EventListener onChanged
        {
            get { return GetListener("onChanged"); }
        }

        internal override void ConstructExtension(XML xml)
        {
            _titleObject = GetChild("title");
            _iconObject = GetChild("icon");
            _buttonController = GetController("button");
            string m = xml != null ? xml.GetAttribute("mode") : null;
            if (m == "check")
                mode = ButtonMode.Check;
            else if (m == "radio")
                mode = ButtonMode.Radio;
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

        /// <summary>Setting it moves the button's own controller and, when selected, the related controller to the related page.</summary>
        public bool selected
        {
            get { return _selected; }
            set
            {
                if (_selected == value)
                    return;
                _selected = value;
                // the button's own "button" controller: page 0 up, page 1 down
                if (_buttonController != null && _buttonController.pageCount >= 2)
                    _buttonController.selectedIndex = _selected ? 1 : 0;
                if (_selected && _relatedController != null && relatedPageId != null)
                    _relatedController.selectedPage = relatedPageId;
            }
        }

        public Controller relatedController
        {
            get { return _relatedController; }
            set
            {
                _relatedController = value;
                if (value != null)
                {
                    value.onChanged.Add(OnRelatedControllerChanged);
                    OnRelatedControllerChanged();
                }
            }
        }

        private void OnRelatedControllerChanged()
        {
            if (mode != ButtonMode.Common && _relatedController != null && relatedPageId != null)
                selected = _relatedController.selectedPage == relatedPageId;
        }

        /// <summary>Acts as a tap would: the down effect; with clickCall also the state change and the onClick handlers.</summary>
        public void FireClick(bool downEffect, bool clickCall = false)
        {
            // downEffect is ignored in this stub, so no down state is shown; FairyGUI's GButton
            // shows it for a moment before the click.
            if (clickCall)
                onClick.Call();
        }

        public void FireClick()
        {
            FireClick(true, true);
        }

        internal override void OnEvent(EventContext context)
        {
            if (context.type != "onClick" || context.sender != this)
                return;
            if (mode == ButtonMode.Check)
            {
                if (changeStateOnClick)
                {
                    selected = !_selected;
                    DispatchEvent("onChanged", null);
                }
            }
            else if (mode == ButtonMode.Radio)
            {
                if (changeStateOnClick && !_selected)
                {
                    selected = true;
                    DispatchEvent("onChanged", null);
                }
            }
            else if (_relatedController != null && relatedPageId != null)
            {
                _relatedController.selectedPage = relatedPageId;
            }
        }
    }
}
