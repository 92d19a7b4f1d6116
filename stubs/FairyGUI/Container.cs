// Stand-in for FairyGUI's Container: a display node holding other display nodes.
using System.Collections.Generic;

namespace FairyGUI
{
    public class Container : DisplayObject
    {
        private readonly List<DisplayObject> _children = new List<DisplayObject>();

        public Container()
        {
        }

        internal Container(string name) : base(name)
        {
        }

        public int numChildren
        {
            get { return _children.Count; }
        }

        public DisplayObject AddChild(DisplayObject child)
        {
            if (child.parent != null)
                child.parent.RemoveChild(child);
            // No onAddedToStage here, unlike FairyGUI, which dispatches it when the container is
            // on stage.
            _children.Add(child);
            child.parent = this;
            return child;
        }

        public DisplayObject RemoveChild(DisplayObject child)
        {
            if (_children.Remove(child))
                child.parent = null;
            return child;
        }

        public DisplayObject GetChildAt(int index)
        {
            return _children[index];
        }
    }
}
