/*
 * Client-side network bridge for fragment inlay. Init registers handlers for seven server commands
 * on the hall connector, and the Send methods turn int arguments into protobuf requests and post
 * them to the game server. Six handlers cast their reply and pass it to the FragmentInlayModel
 * singleton; the tidy-bag reply instead only broadcasts a UI event. Requests and replies are not
 * paired here: each reply reaches whichever listener is registered for its server command. Init
 * must therefore run before any request, or the reply has no listener.
 */
using Google.Protobuf;
using NetCmd;
using System;
using System.Collections.Generic;

public class FragmentInlayModule : Singleton<FragmentInlayModule>
{
    public override void Dispose()
    {
    }

    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(
            ServerCmdDef.S_FRAGMENTINLAY_ALLDATA, 
            OnFragmentInlayAllData);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(
            ServerCmdDef.S_FRAGMENTINLAY_UNLOCK_HOLE,
            OnFragmentInlayUnlockHole);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(
            ServerCmdDef.S_FRAGMENTINLAY_INLAY,
            OnFragmentInlayInlay);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(
            ServerCmdDef.S_FRAGMENTINLAY_UNMOUNT,
            OnFragmentInlayUnmount);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(
            ServerCmdDef.S_FRAGMENTINLAY_COMPOSITE, OnFragmentInlayComposite);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(
            ServerCmdDef.S_FRAGMENT_PKG, OnFragmentInlayPkg);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(
            ServerCmdDef.S_TIDY_FRAGMENT_PKG, OnTidyFragmentPkg);
    }

    /// <summary>
    /// 整理碎片背包
    /// </summary>
    public void SendTidyFragmentPkg()
    {
        // Sends the bare command with no payload. The reply is handled by OnTidyFragmentPkg, which
        // passes nothing to the model and only broadcasts OnFragmentInlayBagTidyPkg.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_TIDY_FRAGMENT_PKG);
    }

    /// <summary>
    /// 收到整理碎片背包结果
    /// </summary>
    /// <param name="message"></param>
    private void OnTidyFragmentPkg(IMessage message)
    {
        // The message content is ignored; only the arrival of the reply matters here.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFragmentInlayBagTidyPkg);
    }

    /// <summary>
    /// 收到背包碎片道具
    /// </summary>
    /// <param name="message"></param>
    private void OnFragmentInlayPkg(IMessage message)
    {
        // `as` yields null for a message of another type, and there is no null check before
        // SetBagData. The same holds for every handler in this class.
        PakageItem pkg = message as PakageItem;
        Singleton<FragmentInlayModel>.Instance.SetBagData(pkg);
    }

    /// <summary>
    /// 收到数据
    /// </summary>
    /// <param name="message"></param>
    private void OnFragmentInlayAllData(IMessage message)
    {
        var data = message as FragmentInlayAllData;
        Singleton<FragmentInlayModel>.Instance.OnFragmentInlayAllData(data);
    }

    /// <summary>
    /// 请求解锁卡槽
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="hole"></param>
    public void SendUnlockHole(int pos, int hole, int type)
    {
        FragmentInlayUnlockHole cmd = new FragmentInlayUnlockHole();
        // Pos and Hole are cast from int to uint with no range check, so a pos of -1 would go out
        // as 4294967295.
        cmd.Pos = (uint)pos;
        cmd.Hole = (uint)hole;
        // Type stays a signed int in the message, unlike Pos and Hole.
        cmd.Type = type;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(
            ClientCmdDef.C_FRAGMENTINLAY_UNLOCK_HOLE, cmd);
    }

    /// <summary>
    /// 收到解锁新的
    /// </summary>
    /// <param name="message"></param>
    private void OnFragmentInlayUnlockHole(IMessage message)
    {
        var data = message as FragmentInlayUnlockHole;
        Singleton<FragmentInlayModel>.Instance.OnFragmentInlayUnlockHole(data);
    }

    /// <summary>
    /// 请求镶嵌
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="hole"></param>
    public void SendInlay(int pos, int hole, uint objID, int type)
    {
        FragmentInlayReplace cmd = new FragmentInlayReplace();
        cmd.Pos = (uint)pos;
        cmd.Hole = (uint)hole;
        // objID is already uint and is copied unchanged.
        cmd.ObjID = objID;
        cmd.Type = type;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(
            ClientCmdDef.C_FRAGMENTINLAY_INLAY, cmd);
    }

    /// <summary>
    /// 收到镶嵌结果
    /// </summary>
    /// <param name="message"></param>
    private void OnFragmentInlayInlay(IMessage message)
    {
        var data = message as FragmentInlayReplace;
        Singleton<FragmentInlayModel>.Instance.OnFragmentInlayInlay(data);
    }

    /// <summary>
    /// 请求卸下
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="hole"></param>
    public void SendUnmount(int pos, int hole, uint objID, int type)
    {
        FragmentInlayUnmount cmd = new FragmentInlayUnmount();
        cmd.Pos = (uint)pos;
        cmd.Hole = (uint)hole;
        // The objID argument fills UnmountItemIdx, so for unmount it is the item index the server
        // message names.
        cmd.UnmountItemIdx = (objID);
        cmd.Type = (type);
        MonoSingleton<HallConnector>.Instance.SendGSMessage(
            ClientCmdDef.C_FRAGMENTINLAY_UNMOUNT, cmd);
    }

    /// <summary>
    /// 收到卸下结果
    /// </summary>
    /// <param name="message"></param>
    private void OnFragmentInlayUnmount(IMessage message)
    {
        var data = message as FragmentInlayUnmount;
        Singleton<FragmentInlayModel>.Instance.OnFragmentInlayUnmount(data);
    }


    /// <summary>
    /// 请求合成
    /// </summary>
    public void SendComposite(int level, Dictionary<int, int> itemIdxMap, int probaItem, int type)
    {
        FragmentInlayComposite cmd = new FragmentInlayComposite();
        cmd.Level = (uint)level;
        // Each pair of itemIdxMap is copied into the protobuf map with both sides cast to uint, so
        // {3: 2} becomes {3u: 2u}. Dictionary keys are unique and the cast keeps them distinct, so
        // no duplicate key reaches the map.
        foreach(var item in itemIdxMap)
        {
            cmd.ItemIdxMap.Add((uint)item.Key, (uint)item.Value);
        }
        // probaItem gets the same unchecked int-to-uint cast as level.
        cmd.ProbaItem = (uint)probaItem;
        cmd.Type = type;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(
            ClientCmdDef.C_FRAGMENTINLAY_COMPOSITE, cmd);
    }

    /// <summary>
    /// Reply to SendComposite; like the other replies, it is handed to the model without a null
    /// check.
    /// </summary>
    private void OnFragmentInlayComposite(IMessage message)
    {
        var data = message as FragmentInlayComposite;
        Singleton<FragmentInlayModel>.Instance.OnFragmentInlayComposite(data);
    }
}
