/*
 * Shows the guild siege or territory battle panel inside a dungeon, plus the cooldown of its
 * call-members button. ConstructFromXML wraps four child components in view objects, and the
 * ctState controller chooses among them: 1 lock-blood, 2 territory war, 3 normal, and 0 outside
 * battle, when the preparation view gets its data. UpdateUI picks the state from TerritoryModel,
 * DungeonModel and GuildDungeonModel. UpdateBossHp forwards health updates to whichever battle
 * view that state selected. OnClickCallMember and OnTimer share _callTimer and
 * GuildDungeonModel.LasCllTime to keep a 30-second gap between calls.
 */
using System;
using FairyGUI;
using NetCmd;
using UnityEngine;
//攻城战弹出菜单
public class MainGuildWarCom : GComponent
{
    public const string URL = "ui://Main/MainGuildWarCom";
    Controller _ctState;
    GComponent comFightNormal;
    GComponent comFightPrepare;
    GComponent comFightLockBlood;
    GComponent comFightTerriWar;
    GuildFightNormalView _comNormal;
    GuildFightLockBloodView _comLockBlood;
    GuildFightPrepareView _comPrepare;
    GuildFightTerriWarView _comTerriWar;
    GButton _btnCallMember;
    /// <summary>
    /// Duplicate record for the current preparation phase. It is cleared on each UpdateUI that gets
    /// past the dungeon check and filled only outside battle.
    /// </summary>
    private DuplicateMeta dpMeta;

    /// <summary>
    /// Cooldown countdown shown on the call button; StopTimer stops it and nulls it.
    /// </summary>
    Timer _callTimer;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        _ctState = GetController("ctState");
        
        comFightNormal = GetChild("comFightNormal").asCom;
        _comNormal = new GuildFightNormalView();
        _comNormal.Awake(comFightNormal);
        // Each wrapper is initialized with Show(0) once at construction; UpdateUI afterwards only
        // refreshes data and switches ctState.
        _comNormal.Show(0);
        
        comFightPrepare = GetChild("comFightPrepare").asCom;
        _comPrepare = new GuildFightPrepareView();
        _comPrepare.Awake(comFightPrepare);
        _comPrepare.Show(0);
        
        comFightLockBlood = GetChild("comFightLockBlood").asCom;
        _comLockBlood = new GuildFightLockBloodView();
        _comLockBlood.Awake(comFightLockBlood);
        _comLockBlood.Show(0);
        
        comFightTerriWar = GetChild("comFightTerriWar").asCom;
        _comTerriWar = new GuildFightTerriWarView();
        _comTerriWar.Awake(comFightTerriWar);
        _comTerriWar.Show(0);
        
