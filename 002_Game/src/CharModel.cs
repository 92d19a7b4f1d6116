/*
 * Keeps two kinds of client-side character state and converts per-character property values into
 * typed getters. CharModel holds a map of other players' positions, built from list packets and
 * single add/remove updates, and it broadcasts OnPlayerPosChange to the UI when that map changes.
 * It also runs the hero's death and relive flow. OnHeroDie stores the death message in a
 * HeroDieData. OnUpdate polls OnDieUpdate at a throttled rate while the hero is unrevived, and
 * OnDieUpdate applies its gates before choosing a relive panel or sending an automatic relive
 * request. CharPropertyData wraps a character's property values as typed getters and resolves
 * appearance ids through the fashion, equipment and constellation tables. ChatSkin is a plain
 * holder of three ids.
 */
using UnityEngine;
using System.Collections.Generic;
using NetCmd;
using System;
using LGame;

/// <summary>
/// A singleton; Init must run before AutoChangeTime and ChangeTimeTips hold values read from the
/// global table.
/// </summary>
public class CharModel : Singleton<CharModel>
{
    /// <summary>
    /// On any change of the WeChat official-code property, asks RedManager to refresh red type 68.
    /// Init registers UpdateWeChatRedPoint for this same type.
    /// </summary>
    void OnWeChatOfficialCodeStatus(PropertyData.Property property)
    {
        Singleton<RedManager>.Instance.UpdateRedType(68);
    }


    /// <summary>
    /// interval and timeAdd together throttle OnUpdate, so the death checks run about once per
    /// interval rather than every frame.
    /// </summary>
    private float interval = 0.5f;
    private float timeAdd = 0;

    public int AutoChangeTime;
    public string ChangeTimeTips;

    /// <summary>
    /// Returns false whatever the state, so the check registered for red type 68 reports no red
    /// point.
    /// </summary>
    private bool UpdateWeChatRedPoint()
    {
        return false;
    }
    
    /// <summary>
    /// Registers the property listener before the red point check, then forces one refresh so the
    /// red state is evaluated once at start-up without waiting for a property change.
    /// </summary>
    public override void Init()
    {
        PropertyObserverManager.Instance.AddMineListener(PropCode.Attr_WeChatOfficialCodeStatus, OnWeChatOfficialCodeStatus);
        RedManager.Instance.AddRedPointFun(68, UpdateWeChatRedPoint, EnumFunctionId.Fuli);
        RedManager.Instance.UpdateRedType(68);

        // Reads the global config row stored under key 0.
        GlobalMeta GlobalDt = DaoManager.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;

        AutoChangeTime = GlobalDt.AutoChangeTime;
        // The tip number is the ceiling of (AutoChangeTime - PkExpRed) * 1.5 / 86400; for example
        // 200000 and 27200 give 172800 * 1.5 / 86400 = 3, so the tip shows 3.
        ChangeTimeTips = LanguageManager.GetFormat("PVP_16",
            Math.Ceiling((GlobalDt.AutoChangeTime - GlobalDt.PkExpRed) * 1.5f / 86400));
    }

    /// <summary>
    /// Accumulates frame time and proceeds only once the total exceeds interval. At roughly 0.0167
    /// per frame, that is every 31st frame. Because the leftover is dropped on reset, the real
    /// spacing is always a little above 0.5.
    /// </summary>
    public void OnUpdate(float deltaTime)
    {
        timeAdd += deltaTime;
        if (timeAdd > interval)
        {
            timeAdd = 0;
        }
        else
        {
            return;
        }

        // Death checks run only after a death has been recorded and before Relive has been called
        // on it. Once IsRelive is set, the polling stops until UpdataProto clears the flag again.
        if (heroDieData != null && heroDieData.IsRelive == false)
        {
            OnDieUpdate();
        }
    }

    #region 玩家坐标
    /// <summary>
    /// Position records keyed by PlayerId, replaced wholesale by list packets and edited one at a
    /// time by AddPlayerPos and RemovePlayerPos.
    /// </summary>
    private Dictionary<ulong, PlayerPos> _dicPlayerPos = new Dictionary<ulong, PlayerPos>();
    /// <summary>
    /// Starts true, so the very first list packet clears the map. Later, it is true only when the
    /// previous packet closed its list.
    /// </summary>
    private bool _playerPosListEnded = true;
    #endregion

    /// <summary>
    /// Stays null until OnHeroDie or OnDieUpdate creates it. The object is reused for every later
    /// death.
    /// </summary>
    public HeroDieData heroDieData { get; private set; }

    /// <summary>
    /// Clears only the position map; heroDieData and its relive flags are kept.
    /// </summary>
    public void Clear()
    {
        _dicPlayerPos.Clear();
    }

    public override void Dispose()
    {

    }


    #region 玩家位置

