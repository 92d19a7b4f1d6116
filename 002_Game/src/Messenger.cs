/*
 * Keeps a per-event-name table of callbacks and invokes them on Broadcast, in a one-argument and a
 * two-argument form that behave alike. AddListener creates the inner table for a name on first
 * use, RemoveListener deletes that table once it is empty, and RemoveAll drops every name at once.
 * A listener is identified by its target and method, so the same method on the same object
 * registers once per name, and it is removed by passing any delegate with that same target and
 * method.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 观察者
/// </summary>
/// <typeparam name="T"></typeparam>
public class Messenger<T>
{
    /// <summary>
    /// Listeners are stored per event name, keyed by a hash of the delegate's target and method. Two different
    /// delegates with the same hash overwrite each other.
    /// </summary>
    Dictionary<string, Dictionary<int, Action<T>>> _events = new Dictionary<string, Dictionary<int, Action<T>>>();
    
    /// <summary>
    /// 注册监听
    /// </summary>
    public void AddListener(string e_type, Action<T> e_listener)
    {
        // Computed the same way in RemoveListener; the two must stay in step or removal stops
        // matching registrations.
        int funHash = HashCode.Combine(e_listener.Target, e_listener.Method);
        if (!_events.ContainsKey(e_type))
        {
            _events.Add(e_type, new Dictionary<int, Action<T>>());
        }
        
        // A repeat registration is only logged; the assignment below still runs and replaces the
        // earlier delegate, so it fires once, not twice.
        if (_events[e_type].ContainsKey(funHash))
        {
            Logger.LogError("重复监听:" + e_type);
        }
        
        _events[e_type][funHash] = e_listener;
    }

    /// <summary>
    /// 广播消息
    /// </summary>
    public void Broadcast(string e_type, T param)
    {
        if (_events.TryGetValue(e_type, out var eventDic))
        {
            // Walks a copy of the keys so callbacks may add or remove listeners without breaking
            // the enumeration; listeners added during this pass wait for the next broadcast.
            List<int> key_copy = eventDic.Keys.ToList();
            for (int i = 0, max = key_copy.Count; i < max; i++)
            {
                var key = key_copy[i];
                // Skips a listener that an earlier callback in this same broadcast has removed.
                if (eventDic.ContainsKey(key))
                {
                    var action = eventDic[key];
                    action?.Invoke(param);
                }
            }
        }
    }

    /// <summary>
    /// 移除监听
    /// </summary>
    public void RemoveListener(string e_type, Action<T> e_listener)
    {
        if (_events.TryGetValue(e_type, out var eventDic))
        {
            int funKey = HashCode.Combine(e_listener.Target, e_listener.Method);
            eventDic.Remove(funKey);
            // Dropping the empty inner table means a later Broadcast for this name finds nothing
            // and returns at once.
            if (eventDic.Count == 0)
            {
                _events.Remove(e_type);
            }
        }
    }
    
    /// <summary>
    /// 移除所有
    /// </summary>
    public void RemoveAll()
    {
        _events.Clear();
    }
}

/// <summary>
/// 两个参数的观察者
/// </summary>
/// <typeparam name="T"></typeparam>
public class Messenger<T, T2>
{
    /// <summary>
    /// Same layout and rules as the one-argument version, with callbacks that take two values.
    /// </summary>
    Dictionary<string, Dictionary<int, Action<T, T2>>> _events = new Dictionary<string, Dictionary<int, Action<T, T2>>>();

    /// <summary>
    /// 注册监听
    /// </summary>
    public void AddListener(string e_type, Action<T, T2> e_listener)
    {
        int funHash = HashCode.Combine(e_listener.Target, e_listener.Method);
        if (!_events.ContainsKey(e_type))
        {
            _events.Add(e_type, new Dictionary<int, Action<T, T2>>());
        }
        
        if (_events[e_type].ContainsKey(funHash))
        {
            Logger.LogError("重复监听:" + e_type);
        }
        
        _events[e_type][funHash] = e_listener;
    }

    /// <summary>
    /// 广播消息
    /// </summary>
    public void Broadcast(string e_type, T param, T2 param2)
    {
        if (_events.TryGetValue(e_type, out var eventDic))
        {
            var key_copy = eventDic.Keys.ToList();
            for (int i = 0, max = key_copy.Count; i < max; i++)
            {
                var key = key_copy[i];
                if (eventDic.ContainsKey(key))
                {
                    var action = eventDic[key];
                    action?.Invoke(param, param2);
                }
            }
        }
    }

    /// <summary>
    /// 移除监听
    /// </summary>
    public void RemoveListener(string e_type, Action<T, T2> e_listener)
    {
        if (_events.TryGetValue(e_type, out var eventDic))
        {
            int funKey = HashCode.Combine(e_listener.Target, e_listener.Method);
            eventDic.Remove(funKey);
            if (eventDic.Count == 0)
            {
                _events.Remove(e_type);
            }
        }
    }
    
    /// <summary>
    /// 移除所有
    /// </summary>
    public void RemoveAll()
    {
        _events.Clear();
    }
}
