/*
 * Keeps the magic box prayer state and its red point in step with the server. Pray data and pray
 * item pushes are cast and handed to MagicBoxModel, and item changes are also broadcast to the UI.
 * The Send methods wrap the player's choices into requests. Property changes and bag additions
 * never touch the model; they only ask RedManager to re-evaluate the MagicBox red point.
 */
using System;
using DG.Tweening;
using LitJson;
using Google.Protobuf;
using Random = UnityEngine.Random;

public class MagicBoxModule : Singleton<MagicBoxModule>
{
    //准备道具
    public override void Init()
    {
        ///5选1属性变化，刷新红点
        Singleton<PropertyObserverManager>.Instance.AddMineListener(
            1334, OnAttrChanged);
        ///后备箱内角色属性变化，刷新红点
        Singleton<PropertyObserverManager>.Instance.AddMineListener(
            1331, OnAttrChanged);
        //关注10054 或 1349，开启上限刷新服务器数据 
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagItemAdd, OnBagItemAdd);
        
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_PRAY_DATE,OnPrayData);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_PRAY_ITEM,OnPrayItem);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_PRAY_ACK,OnPrayACK);
    }
    
    public override void Dispose()
    {
        MonoSingleton<HallConnector>.Instance.RemoveProtoListener(ServerCmdDef.S_PRAY_DATE,OnPrayData);
        MonoSingleton<HallConnector>.Instance.RemoveProtoListener(ServerCmdDef.S_PRAY_ITEM,OnPrayItem);
        MonoSingleton<HallConnector>.Instance.RemoveProtoListener(ServerCmdDef.S_PRAY_ACK,OnPrayACK);
    }
    

    //服务器数据
    private void OnPrayACK(IMessage _message)
    {
    }

    private void OnPrayItem(IMessage _message)
    {
        var _res = _message as NetCmd.PrayItemList;
        Singleton<MagicBoxModel>.Instance.OnModelPrayItem(_res);
        // The broadcast comes after the model update, so listeners read the new item list.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.MagicBoxPrayItemChanged);
    }

    private void OnPrayData(IMessage _message)
    {
        var _res = _message as NetCmd.PrayDate;
        Singleton<MagicBoxModel>.Instance.OnModelPrayData(_res);
    }

    
    //客户端服务器沟通
    public void SendParySeleteAward(int _level, int _slot, int _index)
    {
        // The three indices travel as Pos1, Pos2 and Pos3 in that order, with no range check here.
        var req = new NetCmd.PrayAwardSelete();
        req.Pos1 = _level;
        req.Pos2 = _slot;
        req.Pos3 = _index;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_PRAY_SELETE_AWARD, req);
    }

    public void SendPrayTakeOutAward(int _count)
    {
        var req = new NetCmd.PrayDrawState();
        req.Count = _count;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_PRAY_TAKEOUT_AWARD, req);
    }

    public void SendPrayDrayAward(int _count)
    {
        // This uses the same message type and field as SendPrayTakeOutAward; only the command id
        // tells the two actions apart.
        var req = new NetCmd.PrayDrawState();
        req.Count = _count;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_PRAY_DRAY_AWARD, req);
    }

    //服务器数据变化
    private void OnAttrChanged(PropertyData.Property property)
    {
        Singleton<RedManager>.Instance.UpdateRedType(RedType.MagicBox);
    }
    
   
    //1349,背包增加物体也做刷新,副标题“点击背包内携带的装备开启宝箱”
    private void OnBagItemAdd(object obj)
    {
        // obj carries the added item's id. A null payload or a closed feature returns before the
        // unboxing cast, which would throw on null.
        if (obj == null) return;
        if(!Singleton<MagicBoxModel>.Instance.IsOpen()) return;
        var _id = (int) obj;
        // The watched item id is the text before the first colon in the Cost of the first current
        // config entry; for example, Cost "2001:3" gives 2001. The config list must have an entry,
        // and int.Parse throws if that text is not numeric.
        var _ownId= int.Parse((Singleton<MagicBoxModel>.Instance.GetCurCfg()[0] as TreviAwardMeta).Cost.Split(":")[0]);
        if (_id == _ownId)
        {
            Singleton<RedManager>.Instance.UpdateRedType(RedType.MagicBox);
        }
    }
}
