// Stand-in for FairyGUI's GGraph: a shape placeholder that can hold a native display object.
using UnityEngine;

namespace FairyGUI
{
    public class GGraph : GObject
    {
        private DisplayObject _nativeObject;

        public Color color { get; set; } = Color.white;

        protected override void CreateDisplayObject()
        {
            displayObject = new Container();
        }

        public DisplayObject nativeObject
        {
            get { return _nativeObject; }
        }

        /// <summary>Hangs the given node (a GoWrapper, an Image ...) under this graph in place of the shape.</summary>
        public void SetNativeObject(DisplayObject obj)
        {
            if (_nativeObject == obj)
                return;
            if (_nativeObject != null && _nativeObject.parent != null)
                _nativeObject.parent.RemoveChild(_nativeObject);
            _nativeObject = obj;
            if (obj != null)
                ((Container)displayObject).AddChild(obj);
        }
    }
}
