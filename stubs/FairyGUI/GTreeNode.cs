// Stand-in for FairyGUI's GTreeNode: a node of a GTree, with children, data and an expanded state.
using System.Collections.Generic;

namespace FairyGUI
{
    public class GTreeNode
    {
        private List<GTreeNode> _children;
        private bool _expanded;
        private GTree _tree;
        internal GComponent _cell;
        internal string _resURL;

        public object data;
        public GTreeNode parent { get; private set; }

        public GTreeNode(bool hasChild) : this(hasChild, null)
        {
        }

        public GTreeNode(bool hasChild, string resURL)
        {
            if (hasChild)
                _children = new List<GTreeNode>();
            _resURL = resURL;
        }

        public GComponent cell
        {
            get { return _cell; }
        }

        public GTree tree
        {
            get { return _tree; }
        }

        public bool isFolder
        {
            get { return _children != null; }
        }

        public int numChildren
        {
            get { return _children != null ? _children.Count : 0; }
        }

        /// <summary>Opening or closing shows or hides the children's cells.</summary>
        public bool expanded
        {
            get { return _expanded; }
            set
            {
                if (_children == null || _expanded == value)
                    return;
                _expanded = value;
                if (_tree != null)
                {
                    _tree.UpdateCellState(this);
                    _tree.Refresh();
                }
            }
        }

        public GTreeNode AddChild(GTreeNode child)
        {
            return AddChildAt(child, numChildren);
        }

        public GTreeNode AddChildAt(GTreeNode child, int index)
        {
            if (_children == null)
                throw new System.Exception("this is not a folder node");
            // A node that is already under this one is removed here and then inserted again at
            // index. FairyGUI's GTreeNode moves such a child with SetChildIndex instead.
            if (child.parent != null)
                child.parent.RemoveChild(child);
            _children.Insert(index, child);
            child.parent = this;
            child.SetTree(_tree);
            if (_tree != null)
                _tree.Refresh();
            return child;
        }

        public GTreeNode RemoveChild(GTreeNode child)
        {
            int index = _children != null ? _children.IndexOf(child) : -1;
            if (index >= 0)
                RemoveChildAt(index);
            return child;
        }

        public GTreeNode RemoveChildAt(int index)
        {
            GTreeNode child = _children[index];
            _children.RemoveAt(index);
            if (_tree != null)
                _tree.ReleaseCells(child);
            child.parent = null;
            child.SetTree(null);
            if (_tree != null)
                _tree.Refresh();
            return child;
        }

        public void RemoveChildren(int beginIndex = 0, int endIndex = -1)
        {
            if (endIndex < 0 || endIndex >= numChildren)
                endIndex = numChildren - 1;
            for (int i = beginIndex; i <= endIndex; ++i)
                RemoveChildAt(beginIndex);
        }

        public GTreeNode GetChildAt(int index)
        {
            return _children[index];
        }

        internal void SetTree(GTree value)
        {
            _tree = value;
            if (_children != null)
            {
                foreach (GTreeNode child in _children)
                    child.SetTree(value);
            }
        }
    }
}
