// Stand-in for FairyGUI's DisplayObject: the node a GObject shows through; nothing is drawn.
using UnityEngine;

namespace FairyGUI
{
    public class DisplayObject : EventDispatcher
    {
        private GameObject _gameObject;
        private string _name;

        public GObject gOwner;
        public Container parent { get; internal set; }
        /// <summary>
        /// Position, size and scale are only stored here, while FairyGUI's DisplayObject applies
        /// them to its GameObject's transform.
        /// </summary>
        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }
        public float scaleX { get; set; } = 1;
        public float scaleY { get; set; } = 1;
        public bool visible { get; set; } = true;
        public BlendMode blendMode { get; set; }
        public string shader { get; set; }
        public bool isDisposed { get; private set; }

        public DisplayObject()
        {
        }

        internal DisplayObject(string name)
        {
            _name = name;
        }

        public string name
        {
            get { return _gameObject != null ? _gameObject.name : _name; }
            set
            {
                _name = value;
                if (_gameObject != null)
                    _gameObject.name = value;
            }
        }

        /// <summary>The engine object behind this node, made when first asked for.</summary>
        public GameObject gameObject
        {
            get
            {
                // The GameObject is made on first read here, while FairyGUI's DisplayObject makes
                // it when constructed.
                if (_gameObject == null && !isDisposed)
                    _gameObject = new GameObject(_name ?? GetType().Name);
                return _gameObject;
            }
            set { _gameObject = value; }
        }

        public Vector2 size
        {
            get { return new Vector2(width, height); }
            set
            {
                width = value.x;
                height = value.y;
            }
        }

        public EventListener onClick
        {
            get { return GetListener("onClick"); }
        }

        public EventListener onTouchBegin
        {
            get { return GetListener("onTouchBegin"); }
        }

        public EventListener onTouchEnd
        {
            get { return GetListener("onTouchEnd"); }
        }

        internal override EventDispatcher bubbleParent
        {
            get { return parent; }
        }

        public virtual void Dispose()
        {
            if (isDisposed)
                return;
            isDisposed = true;
            if (parent != null)
                parent.RemoveChild(this);
            RemoveEventListeners();
            if (_gameObject != null)
            {
                Object.Destroy(_gameObject);
                _gameObject = null;
            }
        }
    }
}
