/*
 * Bridges the monster siege island with the game server. The monster info and monster position
 * pushes are cast and forwarded to MonsterSiegeModel. The Send methods build the enter, leave,
 * info, position and boss reward requests. The only state is a timestamp that throttles info
 * requests.
 */
using Google.Protobuf;


public class MonsterSiegeModule : Singleton<MonsterSiegeModule>
{
    /// <summary>
    /// Holds the earliest Time.time at which the next info request may be sent, not the time of the
    /// last send.
    /// </summary>
    private float _lastSendPvpMonsterInfoTime = 0;
    public override void Dispose()
    {
    }

    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_MVP_ISLAND_MONSTERPOINT_NTF, OnPvpMonsterPost);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_MVPISLAND_MONSTER_ACK, OnPvpMonsterAck);
    }

    private void OnPvpMonsterAck(IMessage message)
    {
        // A null message passes the cast and hits the early return, while a message of another
        // type throws here.
        var req = (NetCmd.PvpMonsterInfoReq) message;
        if (req == null) return;
        Singleton<MonsterSiegeModel>.Instance.UpdatePvpMonster(req);
    }

    private void OnPvpMonsterPost(IMessage message)
    {
        var req = (NetCmd.PvpMonsterPos) message;
        if (req == null) return;
        Singleton<MonsterSiegeModel>.Instance.UpdatePvpMonsterPos(req);
    }

    public void SendPvpMonsterInfo(string mapCode)
    {
        kfConfigMeta meta = Singleton<DaoManager>.Instance.Query(DBName.kfConfigDB, GlobalVar.serverInfo.serverId, false) as kfConfigMeta;
        // A request is sent only when the kfConfig table has no entry for this server's id.
        if(meta!=null) return;
        
        float curTime = UnityEngine.Time.time;
        // After a send at t=10.0, the next request is allowed from t=11.5. Calls made before then
        // are dropped, not queued.
        if(_lastSendPvpMonsterInfoTime > curTime) return;
        _lastSendPvpMonsterInfoTime = curTime+1.5f;
        
        var req = new NetCmd.PvpMonsterInfoReq();
        req.Mapcode = mapCode;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_MVPISLAND_MONSTER_REQ, req);
    }

    public void SendBossRewardMode(uint mode)//mode: 0不参与  1个人奖励  2全服奖励 
    {
        var req = new NetCmd.MonsterInvadeBossRewardSet();
        req.BossRewardMode = mode;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_MON_INV_REWARD_SET, req);   
    }
    
    public void SendEnterMVPMapReq(string mapId)
    {
        //这块放到module里面做判断
        if (string.IsNullOrEmpty(mapId))
        {
            // A null or empty map code sends nothing.
            return;
        }
        var req = new NetCmd.EnterPvpMapReq();
        req.Mapcode = mapId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_MVPISLAND_ENTER_REQ, req);
    }

    public void SendQuitPvpMapReq()
    {
        // Leave and position requests carry no body, so null is passed as the message.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_MVPISLAND_LEAVE_REQ, null);
    }

    public void SendMVPIsLandMonsterPos()
    {
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_MVPISLAND_MONSTER_POS_REQ,null);

    }
}
