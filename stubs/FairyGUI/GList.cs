// Stand-in for FairyGUI's GList: items from the package built through a pool, filled by itemRenderer, with selection.
using System.Collections.Generic;

namespace FairyGUI
{
    public class GList : GComponent
    {
        private string _defaultItem;
        private int _numItems;
        private bool _virtual;
        private readonly Dictionary<string, Queue<GObject>> _pool = new Dictionary<string, Queue<GObject>>();

        public ListItemRenderer itemRenderer;
        public ListItemProvider itemProvider;
        public bool foldInvisibleItems;
        public int columnCount { get; set; }
        public int columnGap { get; set; }
        public int lineCount { get; set; }
        public int lineGap { get; set; }

        public GList()
        {
            scrollPane = new ScrollPane(this);
        }

        /// <summary>The URL of the item numItems and AddItemFromPool build.</summary>
        public string defaultItem
        {
            get { return _defaultItem; }
            set { _defaultItem = value; }
        }

        public bool isVirtual
        {
            get { return _virtual; }
        }

        public EventListener onClickItem
        {
            get { return GetListener("onClickItem"); }
        }

        /// <summary>Every item is built here (there is no view to cut), so child and item indexes match.</summary>
        public void SetVirtual()
        {
            _virtual = true;
        }

        public void SetVirtualAndLoop()
        {
            // Loop mode is not kept here, so this acts as SetVirtual does; FairyGUI's repeats the
            // items so that scrolling wraps around.
            _virtual = true;
        }

        public GObject GetFromPool(string url)
        {
            if (string.IsNullOrEmpty(url))
                url = _defaultItem;
            if (string.IsNullOrEmpty(url))
                return null;
            Queue<GObject> queue;
            if (_pool.TryGetValue(url, out queue) && queue.Count > 0)
                return queue.Dequeue();
            return UIPackage.CreateObjectFromURL(url);
        }

        private void ReturnToPool(GObject obj)
        {
            string url = obj.resourceURL;
            if (url == null)
            {
                obj.Dispose();
                return;
            }
            Queue<GObject> queue;
            if (!_pool.TryGetValue(url, out queue))
            {
                queue = new Queue<GObject>();
                _pool[url] = queue;
            }
            queue.Enqueue(obj);
        }

        public GObject AddItemFromPool()
        {
            return AddItemFromPool(null);
        }

        public GObject AddItemFromPool(string url)
        {
            GObject obj = GetFromPool(url);
            return obj != null ? AddChild(obj) : null;
        }

        /// <summary>As FairyGUI's list: each item gets the list's click handler, so a tap on it (or a call of its onClick) is the list's item click.</summary>
        public override GObject AddChildAt(GObject child, int index)
        {
            base.AddChildAt(child, index);
            child.onClick.Add(OnClickItem);
            return child;
        }

        public void RemoveChildToPool(GObject child)
        {
            RemoveChild(child);
            ReturnToPool(child);
        }

        public void RemoveChildToPoolAt(int index)
        {
            RemoveChildToPool(GetChildAt(index));
        }

        public void RemoveChildrenToPool()
        {
            RemoveChildrenToPool(0, -1);
        }

        public void RemoveChildrenToPool(int beginIndex, int endIndex)
        {
            if (endIndex < 0 || endIndex >= numChildren)
                endIndex = numChildren - 1;
            for (int i = beginIndex; i <= endIndex; ++i)
                RemoveChildToPoolAt(beginIndex);
        }

        /// <summary>Builds or pools items until there are value of them, then calls itemRenderer for each.</summary>
        public int numItems
        {
            get { return _virtual ? _numItems : numChildren; }
            set
            {
                _numItems = value;
                if (itemProvider != null)
                {
                    for (int i = 0; i < value && i < numChildren; i++)
                    {
                        string url = itemProvider(i) ?? _defaultItem;
                        if (url != null && GetChildAt(i).resourceURL != url)
                        {
                            RemoveChildToPoolAt(i);
                            GObject obj = GetFromPool(url);
                            if (obj != null)
                                AddChildAt(obj, i);
                        }
                    }
                }
                while (numChildren < value)
                {
                    string url = itemProvider != null ? itemProvider(numChildren) : null;
                    if (AddItemFromPool(url) == null)
                        break;
                }
                if (numChildren > value)
                    RemoveChildrenToPool(value, -1);
                RenderItems();
            }
        }

        private void RenderItems()
        {
            if (itemRenderer == null)
                return;
            int count = System.Math.Min(numChildren, _virtual ? _numItems : numChildren);
            for (int i = 0; i < count; i++)
                itemRenderer(i, GetChildAt(i));
        }