    /// <summary>
    /// The first packet of a list replaces the whole map; later packets add to it until IsEnd is 1.
    /// Listeners are notified only when IsEnd is 1.
    /// </summary>
    public void SetPlayerPosList(NetCmd.PlayerPosList posList)
    {
        // A packet that arrives after a closed list starts a new list, so the old positions are
        // dropped first.
        if (_playerPosListEnded)
        {
            _dicPlayerPos.Clear();
        }
        // Records whether this packet closes the list, which decides whether the next packet
        // clears or appends.
        _playerPosListEnded = posList.IsEnd == 1;
        for (int i = 0; i < posList.Lst.Count; i++)
        {
            PlayerPos pos = posList.Lst[i];
            // Dictionary.Add throws ArgumentException if a PlayerId repeats within one list
            // sequence, because the map is cleared only at the start of a sequence.
            _dicPlayerPos.Add(pos.PlayerId, pos);
        }

        // Packets with IsEnd 0, 0, 1 give a single broadcast after the third, with the map holding
        // all three packets' entries.
        if (posList.IsEnd == 1)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPlayerPosChange);
        }
    }

    /// <summary>
    /// Inserts or overwrites by PlayerId, then broadcasts after every call.
    /// </summary>
    public void AddPlayerPos(NetCmd.PlayerPos pos)
    {
        if (_dicPlayerPos.ContainsKey(pos.PlayerId))
        {
            _dicPlayerPos[pos.PlayerId] = pos;
        }
        else
        {
            _dicPlayerPos.Add(pos.PlayerId, pos);
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPlayerPosChange);
    }

    /// <summary>
    /// Broadcasts even when the id was not present, so listeners refresh on every remove message.
    /// </summary>
    public void RemovePlayerPos(NetCmd.PlayerPos pos)
    {
        if (_dicPlayerPos.ContainsKey(pos.PlayerId))
        {
            _dicPlayerPos.Remove(pos.PlayerId);
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPlayerPosChange);
    }

    /// <summary>
    /// Returns the live map rather than a copy, so caller edits change this model, and the next
    /// list start clears what callers hold.
    /// </summary>
    public Dictionary<ulong, PlayerPos> GetPlayerPosList()
    {
        return _dicPlayerPos;
    }

    /// <summary>
    /// Returns null for an unknown id; callers must check before use.
    /// </summary>
    public PlayerPos GetPlayerPosByPlayerId(ulong palyerId)
    {
        if (_dicPlayerPos.ContainsKey(palyerId))
        {
            return _dicPlayerPos[palyerId];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Has the same effect as Clear.
    /// </summary>
    public void ClearPlayerPos()
    {
        _dicPlayerPos.Clear();
    }
    #endregion
    /// <summary>
    /// Asks every NPC from CharManager to clear its interaction component. The null-conditional
    /// call skips entities that lack ComNpcInteractive.
    /// </summary>
    public void ClearNpcInRangeStatic()
    {
        List<Entity> npcList = MonoSingleton<CharManager>.Instance.GetAllNpc();
        for (int i = 0; i < npcList.Count; i++)
        {
            npcList[i].GetComponent<ComNpcInteractive>()?.Clear();
        }
    }

    #region 主角死亡
    /// <summary>
    /// Creates the death record on first use, then reuses it. UpdataProto resets IsDoDie and
    /// IsRelive, which restarts the OnUpdate polling.
    /// </summary>
    public void OnHeroDie(NetCmd.ObjDie proto)
    {
        if (heroDieData == null)
        {
            heroDieData = new HeroDieData();
        }
        heroDieData.UpdataProto(proto);
    }
    /// <summary>
    /// Called by OnDieUpdate once the hero is found alive again. It closes the death-related panels
    /// and re-enables NPC tell sending by resetting its flag.
    /// </summary>
    public void OnDieHideUI()
    {
        // 已经死亡关闭使用相关界面
        Singleton<ToolManager>.Instance.CheckUIOnHeroDie();

        //关闭复活界面
        MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.ReliveAutoView);
        MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.ReliveView);

        //断线重连提示界面
        if (MonoSingleton<HallConnector>.Instance.isTcpNetworkConnected())
        {
            // The reconnect check panel is hidden only while the TCP link is up, so it stays
            // visible during a disconnect.
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.CommonCheckView);
        }
        Singleton<NpcModule>.Instance.SetIsSendNpcTell(false);
    }
    /// <summary>
    /// Relive is blocked in two cases: on a challenger map with LifeCount at 1 or less, or during a
    /// championship battle while the hero is in observer mode. Otherwise it returns true.
    /// </summary>
    public bool CanOptRelive()
    {
        bool status = true;

        //1v1擂台赛正在进行
        if (Singleton<MapModel>.Instance.IsChallengerMap() && Singleton<ChallengerModel>.Instance.LifeCount <= 1)
        {
            // 擂台赛 复活次数用完
            status = false;
        }
        else if (Singleton<ChampionshipsModel>.Instance.IsBattle() && Singleton<HeroModel>.Instance.IsObMod())
        {
            // 在观看模式
            status = false;
        }
        return status;
    }

    /// <summary>
    /// Returns true only while Die has not run and the gap since OnDieTimeServer is 6 or less. For
    /// example, a death stamped at 100 waits through a time of 106 and stops waiting at 107. Once
    /// IsDoDie is set, it returns false at once.
    /// </summary>
    public bool IsWaitDoDie()
    {
        bool status = true;
        if (heroDieData.IsDoDie == false && Singleton<TimeManager>.Instance.ServerTimeSecInt - heroDieData.OnDieTimeServer > 6)
        {
            status = false;
        }
        else
        {
            status = (heroDieData.IsDoDie == false);
        }
        return status;
    }

    /// <summary>
    /// Returns true while PenaltyTime is positive and the server time is still before
    /// PenaltyEndTime. As a side effect, it shows the penalty panel when PenaltyTime exceeds 3 and
    /// hides it otherwise, and it hides the panel once the penalty has ended. With PenaltyTime 0,
    /// it returns false and leaves the panel alone.
    /// </summary>
    public bool IsOnPenalty()
    {
        bool status = false;
        if (heroDieData.PenaltyTime > 0)
        {
            if (Singleton<TimeManager>.Instance.ServerTimeSecInt < heroDieData.PenaltyEndTime)
            {
                if (heroDieData.PenaltyTime > 3)
                {
                    if (!MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.RelivePenaltyView))
                    {
                        //惩罚界面
                        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.RelivePenaltyView);
                    }
                }
                else
                {
                    if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.RelivePenaltyView))
                    {
                        MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.RelivePenaltyView);
                    }
                }
                status = true;
            }
            else
            {
                if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.RelivePenaltyView))
                {
                    MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.RelivePenaltyView);
                }
            }
        }
        return status;
    }

    /// <summary>
    /// Maps the relive mode to a panel. CheckBox and Behavior both open the checkbox panel, and
    /// Auto uses the automatic path. Any other mode falls back on location: a dungeon uses the
    /// leave-dungeon prompt, a city uses the automatic path, and anywhere else uses the checkbox
    /// panel.
    /// </summary>
    public void ShowReliveModeView(string name)
    {
        EnumReliveMode mode = (EnumReliveMode)Singleton<MapModel>.Instance.ReliveMode();
        if (mode == EnumReliveMode.CheckBox)
        {
            CheckBoxReliveCall(name);
        }
        else if (mode == EnumReliveMode.Behavior)
        {
            CheckBoxReliveCall(name);
        }
        else if (mode == EnumReliveMode.Auto)
        {
            AutoReliveCall(name);
        }
        else
        {
            if (Singleton<DungeonModel>.Instance.CheckInDungeon())
            {
                BehaviorReliveCall();
            }
            else if (Singleton<MapModel>.Instance.InCity())
            {
                AutoReliveCall(name);
            }
            else
            {
                CheckBoxReliveCall(name);
            }
        }
    }

    /// <summary>
    /// Opens ReliveView only if it is not already open, so repeated calls from OnDieUpdate do not
    /// reopen it. The killer name is passed as the panel argument.
    /// </summary>
    private void CheckBoxReliveCall(string name)
    {
        if (!MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.ReliveView))
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ReliveView, 0, true, name);
        }
    }

    /// <summary>
    /// Does nothing while the auto panel is open. Otherwise, a positive Proto.Time shows the
    /// countdown panel, and a Time of 0 or less relives at once.
    /// </summary>
    private void AutoReliveCall(string name)
    {
        if (!MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.ReliveAutoView))
        {
            if (heroDieData.Proto.Time > 0)
            {
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ReliveAutoView);
            }
            else
            {
                AutoRelive();
            }
        }
    }

    /// <summary>
    /// While connected, it hides the relive UI (ReliveHide with false) and shows an OK/Cancel
    /// prompt. Both buttons rebroadcast ReliveHide; only the second callback first sends a leave
    /// request for curDungeonId.
    /// </summary>
    private void BehaviorReliveCall()
    {
        if (MonoSingleton<HallConnector>.Instance.isTcpNetworkConnected())
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ReliveHide,false);
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("GuildDungeon_22"), () =>
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ReliveHide);
            }, () =>
            {
                Singleton<DungeonModule>.Instance.SendLeaveDungeon(Singleton<DungeonModel>.Instance.curDungeonId);//发送离开副本协议
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ReliveHide);
            }, UIParamTipCheck.CtType.OkAndCancel, LanguageManager.Get("GuildDungeon_23"), LanguageManager.Get("GuildDungeon_24"), 0, UIParamTipCheck.KeepType.Cancel, "", 0, "", null, null);
        }
        else
        {
            //断线重连界面还未弹出 手柄操作会和项链复活相冲突
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ReliveHide, true);
        }
    }

    /// <summary>
    /// Runs its checks only on a re-login or when the hero's status marks it dead. Note that the
    /// Behavior mode here opens the leave-dungeon prompt, whereas ShowReliveModeView sends Behavior
    /// to the checkbox panel.
    /// </summary>
    public void DieOnLogIn()
    {
        bool status = Singleton<HeroModel>.Instance.GetIsDie();
        if (MonoSingleton<LoginModule>.Instance.IsReLogin || status)
        {
            if (status)
            {
                EnumReliveMode mode = (EnumReliveMode)Singleton<MapModel>.Instance.ReliveMode();
                if (mode == EnumReliveMode.CheckBox)
                {
                    CheckBoxReliveCall("");
                }
                else if (mode == EnumReliveMode.Behavior)
                {
                    BehaviorReliveCall();
                }
                else
                {
                    // Modes other than CheckBox and Behavior, Auto included, choose by location
                    // here: the prompt inside a dungeon, the checkbox panel elsewhere.
                    if (Singleton<DungeonModel>.Instance.CheckInDungeon())
                    {
                        BehaviorReliveCall();
                    }
                    else
                    {
                        CheckBoxReliveCall("");
                    }
                }
            }
            else
            {
                // A re-login with a living hero closes any relive panel left over from before.
                if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.ReliveView))
                {
                    MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.ReliveView);
                }
            }
        }
    }

    /// <summary>
    /// Called from OnUpdate. It syncs the death record with HeroModel's die status, then applies
    /// the gates in order (permission, the wait for Die, penalty) before acting on the relive mode.
    /// </summary>
    public void OnDieUpdate()
    {
        // Builds a record with no message when none exists, stamped with the current time. If the
        // hero is already alive, it is marked relived so polling stops.
        if (heroDieData == null)
        {
            heroDieData = new HeroDieData();
            heroDieData.UpdataProto(null);
            if (Singleton<HeroModel>.Instance.GetIsDie() == false)
            {
                // 非死亡状态  刷新界面
                heroDieData.Relive();
            }
        }

        if (Singleton<HeroModel>.Instance.GetIsDie())
        {
            // A recorded relive followed by a dead status means a new death without a message, so
            // the timers and flags are re-stamped.
            if (heroDieData.IsRelive)
            {
                heroDieData.UpdataProto(null);
            }
        }
        else
        {// 非死亡状态  刷新界面
            // The first poll that finds the hero alive marks the relive and closes the death UI
            // exactly once; later polls return early.
            if (heroDieData.IsRelive == false)
            {
                heroDieData.Relive();
                OnDieHideUI();
            }
            return;
        }
        
        #region GM复活界面有主宰模式选项可以点击
        // In GM mode, the relive view is requested on every poll before any gate, so it can appear
        // even while the gates below return.
        if (MonoSingleton<AIManager>.Instance.IsGMMod)
        {
            ShowReliveModeView(heroDieData.KillerName);
        }
        #endregion
 
        // The order matters: a blocked relive, a pending Die and an active penalty each stop the
        // poll before a panel is shown or a request is sent.
        if (CanOptRelive() == false)
        {
            return;
        }
        if (IsWaitDoDie())
        {
            return;
        }
        if (IsOnPenalty())
        {
            return;
        }

        EnumReliveMode mode = (EnumReliveMode)Singleton<MapModel>.Instance.ReliveMode();

        // Only Auto and CheckBox act here; other modes rely on DieOnLogIn or on panels already
        // open.
        if (mode == EnumReliveMode.Auto)
        {
            // With AutoReliveEndTime 130 and a server time of 128, the difference is 2, so the
            // view is shown. From time 130 onward, the relive request is sent.
            if (heroDieData.AutoReliveEndTime - Singleton<TimeManager>.Instance.ServerTimeSecInt <= 0)
            {
                AutoRelive();
            }
            else
            {
                ShowReliveModeView(heroDieData.KillerName);
               
            }
        }
        else if (mode == EnumReliveMode.CheckBox)
        {
            ShowReliveModeView(heroDieData.KillerName);
        }
    }

    /// <summary>
    /// Sends relive request code 4 or 6 according to the map's auto-relive setting, and opens
    /// ReliveView when neither applies.
    /// </summary>
    public void AutoRelive()
    {
        if (Singleton<MapModel>.Instance.IsAutoRelive1())
        {
            Singleton<CharModule>.Instance.SendRelive(4);
        }
        else if (Singleton<MapModel>.Instance.IsAutoRelive2())
        {
            Singleton<CharModule>.Instance.SendRelive(6);
        }
        else
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ReliveView, 0, true);
        }
    }
    #endregion
}

