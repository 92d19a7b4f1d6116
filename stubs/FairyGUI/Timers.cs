// Stand-in for FairyGUI's Timers: interval, repeat, per-frame and next-frame callbacks, run by the player loop.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class Timers
    {
        private class Anymous_T
        {
            public float interval;
            public int repeat;
            public TimerCallback callback;
            public object param;
            public float elapsed;
            public bool deleted;
        }

        /// <summary>The MonoBehaviour Timers.StartCoroutine runs coroutines on.</summary>
        private class TimersEngine : MonoBehaviour
        {
        }

        private static Timers _inst;

        private readonly Dictionary<TimerCallback, Anymous_T> _items = new Dictionary<TimerCallback, Anymous_T>();
        private readonly Dictionary<TimerCallback, Anymous_T> _toAdd = new Dictionary<TimerCallback, Anymous_T>();
        private readonly List<Anymous_T> _toRemove = new List<Anymous_T>();
        private TimersEngine _engine;

        /// <summary>The one Timers; made on first use, when it joins the player loop's per-frame hooks.</summary>
        public static Timers inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new Timers();
                    // In this stub the ticks come from the player loop and the GameObject is made
                    // only on the first StartCoroutine. FairyGUI's Timers makes that GameObject in
                    // its constructor and is ticked from its engine's Update.
                    PlayerLoopRunner.AddFrameHook(_inst.Update);
                }
                return _inst;
            }
        }

        public void Add(float interval, int repeat, TimerCallback callback)
        {
            Add(interval, repeat, callback, null);
        }

        /// <summary>Calls back every interval seconds, repeat times (0 or less: until removed). Adding a callback again changes its timer.</summary>
        public void Add(float interval, int repeat, TimerCallback callback, object callbackParam)
        {
            if (callback == null)
                return;
            Anymous_T t;
            if (_items.TryGetValue(callback, out t) || _toAdd.TryGetValue(callback, out t))
            {
                t.interval = interval;
                t.repeat = repeat;
                t.param = callbackParam;
                t.elapsed = 0;
                t.deleted = false;
                _toRemove.Remove(t);
                return;
            }
            t = new Anymous_T();
            t.interval = interval;
            t.repeat = repeat;
            t.callback = callback;
            t.param = callbackParam;
            _toAdd[callback] = t;
        }

        public void CallLater(TimerCallback callback)
        {
            Add(0.001f, 1, callback);
        }

        public void CallLater(TimerCallback callback, object callbackParam)
        {
            Add(0.001f, 1, callback, callbackParam);
        }

        public void AddUpdate(TimerCallback callback)
        {
            Add(0, 0, callback);
        }

        public void AddUpdate(TimerCallback callback, object callbackParam)
        {
            Add(0, 0, callback, callbackParam);
        }

        public bool Exists(TimerCallback callback)
        {
            Anymous_T t;
            if (_toAdd.ContainsKey(callback))
                return true;
            return _items.TryGetValue(callback, out t) && !t.deleted;
        }

        public void Remove(TimerCallback callback)
        {
            if (callback == null)
                return;
            _toAdd.Remove(callback);
            Anymous_T t;
            if (_items.TryGetValue(callback, out t) && !t.deleted)
            {
                t.deleted = true;
                _toRemove.Add(t);
            }
        }

        public void StartCoroutine(IEnumerator routine)
        {
            if (_engine == null)
            {
                GameObject go = new GameObject("[FairyGUI.Timers]");
                Object.DontDestroyOnLoad(go);
                _engine = go.AddComponent<TimersEngine>();
            }
            _engine.StartCoroutine(routine);
        }

        /// <summary>One frame: every due timer is called once.</summary>
        internal void Update()
        {
            float dt = Time.unscaledDeltaTime;
            foreach (Anymous_T t in _toRemove)
                _items.Remove(t.callback);
            _toRemove.Clear();
            foreach (KeyValuePair<TimerCallback, Anymous_T> kv in _toAdd)
                _items[kv.Key] = kv.Value;
            _toAdd.Clear();

            foreach (Anymous_T t in new List<Anymous_T>(_items.Values))
            {
                if (t.deleted)
                    continue;
                t.elapsed += dt;
                if (t.elapsed < t.interval)
                    continue;
                t.elapsed -= t.interval;
                if (t.elapsed < 0 || t.elapsed > 0.03f)
                    t.elapsed = 0;
                if (t.repeat > 0)
                {
                    t.repeat--;
                    if (t.repeat == 0)
                    {
                        t.deleted = true;
                        _toRemove.Add(t);
                    }
                }
                t.callback(t.param);
            }
        }
    }
}
