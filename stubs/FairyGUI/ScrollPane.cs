// Stand-in for FairyGUI's ScrollPane: the scroll position of a component over its children's extent.
using System;

namespace FairyGUI
{
    public class ScrollPane : EventDispatcher
    {
        private readonly GComponent _owner;
        private float _posX;
        private float _posY;

        public bool touchEffect { get; set; } = true;

        public ScrollPane(GComponent owner)
        {
            _owner = owner;
        }

        public GComponent owner
        {
            get { return _owner; }
        }

        public EventListener onScroll
        {
            get { return GetListener("onScroll"); }
        }

        public EventListener onScrollEnd
        {
            get { return GetListener("onScrollEnd"); }
        }

        public float viewWidth
        {
            get { return _owner.width; }
            set { _owner.width = value; }
        }

        public float viewHeight
        {
            get { return _owner.height; }
            set { _owner.height = value; }
        }

        /// <summary>The right edge of the farthest child.</summary>
        public float contentWidth
        {
            get
            {
                // This is worked out from the children on every read. FairyGUI instead keeps a
                // content size that the owner sets from its bounds.
                float w = 0;
                for (int i = 0; i < _owner.numChildren; i++)
                {
                    GObject child = _owner.GetChildAt(i);
                    w = Math.Max(w, child.x + child.width);
                }
                return w;
            }
        }

        public float contentHeight
        {
            get
            {
                float h = 0;
                for (int i = 0; i < _owner.numChildren; i++)
                {
                    GObject child = _owner.GetChildAt(i);
                    h = Math.Max(h, child.y + child.height);
                }
                return h;
            }
        }

        private float overlapWidth
        {
            get { return Math.Max(0, contentWidth - viewWidth); }
        }

        private float overlapHeight
        {
            get { return Math.Max(0, contentHeight - viewHeight); }
        }

        /// <summary>Setting it (kept within the content) calls onScroll and onScrollEnd.</summary>
        public float posX
        {
            get { return _posX; }
            set { SetPos(value, _posY); }
        }

        public float posY
        {
            get { return _posY; }
            set { SetPos(_posX, value); }
        }

        public float scrollingPosX
        {
            get { return _posX; }
        }

        public float scrollingPosY
        {
            get { return _posY; }
        }

        public float percX
        {
            get { return overlapWidth == 0 ? 0 : _posX / overlapWidth; }
            set { posX = overlapWidth * value; }
        }

        public float percY
        {
            get { return overlapHeight == 0 ? 0 : _posY / overlapHeight; }
            set { posY = overlapHeight * value; }
        }

        public bool isBottomMost
        {
            get { return _posY >= overlapHeight; }
        }

        public bool isRightMost
        {
            get { return _posX >= overlapWidth; }
        }

        public void ScrollTop()
        {
            posY = 0;
        }

        public void ScrollToView(GObject obj)
        {
            // This always puts the child's top at the top of the view, leaves posX alone and
            // handles only direct children. FairyGUI's ScrollToView scrolls only as far as it must
            // to show the object, on both axes.
            if (obj != null && obj.parent == _owner)
                posY = obj.y;
        }

        private void SetPos(float x, float y)
        {
            x = Math.Min(Math.Max(x, 0), overlapWidth);
            y = Math.Min(Math.Max(y, 0), overlapHeight);
            if (x == _posX && y == _posY)
                return;
            _posX = x;
            _posY = y;
            DispatchEvent("onScroll", null);
            DispatchEvent("onScrollEnd", null);
        }
    }
}