/// <summary>
/// Holds the state of one death: server-time stamps, penalty and auto-relive deadlines, the killer,
/// and two flags. CharModel reads these to time the relive flow.
/// </summary>
public class HeroDieData
{
    /// <summary>
    /// Set only by the non-null branch of UpdataProto; a call with null keeps the previous message.
    /// </summary>
    public NetCmd.ObjDie Proto { get; private set; } = null;
    public int OnDieTimeServer { get; private set; } = 0;
    /// <summary>
    /// Set only by Die, not by UpdataProto.
    /// </summary>
    public int OnDieTime { get; private set; } = 0;
    public int AutoReliveTime { get; private set; } = 0;
    /// <summary>
    /// An absolute server time. AutoReliveTime is the length it was derived from.
    /// </summary>
    public int AutoReliveEndTime { get; private set; } = 0;
    public double PenaltyTime { get; private set; } = 0;
    public double PenaltyEndTime { get; private set; } = 0;
    public uint KillerID { get; private set; } = 0;
    public string KillerName { get; private set; }

    /// <summary>
    /// IsDoDie becomes true through Die, and IsRelive through Relive. Both are cleared by every
    /// UpdataProto call.
    /// </summary>
    public bool IsDoDie { get; private set; } = false;
    public bool IsRelive { get; private set; } = false;

