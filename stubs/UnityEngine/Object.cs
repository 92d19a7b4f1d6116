// Stand-in for UnityEngine.Object: the base of every engine object (name, instance id, Destroy,
// DontDestroyOnLoad, Instantiate, Unity's "destroyed object equals null" comparison).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextInstanceId = 1;
        private int _instanceId = _nextInstanceId++;
        private string _name = "";
        internal bool _destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value ?? ""; }
        }

        public int GetInstanceID()
        {
            return _instanceId;
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && o == null) return false;
            return this == o;
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        private static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o._destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = IsAlive(x), yAlive = IsAlive(y);
            if (!xAlive && !yAlive) return true;
            if (!xAlive || !yAlive) return false;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return IsAlive(exists);
        }

        /// <summary>Destroys at the end of the current frame, as Unity does.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsAlive(obj)) return;
            PlayerLoopRunner.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsAlive(obj)) return;
            obj.DestroyNow();
        }

        /// <summary>Marks the object destroyed; GameObject and Component tear down their parts.</summary>
        internal virtual void DestroyNow()
        {
            _destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component c) go = c.gameObject;
            if (go != null) go.transform.root.gameObject._dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // A null original fails here with a NullReferenceException. Unity throws an
            // ArgumentException saying the object to instantiate is null.
            return (T)original.CloneObject(null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)original.CloneObject(parent);
        }

        public static Object Instantiate(Object original)
        {
            return original.CloneObject(null);
        }

        /// <summary>A copy of the object's values; GameObject copies its tree and components.</summary>
        internal void NewIdentity()
        {
            _instanceId = _nextInstanceId++;
            _destroyed = false;
        }

        internal virtual Object CloneObject(Transform parent)
        {
            Object copy = (Object)MemberwiseClone();
            copy._instanceId = _nextInstanceId++;
            copy._name = _name + "(Clone)";
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in GameObject.AllObjects())
            {
                // When T is GameObject or a base of it, such as Object, only GameObjects are
                // returned, inactive ones too. Unity's FindObjectsOfType leaves out inactive
                // objects, and for Object it also returns components.
                if (typeof(T) == typeof(GameObject) || typeof(T).IsAssignableFrom(typeof(GameObject)))
                {
                    if (go is T t) found.Add(t);
                    continue;
                }
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.ComponentList)
                {
                    if (c is T t) found.Add(t);
                }
            }
            return found.ToArray();
        }
    }
}