        _btnCallMember = GetChild("btnCallMember").asButton;
        _btnCallMember.onClick.Set(OnClickCallMember);
    }

    public void UpdateUI()
    {
        // Territory war takes precedence over any dungeon and needs no current dungeon info.
        if (Singleton<TerritoryModel>.Instance.IsInTerriWar())
        {
            UpdateTerriWarInfo();
            return;
        }
        
        // Without current dungeon info nothing changes, including dpMeta.
        if (Singleton<DungeonModel>.Instance.curDungeonInfo == null) return;
        dpMeta = null;
        if (Singleton<DungeonModel>.Instance.curDungeonMeta.Type == EnumDungeonType.GuildDungeon)//游戏内攻城战
        {
            UpdateGuildDungeon();
        }
        else if (Singleton<DungeonModel>.Instance.curDungeonMeta.Type == EnumDungeonType.TerritoryKaiHuang)
        {
            UpdateTerriKaiHuang();
        }
    }

    private void UpdateGuildDungeon()
    {
        // Either model reporting Battle counts as battle. Ext "1" selects the normal view and "2"
        // the lock-blood view; any other Ext leaves ctState as it was.
        if (Singleton<GuildDungeonModel>.Instance.GetDungeonState() == DungeonState.Battle || Singleton<GuildModel>.Instance.GuildDungeonState == DungeonState.Battle)
        {
            if (Singleton<DungeonModel>.Instance.curDungeonMeta.Ext == "1")
            {
                _comNormal.UpdateUI();    
                _ctState.selectedIndex = 3;
            } else if (Singleton<DungeonModel>.Instance.curDungeonMeta.Ext == "2")
            {
                _comLockBlood.UpdateUI();
                _ctState.selectedIndex = 1;
            }
        }
        else
        {
            _ctState.selectedIndex = 0;//hide all
            var mgrBaseDuplicateData = Singleton<GuildDungeonModel>.Instance.GetCurDupMeta();
            // The preparation view receives the duplicate record looked up by DuplicateId. The as
            // cast yields null if the record is not a DuplicateMeta.
            dpMeta = (Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, mgrBaseDuplicateData.DuplicateId) as DuplicateMeta);
            _comPrepare.UpdateUI(dpMeta);
        }
    }

    /// <summary>
    /// Makes the same decision as UpdateGuildDungeon, using territory state and KaiHuangState.
    /// Outside battle it stops after setting state 0 when there is no current territory meta.
    /// </summary>
    public void UpdateTerriKaiHuang()
    {
        if (Singleton<TerritoryModel>.Instance.GetTdState() == EnumTdState.Battle || Singleton<GuildModel>.Instance.KaiHuangState == EnumTdState.Battle)
        {
            if (Singleton<DungeonModel>.Instance.curDungeonMeta.Ext == "1")
            {
                _comNormal.UpdateUI();    
                _ctState.selectedIndex = 3;
            } else if (Singleton<DungeonModel>.Instance.curDungeonMeta.Ext == "2")
            {
                _comLockBlood.UpdateUI();
                _ctState.selectedIndex = 1;
            }
        }
        else
        {
            _ctState.selectedIndex = 0;//hide all
            TerritoryMeta mgrBaseDuplicateData = Singleton<TerritoryModel>.Instance.GetCurTDMeta();
            if (mgrBaseDuplicateData == null)
            {
                return;
            }
            dpMeta = (Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, mgrBaseDuplicateData.DuplicateId) as DuplicateMeta);
            _comPrepare.UpdateUI(dpMeta);
        }   
    }

    public void UpdateBossHp(object obj)
    {
        // Updates are routed by ctState, so those arriving in the preparation or territory-war
        // state are dropped, as is null.
        if (obj == null) return;
        if (_ctState.selectedIndex == 3) //normal
        {
            _comNormal.UpdateBossHp(obj);
        } else if (_ctState.selectedIndex == 1) //LockBlood
        {
            _comLockBlood.UpdateBossHp(obj);
        }
    }

    public void UpdateTerriWarInfo()
    {
        _ctState.selectedIndex = 2;
        _comTerriWar.UpdateTerriWarInfo();
    }

    public void UpdateTerriWarBuff()
    {
        _comTerriWar.UpdateTerriWarBuff();
    }

    public void StopTerriWarUpdate()
    {
        _comTerriWar.ClearData();
    }

    public void OnHide()
    {
        _comTerriWar.OnHide();
        _comPrepare.OnHide();
        _comNormal.OnHide();
        _comLockBlood.OnHide();
        StopTimer();
    }

    void OnClickCallMember(EventContext eventContext)
    {
        // Cooldown is counted from the last call: LasCllTime 100 and Time.time 112.4 give
        // (int)17.6 = 17 seconds left, so the tip shows and nothing is sent. A LasCllTime of 0
        // means no call yet.
        int leftTime = (int)(Singleton<GuildDungeonModel>.Instance.LasCllTime + 30 - Time.time);
        if (Singleton<GuildDungeonModel>.Instance.LasCllTime > 0&& leftTime > 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("GuildDungeon_47", leftTime));
            return;
        }
        bool isHaveAuthority = Singleton<GuildDungeonModel>.Instance.IsHaveAuthority();
        bool isSysGuild = Singleton<GuildModel>.Instance.IsSystemGuild();
        // Members without authority may still call in a system guild.
        if (!isHaveAuthority && !isSysGuild)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("GuildDungeon_18");
            return;
        }
        if (Singleton<GuildDungeonModel>.Instance.IsInGuildDungeon())
        {
            Singleton<GuildDungeonModule>.Instance.SendSeasonDupOpt((int)DuplicateOptCmd.Member_Call);
        }
        else if(Singleton<TerritoryModel>.Instance.IsInTerriToryKaiHuang())
        {
            Singleton<TerritoryModule>.Instance.SendTerritoryDupOpt((uint)Singleton<TerritoryModel>.Instance.GetCurTDMeta().TerritoryId, (int)DuplicateOptCmd.Member_Call);
        }
        // The time is stored as whole seconds since startup, rounded down.
        Singleton<GuildDungeonModel>.Instance.LasCllTime = (int)Time.time;
        StopTimer();
        // 30 matches the cooldown above. Any earlier countdown is stopped first so only one drives
        // the button.
        _callTimer = Singleton<TimeManager>.Instance.StartTimer(30, 1, OnTimer);
        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_16");
    }

    
    void OnTimer(float arg1, bool arg2)
    {
        // arg1 is the remaining time. Above zero it shows whole seconds, e.g. 12.7 as "12s"; at
        // zero it stops the timer and restores the button label.
        if (arg1 > 0)
        {
            _btnCallMember.title = $"{(int)arg1}s";
        }
        else
        {
            StopTimer();
            _btnCallMember.text =  LanguageManager.Get("GuildDungeon_48");
        }
    }

    void StopTimer()
    {
        if (_callTimer!=null)
        {
            _callTimer.Stop();
            _callTimer = null;
        }
    }
}
