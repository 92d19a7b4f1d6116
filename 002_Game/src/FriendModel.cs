using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using LitJson;
using NetCmd;
using Module.Relation;
using Module.Info;

public class FriendModel : Singleton<FriendModel>
{
    Dictionary<FriendRelationType, List<RelationClassData>> _relationMap = new Dictionary<FriendRelationType, List<RelationClassData>>();

    private int _nextSendTime; //下次发送请求时间

    private int _leftNum; //剩余人数

    private HashSet<string> _ignoreTipSet = new HashSet<string>(); //一键接受不再提示列表

    private List<FriendGroupData> _titleGroup; //标题栏名字列表

    private Dictionary<string, bool> _noReadMap; //未读消息列表，key为玩家名称， value为是否有消息。

    private Dictionary<string, LocalBlackInfo> _localBlackList; //本地黑名单列表
    
    
    public override void Init()
    {
        Clear();
        SetRedFunc();
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.ON_GET_ROLEINFO_Null, OnGetRoleInfoNull);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.ON_GET_ROLEINFO, OnGetRoleInfo);
    }
    
    public List<RelationClassData> GetRecentlyList()  //最近列表数据
    {
        return _relationMap.TryGetValue(FriendRelationType.RecentlyList, out var dict) ? dict : null;
    }
    
    public List<RelationClassData> GetStrangerList()  //陌生人列表数据
    {
        return _relationMap.TryGetValue(FriendRelationType.StrangerList, out var dict) ? dict : null;
    }
    
    public List<RelationClassData> GetBestFriendList()  //最好列表数据
    {
       return _relationMap.TryGetValue(FriendRelationType.BestFriend, out var dict) ? dict : null;
    }
    
    public List<RelationClassData> GetApplyList() //申请列表数据
    {
        return _relationMap.TryGetValue(FriendRelationType.ApplyList, out var dict) ? dict : null;
    }
    
    public List<RelationClassData> GetFindList()  //搜索列表数据
    {
        return _relationMap.TryGetValue(FriendRelationType.FindList, out var dict) ? dict : null;
    }
    
    public List<RelationClassData> GetBlackList()  //黑名单列表数据
    {
        List<RelationClassData> blackList = new List<RelationClassData>();
        if (_relationMap.TryGetValue(FriendRelationType.Black, out var serverBlackList))
        {
            blackList.AddRange(serverBlackList);
        }
        //合并本地黑名单
        if (_localBlackList != null)
        {
            foreach (var localBlack in _localBlackList)
            {
                var inServer = false;
                for (var i = 0; i < blackList.Count; i++)
                {
                    if (blackList[i].PlayerId == localBlack.Key)
                    {
                        inServer = true;  //服务器里面的
                        break;
                    }
                }

                if (inServer)
                {
                    continue;
                }
                
                //不存在就直接加进列表
                blackList.Add(new RelationClassData()
                {
                    PlayerId = localBlack.Key,
                    PlayerName = localBlack.Value.playerName,
                    Job = (EnumJob)localBlack.Value.job,
                    Sex = (EnumSex)localBlack.Value.sex,
                    isLocalBlack = true
                });
            }
        }
        return blackList;
    }
    
    //获取全部好友列表，已经按照在线时间排过序
    public List<List<RelationClassData>> GetFriendList()
    {
        return new List<List<RelationClassData>>()
            {GetBestFriendList() ?? new List<RelationClassData>(), GetBlackList() ?? new List<RelationClassData>()};
    }

    //设置item渲染
    public void SetItemRender(GComponent obj, RelationClassData data)
    {
        if (obj == null || data == null)
        {
            return;
        }
        obj.GetChild("imgRed").visible = this.HasNoReadByMan(data.PlayerName);
        obj.GetController("cUi").selectedIndex = 1;
        var isFriend = IsBestFriendById(data.PlayerId) || IsBestFriend(data.PlayerName);
        obj.GetChild("labOnline").visible = isFriend;
        if (data.Online == 1)
        {
            obj.GetChild("labName").text = data.PlayerName;
            obj.GetChild("labOnline").text = LanguageManager.Get("Friend_Ui_3");
            obj.GetChild("viewHead").grayed = false;
        }
        else
        {
            obj.GetChild("labName").text =
                Singleton<ToolManager>.Instance.GetColorStr(data.PlayerName, "666666");
            obj.GetChild("labOnline").text = Singleton<ToolManager>.Instance.GetColorStr(
                Singleton<TimeManager>.Instance.GetLeaveTime((int)data.OnlineTime), "666666");
        }

        if (data.Sex == EnumSex.Sex_Null)
        {
            return;
        }

        (obj.GetChild("viewHead").asCom as CommonPlayerHeadCom).SetData(data.Job, data.Sex, true, data.PlayerName,
            data.Level, false, data.PlayerId, data.isLocalBlack);
    }
    
    public bool IsBestFriend(string playerName)
    {
        var list = GetBestFriendList();
        return list != null && list.Any(item => item.PlayerName == playerName);
    }
    
    public bool IsBestFriendById(string playerId)
    {
        var list = GetBestFriendList();
        return list != null && list.Any(item => item.PlayerId == playerId);
    }

    public bool IsBlack(string playerId)
    {
        var blackList = GetBlackList();
        if (blackList == null)
            return false;

        foreach (var data in blackList)
        {
            if (data.PlayerId == playerId)
            {
                return true;
            }
        }
        
        return false;
    }
    
    public void SendAddBestFriend(string playerName)
    {
        if (Singleton<MapModel>.Instance.IsKFMap())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("FunOpenUnlock_Close_KuaFu");
            return;
        }
        
        Singleton<FriendModule>.Instance.SendAddRelation(FriendRelationType.ApplyList, new List<string>() { playerName });
    }

    //这个目前玩法设定了，视野里面一定存在的时候才有操作，所以用的根据名字去操作
    public void SendAddBlack(string playerName, string playerId, EnumJob job, EnumSex sex)  
    {
        if (Singleton<MapModel>.Instance.IsKFMap())
        {
            AddLocalBlack(playerId, (int)job, (int)sex, playerName);
            return;
        }
        string str = LanguageManager.Get("Friend_Notice_5");
        if (IsBestFriend(playerName))
        {
            str = LanguageManager.Get("Friend_Notice_2");
        }


        Singleton<ToolManager>.Instance.ShowCheck("", str, () =>
        {
            Singleton<FriendModule>.Instance.SendAddRelation(FriendRelationType.Black, new List<string>() { playerName });
        }, null);
    }
    
    public void SendRemoveBestFriend(string playerName)
    {
        Singleton<FriendModule>.Instance.SendRemoveRelation(FriendRelationType.BestFriend, new List<string>() { playerName });
    }

    public void SendRemoveBlack(string playerName, string playerId)
    {
        RemoveLocalBlack(playerId, playerName);

        bool hasInServer = false;
        _relationMap.TryGetValue(FriendRelationType.Black, out var list);
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].PlayerId == playerId)
                {
                    hasInServer = true;
                    break;
                }
            }
        }

        if (hasInServer)
        {
            //远程服务器
            Singleton<FriendModule>.Instance.SendRemoveRelation(FriendRelationType.Black, new List<string>() { playerName });
        }
    }

    //服务器返回好友列表
    private RelationClassData ConvertRelationProtoData(RelationData proto)
    {
        if (proto != null)
        {
            return new RelationClassData()
            {
                PlayerId = proto.PlayerID.ToString(),
                PlayerName = proto.PlayerName,
                Level = (int) proto.Level,
                Job = (EnumJob) (int) proto.Job,
                Online = proto.OnLine,
                OnlineTime = proto.OnLineTime,
                GuildName = proto.GuildName,
                Sex = (EnumSex) (int) proto.Sex,
                StrHead = proto.Strhead,
                StrHeadFrame = proto.Strheadframe,
                SendTitleId = proto.SendTitleId,
                SendScoring = proto.SendScoring,
                FriendTime = proto.FrindTime,
                Hair = proto.Hair
            };
        }

        return null;
    }
    //获取列表信息
    public void OnGetRelationInfo(RelationInfo proto)
    {
        List<RelationClassData> list = new List<RelationClassData>();

        foreach (var serverProto in proto.RelationList)
        {
            RelationClassData uiData = ConvertRelationProtoData(serverProto);
            if (uiData != null)
            {
                list.Add(uiData);
                //如果在最近联系或陌生者里面，就是每次发生私聊，好友操作都会发送一次协议，把数据刷一遍
                ReplacePlayerData(FriendRelationType.RecentlyList, uiData);
                ReplacePlayerData(FriendRelationType.StrangerList, uiData);
            }
        }

        if (_relationMap.ContainsKey((FriendRelationType) proto.RelationType))
        {
            _relationMap[(FriendRelationType)proto.RelationType] = list;
        }
        //按照上线时间排序，在线的在前面，第二个条件是时间越大的在前
        SortByJoinTime(list);

        
        switch ((FriendRelationType)proto.RelationType)
        {
           case FriendRelationType.BestFriend:
               MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendBestFriendListChange);
               break;
           case FriendRelationType.Black:
               MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendBlackListChange);
               break;
           case FriendRelationType.ApplyList:
               MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendApplyListChange);
               break;
        }
        LoadLocalBlack();
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendRecentlyListChange);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendStrangerListChange);
        Singleton<RedManager>.Instance.UpdateRedType((int)EnumFunctionId.FriendRecent);
        Singleton<RedManager>.Instance.UpdateRedType((int)EnumFunctionId.FriendRecentStranger);
        Singleton<RedManager>.Instance.UpdateRedType((int)EnumFunctionId.FriendApplyForMe);
    }

    private void SortByJoinTime(List<RelationClassData> list)
    {
        list.Sort((a, b) =>
        {
            if (a.Online == 1 && b.Online == 0)
            {
                return -1;
            }

            if (a.Online == 0 && b.Online == 1)
            {
                return 1;
            }

            return a.FriendTime > b.FriendTime ? -1 : 1;
        });
    }

    private void ReplacePlayerData(FriendRelationType relationList, RelationClassData data)
    {
        if (_relationMap.TryGetValue(relationList, out var dict))
        {
            for (var i = 0; i < dict.Count; i++)
            {
                if (dict[i].PlayerName == data.PlayerName)
                {
                    dict[i] = data;
                    return;
                }
            }
        }
    }
    
    public void OnGetAddRelation(AddRelation proto)
    {
        
        if (_relationMap.TryGetValue((FriendRelationType) proto.RelationType, out var list))
        {
            foreach (var serverProto in proto.RelationList)
            {
                //无论添加哪里，排除好友，黑名单，自己，但是在好友请求中可以
                RemoveList(FriendRelationType.BestFriend, serverProto.PlayerName);
                RemoveList(FriendRelationType.Black, serverProto.PlayerName);
                RemoveList(FriendRelationType.ApplyList, serverProto.PlayerName);
                RelationClassData uiData = ConvertRelationProtoData(serverProto);
                if (uiData != null)
                {
                    list.Add(uiData);
                }
                if (proto.RelationType == (int)FriendRelationType.BestFriend)
                {
                    if (IsInSomeList(FriendRelationType.StrangerList, serverProto.PlayerName))
                    {
                        RemoveStrangerList(serverProto.PlayerName);
                        AddRecentlyList(uiData);
                    }
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Friend_Add_Remove_1", serverProto.PlayerName));
                }
                else if (proto.RelationType == (int)FriendRelationType.Black)
                {
                    if (IsInSomeList(FriendRelationType.RecentlyList, serverProto.PlayerName))
                    {
                        RemoveRecentlyList(serverProto.PlayerName);
                        AddStrangerList(uiData);
                    }
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Friend_Add_Remove_3", serverProto.PlayerName));
                }
                //列表排序
                SortByJoinTime(list);

                switch ((FriendRelationType)proto.RelationType)
                {
                    case FriendRelationType.BestFriend:
                        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendBestFriendListChange);
                        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendApplyListChange);
                        break;
                    case FriendRelationType.Black:
                        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendBlackListChange);
                        break;
                    case FriendRelationType.ApplyList:
                        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendApplyListChange);
                        break;
                }
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendRecentlyListChange);
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendStrangerListChange);
                Singleton<RedManager>.Instance.UpdateRedType((int)EnumFunctionId.FriendRecent);
                Singleton<RedManager>.Instance.UpdateRedType((int)EnumFunctionId.FriendRecentStranger);
                Singleton<RedManager>.Instance.UpdateRedType((int)EnumFunctionId.FriendApplyForMe);
            }
        }
        else
        {
            List<RelationClassData> dataList = new List<RelationClassData>();
            foreach (var serverProto in proto.RelationList)
            {
                var uiData = ConvertRelationProtoData(serverProto);
                dataList.Add(uiData);
            }

            _relationMap.Add((FriendRelationType) proto.RelationType, dataList);
        }
    }

    private bool IsInSomeList(FriendRelationType relationType, string playerName)
    {
        if (_relationMap.TryGetValue(relationType, out var list))
        {
            for (var i = 0; i < list.Count; i++)
            {
                if (list[i].PlayerName == playerName)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void RemoveList(FriendRelationType bestFriend, string playerName)
    {
        if (_relationMap.TryGetValue(bestFriend, out var list))
        {
            for (var i = 0; i < list.Count; i++)
            {
                if (list[i].PlayerName == playerName)
                {
                    list.RemoveAt(i);
                    return;
                }
            }
        }
    }

    public void OnGetDeleteRelation(DelRelation proto)
    {
        if (_relationMap.TryGetValue((FriendRelationType) proto.RelationType, out var list))
        {
            for (var k = proto.RelationList.Count - 1; k >= 0; k--)
            {
                var serverProtoData = proto.RelationList[k];
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    var uiData = list[i];
                    if (serverProtoData.PlayerName == uiData.PlayerName)
                    {
                        list.RemoveAt(i);
                        if (proto.RelationType == (int)FriendRelationType.BestFriend)
                        {
                            if (IsInSomeList(FriendRelationType.RecentlyList, serverProtoData.PlayerName))
                            {
                                RemoveRecentlyList(serverProtoData.PlayerName);
                                RelationClassData data = ConvertRelationProtoData(serverProtoData);
                                if (data != null)
                                {
                                    AddStrangerList(data);
                                }
                            }
                            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Friend_Add_Remove_2", serverProtoData.PlayerName));
                        }
                        else if (proto.RelationType == (int)FriendRelationType.Black)
                        {
                            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Friend_Add_Remove_4", serverProtoData.PlayerName));

                        }
                    }
                }
            }
            switch ((FriendRelationType)proto.RelationType)
            {
                case FriendRelationType.BestFriend:
                    MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendBestFriendListChange);
                    MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendApplyListChange);

                    break;
                case FriendRelationType.Black:
                    MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendBlackListChange);
                    break;
                case FriendRelationType.ApplyList:
                    MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendApplyListChange);
                    break;
            }

            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendRecentlyListChange);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendStrangerListChange);
            Singleton<RedManager>.Instance.UpdateRedType((int)EnumFunctionId.FriendRecent);
            Singleton<RedManager>.Instance.UpdateRedType((int)EnumFunctionId.FriendRecentStranger);
            Singleton<RedManager>.Instance.UpdateRedType((int)EnumFunctionId.FriendApplyForMe);
        }
    }

    //一次只会发来一个
    public void OnGetRelationFind(RelationData proto)
    {
        if (!_relationMap.ContainsKey(FriendRelationType.FindList))
        {
            _relationMap.Add(FriendRelationType.FindList, new List<RelationClassData>());
        }

        var serverProto = ConvertRelationProtoData(proto);
        if (serverProto != null)
        {
            _relationMap[FriendRelationType.FindList].Insert(0, serverProto);
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendFindListChange);
    }

    public void OnGetGreet(GreetPlayerlist proto)
    {
    }

    public void Clear()
    {    
        _noReadMap = new Dictionary<string, bool>();
        _relationMap = new Dictionary<FriendRelationType, List<RelationClassData>>();

        _nextSendTime = 0;
        _relationMap.Add(FriendRelationType.BestFriend, new List<RelationClassData>());
        _relationMap.Add(FriendRelationType.Black, new List<RelationClassData>());
        _relationMap.Add(FriendRelationType.ApplyList, new List<RelationClassData>());
        _relationMap.Add(FriendRelationType.RecentlyList, new List<RelationClassData>());
        _relationMap.Add(FriendRelationType.StrangerList, new List<RelationClassData>());
        _relationMap.Add(FriendRelationType.FindList, new List<RelationClassData>());
        _leftNum = 0;
        _localBlackList = null;
    }

    public override void Dispose()
    {
    }

    public void SendAllListMsg(bool force)
    {
        if (!force && _nextSendTime > TimeManager.Instance.ServerTimeSecInt)
        {
            return;
        }

        _nextSendTime = TimeManager.Instance.ServerTimeSecInt + 60;
        Singleton<FriendModule>.Instance.SendGetRelationInfo(FriendRelationType.BestFriend);
        Singleton<FriendModule>.Instance.SendGetRelationInfo(FriendRelationType.Black);
        Singleton<FriendModule>.Instance.SendGetRelationInfo(FriendRelationType.ApplyList);
    }

    //创建标题栏信息
    public List<FriendGroupData> GetFriendGroup()
    {
        if (_titleGroup != null)
        {
            return _titleGroup;
        }

        _titleGroup = new List<FriendGroupData>();

        var item = new FriendGroupData();
        item.IsParent = true;
        item.Type = FriendRelationType.BestFriend;
        item.Name = LanguageManager.Get("Friend_Ui_1");
        _titleGroup.Add(item);

        var itemBlack = new FriendGroupData();
        itemBlack.IsParent = true;
        itemBlack.Type = FriendRelationType.Black;
        itemBlack.Name = LanguageManager.Get("Friend_Ui_2");
        _titleGroup.Add(itemBlack);

        return _titleGroup;
    }
    
    public List<RelationClassData> GetClientFindList(string name)
    {
        List<RelationClassData> list = new List<RelationClassData>();

        var friends = GetBestFriendList();
        if (friends != null)
        {
            foreach (var data in friends)
            {
                if (data.PlayerName.Contains(name))
                {
                    list.Add(data);
                }
            }
        }

        return list;
    }

    public int GetCount(FriendRelationType relationType)
    {
        if (relationType == FriendRelationType.Black)
        {
            return GetBlackList().Count;
        }

        if (_relationMap.TryGetValue(relationType, out var list))
        {
            return list.Count;
        }

        return 0;
    }
    
    public int GetMaxCount(FriendRelationType relationType)
    {
        switch (relationType)
        {
            case FriendRelationType.BestFriend:
            case FriendRelationType.Black:
                return 100;
            case FriendRelationType.ApplyList:
                return 200;
            case FriendRelationType.FindList:
                return 200;
            case FriendRelationType.RecentlyList:
                return 200;
            case FriendRelationType.StrangerList:
                return 200;
        }
        return 200;
    }

    public void ApplyAllYes()
    {
        AnswerAll(FriendRelationType.BestFriend, 1);
    }

    public void ApplyAllNo()
    {
        AnswerAll(FriendRelationType.BestFriend, 0);
    }

    private void AnswerAll(FriendRelationType relationType, int status)
    {
        List<string> list = new List<string>();
        var applyList = GetApplyList();
        if (applyList != null)
        {
            foreach (var data in applyList)
            {
                list.Add(data.PlayerName);
            }
        }

        if (list.Count > 0)
        {
            Singleton<FriendModule>.Instance.SendApplyReq(relationType, list, status);
        }
    }

    public void ClearFindList()
    {
        if (_relationMap.TryGetValue(FriendRelationType.FindList, out var list))
        {
            list.Clear();
        }
    }

    private void SetRedFunc()
    {
        Singleton<RedManager>.Instance.AddRedPointFun((int) EnumFunctionId.FriendRecent,
            () => HasNoReadByList(FriendRelationType.RecentlyList));

        Singleton<RedManager>.Instance.AddRedPointFun((int) EnumFunctionId.FriendRecentStranger,
            () => HasNoReadByList(FriendRelationType.StrangerList));

        Singleton<RedManager>.Instance.AddRedPointFun((int)EnumFunctionId.FriendApplyForMe,
            () => GetCount(FriendRelationType.ApplyList) > 0);

    }

    //列表红点
    private bool HasNoReadByList(FriendRelationType type)
    {
        var list = _relationMap[type];
        if (list == null) return false;
        for (var i = list.Count - 1; i >= 0; i--)
        {
            var data = list[i];
            if (HasNoReadByMan(data.PlayerName))
            {
                return true;
            }
        }

        return false;
    }

    //好友红点
    private bool HasNoReadByMan(string name)
    {
        return _noReadMap.ContainsKey(name) && _noReadMap[name];
    }

    //设置聊天信息未读
    public void SetNoRead(string playerName, bool noRead)
    {
        if (_noReadMap.ContainsKey(playerName) && _noReadMap[playerName] == noRead)
        {
            return;
        }

        _noReadMap[playerName] = noRead;
        Singleton<RedManager>.Instance.UpdateRedType((int)EnumFunctionId.FriendRecent);
        Singleton<RedManager>.Instance.UpdateRedType((int)EnumFunctionId.FriendRecentStranger);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendRedChange);
    }

    public void AddRecentlyOrStrangerByChat(ChatInfoClass chatInfo)
    {
        RelationClassData relation;
        if (Singleton<HeroModel>.Instance.GetHeroName() == chatInfo.SendMan)
        {
            relation = GetLocalRelationData(chatInfo.reciveMan);
        }
        else
        {
            relation = Singleton<ToolManager>.Instance.ChangeChatInfoForRelationData(chatInfo);
        }

        if (relation == null)
        {
            return;
        }

        AddRecentlyOrStranger(relation);
    }

    public void AddRecentlyOrStranger(RelationClassData relation)
    {
        if (IsBestFriendById(relation.PlayerId) || IsBestFriend(relation.PlayerName))
        {
            AddRecentlyList(relation);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendRecentlyListChange);
        }
        else
        {
            AddStrangerList(relation);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendStrangerListChange);
        }
    }

    private void AddRecentlyList(RelationClassData relation)
    {
        RemoveRecentlyList(relation.PlayerName);
        _relationMap[FriendRelationType.RecentlyList].Insert(0, relation);
    }

    private void RemoveRecentlyList(string relationPlayerName)
    {
        var list = GetRecentlyList();
        if (list != null)
        {
            for (var i = list.Count - 1; i >= 0; i--)
            {
                var relation = list[i];
                if (relation.PlayerName == relationPlayerName)
                {
                    list.RemoveAt(i);
                    return;
                }
            }
        }
    }

    private void AddStrangerList(RelationClassData relation)
    {
        RemoveStrangerList(relation.PlayerName);
        _relationMap[FriendRelationType.StrangerList].Insert(0, relation);
    }

    private void RemoveStrangerList(string relationPlayerName)
    {
        var list = GetStrangerList();
        if (list != null)
        {
            for (var i = list.Count - 1; i >= 0; i--)
            {
                var relation = list[i];
                if (relation.PlayerName == relationPlayerName)
                {
                    list.RemoveAt(i);
                    return;
                }
            }
        }
    }

    //获取某个玩家的聊天数据
    private RelationClassData GetLocalRelationData(string playerName)
    {
        var bestData = GetDataByList(FriendRelationType.BestFriend, playerName);
        if (bestData != null)
        {
            return bestData;
        }

        var blackData = GetDataByList(FriendRelationType.Black, playerName);
        if (blackData != null)
        {
            return blackData;
        }
        return null;
    }

    private RelationClassData GetDataByList(FriendRelationType relationType, string playerName)
    {
        if (_relationMap.TryGetValue(relationType, out var list))
        {
            foreach (var data in list)
            {
                if (data.PlayerName == playerName)
                {
                    return data;
                }
            }
        }

        return null;
    }

    public void SendApplyReq(FriendRelationType friendRelationType, List<string> nameList, int status)
    {
        Singleton<FriendModule>.Instance.SendApplyReq(friendRelationType, nameList, status);
    }

    public void SetIgnoreTip(string name)
    {
        if (_ignoreTipSet.Contains(name))
        {
            return;
        }

        _ignoreTipSet.Add(name);
    }

    public bool CheckIsIgnoreTip(string name)
    {
        if (_ignoreTipSet.Contains(name))
        {
            _ignoreTipSet.Remove(name);
            return true;
        }

        return false;
    }

    private void OnGetRoleInfo(object obj)
    {
        if (obj == null)
        {
            return;
        }
        var info = (PlayerDetailInfo)obj;
        var name = info.playerName;
        var list = GetStrangerList();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].PlayerName == name)
            {
                if (list[i].Online == 0)
                {
                    list[i].Online = 1;
                    MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendStrangerListChange);
                    break;
                }
            }
        }
    }

    private void OnGetRoleInfoNull(object obj)
    {
        if (obj == null)
        {
            return;
        }
        var name = (string)obj;
        var list = GetStrangerList();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].PlayerName == name)
            {
                if (list[i].Online == 1)
                {
                    list[i].Online = 0;
                    MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendStrangerListChange);
                    break;
                }
            }
        }
    }

    //服务器已经做好了判断重复，数量等逻辑，所以客户端不做判断
    public void RemoveLocalBlack(string playerId, string playerName)
    {
        if (_localBlackList == null)
        {
            return;
        }
        
        
        if (_localBlackList.ContainsKey(playerId))
        {
            _localBlackList.Remove(playerId);
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Friend_Add_Remove_4", playerName));
            SaveLocalBlack();
        }
    }

    public void AddLocalBlack(string playerId, int job, int sex, string playerName)
    {
        if (_localBlackList == null)
        {
            _localBlackList = new Dictionary<string, LocalBlackInfo>();
        }
        
        if (_localBlackList.ContainsKey(playerId))
        {
            return;
        }
        
        
        LocalBlackInfo localBlack = new LocalBlackInfo();
        localBlack.playerId = playerId;
        localBlack.playerName = playerName;
        localBlack.sex = sex;
        localBlack.job = job;
        _localBlackList[playerId] = localBlack;
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Friend_Add_Remove_3", playerName));
        SaveLocalBlack();
    }
    
    private void SaveLocalBlack()
    {
        var jsonStr = JsonMapper.ToJson(_localBlackList);
        Singleton<ClientDataManager>.Instance.SetString("LOCAL_BLACK", jsonStr);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendBlackListChange);
    }

    private void LoadLocalBlack()
    {
        if (_localBlackList != null)
        {
            return;
        }
        
        var jsonStr = Singleton<ClientDataManager>.Instance.GetString("LOCAL_BLACK");
        if (string.IsNullOrEmpty(jsonStr))
        {
            _localBlackList = new Dictionary<string, LocalBlackInfo>();
            return;
        }
        var blackList = JsonMapper.ToObject<Dictionary<string, LocalBlackInfo>>(jsonStr);
        _localBlackList = blackList;
    }
}

public class LocalBlackInfo
{
    public string playerId;
    public string playerName;
    public int sex;
    public int job;
}
