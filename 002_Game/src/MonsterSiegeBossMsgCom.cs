/*
 * Fills the monster siege entry panel with boss info per monster slot, recommended level and
 * combat, and buttons for help, schedule, the market and entering the siege map. ConstructFromXML
 * caches child widgets, and Awake attaches the click handlers. Show works out cross-server mode,
 * refreshes monster and entry info, then requests monster info for the activity's map.
 * _pvpActivityMeta is filled by UpdateDungeonMsg and read by that request and by the go-to button,
 * so UpdateDungeonMsg must run before either.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using Proto;

public class MonsterSiegeBossMsgCom : GComponent
{
    /// <summary>
    /// Package URL of this component.
    /// </summary>
    public const string URL = "ui://MonsterSiege/MonsterSiegeBossMsgCom";

    private GButton _btnHelp; // 帮助描述
    private GButton _btnGoto; // 前往
    private GButton _btnSchedule; // 日程
    private GButton _btnShop; // 我要兑换
    private MonsterSiegeMsgCom _monsterInfo; // 怪物相关信息
    private GTextField _worldLevel; // 世界等级
    private GTextField _combat; // 推荐战力
    private GTextField _level; // 推荐等级
    private PvpActivityMeta _pvpActivityMeta; // pvp活动meta
    private GTextField _txtLeftCount;
    private Dictionary<int, MonsterInvadeMeta> _monsterList;
    /// <summary>
    /// True when kfConfigDB has a row for this server's id; set on each Show.
    /// </summary>
    private bool _isKuaFu = false;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        _btnHelp = GetChild("btnHelp").asButton;
        _btnGoto = GetChild("btnGoto").asButton;
        _btnSchedule = GetChild("btnSchedule").asButton;
        _btnShop = GetChild("btnShop").asButton;
        _monsterInfo = GetChild("monsterInfo") as MonsterSiegeMsgCom;
        _worldLevel = GetChild("worldLevel").asTextField;
        _combat = GetChild("combat").asTextField;
        _level = GetChild("level").asTextField;
        // The child named n52 holds the remaining-count text.
        _txtLeftCount = GetChild("n52").asTextField;
    }

    /// <summary>
    /// ConstructFromXML does not call this; handlers attach only when Awake is invoked, and
    /// onClick.Add appends a new handler on each call.
    /// </summary>
    public void Awake()
    {
        _btnHelp.onClick.Add(OnClickBtnHelp);
        _btnGoto.onClick.Add(OnClickBtnGoto);
        _btnSchedule.onClick.Add(OnClickBtnSchedule);
        _btnShop.onClick.Add(OnClickBtnShop);
    }

    private void OnClickBtnSchedule(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ScheduleView);
    }

    private void OnClickBtnShop(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.MarketView);
    }

    public void Show()
    {
        //是否开启跨服
        var kfConfig = Singleton<DaoManager>.Instance.Query(DBName.kfConfigDB, GlobalVar.serverInfo.serverId) as kfConfigMeta;
        _isKuaFu = kfConfig != null;
        // The remaining count always shows on a single server; across servers it shows only on the
        // MVP map.
        _txtLeftCount.visible = !_isKuaFu || Singleton<MapModel>.Instance.IsMVPMap();
        //怪物相关信息
        UpdateMonsterInfo();

        //副本是进入条件
        UpdateDungeonMsg();

        // Sent after UpdateDungeonMsg so that _pvpActivityMeta holds the current activity.
        Singleton<MonsterSiegeModule>.Instance.SendPvpMonsterInfo(_pvpActivityMeta.MapId);
    }

    /// <summary>
    /// 更新入侵门主界面信息
    /// </summary>
    /// <param name="obj"></param>
    public void UpdateMonsterInfo(object obj = null)
    {
        // With no npc list, the method returns and leaves the widgets unchanged.
        _monsterList = Singleton<MonsterSiegeModel>.Instance.GetShowNpcList();
        if (_monsterList == null)
        {
            return;
        }

        //根据奖励设置显示
        List<ItemInfo> rankReward;
        // Group 1 is used when the activity's Reward map holds a non-empty list under the
        // MaxMonsterType key; otherwise group 0.
        if (Singleton<MonsterSiegeModel>.Instance.GetPvpActivityMeta().Reward.TryGetValue(
            Singleton<MonsterSiegeModel>.Instance.MaxMonsterType,
            out rankReward) && rankReward.Count > 0)
        {
            _monsterInfo.SetGroup(1);
        }
        else
        {
            _monsterInfo.SetGroup(0);
        }

        // 更新怪物信息
        for (int i = 0; i < Singleton<MonsterSiegeModel>.Instance.MaxMonsterType; i++)
        {
            // Slots 0 through MaxMonsterType-1 are filled from non-null entries; a null entry
            // leaves its slot as it was.
            if (_monsterList[i] != null)
            {
                _monsterInfo.SetMonsterItem(i, _monsterList[i], _isKuaFu);
            }
        }

        // The boss reward count refreshes only after all slots are set.
        _monsterInfo.UpdataBossRewardCount();
    }

    /// <summary>
    /// 副本进入条件
    /// </summary>
    public void UpdateDungeonMsg()
    {
        // Caches the activity meta for Show and the go-to button, and writes its combat and level
        // limits into the "num" variable of each text.
        _pvpActivityMeta = Singleton<MonsterSiegeModel>.Instance.GetPvpActivityMeta();
        _combat.SetVar("num", _pvpActivityMeta.LimitCombat.ToString()).FlushVars();
        _level.SetVar("num", _pvpActivityMeta.LevelLimit.ToString()).FlushVars();
    }

    private void OnClickBtnHelp(EventContext context)
    {
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("MonsterInvade_Tip");
    }

    private void OnClickBtnGoto(EventContext context)
    {
        // Checks run in order: level, combat score, already in the siege, PvP map cooldown (which
        // returns without a tip), then territory war.
        if (_pvpActivityMeta.LevelLimit > Singleton<HeroModel>.Instance.GetLevel())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("DungeonModule_2"));
            return;
        }

        if (_pvpActivityMeta.LimitCombat > Singleton<TaskModule>.Instance.PlayerFightScore)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("DungeonDetail_12"));
            return;
        }

        if (Singleton<MonsterSiegeModel>.Instance.InMonsterSiege())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("DungeonDetail_13"));
            return;
        }

        if (Singleton<MapModel>.Instance.InEnterPvPMapCd())
        {
            return;
        }

        if (Singleton<TerritoryModel>.Instance.IsInTerriWar() || Singleton<TerritoryModel>.Instance.IsInTerriToryKaiHuang())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TerriTory_88"));
            return;
        }

        if (_isKuaFu)//是否跨服
        {
            int now = Singleton<TimeManager>.Instance.GetTodayTimeSecond();
            // In cross-server mode, entry is blocked from 4:00 to 6:00 inclusive, that is seconds
            // 14400 through 21600 of the day.
            if ((now >= 4 * 60 * 60) && (now <= 6 * 60 * 60))
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("MonsterSiege_1"));
                return;
            }
        }
        // After all checks pass, a transfer progress bar runs, and its callback sends the enter
        // request for the activity's map.
        Singleton<ToolManager>.Instance.ShowTransferProgramBar(
            () => {
                Singleton<MonsterSiegeModule>.Instance.SendEnterMVPMapReq(_pvpActivityMeta.MapId);
            }, -1f, "MainViewTihsi_3");
    }

    public void OnHide()
    {
        // Passes the hide on to the monster info child.
        _monsterInfo.OnHide();
    }
}
