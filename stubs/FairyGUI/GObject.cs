// Stand-in for FairyGUI's GObject: a UI element with name, data, place, size, state and touch events.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class GObject : EventDispatcher
    {
        private static uint _gInstanceCounter;

        private float _x;
        private float _y;
        private float _z;
        private float _width;
        private float _height;
        private float _pivotX;
        private float _pivotY;
        private bool _pivotAsAnchor;
        private float _scaleX = 1;
        private float _scaleY = 1;
        private float _alpha = 1;
        private float _rotation;
        private bool _visible = true;
        private bool _touchable = true;
        private bool _grayed;
        private int _sortingOrder;
        private List<GObject> _sizeDependents;

        public string id;
        public string name;
        public object data;

        public GComponent parent { get; internal set; }
        public DisplayObject displayObject { get; protected set; }
        public PackageItem packageItem { get; internal set; }
        public GTreeNode treeNode { get; internal set; }
        /// <summary>
        /// Only stored in this stub. In FairyGUI, setting it to true lets a touch drag move the
        /// object and raise the drag events.
        /// </summary>
        public bool draggable { get; set; }
        public bool isDisposed { get; private set; }

        public GObject()
        {
            id = "_n" + _gInstanceCounter++;
            name = string.Empty;
            CreateDisplayObject();
            if (displayObject != null)
                displayObject.gOwner = this;
        }

        protected virtual void CreateDisplayObject()
        {
            displayObject = new DisplayObject();
        }

        /// <summary>The package URL this object was built from, or null.</summary>
        public string resourceURL
        {
            // Built here from the package and item names, joined by a slash. FairyGUI builds this
            // URL from the package and item ids.
            get { return packageItem != null ? UIPackage.URLPrefix + packageItem.owner.name + "/" + packageItem.name : null; }
        }

        public string gameObjectName
        {
            get { return displayObject != null ? displayObject.name : null; }
            set
            {
                if (displayObject != null)
                    displayObject.name = value;
            }
        }

        #region place and size

        public float x
        {
            get { return _x; }
            set { SetPosition(value, _y, _z); }
        }

        public float y
        {
            get { return _y; }
            set { SetPosition(_x, value, _z); }
        }

        public float z
        {
            get { return _z; }
            set { SetPosition(_x, _y, value); }
        }

        public Vector2 xy
        {
            get { return new Vector2(_x, _y); }
            set { SetPosition(value.x, value.y, _z); }
        }

        public Vector3 position
        {
            get { return new Vector3(_x, _y, _z); }
            set { SetPosition(value.x, value.y, value.z); }
        }

        public void SetXY(float xv, float yv)
        {
            SetPosition(xv, yv, _z);
        }

        public void SetPosition(float xv, float yv, float zv)
        {
            if (_x == xv && _y == yv && _z == zv)
                return;
            _x = xv;
            _y = yv;
            _z = zv;
            if (displayObject != null)
            {
                displayObject.x = xv;
                displayObject.y = yv;
            }
            DispatchEvent("onPositionChanged", null);
        }

        public void Center()
        {
            GComponent r = parent != null ? parent : GRoot.inst;
            float px = (int)((r.width - width) / 2);
            float py = (int)((r.height - height) / 2);
            if (_pivotAsAnchor)
            {
                px += width * _pivotX;
                py += height * _pivotY;
            }
            SetXY(px, py);
        }

        public float width
        {
            get { return _width; }
            set { SetSize(value, _height); }
        }

        public float height
        {
            get { return _height; }
            set { SetSize(_width, value); }
        }

        public Vector2 size
        {
            get { return new Vector2(_width, _height); }
            set { SetSize(value.x, value.y); }
        }

        public float actualWidth
        {
            get { return _width * _scaleX; }
        }

        public float actualHeight
        {
            get { return _height * _scaleY; }
        }

        public void SetSize(float wv, float hv)
        {
            SetSize(wv, hv, false);
        }

        /// <summary>Sets the size; objects related to this one by size follow the change.</summary>
        public void SetSize(float wv, float hv, bool ignorePivot)
        {
            // This stub ignores ignorePivot and never moves the object when it resizes. In
            // FairyGUI, a resize with a pivot set (and not used as anchor) shifts x and y so the
            // pivot stays in place, unless ignorePivot is true. This stub also does no clamping to
            // a minimum or maximum size, which FairyGUI does.
            if (_width == wv && _height == hv)
                return;
            float dw = wv - _width;
            float dh = hv - _height;
            _width = wv;
            _height = hv;
            if (displayObject != null)
                displayObject.size = new Vector2(wv, hv);
            HandleSizeChanged();
            if (_sizeDependents != null)
            {
                foreach (GObject dep in _sizeDependents.ToArray())
                {
                    if (!dep.isDisposed)
                        dep.SetSize(dep.width + dw, dep.height + dh);
                }
            }
            DispatchEvent("onSizeChanged", null);
        }

        protected virtual void HandleSizeChanged()
        {
        }

        public void AddRelation(GObject target, RelationType relationType)
        {
            // Only Size relations are kept in this stub, and each dependent grows by the same
            // width and height change as its target. FairyGUI also applies position relations and
            // relations on one axis; every other relation type is dropped here without effect.
            if (relationType != RelationType.Size)
                return;
            if (target._sizeDependents == null)
                target._sizeDependents = new List<GObject>();
            if (!target._sizeDependents.Contains(this))
                target._sizeDependents.Add(this);
        }

        public Vector2 pivot
        {
            get { return new Vector2(_pivotX, _pivotY); }
            set { SetPivot(value.x, value.y, _pivotAsAnchor); }
        }

        public bool pivotAsAnchor
        {
            get { return _pivotAsAnchor; }
            set { SetPivot(_pivotX, _pivotY, value); }
        }

        public void SetPivot(float xv, float yv)
        {
            SetPivot(xv, yv, false);
        }

        public void SetPivot(float xv, float yv, bool asAnchor)
        {
            // Only stored here. FairyGUI also hands the pivot to the display object, where it is
            // the center for scaling and rotation.
            _pivotX = xv;
            _pivotY = yv;
            _pivotAsAnchor = asAnchor;
        }

        public float scaleX
        {
            get { return _scaleX; }
            set { SetScale(value, _scaleY); }
        }

        public float scaleY
        {
            get { return _scaleY; }
            set { SetScale(_scaleX, value); }
        }

        public Vector2 scale
        {
            get { return new Vector2(_scaleX, _scaleY); }
            set { SetScale(value.x, value.y); }
        }

        public void SetScale(float wv, float hv)
        {
            _scaleX = wv;
            _scaleY = hv;
            if (displayObject != null)
            {
                displayObject.scaleX = wv;
                displayObject.scaleY = hv;
            }
        }

        /// <summary>
        /// rotation and alpha are only stored in this stub. FairyGUI passes them to the display
        /// object, so they change what is drawn.
        /// </summary>
        public float rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        public float alpha
        {
            get { return _alpha; }
            set { _alpha = value; }
        }

        public int sortingOrder
        {
            get { return _sortingOrder; }
            set
            {
                if (value < 0)
                    value = 0;
                if (_sortingOrder == value)
                    return;
                _sortingOrder = value;
                if (parent != null)
                    parent.ChildSortingOrderChanged(this);
            }
        }

        #endregion

        #region points

        /// <summary>Turns a point in this object's space into a point in the parent's space.</summary>
        private Vector2 LocalToParent(Vector2 pt)
        {
            // Uses only position, pivot and scale, so rotation never affects the result. FairyGUI
            // maps points through the display object's full transform, which includes rotation.
            float px = _pivotX * _width;
            float py = _pivotY * _height;
            float ox = _pivotAsAnchor ? _x - px : _x;
            float oy = _pivotAsAnchor ? _y - py : _y;
            return new Vector2(ox + px + (pt.x - px) * _scaleX, oy + py + (pt.y - py) * _scaleY);
        }

        private Vector2 ParentToLocal(Vector2 pt)
        {
            float px = _pivotX * _width;
            float py = _pivotY * _height;
            float ox = _pivotAsAnchor ? _x - px : _x;
            float oy = _pivotAsAnchor ? _y - py : _y;
            float sx = _scaleX != 0 ? _scaleX : 1;
            float sy = _scaleY != 0 ? _scaleY : 1;
            return new Vector2((pt.x - ox - px) / sx + px, (pt.y - oy - py) / sy + py);
        }

        /// <summary>Turns a point in this object's space into a stage point.</summary>
        public Vector2 LocalToGlobal(Vector2 pt)
        {
            for (GObject obj = this; obj != null; obj = obj.parent)
                pt = obj.LocalToParent(pt);
            return pt;
        }

        public Vector2 GlobalToLocal(Vector2 pt)
        {
            List<GObject> chain = new List<GObject>();
            for (GObject obj = this; obj != null; obj = obj.parent)
                chain.Add(obj);
            for (int i = chain.Count - 1; i >= 0; i--)
                pt = chain[i].ParentToLocal(pt);
            return pt;
        }

        public Vector2 LocalToRoot(Vector2 pt, GRoot r)
        {
            Vector2 global = LocalToGlobal(pt);
            return (r != null ? r : GRoot.inst).GlobalToLocal(global);
        }

        public Vector2 TransformPoint(Vector2 pt, GObject targetSpace)
        {
            Vector2 global = LocalToGlobal(pt);
            return targetSpace != null ? targetSpace.GlobalToLocal(global) : global;
        }

        #endregion

        #region state

        private Controller _gearController;
        private List<int> _gearPages;

        /// <summary>The display gear: shown only while the parent's controller is on one of the pages.</summary>
        internal void SetDisplayGear(Controller controller, List<int> pages)
        {
            _gearController = controller;
            _gearPages = pages;
        }

        /// <summary>The group it belongs to (a sibling GGroup): hidden while the group is hidden, as FairyGUI's group members.</summary>
        public GGroup group { get; set; }

        /// <summary>Visible, its group (if any) visible and, with a display gear, its controller on one of the gear's pages.</summary>
        public bool internalVisible
        {
            get { return _visible && (group == null || group.internalVisible) && (_gearController == null || _gearPages.Contains(_gearController.selectedIndex)); }
        }

        public bool visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                if (displayObject != null)
                    displayObject.visible = value;
            }
        }

        /// <summary>
        /// touchable and grayed are only stored in this stub. In FairyGUI they also stop touches
        /// reaching the display object and draw it gray.
        /// </summary>
        public bool touchable
        {
            get { return _touchable; }
            set { _touchable = value; }
        }

        public bool grayed
        {
            get { return _grayed; }
            set { _grayed = value; }
        }

        public bool enabled
        {
            get { return !_grayed && _touchable; }
            set
            {
                grayed = !value;
                touchable = value;
            }
        }

        public virtual string text
        {
            get { return null; }
            set { }
        }

        public virtual string icon
        {
            get { return null; }
            set { }
        }

        /// <summary>True when this object hangs under GRoot.</summary>
        public bool onStage
        {
            get
            {
                GObject obj = this;
                while (obj.parent != null)
                    obj = obj.parent;
                return obj is GRoot;
            }
        }

        /// <summary>True when a touch can reach this object: it and every parent are visible and touchable.</summary>
        public bool touchReachable
        {
            get
            {
                for (GObject obj = this; obj != null; obj = obj.parent)
                {
                    if (!obj.internalVisible || !obj._touchable || obj.isDisposed)
                        return false;
                }
                return true;
            }
        }

        public void RequestFocus()
        {
            if (Stage.inst != null)
                Stage.inst.focus = displayObject;
        }

        public void RemoveFromParent()
        {
            if (parent != null)
                parent.RemoveChild(this);
        }

        internal virtual void NotifyStage(bool added)
        {
            DispatchEvent(added ? "onAddedToStage" : "onRemovedFromStage", null);
        }

        internal override EventDispatcher bubbleParent
        {
            get
            {
                if (parent != null)
                    return parent;
                return this is GRoot ? Stage.inst : null;
            }
        }

        #endregion

        #region events

        public EventListener onClick { get { return GetListener("onClick"); } }
        public EventListener onClickLink { get { return GetListener("onClickLink"); } }
        public EventListener onTouchBegin { get { return GetListener("onTouchBegin"); } }
        public EventListener onTouchMove { get { return GetListener("onTouchMove"); } }
        public EventListener onTouchEnd { get { return GetListener("onTouchEnd"); } }
        public EventListener onDragStart { get { return GetListener("onDragStart"); } }
        public EventListener onDragMove { get { return GetListener("onDragMove"); } }
        public EventListener onDragEnd { get { return GetListener("onDragEnd"); } }
        public EventListener onFocusIn { get { return GetListener("onFocusIn"); } }
        public EventListener onFocusOut { get { return GetListener("onFocusOut"); } }
        public EventListener onKeyDown { get { return GetListener("onKeyDown"); } }
        public EventListener onPositionChanged { get { return GetListener("onPositionChanged"); } }
        public EventListener onSizeChanged { get { return GetListener("onSizeChanged"); } }
        public EventListener onAddedToStage { get { return GetListener("onAddedToStage"); } }
        public EventListener onRemovedFromStage { get { return GetListener("onRemovedFromStage"); } }

        #endregion

        #region kinds

        public GImage asImage { get { return this as GImage; } }
        public GComponent asCom { get { return this as GComponent; } }
        public GButton asButton { get { return this as GButton; } }
        public GLabel asLabel { get { return this as GLabel; } }
        public GProgressBar asProgress { get { return this as GProgressBar; } }
        public GSlider asSlider { get { return this as GSlider; } }
        public GComboBox asComboBox { get { return this as GComboBox; } }
        public GTextField asTextField { get { return this as GTextField; } }
        public GRichTextField asRichTextField { get { return this as GRichTextField; } }
        public GTextInput asTextInput { get { return this as GTextInput; } }
        public GLoader asLoader { get { return this as GLoader; } }
        public GList asList { get { return this as GList; } }
        public GTree asTree { get { return this as GTree; } }
        public GGraph asGraph { get { return this as GGraph; } }
        public GGroup asGroup { get { return this as GGroup; } }
        public GMovieClip asMovieClip { get { return this as GMovieClip; } }

        #endregion

        public GTweener TweenMove(Vector2 endValue, float duration)
        {
            return GTween.To(xy, endValue, duration).SetTarget(this, TweenPropType.XY);
        }

        public virtual void Dispose()
        {
            if (isDisposed)
                return;
            isDisposed = true;
            RemoveFromParent();
            GTween.Kill(this);
            RemoveEventListeners();
            if (displayObject != null)
                displayObject.Dispose();
        }
    }
}
