// Stand-in for UnityEngine.MonoBehaviour: the base of the game's scripts. Unity's messages (Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause/Focus/Quit) are found by name on the
// script's class, private ones too, and called by the player loop (PlayerLoopRunner); coroutines run there.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<string, MethodInfo> _messages = new Dictionary<string, MethodInfo>();
        private bool _awoken;
        private bool _onEnableSent;
        internal bool _started;
        internal bool _registered;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!isActiveAndEnabled)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            PlayerLoopRunner.StartCoroutine(co);
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = FindMessage(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        internal static MethodInfo FindMessage(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            MethodInfo found;
            if (_messages.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            _messages[key] = found;
            return found;
        }

        /// <summary>Calls the message if the script has it; an exception is logged as Unity does and the loop goes on.</summary>
        internal object SendMessageInternal(string message, params object[] args)
        {
            MethodInfo m = FindMessage(GetType(), message);
            if (m == null) return null;
            int count = m.GetParameters().Length;
            if (count != 0 && count != args.Length) return null;
            object[] callArgs = count == 0 ? null : args;
            try
            {
                object result = m.Invoke(this, callArgs);
                // Any message that returns an IEnumerator is started here as a coroutine while the
                // script is active and enabled; Unity does this for Start but refuses it for Awake
                // and Update, logging an error instead.
                if (result is IEnumerator routine && isActiveAndEnabled) StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }

        internal bool HasMessage(string message)
        {
            return FindMessage(GetType(), message) != null;
        }

        /// <summary>AddComponent: Awake and OnEnable at once when the object is active.</summary>
        internal void OnAdded()
        {
            if (gameObject.IsAsset) return;
            PlayerLoopRunner.Register(this);
            if (gameObject.activeInHierarchy) Activate();
        }

        internal void Activate()
        {
            if (_destroyed) return;
            if (!_awoken)
            {
                _awoken = true;
                SendMessageInternal("Awake");
                if (_destroyed || !gameObject.activeInHierarchy) return;
            }
            if (enabled && !_onEnableSent)
            {
                _onEnableSent = true;
                SendMessageInternal("OnEnable");
            }
        }

        internal void Deactivate()
        {
            PlayerLoopRunner.StopCoroutines(this);
            if (_onEnableSent)
            {
                _onEnableSent = false;
                SendMessageInternal("OnDisable");
            }
        }

        internal void EnabledChanged(bool value)
        {
            if (!_awoken || gameObject == null || !gameObject.activeInHierarchy) return;
            if (value && !_onEnableSent)
            {
                _onEnableSent = true;
                SendMessageInternal("OnEnable");
            }
            else if (!value && _onEnableSent)
            {
                _onEnableSent = false;
                SendMessageInternal("OnDisable");
            }
        }

        internal void OnRemoved(bool wasActive)
        {
            if (_destroyed) return;
            if (wasActive) Deactivate();
            PlayerLoopRunner.StopCoroutines(this);
            if (_awoken) SendMessageInternal("OnDestroy");
            _destroyed = true;
            PlayerLoopRunner.Unregister(this);
        }

        internal override Component CloneComponent()
        {
            MonoBehaviour copy = (MonoBehaviour)base.CloneComponent();
            copy._awoken = false;
            copy._onEnableSent = false;
            copy._started = false;
            copy._registered = false;
            return copy;
        }
    }
}
