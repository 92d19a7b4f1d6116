/*
 * Bridges guard equipment actions to the server. The Send methods build NetCmd guard requests, and
 * the handlers registered in Init process the replies. A non-zero Ret shows one fixed tip per
 * action and returns. On success, the handler passes the reply's slot, object id or position to
 * GuardModel, which owns all guard state. The full-data notification goes to GuardModel without
 * any Ret check.
 */
using UnityEngine;
using Google.Protobuf;

public class GuardModule : Singleton<GuardModule>
{
    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_GUARD_ALLDATA, OnGuardAlldata);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_GUARD_CHANGE_SLOT, OnGuardChangeSlot);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_GUARD_COMPOSITE, OnGuardComposite);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_GUARD_EQUIP, OnGuardEquip);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_GUARD_UNEQUIP, OnGuardUnEquip);
    }


    private void OnGuardAlldata(IMessage message)
    {
        // These handlers use direct casts, so a message of another type throws rather than
        // yielding null as an "as" cast would.
        NetCmd.GuardAllData data = (NetCmd.GuardAllData) message;
        Singleton<GuardModel>.Instance.UpdateAllData(data);
    }

    private void OnGuardChangeSlot(IMessage message)
    {
        NetCmd.GuardChangeSlot data = (NetCmd.GuardChangeSlot) message;
        // The tip ignores the actual Ret value: every failure of this action shows the same text,
        // and the model is left unchanged.
        if (data.Ret != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GuardCErrorCode_1"));
            return;
        }
        Singleton<GuardModel>.Instance.OnChangeSlot(data.Slot);
    }
    private void OnGuardComposite(IMessage message)
    {
        NetCmd.GuardComposite data = (NetCmd.GuardComposite) message;
        if (data.Ret != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GuardCErrorCode_2"));
            return;
        }
        Singleton<GuardModel>.Instance.OnComposite();
    }
    private void OnGuardEquip(IMessage message)
    {
        NetCmd.GuardPutOn data = (NetCmd.GuardPutOn) message;
        if (data.Ret != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GuardCErrorCode_3"));
            return;
        }
        // The reply's values, not the original request arguments, are what reach GuardModel.
        Singleton<GuardModel>.Instance.OnPutOn(data.ObjID, (int) data.Pos);
    }
    private void OnGuardUnEquip(IMessage message)
    {
        NetCmd.GuardTackOff data = (NetCmd.GuardTackOff) message;
        if (data.Ret != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GuardCErrorCode_4"));
            return;
        }
        Singleton<GuardModel>.Instance.OnTackOff((int) data.Pos);
    }

    /// <summary>
    /// The slot is sent as given; the model changes only when OnGuardChangeSlot receives a
    /// successful reply.
    /// </summary>
    public void SendDecorationChangeSlot(int slot)
    {
        NetCmd.GuardChangeSlot proto = new NetCmd.GuardChangeSlot();
        proto.Slot = slot;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GUARD_CHANGE_SLOT , proto);
    }

    public void SendDecorationComposite(uint objId)
    {
        NetCmd.GuardComposite proto = new NetCmd.GuardComposite();
        proto.ObjID = objId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GUARD_COMPOSITE , proto);
    }

    public void SendDecorationEquip(uint objId , uint pos)
    {
        NetCmd.GuardPutOn proto = new NetCmd.GuardPutOn();
        proto.ObjID = objId;
        proto.Pos = pos;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GUARD_EQUIP , proto);
    }

    public void SendDecorationUnEquip(uint pos)
    {
        NetCmd.GuardTackOff proto = new NetCmd.GuardTackOff();
        proto.Pos = pos;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GUARD_UNEQUIP , proto);
    }
    
    public override void Dispose()
    {
    }
}
