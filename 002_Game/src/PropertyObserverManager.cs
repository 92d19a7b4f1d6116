/*
 * Routes property-change events through two Messenger instances. Mine listeners are keyed by the
 * property code as decimal text. Per-object listeners are keyed by objId and code joined with "_",
 * so object 7 with code 3 uses "7_3". BroadcastHero and BroadcastAll build the same keys from the
 * changed property; PropCode overloads only cast to int.
 */
using System;
using GameFramework;

/// <summary>
/// 属性变化监听管理
/// </summary>
public class PropertyObserverManager : Singleton<PropertyObserverManager>
{
    private Messenger<PropertyData.Property, uint> _propMessager = new Messenger<PropertyData.Property, uint>();
    private Messenger<PropertyData.Property> _heroPropMessager = new Messenger<PropertyData.Property>();

    public void AddMineListener(int propId, Action<PropertyData.Property> func)
    {
        // Uses the same key format as BroadcastHero.
        _heroPropMessager.AddListener(propId.ToString(), func);
    }

    public void AddMineListener(PropCode propId, Action<PropertyData.Property> func)
    {
        AddMineListener((int)propId, func);
    }

    public void RemoveMineListener(int propId, Action<PropertyData.Property> func)
    {
        _heroPropMessager.RemoveListener(propId.ToString(), func);
    }

    public void RemoveMineListener(PropCode propId, Action<PropertyData.Property> func)
    {
        RemoveMineListener((int)propId, func);
    }

    public void AddListener(uint objId, int propId, Action<PropertyData.Property, uint> func)
    {
        // The key must be built exactly as in BroadcastAll, objId text, a separator, then property code
        // text, or the listener never fires.
        string key = objId.ToString() + "_" + propId.ToString();
        _propMessager.AddListener(key, func);
    }

    public void AddListener(uint objId, PropCode propId, Action<PropertyData.Property, uint> func)
    {
        AddListener(objId, (int)propId, func);
    }

    public void RemoveListener(uint objId, int propId, Action<PropertyData.Property, uint> func)
    {
        // Removal needs the same objId, code and delegate that were passed to AddListener.
        string key = objId.ToString() + "_" + propId.ToString();
        _propMessager.RemoveListener(key, func);
    }

    public void RemoveListener(uint objId, PropCode propId, Action<PropertyData.Property, uint> func)
    {
        RemoveListener(objId, (int)propId, func);
    }

    public void BroadcastHero(PropertyData.Property prop)
    {
        _heroPropMessager.Broadcast(((int)prop.propCode).ToString(), prop);
    }

    public void BroadcastAll(uint objId, PropertyData.Property prop)
    {
        string key = objId.ToString() + "_" + ((int)prop.propCode).ToString();
        _propMessager.Broadcast(key, prop, objId);
    }
}