        public void RefreshVirtualList()
        {
            // Renders at once and works on any list here; FairyGUI's throws for a list that is not
            // virtual and refreshes later.
            RenderItems();
        }

        public int ItemIndexToChildIndex(int index)
        {
            return index;
        }

        public int ChildIndexToItemIndex(int index)
        {
            return index;
        }

        #region selection

        private Controller _selectionController;

        /// <summary>The parent's controller that follows the selection (an item's index is its page), and the selection it.</summary>
        public Controller selectionController
        {
            get { return _selectionController; }
            set
            {
                _selectionController = value;
                if (value != null)
                    value.onChanged.Add(() => { if (value.selectedIndex != selectedIndex) selectedIndex = value.selectedIndex; });
            }
        }

        public int selectedIndex
        {
            get
            {
                for (int i = 0; i < numChildren; i++)
                {
                    GButton btn = GetChildAt(i) as GButton;
                    if (btn != null && btn.selected)
                        return i;
                }
                return -1;
            }
            set
            {
                if (value >= 0 && value < numItems)
                    AddSelection(value, false);
                else
                    ClearSelection();
            }
        }

        public List<int> GetSelection()
        {
            List<int> ret = new List<int>();
            for (int i = 0; i < numChildren; i++)
            {
                GButton btn = GetChildAt(i) as GButton;
                if (btn != null && btn.selected)
                    ret.Add(i);
            }
            return ret;
        }

        /// <summary>Selects one item (the others are cleared: one selection at a time).</summary>
        public void AddSelection(int index, bool scrollItToView = false)
        {
            if (index < 0 || index >= numChildren)
                return;
            if (scrollItToView)
                ScrollToView(index);
            for (int i = 0; i < numChildren; i++)
            {
                GButton btn = GetChildAt(i) as GButton;
                if (btn != null)
                    btn.selected = i == index;
            }
        }

        public void RemoveSelection(int index)
        {
            if (index < 0 || index >= numChildren)
                return;
            GButton btn = GetChildAt(index) as GButton;
            if (btn != null)
                btn.selected = false;
        }

        public void ClearSelection()
        {
            for (int i = 0; i < numChildren; i++)
            {
                GButton btn = GetChildAt(i) as GButton;
                if (btn != null)
                    btn.selected = false;
            }
        }

        public void SelectNone()
        {
            ClearSelection();
        }

        /// <summary>A click on an item selects that item and calls onClickItem with it.</summary>
        private void OnClickItem(EventContext context)
        {
            GObject item = context.sender as GObject;
            if (item == null || item.parent != this)
                return;
            ClickItem(item, context.inputEvent);
        }

        internal void ClickItem(GObject item, InputEvent inputEvent = null)
        {
            int index = GetChildIndex(item);
            if (item is GButton)
                AddSelection(index, false);
            if (_selectionController != null && index < _selectionController.pageCount)
                _selectionController.selectedIndex = index;
            DispatchEvent("onClickItem", item, inputEvent);
        }

        #endregion

        #region size and scrolling

        public void ResizeToFit()
        {
            ResizeToFit(int.MaxValue);
        }

        /// <summary>Sets the height to that of the first itemCount items stacked with lineGap.</summary>
        public void ResizeToFit(int itemCount)
        {
            // Only a single-column vertical stack is measured here; columnCount and width are
            // ignored, while FairyGUI's fits the list by its layout.
            float h = 0;
            int count = System.Math.Min(itemCount, numChildren);
            for (int i = 0; i < count; i++)
            {
                GObject child = GetChildAt(i);
                if (foldInvisibleItems && !child.visible)
                    continue;
                h += child.height + (i > 0 ? lineGap : 0);
            }
            height = h;
        }

        public void ScrollToView(int index)
        {
            ScrollToView(index, false, false);
        }

        public void ScrollToView(int index, bool ani)
        {
            ScrollToView(index, ani, false);
        }

        /// <summary>Scrolls so that the item's top is in view (items stack with lineGap).</summary>
        public void ScrollToView(int index, bool ani, bool setFirst)
        {
            if (index < 0 || index >= numChildren)
                return;
            // ani and setFirst are ignored, and the item's top is always scrolled to, even when
            // the item is already in view; FairyGUI's scrolls only as far as needed unless
            // setFirst is true.
            float top = 0;
            for (int i = 0; i < index; i++)
                top += GetChildAt(i).height + lineGap;
            scrollPane.posY = top;
        }

        #endregion

        public override void Dispose()
        {
            if (isDisposed)
                return;
            foreach (Queue<GObject> queue in _pool.Values)
            {
                foreach (GObject obj in queue)
                    obj.Dispose();
            }
            _pool.Clear();
            base.Dispose();
        }
    }
}
