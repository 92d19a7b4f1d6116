// Stand-in for UnityEngine.Transform: position, rotation and scale of an object in the tree of objects,
// with parent, children, Find by path and real local/world math.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> _children = new List<Transform>();
        private Transform _parent;
        private Vector3 _localPosition = Vector3.zero;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        internal List<Transform> Children { get { return _children; } }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t._parent != null) t = t._parent;
                return t;
            }
        }

        public int childCount { get { return _children.Count; } }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(_children).GetEnumerator();
        }

        /// <summary>A child by name, or by a path of names separated by '/'.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t._children)
                {
                    if (c.name == part) { next = c; break; }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == this) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (_parent != null) _parent._children.Remove(this);
            // Unlike Unity, no OnTransformParentChanged or OnTransformChildrenChanged message is
            // sent when the parent changes.
            _parent = parent;
            if (parent != null) parent._children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
                _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive != isActive) ActiveInHierarchyChanged(isActive);
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return _localRotation.eulerAngles; }
            set { _localRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = _localScale;
                // Scales multiply component by component and ignore rotation. Unity's lossyScale
                // also accounts for rotated parents, so the results differ under a rotated,
                // non-uniformly scaled parent.
                for (Transform p = _parent; p != null; p = p._parent) s = Vector3.Scale(s, p._localScale);
                return s;
            }
        }

        public Vector3 position
        {
            get
            {
                if (_parent == null) return _localPosition;
                return _parent.rotation * Vector3.Scale(_parent.lossyScale, _localPosition) + _parent.position;
            }
            set
            {
                if (_parent == null) { _localPosition = value; return; }
                Vector3 local = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
                Vector3 ps = _parent.lossyScale;
                _localPosition = new Vector3(Div(local.x, ps.x), Div(local.y, ps.y), Div(local.z, ps.z));
            }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        internal void CopyLocal(Transform source)
        {
            _localPosition = source._localPosition;
            _localRotation = source._localRotation;
            _localScale = source._localScale;
        }

        /// <summary>Sends the scripts below this object OnEnable/Awake or OnDisable as the object's active state changes.</summary>
        internal void ActiveInHierarchyChanged(bool active)
        {
            foreach (Component c in new List<Component>(gameObject.ComponentList))
            {
                if (c is MonoBehaviour mb)
                {
                    if (active) mb.Activate();
                    else mb.Deactivate();
                }
            }
            foreach (Transform child in new List<Transform>(_children))
            {
                if (child.gameObject.activeSelf) child.ActiveInHierarchyChanged(active);
            }
        }

        /// <summary>Registers and wakes the scripts of a freshly copied tree.</summary>
        internal void ActivateTree()
        {
            foreach (Component c in new List<Component>(gameObject.ComponentList))
            {
                if (c is MonoBehaviour mb) mb.OnAdded();
            }
            foreach (Transform child in new List<Transform>(_children)) child.ActivateTree();
        }
    }
}
