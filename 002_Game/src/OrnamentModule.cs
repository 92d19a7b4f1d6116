/*
 * Relays decoration (ornament) operations between the game server and OrnamentModel. Init
 * registers five reply handlers. Each Send method builds a request whose reply arrives through the
 * handler for the same operation. Every handler except the full-data one checks Ret. A nonzero Ret
 * shows a localized tip specific to that operation, numbered 1 to 4, and leaves the model
 * untouched. Only a zero Ret forwards the reply fields to the model. The handlers use direct
 * casts, so a message of the wrong type throws InvalidCastException instead of being skipped.
 */
using Google.Protobuf;
using Newtonsoft.Json.Linq;
using UnityEngine.SceneManagement;

public class OrnamentModule : Singleton<OrnamentModule>
{
    public override void Init()
    {
        // Must run before any request is sent; otherwise replies arrive with no listener.
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DECORATION_ALLDATA, OnDecorationAlldata);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DECORATION_CHANGE_SLOT, OnDecorationChangeSlot);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DECORATION_COMPOSITE, OnDecorationComposite);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DECORATION_EQUIP, OnDecorationEquip);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DECORATION_UNEQUIP, OnDecorationUnEquip);
    }

    private void OnDecorationAlldata(IMessage message)
    {
        NetCmd.DecorationAllData msg = (NetCmd.DecorationAllData)message;
        // The full snapshot has no Ret check and always replaces the model's data.
        Singleton<OrnamentModel>.Instance.UpdateAllData(msg);
    }

    private void OnDecorationChangeSlot(IMessage message)
    {
        NetCmd.DecorationChangeSlot msg = (NetCmd.DecorationChangeSlot)message;
        if (msg.Ret != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("OrnamentCErrorCode_1"));
            return;
        }
        // Only the slot number from the reply is passed on; the model decides what switching
        // means.
        Singleton<OrnamentModel>.Instance.OnChangeSlot(msg.Slot);
    }

    private void OnDecorationComposite(IMessage message)
    {
        NetCmd.DecorationComposite msg = (NetCmd.DecorationComposite)message;
        if (msg.Ret != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("OrnamentCErrorCode_2"));
            return;
        }
        // Passes no reply fields; the model's own state must already identify what was combined.
        Singleton<OrnamentModel>.Instance.OnComposite();
    }

    private void OnDecorationEquip(IMessage message)
    {
        NetCmd.DecorationPutOn msg = (NetCmd.DecorationPutOn)message;
        if (msg.Ret != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("OrnamentCErrorCode_3"));
            return;
        }
        // The server's unsigned Pos is narrowed to int for the model; the object id stays uint.
        Singleton<OrnamentModel>.Instance.OnPutOn(msg.ObjID, (int)msg.Pos);
    }
    private void OnDecorationUnEquip(IMessage message)
    {
        NetCmd.DecorationTackOff msg = (NetCmd.DecorationTackOff)message;
        if (msg.Ret != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("OrnamentCErrorCode_4"));
            return;
        }
        // The model needs only the position to clear it.
        Singleton<OrnamentModel>.Instance.OnTackOff((int)msg.Pos);
    }

    /// <summary>
    /// The reply is handled by OnDecorationChangeSlot, which updates the model only if Ret is 0.
    /// </summary>
    public void SendDecorationChangeSlot(int slot)
    {
        NetCmd.DecorationChangeSlot msg = new NetCmd.DecorationChangeSlot();
        msg.Slot = slot;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_DECORATION_CHANGE_SLOT, msg);
    }

    public void SendDecorationComposite(uint objId)
    {
        NetCmd.DecorationComposite msg = new NetCmd.DecorationComposite();
        msg.ObjID = objId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_DECORATION_COMPOSITE, msg);
    }

    public void SendDecorationEquip(uint objId, uint pos)
    {
        NetCmd.DecorationPutOn msg = new NetCmd.DecorationPutOn();
        msg.ObjID = objId;
        msg.Pos = pos;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_DECORATION_EQUIP, msg);
    }

    /// <summary>
    /// Only the position is sent; the server identifies the item from it.
    /// </summary>
    public void SendDecorationUnEquip(uint pos)
    {
        NetCmd.DecorationTackOff msg = new NetCmd.DecorationTackOff();
        msg.Pos = pos;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_DECORATION_UNEQUIP, msg);
    }

    public override void Dispose()
    {
    }
}
