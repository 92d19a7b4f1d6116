// The player loop of the Unity stand-in (Unity's own loop lives in the native engine): runs frames
// (Start, Update, the per-frame hooks of other stand-ins, coroutines, LateUpdate, end of frame, destroys),
// advances Time, and sends the application messages. stubs/UnityPlayer and the tests both drive it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    public static class PlayerLoopRunner
    {
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Action> _hooks = new List<Action>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<float, Action>> _delayed = new List<KeyValuePair<float, Action>>();
        private static readonly Stopwatch _clock = Stopwatch.StartNew();
        private static double _lastFrameClock = -1;

        /// <summary>When true, each frame waits until its time has come on the clock (the player runs in real time).</summary>
        public static bool RealTime { get; set; }

        /// <summary>True once Application.Quit has been called.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>Adds a callback run once every frame, after the scripts' Update (FairyGUI Timers, DOTween ...).</summary>
        public static void AddFrameHook(Action hook)
        {
            if (!_hooks.Contains(hook)) _hooks.Add(hook);
        }

        public static void RemoveFrameHook(Action hook)
        {
            _hooks.Remove(hook);
        }

        /// <summary>Runs n frames, stopping early when the game quits. Returns the frames run.</summary>
        public static int RunFrames(int n)
        {
            int run = 0;
            while (run < n && !QuitRequested)
            {
                RunFrame();
                run++;
            }
            return run;
        }

        /// <summary>Runs one frame.</summary>
        public static void RunFrame()
        {
            float step = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f;
            if (RealTime)
            {
                // Waits out the rest of the frame; a frame that took longer counts its real length
                // (at most a third of a second, as Unity's maximumDeltaTime).
                double now = _clock.Elapsed.TotalSeconds;
                if (_lastFrameClock >= 0)
                {
                    double due = _lastFrameClock + step;
                    if (now < due) Thread.Sleep(TimeSpan.FromSeconds(due - now));
                    now = _clock.Elapsed.TotalSeconds;
                    step = (float)Math.Min(Math.Max(step, now - _lastFrameClock), 1.0 / 3.0);
                }
                _lastFrameClock = now;
            }
            Time.Advance(step);

            RunDelayed();
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (!mb._started && !mb._destroyed && mb.isActiveAndEnabled)
                {
                    mb._started = true;
                    mb.SendMessageInternal("Start");
                }
            }
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (mb._started && !mb._destroyed && mb.isActiveAndEnabled) mb.SendMessageInternal("Update");
            }
            foreach (Action hook in _hooks.ToArray())
            {
                try
                {
                    hook();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            ResumeCoroutines(false);
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (mb._started && !mb._destroyed && mb.isActiveAndEnabled) mb.SendMessageInternal("LateUpdate");
            }
            ResumeCoroutines(true);
            DestroyQueued();
        }

        /// <summary>Sends OnApplicationPause(paused) to every active script.</summary>
        public static void SendPause(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
        }

        /// <summary>Sends OnApplicationFocus(focus) to every active script.</summary>
        public static void SendFocus(bool focus)
        {
            Broadcast("OnApplicationFocus", focus);
        }

        /// <summary>Ends play: OnApplicationQuit to every script, then every object is destroyed (OnDisable, OnDestroy).</summary>
        public static void Shutdown()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.SaveLoaded();
            GameObject.DestroyAll();
            _coroutines.Clear();
            _destroyQueue.Clear();
            _delayed.Clear();
        }

        /// <summary>A fresh start: no objects, time and frames back at zero, no quit pending (hooks stay).</summary>
        public static void Reset()
        {
            GameObject.DestroyAll();
            _behaviours.Clear();
            _coroutines.Clear();
            _destroyQueue.Clear();
            _delayed.Clear();
            QuitRequested = false;
            _lastFrameClock = -1;
            Time.ResetClock();
        }

        internal static void RequestQuit()
        {
            QuitRequested = true;
        }

        private static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (!mb._destroyed && mb.isActiveAndEnabled) mb.SendMessageInternal(message, args);
            }
        }

        internal static void Register(MonoBehaviour mb)
        {
            if (mb._registered) return;
            mb._registered = true;
            _behaviours.Add(mb);
        }

        internal static void Unregister(MonoBehaviour mb)
        {
            _behaviours.Remove(mb);
        }

        internal static void StartCoroutine(Coroutine co)
        {
            co.Step();
            if (!co.IsDone) _coroutines.Add(co);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co.Owner == owner)
                {
                    co.Stop();
                    _coroutines.Remove(co);
                }
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co.CanResume(endOfFrame)) co.Step();
            }
            _coroutines.RemoveAll(c => c.IsDone);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!_destroyQueue.Contains(obj)) _destroyQueue.Add(obj);
        }

        internal static void AddDelayed(float at, Action action)
        {
            _delayed.Add(new KeyValuePair<float, Action>(at, action));
        }

        private static void RunDelayed()
        {
            foreach (KeyValuePair<float, Action> d in _delayed.ToArray())
            {
                if (Time.time >= d.Key)
                {
                    _delayed.Remove(d);
                    d.Value();
                }
            }
        }

        private static void DestroyQueued()
        {
            while (_destroyQueue.Count > 0)
            {
                Object[] queued = _destroyQueue.ToArray();
                _destroyQueue.Clear();
                foreach (Object o in queued) o.DestroyNow();
            }
        }
    }
}
