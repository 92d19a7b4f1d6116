/*
 * Networks the player-relation lists. Init registers six server listeners, and the public Send
 * methods build RelationInfo, AddRelation, DelRelation or RelationData messages keyed by player
 * name. Replies are type-checked and forwarded to FriendModel. Error replies skip the model and
 * show a localized tip whose language id is built from the error code. ReqAllStrangersInfo reads
 * the stranger list from FriendModel and asks CharModule for each stranger's role info.
 */
using Google.Protobuf;
using NetCmd;
using System.Collections.Generic;
using Module.Relation;

public class FriendModule : Singleton<FriendModule>
{
    //初始化网络通信数据监听函数
    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RELATION_INFO, OnRelationInfo);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DELETE_RELATION, OnDeleteRelation);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_ADD_RELATION, OnAddRelation);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RELATION_ERRCODE, OnRelationErrCode);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RELATION_FIND, OnRelationFind);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GREET_INFO, OnGreet);
    }

    /// <summary>
    /// 请求获取好友信息
    /// </summary>
    public void SendGetRelationInfo(FriendRelationType friendRelationType)
    {
        RelationInfo rCmd = new RelationInfo();
        // The enum is cast to uint here, while SendAddRelation and SendRemoveRelation cast the
        // same enum to int for their RelationType fields.
        rCmd.RelationType = (uint)friendRelationType;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_RELATION_INFO, rCmd);
    }

    //接受好友信息协议
    private void OnRelationInfo(IMessage message)
    {
        var msg = message as RelationInfo;
        // Handlers here drop a message of the wrong type instead of passing null on to
        // FriendModel.
        if (msg != null)
        {
            Singleton<FriendModel>.Instance.OnGetRelationInfo(msg);
        }
    }

    /// <summary>
    /// 请求加好友
    /// </summary>
    public void SendAddRelation(FriendRelationType relationType, IEnumerable<string> playerNames)
    {
        AddRelation addRelationCmd = new AddRelation();
        addRelationCmd.RelationType = (int)relationType;
        // One RelationData is added per name, with only PlayerName set. An empty sequence still
        // sends a request, with an empty list.
        foreach (var playerName in playerNames)
        {
            RelationData data = new RelationData();
            data.PlayerName = playerName;
            addRelationCmd.RelationList.Add(data);
        }
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_REQ_RELATION, addRelationCmd);
    }

    //接受添加好友协议
    private void OnAddRelation(IMessage message)
    {
        var msg = message as AddRelation;
        if (msg != null)
        {
            Singleton<FriendModel>.Instance.OnGetAddRelation(msg);
        }
    }

    /// <summary>
    /// 接受或拒绝加好友
    /// </summary>
    public void SendApplyReq(FriendRelationType relationType, IEnumerable<string> playerNames, int status)
    {
        // Builds the same message as SendAddRelation but sends it under C_ACK_RELATION, and it is
        // the only sender that sets Status.
        AddRelation addRelationCmd = new AddRelation();
        addRelationCmd.RelationType = (int)relationType;
        foreach (var playerName in playerNames)
        {
            RelationData data = new RelationData();
            data.PlayerName = playerName;
            addRelationCmd.RelationList.Add(data);
        }
        addRelationCmd.Status = status;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_ACK_RELATION, addRelationCmd);
    }

    //接受删除好友协议
    private void OnDeleteRelation(IMessage message)
    {
        var msg = message as DelRelation;
        if (msg != null)
        {
            Singleton<FriendModel>.Instance.OnGetDeleteRelation(msg);
        }
    }

    public void SendFindPlayer(string playerName)
    {
        RelationData data = new RelationData();
        data.PlayerName = playerName;
        // A RelationData holding only the name is the whole search request; the result comes back
        // through OnRelationFind.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_RELATION_FIND, data);
    }

    private void OnRelationFind(IMessage message)
    {
        var msg = message as RelationData;
        if (msg != null)
        {
            Singleton<FriendModel>.Instance.OnGetRelationFind(msg);
        }
    }

    private void OnGreet(IMessage message)
    {
        GreetPlayerlist msg = message as GreetPlayerlist;
        if (msg != null)
        {
            Singleton<FriendModel>.Instance.OnGetGreet(msg);
        }
    }

    //接受针对请求的返回协议
    private void OnRelationErrCode(IMessage message)
    {
        FriendErr msg = message as FriendErr;
        if (msg != null)
        {
            // The tip id is the prefix plus the numeric code, so code 3 looks up
            // "Friend_ErrCode_3".
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Friend_ErrCode_" + msg.Code.ToString());
        }
    }


    /// <summary>
    /// 删除好友
    /// </summary>
    public void SendRemoveRelation(FriendRelationType type, List<string> playerNameList)
    {
        DelRelation delRelation = new DelRelation();
        delRelation.RelationType = (int)type;
        // Same per-name RelationData list as the add request, sent under C_DEL_RELATION.
        foreach (var playerName in playerNameList)
        {
            RelationData data = new RelationData();
            data.PlayerName = playerName;
            delRelation.RelationList.Add(data);
        }
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_DEL_RELATION, delRelation);
    }

    /// <summary>
    /// 请求所有陌生人详细信息
    /// </summary>
    public void ReqAllStrangersInfo()
    {
        List<RelationClassData> list = Singleton<FriendModel>.Instance.GetStrangerList();
        // Sends one role-info request per stranger, so five strangers produce five requests.
        // SetIgnoreTip is called for each name before its request goes out.
        for (int i = 0; i < list.Count; i++)
        {
            Singleton<FriendModel>.Instance.SetIgnoreTip(list[i].PlayerName);
            string colid = list[i].PlayerId;
            // Passes the stranger's name, the local player's id, two zeros and the stranger's
            // PlayerId.
            Singleton<CharModule>.Instance.RequestRoleInfo(list[i].PlayerName, Singleton<HeroModel>.Instance.GetPlayerId(), 0, 0, colid);
        }
    }

    public override void Dispose()
    {
    }
}
