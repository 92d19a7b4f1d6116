// Stand-in for FairyGUI's GComponent: a UI element holding children, controllers and transitions.
using System.Collections.Generic;
using FairyGUI.Utils;

namespace FairyGUI
{
    public class GComponent : GObject
    {
        internal readonly List<GObject> _children = new List<GObject>();
        internal readonly List<Controller> _controllers = new List<Controller>();
        internal readonly List<Transition> _transitions = new List<Transition>();

        public Container container { get; set; }
        public ScrollPane scrollPane { get; set; }
        public bool fairyBatching { get; set; }

        /// <summary>A tap on the component's own area (not on a child) lands on it: true for components from a package, false for one made in code, as in FairyGUI.</summary>
        internal bool opaque { get; set; }

        protected override void CreateDisplayObject()
        {
            container = new Container();
            displayObject = container;
        }

        public int numChildren
        {
            get { return _children.Count; }
        }

        public GObject AddChild(GObject child)
        {
            return AddChildAt(child, _children.Count);
        }

        /// <summary>Adds (or moves) a child; children with a sorting order stay after the others, in that order.</summary>
        public virtual GObject AddChildAt(GObject child, int index)
        {
            if (child.parent == this)
            {
                SetChildIndex(child, index);
                return child;
            }
            if (child.parent != null)
                child.parent.RemoveChild(child);
            // An index out of range is clamped here, while FairyGUI's AddChildAt throws for it.
            index = ClampIndex(child, index, _children.Count);
            _children.Insert(index, child);
            child.parent = this;
            if (child.displayObject != null)
                container.AddChild(child.displayObject);
            if (onStage)
                child.NotifyStage(true);
            return child;
        }

        private int ClampIndex(GObject child, int index, int count)
        {
            if (index < 0)
                index = 0;
            if (index > count)
                index = count;
            if (child.sortingOrder == 0)
            {
                // children without a sorting order stay before those with one
                for (int i = 0; i < count && i < index; i++)
                {
                    GObject c = _children[i];
                    if (c != child && c.sortingOrder != 0)
                        return i;
                }
                return index;
            }
            int pos = 0;
            for (int i = 0; i < count; i++)
            {
                GObject c = _children[i];
                if (c != child && c.sortingOrder <= child.sortingOrder)
                    pos = i + 1;
            }
            return pos;
        }

        internal void ChildSortingOrderChanged(GObject child)
        {
            int oldIndex = _children.IndexOf(child);
            if (oldIndex < 0)
                return;
            _children.RemoveAt(oldIndex);
            _children.Insert(ClampIndex(child, oldIndex, _children.Count), child);
        }

        public GObject RemoveChild(GObject child)
        {
            return RemoveChild(child, false);
        }

        public GObject RemoveChild(GObject child, bool dispose)
        {
            int index = _children.IndexOf(child);
            if (index >= 0)
                RemoveChildAt(index, dispose);
            return child;
        }

        public GObject RemoveChildAt(int index)
        {
            return RemoveChildAt(index, false);
        }

        public virtual GObject RemoveChildAt(int index, bool dispose)
        {
            GObject child = _children[index];
            bool wasOnStage = onStage;
            _children.RemoveAt(index);
            child.parent = null;
            if (child.displayObject != null)
                container.RemoveChild(child.displayObject);
            if (wasOnStage)
                child.NotifyStage(false);
            if (dispose)
                child.Dispose();
            return child;
        }

        public void RemoveChildren()
        {
            RemoveChildren(0, -1, false);
        }

        public void RemoveChildren(int beginIndex, int endIndex, bool dispose)
        {
            if (endIndex < 0 || endIndex >= _children.Count)
                endIndex = _children.Count - 1;
            for (int i = beginIndex; i <= endIndex; ++i)
                RemoveChildAt(beginIndex, dispose);
        }

        public GObject GetChildAt(int index)
        {
            return _children[index];
        }

        /// <summary>The first child of that name, or null.</summary>
        public GObject GetChild(string name)
        {
            for (int i = 0; i < _children.Count; i++)
            {
                if (_children[i].name == name)
                    return _children[i];
            }
            return null;
        }

        public int GetChildIndex(GObject child)
        {
            return _children.IndexOf(child);
        }

        public void SetChildIndex(GObject child, int index)
        {
            int oldIndex = _children.IndexOf(child);
            // A child of another parent is ignored here, while FairyGUI's SetChildIndex throws for
            // it.
            if (oldIndex < 0)
                return;
            _children.RemoveAt(oldIndex);
            _children.Insert(ClampIndex(child, index, _children.Count), child);
        }

        public GObject[] GetChildren()
        {
            return _children.ToArray();
        }

        /// <summary>Puts the given children in the given order, in the places they held.</summary>
        public void ChangeChildrenOrder(IList<GObject> objs)
        {
            List<int> places = new List<int>();
            foreach (GObject obj in objs)
            {
                int index = _children.IndexOf(obj);
                if (index >= 0)
                    places.Add(index);
            }
            places.Sort();
            int k = 0;
            foreach (GObject obj in objs)
            {
                if (obj.parent == this)
                    _children[places[k++]] = obj;
            }
        }

        public bool IsAncestorOf(GObject obj)
        {
            if (obj == null)
                return false;
            for (GComponent p = obj.parent; p != null; p = p.parent)
            {
                if (p == this)
                    return true;
            }
            return false;
        }

        public Controller GetController(string name)
        {
            for (int i = 0; i < _controllers.Count; i++)
            {
                if (_controllers[i].name == name)
                    return _controllers[i];
            }
            return null;
        }

        public void AddController(Controller controller)
        {
            _controllers.Add(controller);
            controller.parent = this;
        }

        public Transition GetTransition(string name)
        {
            for (int i = 0; i < _transitions.Count; i++)
            {
                if (_transitions[i].name == name)
                    return _transitions[i];
            }
            return null;
        }

        internal void AddTransition(Transition transition)
        {
            _transitions.Add(transition);
        }

        /// <summary>
        /// Does nothing here; FairyGUI's recalculates the component's bounds when they are out of
        /// date, so sizes read after it are not updated in this stub.
        /// </summary>
        public void EnsureBoundsCorrect()
        {
        }

        /// <summary>Called once the children from the package exist; game classes override it to bind them.</summary>
        public virtual void ConstructFromXML(XML xml)
        {
        }

        /// <summary>Binds the parts a kind of component (button, label ...) takes from its children.</summary>
        internal virtual void ConstructExtension(XML xml)
        {
        }

        internal override void NotifyStage(bool added)
        {
            base.NotifyStage(added);
            foreach (GObject child in _children.ToArray())
                child.NotifyStage(added);
            foreach (Transition t in _transitions)
                t.OnOwnerStage(added);
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;
            foreach (Transition t in _transitions)
                t.Stop();
            foreach (GObject child in _children.ToArray())
                child.Dispose();
            base.Dispose();
        }
    }
}