    /// <summary>
    /// Both branches reset the flags and stamp the death at the current server time, with
    /// PenaltyEndTime set to the penalty length plus now.
    /// </summary>
    public void UpdataProto(NetCmd.ObjDie proto)
    {
        if (proto == null)
        {
            IsDoDie = false;
            IsRelive = false;
            OnDieTimeServer = Singleton<TimeManager>.Instance.ServerTimeSecInt;
            this.PenaltyTime = Singleton<HeroModel>.Instance.GetPenaltyTime();
            this.PenaltyEndTime = Singleton<HeroModel>.Instance.GetPenaltyTime() + Singleton<TimeManager>.Instance.ServerTimeSecInt;

            this.AutoReliveTime = 0;
            // With no message, the auto-relive deadline is now, so an Auto-mode poll past the
            // gates relives immediately.
            this.AutoReliveEndTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
            this.KillerID = 0;
            this.KillerName = "";
        }
        else
        {
            this.Proto = proto;
            IsDoDie = false;
            IsRelive = false;
            OnDieTimeServer = Singleton<TimeManager>.Instance.ServerTimeSecInt;
            this.PenaltyTime = Singleton<HeroModel>.Instance.GetPenaltyTime();
            this.PenaltyEndTime = Singleton<HeroModel>.Instance.GetPenaltyTime() + Singleton<TimeManager>.Instance.ServerTimeSecInt;

            this.AutoReliveTime = Proto.Time;
            // A Time of 10 received at server time 500 gives AutoReliveTime 10 and
            // AutoReliveEndTime 510.
            this.AutoReliveEndTime = Proto.Time + Singleton<TimeManager>.Instance.ServerTimeSecInt;
            this.KillerID = this.Proto.KillerID;
            if (this.KillerID == 0)
            {
                this.KillerName = "";
            }
            else
            {
                // The name stays empty unless the killer entity is found, is not the hero, and is
                // not destroyed.
                var entity = MonoSingleton<CharManager>.Instance.GetAgentByObjId(this.KillerID);
                this.KillerName = "";
                if (entity != null && entity.isHero == false && entity.isDestroy == false)
                {
                    ComPlayer player = null;
                    // For a derivant or pet, the name comes from its master's player component,
                    // unless that master is the hero or is destroyed.
                    if (entity.isDerivant || entity.isPet)
                    {
                        var master = entity.GetComponent<ComChar>(true).GetMaster();
                        if (master.isHero == false && master.isDestroy == false)
                        {
                            player = master.GetComponent<ComPlayer>();
                        }
                    }
                    else
                    {
                        player = entity.GetComponent<ComPlayer>();
                    }
                    if (player != null)
                    {
                        // A killer with a guild is formatted with "Die_UI_1" from the guild and
                        // name; one without uses "Die_UI_2" from the name alone.
                        if (string.IsNullOrEmpty(player.GetGuildName()))
                        {
                            this.KillerName = LanguageManager.GetFormat("Die_UI_2", player.GetName());
                        }
                        else
                        {
                            this.KillerName = LanguageManager.GetFormat("Die_UI_1", player.GetGuildName(), player.GetName());
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Restarts both countdowns from this call rather than from when the message arrived. Once set,
    /// IsDoDie makes IsWaitDoDie return false.
    /// </summary>
    public void Die()
    {
        IsDoDie = true;
        OnDieTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        this.PenaltyEndTime = Singleton<HeroModel>.Instance.GetPenaltyTime() + Singleton<TimeManager>.Instance.ServerTimeSecInt;
        this.AutoReliveEndTime = this.AutoReliveTime + Singleton<TimeManager>.Instance.ServerTimeSecInt;
    }
    /// <summary>
    /// Only sets the flag; a new death needs UpdataProto to clear it.
    /// </summary>
    public void Relive()
    {
        IsRelive = true;
    }
}

/// <summary>
/// Adds typed getters over the inherited property store for character values such as health, job
/// and appearance.
/// </summary>
public class CharPropertyData : PropertyData
{
    /// <summary>
    /// Both constructors seed this map with Attr_CurHp and Attr_CurSd at 0.
    /// </summary>
    public Dictionary<PropCode, UInt64> upDataTimeMap;

    public CharPropertyData(object data, System.UInt32 objId)
    : base(data, objId)
    {
        upDataTimeMap = new Dictionary<PropCode, ulong>()
        {
            { PropCode.Attr_CurHp, 0 },
            { PropCode.Attr_CurSd, 0 }
        };
    }

    public CharPropertyData(Google.Protobuf.Collections.RepeatedField<NetCmd.PerProperty> properties, System.UInt32 objId)
    : base(properties, objId)
    {
        upDataTimeMap = new Dictionary<PropCode, ulong>()
        {
            { PropCode.Attr_CurHp, 0 },
            { PropCode.Attr_CurSd, 0 }
        };
    }

    #region 动静态属性封装

    /// <summary>
    /// Each of the three lookups returns 0 for an id of 0 or a missing table row; otherwise it
    /// returns that row's appearance id.
    /// </summary>
    public int GetApprIdByEpuipId(int equipId)
    {
        if (equipId == 0)
        {
            return 0;
        }
        ItemEquipMeta equipMeta = DaoManager.Instance.Query(DBName.ItemEquipDB, equipId) as ItemEquipMeta;
        if (equipMeta == null)
        {
            return 0;
        }
        return equipMeta.Appr;
    }

    public int GetApprIdByFashionId(int fashionId)
    {
        if (fashionId == 0)
        {
            return 0;
        }
        FashionMeta fashionMeta = DaoManager.Instance.Query(DBName.FashionDB, fashionId) as FashionMeta;
        if (fashionMeta == null)
        {
            return 0;
        }
        return fashionMeta.Appr;
    }

    public int GetApprIdByStarId(int starId)
    {
        if (starId == 0)
        {
            return 0;
        }
        ConstellationStarMeta starMeta = DaoManager.Instance.Query(DBName.ConstellationStarDB, starId) as ConstellationStarMeta;
        if (starMeta == null)
        {
            return 0;
        }
        return starMeta.ApprId;
    }

    /// <summary>
    /// Resolves one appearance slot. isTry reads the try-on fashion ids instead of the worn ones.
    /// Slots fall back from fashion to equipment, and fashionType tells callers which source won.
    /// Any type not listed returns 0 with fashionType No.
    /// </summary>
    public int GetApprId(EnumApprType apprType, out EnumFashionType fashionType, bool isTry = false, bool ori = false)
    {
        long apprId = 0;
        int fashionId = 0;
        fashionType = EnumFashionType.No;
        if (apprType == EnumApprType.Hair)
        {
            apprId = GetIntValue(PropCode.Attr_Appr_Hair);
        }
        else if (apprType == EnumApprType.Face)
        {
            apprId = GetIntValue(PropCode.Attr_Appr_Face);
        }
        else if (apprType == EnumApprType.Helm)
        {
            if (isTry)
            {
                fashionId = (int)GetIntValue(PropCode.Attr_Try_FashionHelmID);
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_FashionHelmID);
            }
            
            // A positive fashion id uses the fashion table and sets the type to Normal. With Helm
            // fashion 0, the equipped helm item goes through the equipment table, and the type
            // stays No.
            if (fashionId > 0)
            {
                apprId = GetApprIdByFashionId(fashionId);
                fashionType = EnumFashionType.Normal;
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_HelmItemID);
                apprId = GetApprIdByEpuipId(fashionId);
            }
        }
        else if (apprType == EnumApprType.Chest)
        {
            if (isTry)
            {
                fashionId = (int)GetIntValue(PropCode.Attr_Try_FashionChestID);
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_FashionChestID);
            }

            if (fashionId > 0)
            {
                apprId = GetApprIdByFashionId(fashionId);
                fashionType = EnumFashionType.Normal;
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_ChestItemID);
                apprId = GetApprIdByEpuipId(fashionId);
            }
        }
        else if (apprType == EnumApprType.Pants)
        {
            if (isTry)
            {
                fashionId = (int)GetIntValue(PropCode.Attr_Try_FashionPantsID);
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_FashionPantsID);
            }

            if (fashionId > 0)
            {
                apprId = GetApprIdByFashionId(fashionId);
                fashionType = EnumFashionType.Normal;
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_PantsItemID);
                apprId = GetApprIdByEpuipId(fashionId);
            }
        }
        else if (apprType == EnumApprType.Hand)
        {
            if (isTry)
            {
                fashionId = (int)GetIntValue(PropCode.Attr_Try_FashionHandID);
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_FashionHandID);
            }

            if (fashionId > 0)
            {
                apprId = GetApprIdByFashionId(fashionId);
                fashionType = EnumFashionType.Normal;
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_HandItemID);
                apprId = GetApprIdByEpuipId(fashionId);
            }
        }
        else if (apprType == EnumApprType.Boots)
        {
            if (isTry)
            {
                fashionId = (int)GetIntValue(PropCode.Attr_Try_FashionBootsID);
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_FashionBootsID);
            }

            if (fashionId> 0)
            {
                apprId = GetApprIdByFashionId(fashionId);
                fashionType = EnumFashionType.Normal;
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_BootsItemID);
                apprId = GetApprIdByEpuipId(fashionId);
            }
        }
        else if (apprType == EnumApprType.Weapon || apprType == EnumApprType.LeftWeapon)
        {
            // With ori set and isTry clear, no fashion id is read, so only the equipped weapon's
            // appearance is used.
            if (isTry)
            {
                fashionId = (int)GetIntValue(PropCode.Attr_Try_FashionWeaponID);
            }
            else if(!ori)
            {
                fashionId = (int)GetIntValue(PropCode.Attr_FashionWeaponID);
            }
            // A weapon fashion counts only when a weapon is equipped and its WeaponType matches
            // the fashion's; otherwise it falls back to the weapon item.
            if (fashionId > 0)
            {
                var weaponId = (int)GetIntValue(PropCode.Attr_WeaponItemID);
                if (weaponId == 0)
                {
                    fashionId = 0;
                }
                else
                {
                    var fashionMeta = DaoManager.Instance.Query(DBName.FashionDB, fashionId) as FashionMeta;
                    var equipMeta = DaoManager.Instance.Query(DBName.ItemEquipDB, weaponId) as ItemEquipMeta;
                    if (fashionMeta.WeaponType != equipMeta.WeaponType)
                    {
                        fashionId = 0;
                    }
                }

            }

            if (fashionId > 0)
            {
                apprId = GetApprIdByFashionId(fashionId);
                fashionType = EnumFashionType.Normal;
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_WeaponItemID);
                apprId = GetApprIdByEpuipId(fashionId);
            }
        }
        else if (apprType == EnumApprType.DragonClaw)
        {
            // The dragon claw id goes through the equipment table, and the Star slot goes through
            // the constellation table. Neither changes fashionType.
            fashionId = (int)GetIntValue(PropCode.Attr_DragonClawID);
            if (fashionId > 0)
            {
                apprId = GetApprIdByEpuipId(fashionId);
            }
        }
        else if (apprType == EnumApprType.Star)
        {
            var starId = (int)GetIntValue(PropCode.Attr_ConstellationCallOutID);
            if (starId > 0)
            {
                apprId = GetApprIdByStarId(starId);
            }
        }
        else if (apprType == EnumApprType.TotalBody)
        {
            if (isTry)
            {
                fashionId = (int)GetIntValue(PropCode.Attr_Try_FashionTotalBodyID);
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_FashionTotalBodyID);
            }

            if (fashionId > 0)
            {
                apprId = GetApprIdByFashionId(fashionId);
                fashionType = EnumFashionType.Normal;
            }
            else
            {
                // With no whole-body fashion, the base Attr_Appr value is used directly.
                apprId = GetIntValue(PropCode.Attr_Appr);
            }
        }
        else if (apprType == EnumApprType.TotalEffect)
        {
            if (isTry)
            {
                fashionId = (int)GetIntValue(PropCode.Attr_Try_FashionTotalEffectID);
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_FashionTotalEffectID);
            }

            if (fashionId > 0)
            {
                // The effect slots return the fashion id itself as the appearance id, with no
                // table lookup, and 0 when none is worn.
                apprId = fashionId;
                fashionType = EnumFashionType.Normal;
            }
            else
            {
                apprId = 0;
            }
        }
        else if (apprType == EnumApprType.HelmEffect)
        {
            if (isTry)
            {
                fashionId = (int)GetIntValue(PropCode.Attr_Try_FashionHelmEffectID);
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_FashionHelmEffectID);
            }
            if (fashionId > 0)
            {
                apprId = fashionId;
                fashionType = EnumFashionType.Normal;
            }
            else
            {
                apprId = 0;
            }
        }
        else if (apprType == EnumApprType.ChestEffect)
        {
            if (isTry)
            {
                fashionId = (int)GetIntValue(PropCode.Attr_Try_FashionChestEffectID);
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_FashionChestEffectID);
            }
            if (fashionId > 0)
            {
                apprId = fashionId;
                fashionType = EnumFashionType.Normal;
            }
            else
            {
                apprId = 0;
            }
        }
        else if (apprType == EnumApprType.RightHandEffect)
        {
            if (isTry)
            {
                fashionId = (int)GetIntValue(PropCode.Attr_Try_FashionRightHandEffectID);
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_FashionRightHandEffectID);
            }
            if (fashionId > 0)
            {
                apprId = fashionId;
                fashionType = EnumFashionType.Normal;
            }
            else
            {
                apprId = 0;
            }
        }
        else if (apprType == EnumApprType.LeftHandEffect)
        {
            if (isTry)
            {
                fashionId = (int)GetIntValue(PropCode.Attr_Try_FashionLeftHandEffectID);
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_FashionLeftHandEffectID);
            }

            if (fashionId > 0)
            {
                apprId = fashionId;
                fashionType = EnumFashionType.Normal;
            }
            else
            {
                apprId = 0;
            }
        }
        else if (apprType == EnumApprType.RightBootsEffect)
        {
            if (isTry)
            {
                fashionId = (int)GetIntValue(PropCode.Attr_Try_FashionRightBootsEffectID);
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_FashionRightBootsEffectID);
            }
            if (fashionId > 0)
            {
                apprId = fashionId;
                fashionType = EnumFashionType.Normal;
            }
            else
            {
                apprId = 0;
            }
        }
        else if (apprType == EnumApprType.LeftBootsEffect)
        {
            if (isTry)
            {
                fashionId = (int)GetIntValue(PropCode.Attr_Try_FashionLeftBootsEffectID);
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_FashionLeftBootsEffectID);
            }
            if (fashionId > 0)
            {
                apprId = fashionId;
                fashionType = EnumFashionType.Normal;
            }
            else
            {
                apprId = 0;
            }
        }
        else if (apprType == EnumApprType.Back)
        {
            if (isTry)
            {
                fashionId = (int)GetIntValue(PropCode.Attr_Try_FashionBackID);
            }
            else
            {
                fashionId = (int)GetIntValue(PropCode.Attr_FashionBackID);
            }
            if (fashionId > 0)
            {
                apprId = GetApprIdByFashionId(fashionId);
                fashionType = EnumFashionType.Normal;
            }
            else
            {
                // The Back slot has no equipment fallback, so it returns 0 without a fashion.
                apprId = 0;
            }
        }
        else if (apprType == EnumApprType.Riding)
        {
            // The Riding slot returns Attr_Appr when positive, and 0 otherwise.
            int mountId = (int)GetIntValue(PropCode.Attr_Appr);
            if (mountId > 0)
            {
                apprId = mountId;
            }
        }
        // Only fashion-sourced results are re-checked. The fashion row's own type can upgrade
        // Normal to GoldEquip or ChallengerEquip.
        if (fashionType == EnumFashionType.Normal)
        {
            var meta = DaoManager.Instance.Query(DBName.FashionDB, fashionId, false) as FashionMeta;
            if (meta!=null)
            {
                if (meta.Type == EnumFashionType.GoldEquip)
                {
                    fashionType = EnumFashionType.GoldEquip;
                }
                else if (meta.Type == EnumFashionType.ChallengerEquip)
                {
                    fashionType = EnumFashionType.ChallengerEquip;
                }
            }
        }
        // apprId is held as a long and narrowed to int on return.
        return (int)apprId;
    }

    public virtual string GetName()
    {
        return GetStrValue(PropCode.Attr_DisplayName);
    }

    public virtual int GetLevel()
    {
        return (int)GetIntValue(PropCode.Attr_Level);
    }

    /// <summary>
    /// Returns 0 in two cases: when a live entity's component reports both IsDead and IsDeadState,
    /// or, with no entity, when Attr_Status marks a death. Otherwise it returns the property value,
    /// with negatives clamped to 0.
    /// </summary>
    public Int64 GetCurHp()
    {
        var entity = MonoSingleton<CharManager>.Instance.GetAgentByObjId(ObjId);
        if (entity != null)
        {
            var ch = entity.GetComponent<ComChar>();
            if (ch != null && ch.IsDead() && ch.IsDeadState())
            {
                return 0;
            }
        }
        else
        {
            if (GetIsDie())
            {
                return 0;
            }
        }

        if (GetIntValue(PropCode.Attr_CurHp) < 0)
        {
            return 0;
        }
        return GetIntValue(PropCode.Attr_CurHp);
    }

    public Int64 GetMaxHp()
    {
        return GetIntValue(PropCode.Attr_HpMax);
    }

    /// <summary>
    /// Uses the same death and clamping rules as GetCurHp, applied to the mana value.
    /// </summary>
    public Int64 GetCurMp()
    {
        var entity = MonoSingleton<CharManager>.Instance.GetAgentByObjId(ObjId);
        if (entity != null)
        {
            var ch = entity.GetComponent<ComChar>();
            if (ch != null && ch.IsDead() && ch.IsDeadState())
            {
                return 0;
            }
        }
        else
        {
            if (GetIsDie())
            {
                return 0;
            }
        }

        var value = GetIntValue(PropCode.Attr_CurMp);
        if (value < 0)
        {
            return 0;
        }
        return value;
    }

    public Int64 GetMaxMp()
    {
        return GetIntValue(PropCode.Attr_MpMax);
    }

    /// <summary>
    /// Uses the same death and clamping rules as GetCurHp, applied to the Sd value.
    /// </summary>
    public Int64 GetCurSd()
    {
        var entity = MonoSingleton<CharManager>.Instance.GetAgentByObjId(ObjId);
        if (entity != null)
        {
            var ch = entity.GetComponent<ComChar>();
            if (ch != null && ch.IsDead() && ch.IsDeadState())
            {
                return 0;
            }
        }
        else
        {
            if (GetIsDie())
            {
                return 0;
            }
        }
        
        var value = GetIntValue(PropCode.Attr_CurSd);
        if (value < 0)
        {
            return 0;
        }
        return value;
    }

    public Int64 GetMaxSd()
    {
        return GetIntValue(PropCode.Attr_SdMax);
    }

    /// <summary>
    /// Divides the clamped current value by the raw maximum; a current of 350 over a maximum of
    /// 1000 gives 0.35.
    /// </summary>
    public virtual float GetHpPercent()
    {
        return GetCurHp() * 1.0f / GetMaxHp();
    }

    public virtual float GetMpPercent()
    {
        return GetCurMp() * 1.0f / GetMaxMp();
    }

    public Int32 GetRace()
    {
        return (Int32)GetIntValue(PropCode.Attr_Race);
    }

    public EnumSex GetSex()
    {
        return (EnumSex)(Int32)GetIntValue(PropCode.Attr_Sex);
    }

    /// <summary>
    /// With isOri false, a transformed character whose raw job is 2 reports ChangeToDragon; every
    /// other case returns the raw job.
    /// </summary>
    public EnumJob GetJob(bool isOri = true)
    {
        if (isOri)
        {
            return (EnumJob)(Int32)GetIntValue(PropCode.Attr_Job);
        }
        else 
        {
            if (GetTransformation() != 0 && (int)GetIntValue(PropCode.Attr_Job) == 2)
            {
                return EnumJob.ChangeToDragon;
            }
            return (EnumJob)(Int32)GetIntValue(PropCode.Attr_Job);
        }
    }

    public int GetTransformation()
    {
        return (int)GetIntValue(PropCode.Attr_Transformation);
    }

    /// <summary>
    /// Dead means Attr_Status equals exactly 1.
    /// </summary>
    public bool GetIsDie()
    {
        return GetIntValue(PropCode.Attr_Status) == 1;
    }

    public Int32 GetAppr()
    {
        return (Int32)GetIntValue(PropCode.Attr_Appr);
    }

    public Int32 GetSpeedRate()
    {
        return (Int32)GetIntValue(PropCode.Attr_SpeedRate);
    }

    /// <summary>
    /// Reads Attr_Appr_HairClient, a different property from the Attr_Appr_Hair that GetApprId uses
    /// for the Hair slot.
    /// </summary>
    public Int32 GetHair()
    {
        return (Int32)GetIntValue(PropCode.Attr_Appr_HairClient);
    }

    public Int32 GetCombat()
    {
        return (Int32)GetIntValue(PropCode.Attr_FixCombat);
    }

    public string GetGuildName()
    {
        return GetStrValue(PropCode.Attr_GuildName);
    }

    public UInt32 GetGuildId()
    {
        return (uint)GetIntValue(PropCode.Attr_GuildId);
    }

    public UInt32 GetTeamId()
    {
        return (uint)GetIntValue(PropCode.Attr_TeamId);
    }

    public UInt32 GetMaster()
    {
        return (uint)GetIntValue(PropCode.Attr_MasterID);
    }

    /// <summary>
    /// Any non-zero master id counts as a derivant.
    /// </summary>
    public bool GetIsDerivant()
    {
        return (uint)GetIntValue(PropCode.Attr_MasterID) != 0;
    }

    public bool IsBattleFlying()
    {
        return GetIntValue(PropCode.Attr_Liftoff) != 0;
    }

    #endregion
}

/// <summary>
/// Three ids grouped together, with no behavior of its own.
/// </summary>
public class ChatSkin
{
    public int bubbleId;
    public int iconId;
    public int frameId;
}
