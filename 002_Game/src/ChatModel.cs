/*
 * Keeps the client's chat state in one singleton. It holds per-setting values stored through
 * ClientDataManager, and private chat threads split into best-friend and stranger dictionaries,
 * both keyed by the other player's name and saved as JSON. It also holds owned bubble ids decoded
 * from a hero property, marquee messages in per-type queues popped by priority, and shield sets
 * for channels, war types, territories and message ids. Init must run first: it builds the marquee
 * queues, creates the setting dictionary that InitChatSetting fills, and subscribes to friend-list
 * and bubble changes. History, bubbles and war shields load lazily on first query, and Clear
 * resets those flags so they reload.
 */
using LitJson;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

public class ChatModel : Singleton<ChatModel>
{
    /// <summary>
    /// Created empty in Init and filled by InitChatSetting with Add, so InitChatSetting can run
    /// only once per Init; a second pass would hit duplicate keys.
    /// </summary>
    private Dictionary<ChatSetting, int> _chatTypeSetting;

    /// <summary>
    /// Each list holds one conversation in the order messages were appended; SavePrivateChat moves
    /// whole lists between this dictionary and the stranger one when friendship changes.
    /// </summary>
    private Dictionary<string, List<ChatInfoClass>> _friendChats = new Dictionary<string, List<ChatInfoClass>>();
    private Dictionary<string, List<ChatInfoClass>> _strangerChats = new Dictionary<string, List<ChatInfoClass>>();

    private List<int> _bubleList = new List<int>();

    private const string Friend_Save_Key = "Friend_Save_Key";
    private const string Stranger_Save_Key = "Stranger_Save_Key";
    /// <summary>
    /// Running message totals used for the 100-message cap in SavePrivateChat; GetFriendHisChat and
    /// GetStrangerHisChat recount them from the stored threads.
    /// </summary>
    private int _friendChatCount = 0;
    private int _strangerChatCount = 0;
    private bool _isInitedFriend = false;
    private bool _isInitedStranger = false;
    private bool _isInitedBubble = false;

    public float LastSendTime { get; set; }
    public float LastGuildSendTime { get; set; }
    public const int WorldMsgInterval = 10; //发言间隔
    public const int SystemGuildMsgCD = 30; 

    /// <summary>
    /// Queried from the global DB row 0 on every access, not cached.
    /// </summary>
    public static int ChatLevel => (Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta).ChatLevel;
    
    public const int PrivateLevel = 29;

    /// <summary>
    /// Fallback values for InitChatSetting when nothing is stored; settings missing here fall back
    /// to 1. As a field initializer, the GuildFriend entry reads ChatLevel when the instance is
    /// constructed, so the global DB must already answer by then.
    /// </summary>
    private Dictionary<ChatSetting, int> _defaultSettingUnTick = new Dictionary<ChatSetting, int>
    {
        [ChatSetting.Stranger] = PrivateLevel,
        [ChatSetting.Level] = PrivateLevel,
        [ChatSetting.Private] = PrivateLevel,
        [ChatSetting.System] = 0,
        [ChatSetting.Near] = PrivateLevel,
        [ChatSetting.GuildFriend] = ChatLevel
    };

    public override void Dispose()
    {
    }

    /// <summary>
    /// Leaves chat threads, settings, channel shields and marquee queues untouched; it only resets
    /// the lazy-load flags, the bubble list and the war and message-id shields, so those are
    /// rebuilt on next use.
    /// </summary>
    public void Clear()
    {
        _isInitedFriend = false;
        _isInitedStranger = false;
        _isInitedBubble = false;
        _bubleList.Clear();
        _isInitedWarSetting = false;
        _shieldWarType.Clear();
        _shieldTerri.Clear();
        _shieldMsgId.Clear();
    }

