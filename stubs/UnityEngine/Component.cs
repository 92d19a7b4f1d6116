// Stand-in for UnityEngine.Component: a part of a GameObject; reaches its object, transform and siblings.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject _gameObject;

        internal void Attach(GameObject go)
        {
            _gameObject = go;
        }

        public GameObject gameObject { get { return _gameObject; } }

        public Transform transform { get { return _gameObject.transform; } }

        public override string name
        {
            get { return _gameObject != null ? _gameObject.name : base.name; }
            set { if (_gameObject != null) _gameObject.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return _gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return _gameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _gameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        /// <summary>A copy of this component's values for a cloned object.</summary>
        internal virtual Component CloneComponent()
        {
            // A shallow copy keeps reference fields pointing at the source's objects, while Unity
            // remaps references inside the cloned hierarchy to the copies.
            Component copy = (Component)MemberwiseClone();
            copy.NewIdentity();
            return copy;
        }

        internal override void DestroyNow()
        {
            if (_destroyed) return;
            // Destroying a Transform destroys its whole object here; Unity refuses and logs an
            // error instead.
            if (this is Transform)
            {
                _gameObject.DestroyNow();
                return;
            }
            if (this is MonoBehaviour mb) mb.OnRemoved(_gameObject.activeInHierarchy);
            _destroyed = true;
            _gameObject.RemoveComponent(this);
        }

        internal override Object CloneObject(Transform parent)
        {
            int index = _gameObject.ComponentList.IndexOf(this);
            GameObject copy = (GameObject)_gameObject.CloneObject(parent);
            return copy.ComponentList[index];
        }
    }
}
