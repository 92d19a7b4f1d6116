// Stand-in for UnityEngine.GameObject: a named node holding components, with tag, layer and
// active state; the loaded objects are kept in a list so Find and FindWithTag work.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private static readonly List<GameObject> _all = new List<GameObject>();
        private readonly List<Component> _components = new List<Component>();
        private bool _activeSelf = true;
        internal bool _dontDestroyOnLoad;
        private bool _isAsset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            _all.Add(this);
            AddComponentInternal(typeof(Transform));
        }

        internal List<Component> ComponentList { get { return _components; } }

        internal static List<GameObject> AllObjects()
        {
            return new List<GameObject>(_all);
        }

        public Transform transform { get { return (Transform)_components[0]; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get; set; }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || _destroyed || _isAsset) return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool before = activeInHierarchy;
            _activeSelf = value;
            bool after = activeInHierarchy;
            if (before != after) transform.ActiveInHierarchyChanged(after);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = AddComponentInternal(componentType);
            if (c is MonoBehaviour mb) mb.OnAdded();
            else if (c is Behaviour b && activeInHierarchy && b.enabled) { }
            return c;
        }

        private Component AddComponentInternal(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.Attach(this);
            _components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && c is T t) return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go._components)
            {
                if (!c._destroyed && c is T t) list.Add(t);
            }
            foreach (Transform child in go.transform.Children)
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') >= 0)
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject go in _all)
                {
                    if (go._destroyed || go.transform.parent != null || go.name != rootName || !go.activeInHierarchy) continue;
                    if (slash < 0) return go;
                    Transform t = go.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject go in _all)
            {
                if (!go._destroyed && go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined just finds nothing here, unlike Unity, which throws.
            foreach (GameObject go in _all)
            {
                if (!go._destroyed && go.tag == tag && go.activeInHierarchy) return go;
            }
            return null;
        }

        /// <summary>An object with the primitive's mesh parts (values only: nothing is drawn).</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            // The mesh is a new blank Mesh here, while Unity assigns the primitive's built-in
            // shape.
            go.AddComponent<MeshFilter>().mesh = new Mesh();
            go.AddComponent<MeshRenderer>();
            switch (type)
            {
                case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
                case PrimitiveType.Capsule: go.AddComponent<CapsuleCollider>(); break;
                case PrimitiveType.Cylinder: go.AddComponent<CapsuleCollider>(); break;
                case PrimitiveType.Cube: go.AddComponent<BoxCollider>(); break;
                default: go.AddComponent<MeshCollider>(); break;
            }
            return go;
        }

        internal bool IsAsset { get { return _isAsset; } }

        /// <summary>Makes this object a loaded asset (a prefab): outside the scene until it is instantiated.</summary>
        internal GameObject AsPrefab()
        {
            _isAsset = true;
            _all.Remove(this);
            return this;
        }

        internal void RemoveComponent(Component c)
        {
            _components.Remove(c);
        }

        internal override void DestroyNow()
        {
            if (_destroyed) return;
            foreach (Transform child in new List<Transform>(transform.Children))
            {
                child.gameObject.DestroyNow();
            }
            bool wasActive = activeInHierarchy;
            foreach (Component c in new List<Component>(_components))
            {
                if (c is MonoBehaviour mb) mb.OnRemoved(wasActive);
            }
            foreach (Component c in _components) c._destroyed = true;
            if (transform.parent != null) transform.SetParent(null);
            _destroyed = true;
            _all.Remove(this);
        }

        /// <summary>Destroys every object not marked DontDestroyOnLoad (a Single scene load).</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in new List<GameObject>(_all))
            {
                if (!go._destroyed && go.transform.parent == null && !go._dontDestroyOnLoad) go.DestroyNow();
            }
        }

        /// <summary>Destroys every object (for a fresh start of the player loop).</summary>
        internal static void DestroyAll()
        {
            foreach (GameObject go in new List<GameObject>(_all))
            {
                if (!go._destroyed && go.transform.parent == null) go.DestroyNow();
            }
            _all.Clear();
        }

        internal override Object CloneObject(Transform parent)
        {
            GameObject copy = CloneTree(this, parent);
            copy.name = name + "(Clone)";
            copy.transform.ActivateTree();
            return copy;
        }

        private static GameObject CloneTree(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name);
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy._activeSelf = source._activeSelf;
            copy.transform.CopyLocal(source.transform);
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Component c in source._components)
            {
                if (c is Transform || c._destroyed) continue;
                Component cc = c.CloneComponent();
                cc.Attach(copy);
                copy._components.Add(cc);
            }
            foreach (Transform child in source.transform.Children)
            {
                CloneTree(child.gameObject, copy.transform);
            }
            return copy;
        }
    }
}