    public override void Init()
    {
        // The queues must exist before any PushHorseRaceLamp or PopHorseRaceLamp call indexes into
        // them.
        InitHorseRaceLamp();
        LoadData();
        _chatTypeSetting = new Dictionary<ChatSetting, int>();
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.FriendBestFriendListChange, OnRelationChange);
        // The bubble list is rebuilt whenever hero property 1345 changes.
        Singleton<PropertyObserverManager>.Instance.AddMineListener(1345, OnBubbleIdListChange);
    }

    /// <summary>
    /// Writes both the in-memory table and storage under "ChatSetting_" plus the enum name, e.g.
    /// "ChatSetting_Stranger".
    /// </summary>
    public void SaveSetting(ChatSetting key, int value)
    {
        _chatTypeSetting[key] = value;
        string save = string.Format("ChatSetting_{0}", key);
        Singleton<ClientDataManager>.Instance.SetInt(save, value);
    }

    /// <summary>
    /// Reads storage only and ignores the in-memory table, so it can run before InitChatSetting.
    /// </summary>
    public int ReadSetting(ChatSetting key, int defaultValue = 1)
    {
        string save = string.Format("ChatSetting_{0}", key);
        return Singleton<ClientDataManager>.Instance.GetInt(save, defaultValue);
    }

    public Dictionary<ChatSetting, int> GetChatSetting()
    {
        return _chatTypeSetting;
    }

    public int GetChatSetting(ChatSetting key)
    {
        // Returns 0 for any setting not loaded yet, e.g. before InitChatSetting has run.
        return _chatTypeSetting.TryGetValue(key, out var v) ? v : 0;
    }

    public void InitChatSetting()
    {
        foreach (ChatSetting settingId in ChatSetting.GetValues(typeof(ChatSetting)))
        {
            // Example: with nothing stored, Stranger gets 29, System gets 0, and a setting absent
            // from the defaults gets 1.
            _chatTypeSetting.Add(settingId, ReadSetting(settingId, _defaultSettingUnTick.TryGetValue(settingId, out var value) ? value : 1));
        }
    }

    public ChatSkin GetCurChatSkin()
    {
        return new ChatSkin
        {
            bubbleId = (int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WearBubbleId),
            iconId = (int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_ChatHeadIcon),
            frameId = (int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_ChatHeadFrameIcon)
        };
    }

    /// <summary>
    /// Files one private message under the other player's name. It uses the friend store if either
    /// party is a best friend and the stranger store otherwise, moves an existing thread over if
    /// the player changed side, trims to the caps and saves only the stores that changed.
    /// </summary>
    public void SavePrivateChat(ChatInfoClass chatInfo)
    {
        if(chatInfo == null)
            return;

        bool isSaveBestFriend = false;
        bool isSaveStranger = false;

        if (Singleton<FriendModel>.Instance.IsBestFriend(chatInfo.SendMan) || Singleton<FriendModel>.Instance.IsBestFriend(chatInfo.reciveMan))
        {
            isSaveBestFriend = true;
            // The key is always the other party: the receiver for my own messages, the sender
            // otherwise.
            string playerName = chatInfo.IsMine ? chatInfo.reciveMan : chatInfo.SendMan;
            if (_strangerChats.TryGetValue(playerName, out var list))
            {
                _strangerChats.Remove(playerName);
                _friendChats.Add(playerName, list);
                // The stranger store lost a thread, so it must be saved too.
                isSaveStranger = true;
            }
            if (_friendChats.TryGetValue(playerName, out var friendList))
            {
                friendList.Add(chatInfo);
            }
            else
            {
                _friendChats.Add(playerName, new List<ChatInfoClass> { chatInfo });
            }
            _friendChatCount++;
            // Once the total passes 100, each new message drops the oldest message of the first
            // thread in dictionary order. Example: 100 stored, the 101st arrives, count becomes
            // 101 and one old message goes. The counter is not lowered here, so each later save
            // also trims one.
            if (_friendChatCount > 100)
            {
                var info = _friendChats.ElementAt(0);
                info.Value.RemoveAt(0);
                if (info.Value.Count <= 0)
                {
                    _friendChats.Remove(info.Key);
                }
            }
        }
        else
        {
            isSaveStranger = true;
            string playerName = chatInfo.IsMine ? chatInfo.reciveMan : chatInfo.SendMan;
            if (_friendChats.TryGetValue(playerName, out var list))
            {
                _friendChats.Remove(playerName);
                _strangerChats.Add(playerName, list);
                isSaveBestFriend = true;
            }
            if (_strangerChats.TryGetValue(playerName, out var strangerList))
            {
                strangerList.Add(chatInfo);
            }
            else
            {
                _strangerChats.Add(playerName, new List<ChatInfoClass> { chatInfo });
            }
            // At most 10 stranger threads are kept; adding an 11th removes the whole first thread
            // in dictionary order.
            if (_strangerChats.Count > 10)
            {
                _strangerChats.Remove(_strangerChats.ElementAt(0).Key);
            }
            _strangerChatCount++;
            if (_strangerChatCount > 100)
            {
                var info = _strangerChats.ElementAt(0);
                info.Value.RemoveAt(0);
                if (info.Value.Count <= 0)
                {
                    _strangerChats.Remove(info.Key);
                }
            }
        }

        if (isSaveBestFriend)
        {
            SaveFriendChat();
        }
        if (isSaveStranger)
        {
            SaveStrangerChat();
        }
    }

    private void SaveFriendChat()
    {
        // Serializes the whole dictionary with LitJson, replacing the previous stored copy.
        var json = JsonMapper.ToJson(_friendChats);
        Singleton<ClientDataManager>.Instance.SetString(Friend_Save_Key, json);
    }

    private void SaveStrangerChat()
    {
        var json = JsonMapper.ToJson(_strangerChats);
        Singleton<ClientDataManager>.Instance.SetString(Stranger_Save_Key, json);
    }

    /// <summary>
    /// Saves only the store that actually held the player's thread.
    /// </summary>
    public void ClearHisChat(string playerName)
    {
        if (_friendChats.ContainsKey(playerName))
        {
            _friendChats.Remove(playerName);
            SaveFriendChat();
        }

        if (_strangerChats.ContainsKey(playerName))
        {
            _strangerChats.Remove(playerName);
            SaveStrangerChat();
        }
    }

    /// <summary>
    /// Flattens all friend threads into one list, loading them from storage on first use.
    /// </summary>
    public List<ChatInfoClass> GetFriendHisChat()
    {
        var list = new List<ChatInfoClass>();
        if (!_isInitedFriend)
        {
            string data = Singleton<ClientDataManager>.Instance.GetString(Friend_Save_Key);
            // While nothing is stored, this returns an empty list, skips the in-memory threads and
            // leaves the flag unset, so the next call tries storage again.
            if (string.IsNullOrEmpty(data)) return list;
            // Replaces whatever threads were in memory with the stored copy.
            _friendChats = JsonMapper.ToObject<Dictionary<string, List<ChatInfoClass>>>(data);
            _isInitedFriend = true;
        }

        // Resets the cap counter to the true total, e.g. threads of 3 and 5 messages give 8.
        _friendChatCount = 0;
        foreach (var friend in _friendChats.Values)
        {
            _friendChatCount += friend.Count;
            if (friend.Count > 0)
            {
                for (int i = 0; i < friend.Count; i++)
                {
                    list.Add(friend[i]);
                }
            }
        }
        return list;
    }

    public List<ChatInfoClass> GetStrangerHisChat()
    {
        var list = new List<ChatInfoClass>();
        if (!_isInitedStranger)
        {
            string data = Singleton<ClientDataManager>.Instance.GetString(Stranger_Save_Key);
            if (string.IsNullOrEmpty(data)) return list;
            _strangerChats = JsonMapper.ToObject<Dictionary<string, List<ChatInfoClass>>>(data);
            _isInitedStranger = true;
        }
        _strangerChatCount = 0;
        foreach (var friend in _strangerChats.Values)
        {
            _strangerChatCount += friend.Count;
            if (friend.Count > 0)
            {
                for (int i = 0; i < friend.Count; i++)
                {
                    list.Add(friend[i]);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Runs when the best-friend list changes. It loads both stores, moves each thread to the store
    /// that matches the player's current status, saves both if anything moved and always asks
    /// ChatModule to reload history.
    /// </summary>
    private void OnRelationChange(object obj = null)
    {
        bool needSave = false;

        if (!_isInitedFriend)
        {
            GetFriendHisChat();
        }
        if (!_isInitedStranger)
        {
            GetStrangerHisChat();
        }
        
        // Keys are collected first and removed after each loop, since removing from a dictionary
        // while enumerating it throws.
        List<string> needRemove = new List<string>();

        foreach (var item in _friendChats)
        {
            if (Singleton<FriendModel>.Instance.IsBestFriend(item.Key)) continue;
            var chatInfos = _friendChats[item.Key];
            needRemove.Add(item.Key);
            // If the stranger store already has that name, TryAdd keeps the existing list and the
            // moved list is lost when it is removed from the friend store.
            _strangerChats.TryAdd(item.Key, chatInfos);
            needSave = true;
        }

        for (int i = 0; i < needRemove.Count; i++)
        {
            _friendChats.Remove(needRemove[i]);
        }
        needRemove.Clear();
        foreach (var item in _strangerChats)
        {
            if (!Singleton<FriendModel>.Instance.IsBestFriend(item.Key)) continue;
            var chatInfos = _strangerChats[item.Key];
            needRemove.Add(item.Key);
            _friendChats.TryAdd(item.Key, chatInfos);
            needSave = true;
        }
        for (int i = 0; i < needRemove.Count; i++)
        {
            _strangerChats.Remove(needRemove[i]);
        }

        if (needSave)
        {
            SaveFriendChat();
            SaveStrangerChat();
        }
        Singleton<ChatModule>.Instance.LoadHistoryChatInfo();
    }

    private void OnBubbleIdListChange(PropertyData.Property property)
    {
        UpdateBubbleList();
    }

    /// <summary>
    /// Rebuilds owned bubble ids from the protobuf bytes of the bubble-list property; empty bytes
    /// leave the list empty but still mark it loaded.
    /// </summary>
    private void UpdateBubbleList()
    {
        _bubleList.Clear();
        byte[] byteValue = Singleton<HeroModel>.Instance.heroData.GetBytesValue(PropCode.Attr_BubbleIdList);
        if (byteValue.Length != 0)
        {
            var protobufCs = NetCmd.BubbleData.Parser.ParseFrom(byteValue);
            for (int i = 0; i < protobufCs.BubbleIdList.Count; i++)
            {
                _bubleList.Add(protobufCs.BubbleIdList[i]);
            }
        }
        _isInitedBubble = true;
    }

    public bool IsHaveBubble(int id)
    {
        // Ids whose last three digits are 002 or less always count as owned, e.g. 10001 % 1000 = 1
        // passes while 10005 is looked up in the list.
        if (id % 1000 <= 2)
        {
            //气泡id最后的序号1，2代表基础聊天气泡
            return true;
        }
        if (!_isInitedBubble)
        {
            UpdateBubbleList();
        }
        return _bubleList.Contains(id);
    }

    public enum EnumHorseRaceLampType
    {
        None,       //默认
        Normal,     //广播
        Recharge,   //充值
        Act,        //活动时间
        ActMap,     //活动地图，优先级最高
    }

    public class HorseRaceLampData
    {
        public EnumHorseRaceLampType type;
        public string text;
        //后端用水晶大厅和典狱长大陆两个地图来表示，客户端有可能是同一个地图的不同活动，这边客户端使用local_db的enum_scene_type表示
        public EnumSceneType sceneType;
    }
    /// <summary>
    /// One queue per type from Normal to ActMap; queue i holds type i + 1.
    /// </summary>
    private const int MaxHorseRaceLampType = 4;          //和EnumHorseRaceLampType的数量一样
    //每种类型的走马灯分别存储到一个队列中，出队的时候再根据类型优先级取出消息
    private List<Queue<HorseRaceLampData>> _listHorseRaceLamp = new List<Queue<HorseRaceLampData>>();
    private void InitHorseRaceLamp()
    {
        _listHorseRaceLamp.Clear();
        for (int i = 1; i <= MaxHorseRaceLampType; ++i)
        {
            _listHorseRaceLamp.Add(new Queue<HorseRaceLampData>());
        }
    }
    public void PushHorseRaceLamp(HorseRaceLampData data)
    {
        // Normal (1) maps to queue 0 and ActMap (4) to queue 3. None gives -1 and shares queue 0;
        // a larger value is logged and put in the last queue.
        int index = (int)data.type - 1;
        if (index < 0)
        {
            index = 0;
        }
        else if (index >= _listHorseRaceLamp.Count)
        {
            Logger.LogError($"未定义的走马灯类型:{data.type}");
            index = _listHorseRaceLamp.Count - 1;
        }

        _listHorseRaceLamp[index].Enqueue(data);
    }
    /// <summary>
    /// Scans queues from the highest index down, so ActMap comes before Act, Recharge and Normal,
    /// and within a type messages leave in arrival order. Returns null when all queues are empty.
    /// </summary>
    public HorseRaceLampData PopHorseRaceLamp()
    {
        for (int i = 0; i < MaxHorseRaceLampType; ++i)
        {
            int index = MaxHorseRaceLampType - 1 - i;
            if (_listHorseRaceLamp[index].Count > 0)
            {
                return _listHorseRaceLamp[index].Dequeue();
            }
        }
        return null;
    }
    public int GetAllHorseRaceLampCount()
    {
        int count = 0;
        for (int i = 0; i < MaxHorseRaceLampType; ++i)
        {
            count += _listHorseRaceLamp[i].Count;
        }
        return count;
    }

    public bool IsOnlyEmojiImage(string htmlText)
    {
        // Matches only when the whole string is one emoji tag. "<img src='UI/Emoji/12.png'
        // width='56' height='56'/>" is true; the same tag with any surrounding text, or another
        // size, is false.
        string pattern = @"^<img src='UI\/Emoji\/\d+\.png' width='56' height='56'\/>$";
        return Regex.IsMatch(htmlText, pattern);
    }

    public const int LimitLevel1 = 39; 
    public const int LimitLevel2 = 33;
    public const int RechargeLimitChatGuild = 18;
    public const int RechargeLimitChatGuildEN = 300;
    public const int RechargeLimitChatWorld = 68;
    public const int RechargeLimitChatWorldEN = 1000;

    /// <summary>
    /// A channel missing from this table counts as not shielded.
    /// </summary>
    private Dictionary<ChatType, bool> _shieldChatTypes = new Dictionary<ChatType, bool>();
    /// <summary>
    /// Links setting entries to channels for LoadData.
    /// </summary>
    private readonly Dictionary<SystemType, ChatType> _chatShieldMap = new Dictionary<SystemType, ChatType>()
    {
        {SystemType.CrossServerChat, ChatType.CrossServer},
        {SystemType.GuildChat, ChatType.Family},
        {SystemType.WarChat, ChatType.War}
    };
    //频道屏蔽
    public void SetShield(ChatType chatType, bool isShield)
    {
        _shieldChatTypes[chatType] = isShield;
    }
    public bool IsShieldChatType(ChatType chatType)
    {
        return _shieldChatTypes.TryGetValue(chatType, out var value) && value;
    }

    #region 战盟战区屏蔽

    /// <summary>
    /// Both sets are stored as comma-joined strings and loaded by InitShieldWarType.
    /// </summary>
    private HashSet<int> _shieldWarType = new HashSet<int>();
    private HashSet<int> _shieldTerri = new HashSet<int>();
    private const string KeyShieldWarType = "KeyShieldWarType";
    private const string KeyShieldTerri = "KeyShieldTerri";
    private bool _isInitedWarSetting;
    /// <summary>
    /// Writes the whole in-memory set, e.g. "3,7", or "" when empty. If this runs before any
    /// IsShieldWarType or IsShieldTerri call, stored entries not yet loaded are replaced.
    /// </summary>
    public void SetShieldWarType(int warType, bool isShield)
    {
        if (isShield)
        {
            _shieldWarType.Add(warType);
        }
        else
        {
            _shieldWarType.Remove(warType);
        }
        var value = "";
        if (_shieldWarType.Count > 0)
        {
            value = string.Join(",", _shieldWarType);
        }
        Singleton<ClientDataManager>.Instance.SetString(KeyShieldWarType, value);
    }
    public bool IsShieldWarType(int warType)
    {
        if(!_isInitedWarSetting)
        {
            InitShieldWarType();
        }
        return _shieldWarType.Contains(warType);
    }
    public void SetShieldTerri(int terri, bool isShield)
    {
        if (isShield)
        {
            _shieldTerri.Add(terri);
        }
        else
        {
            _shieldTerri.Remove(terri);
        }
        var value = "";
        if (_shieldTerri.Count > 0)
        {
            value = string.Join(",", _shieldTerri);
        }
        Singleton<ClientDataManager>.Instance.SetString(KeyShieldTerri, value);
    }
    public bool IsShieldTerri(int terri)
    {
        if (!_isInitedWarSetting)
        {
            InitShieldWarType();
        }
        return _shieldTerri.Contains(terri);
    }
    /// <summary>
    /// Parts that are not integers are skipped. When no war types are stored it returns before
    /// reading territories and without setting the flag, so it runs again on the next query.
    /// </summary>
    private void InitShieldWarType()
    {
        string str = Singleton<ClientDataManager>.Instance.GetString(KeyShieldWarType);
        if (string.IsNullOrEmpty(str))
        {
            return;
        }
        var arr = str.Split(',');
        foreach (var part in arr)
        {
            if(int.TryParse(part, out int wt))
            {
                _shieldWarType.Add(wt);
            }
        }

        str = Singleton<ClientDataManager>.Instance.GetString(KeyShieldTerri);
        if (string.IsNullOrEmpty(str))
        {
            return;
        }
        arr = str.Split(',');
        foreach (var part in arr)
        {
            if (int.TryParse(part, out int terri))
            {
                _shieldTerri.Add(terri);
            }
        }
        _isInitedWarSetting = true;
    }
    public bool IsShowWarMsg(NetCmd.ChatInfo proto, ref EnumSceneType sceneType)
    {
        var myGuildId = Singleton<GuildModel>.Instance.GetGuildId();
        // ulong.Parse throws if the player id string is not numeric.
        var myPlayerId = ulong.Parse(Singleton<HeroModel>.Instance.GetPlayerId());
        if (!IsShieldWarType(99))
        {
            return myGuildId == 0 ? proto.PlayerIDs.Contains(myPlayerId) : proto.GuildIDs.Contains(myGuildId);
        }
        var mapMeta = Singleton<DaoManager>.Instance.Query(DBName.MapDB, proto.Mapid) as MapMeta;
        if (mapMeta == null)
        {
            return false;
        }
        // The caller's scene type is only written when the map exists.
        sceneType = mapMeta.ActivityType;
        if (IsShieldWarType((int)mapMeta.ActivityType))
        {
            return false;
        }
        if (mapMeta.ActivityType == EnumSceneType.TerritoryWar)
        {
            var curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
            if (curSeason <= 0)
            {
                return false;
            }
            // Finds the territory whose war map matches the message map; if none matches, the
            // message falls through and is shown.
            var lst = (Singleton<DaoManager>.Instance.GetDao(DBName.TerritoryDB) as TerritoryDao).QueryAllBySeason(curSeason);
            if (lst.Count <= 0)
            {
                return false;
            }
            for (int i = 0; i < lst.Count; i++)
            {
                if (lst[i].WarMapCode == proto.Mapid)
                {
                    return !IsShieldTerri(lst[i].TerritoryId);
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Kept only in memory and emptied by Clear.
    /// </summary>
    private HashSet<int> _shieldMsgId = new HashSet<int>();
    public void SetShieldMsgId(int msgId)
    {
        _shieldMsgId.Add(msgId);
    }
    public bool IsShieldMsgId(int msgId)
    {
        return _shieldMsgId.Contains(msgId);
    }
    #endregion

    ///加载要保存的屏蔽聊天类型 常驻客户端里的 逻辑层修改过来
    public void LoadData()
    {
        // A setting value of "0" marks the mapped channel shielded; other values leave the current
        // shield as it is.
        foreach (var keyValue in _chatShieldMap)
        {
            if (Singleton<SettingModel>.Instance.GetValue(keyValue.Key) == "0")
            {
                Singleton<ChatModel>.Instance.SetShield(keyValue.Value, true);
            }
        }
    }
}
