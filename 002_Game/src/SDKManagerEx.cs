/*
 * Calls the SDK manager's IsOpenFromBox method by reflection, looked up once in Init. It returns
 * false when that method is missing or GlobalVar.isChannelPrd is off.
 */
using System;
using System.Reflection;
using UnityEngine;

public class SDKManagerEx : Singleton<SDKManagerEx>
{
   
    MethodInfo _methodInfoIsOpenFromBox;
    public override void Dispose()
    {
    }

   
    public override void Init()
    {
        Type type = typeof(SDK.SDKManager);
        _methodInfoIsOpenFromBox = type.GetMethod("IsOpenFromBox");
    }

    public bool IsOpenFromBox()
    {
        if (_methodInfoIsOpenFromBox == null)
        {
            return false;
        }
        if (!GlobalVar.isChannelPrd)
        {
            return false;
        }
        return (bool)_methodInfoIsOpenFromBox.Invoke(MonoSingleton<SDK.SDKManager>.Instance,null);
    }
    
}
