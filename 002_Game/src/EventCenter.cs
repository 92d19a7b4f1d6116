/*
 * Enum-keyed facade over a string-keyed Messenger; each event name is the enum value's ToString,
 * so adding, broadcasting and removing must use the same enum member to match.
 */
using System;
using UnityEngine;

public class EventCenter : Singleton<EventCenter>
{
    public Messenger<object> message_center = new Messenger<object>();
    /// <summary>
    /// Nothing to release; listeners remain registered in message_center.
    /// </summary>
    public override void Dispose()
    {

    }
    public void AddListener(EventEnum e_type, Action<object> e_listener)
    {
        message_center.AddListener(e_type.ToString(), e_listener);
    }

    public void Broadcast(EventEnum e_type, object param = null)
    {
        message_center.Broadcast(e_type.ToString(), param);
    }
    public void RemoveListener(EventEnum e_type, Action<object> e_listener)
    {
        message_center.RemoveListener(e_type.ToString(), e_listener);
    }
}
