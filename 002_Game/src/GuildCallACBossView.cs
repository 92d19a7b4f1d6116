/*
 * Lets the player summon a guild boss for the current season: InitMetas groups that season's
 * GuildSummonMonster rows by map code, the map list shows one tab per map, and the boss list shows
 * the chosen map's rows. Clicking a boss's call button checks act authority, remaining summons and
 * the summon cooldown. It then either offers to travel to the boss's map or area, or confirms the
 * cost and sends the summon request. OnShow rebuilds the data, refreshes the texts and starts a
 * one-second cooldown countdown, which OnHide stops.
 */
using Google.Protobuf.Collections;
using System.Collections.Generic;
using FairyGUI;
using System.Linq;
using UnityEngine;
using Game;

/// <summary>
/// 工会-召唤挑战世界Boss界面
/// </summary>
public class GuildCallACBossView : UIPanelBase
{
    /// <summary>
    /// Season rows keyed by map code; MapItemRender reads entries by position with ElementAt.
    /// </summary>
    private Dictionary<string, List<GuildSummonMonsterMeta>> _metas = new Dictionary<string, List<GuildSummonMonsterMeta>>();
    /// <summary>
    /// Rows of the selected map, read by BossItemRender.
    /// </summary>
    private List<GuildSummonMonsterMeta> _curMetas = new List<GuildSummonMonsterMeta>();

    private MidGuildCallACBossView _uiMid;

    /// <summary>
    /// Cooldown countdown timer; null when none runs.
    /// </summary>
    private Timer _timer;

    public override void OnInitUIMid()
    {
        _uiMid = new MidGuildCallACBossView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);

        _uiMid.listMap.itemRenderer = MapItemRender;
        _uiMid.listMap.onClickItem.Set(OnClickTabMap);

        _uiMid.listBoss.itemRenderer = BossItemRender;
    }

    private void InitMetas()
    {
        // Cleared first so reopening the panel does not mix in rows from an earlier season.
        _metas.Clear();

        int season = Singleton<SeasonModel>.Instance.GetCurSeason();
        List<IMeta> metalist = Singleton<DaoManager>.Instance.QueryAll(DBName.GuildSummonMonsterDB);
        // Map code of the first row found for the season; its bosses are listed when the panel
        // opens.
        string firstMapCode = "";
        for (int i = 0; i < metalist.Count; i++)
        {
            GuildSummonMonsterMeta meta = metalist[i] as GuildSummonMonsterMeta;
            if (meta.SeasonId == season)
            {
                if (string.IsNullOrEmpty(firstMapCode))
                {
                    firstMapCode = meta.MapCode;
                }
                if (!_metas.ContainsKey(meta.MapCode))
                {
                    _metas.Add(meta.MapCode, new List<GuildSummonMonsterMeta>());
                }
                _metas[meta.MapCode].Add(meta);
            }
        }

        _uiMid.listMap.numItems = _metas.Count;
        _uiMid.listMap.selectedIndex = 0;
        OnSelectMap(firstMapCode);
    }

    /// <summary>
    /// 点击地图页签
    /// </summary>
    private void OnClickTabMap(EventContext context)
    {
        // The map code comes from the button data set by MapItemRender.
        string mapCode = (string)(context.data as GButton).data;
        OnSelectMap(mapCode);
    }

    /// <summary>
    /// 地图页签初始化
    /// </summary>
    private void MapItemRender(int index, GObject item)
    {
        GButton btn = item as GButton;

        KeyValuePair<string, List<GuildSummonMonsterMeta>> pair = _metas.ElementAt(index);
        // The first row of a map supplies the area name for the tab title.
        GuildSummonMonsterMeta meta = pair.Value[0];

        btn.data = pair.Key;
        btn.title = meta.SummonArea;
    }

    /// <summary>
    /// 初始化BOSS列表
    /// </summary>
    private void BossItemRender(int index, GObject item)
    {
        GComponent com = item as GComponent;

        GuildSummonMonsterMeta meta = _curMetas[index];

        GLabel icon = com.GetChild("monsterIcon").asLabel;
        GTextField name = com.GetChild("txtBossName").asTextField;
        GTextField txtPrice = com.GetChild("txtPrice").asTextField;
        GLoader icnPrice = com.GetChild("iconPrice").asLoader;
        GObject btnCall = com.GetChild("btnCall").asButton;

        Controller ctrMonsterType = icon.GetController("cMonsterType");

        MonsterMeta monsterMeta = Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, meta.MonsterId) as MonsterMeta;
        name.text = monsterMeta.MonsterName;
        txtPrice.text = meta.CostKingGoldNum.ToString();
        icnPrice.url = Singleton<ToolManager>.Instance.GetItemIconById(Constant.ItemId.Radiance_Guild);

        ctrMonsterType.selectedIndex = (int)monsterMeta.MonsterType;
        // The row is stored on the button, and Set replaces the earlier handler, so reused list
        // items do not stack click handlers.
        btnCall.data = meta;
        btnCall.onClick.Set(OnClickCall);
    }

    /// <summary>
    /// 点击召唤
    /// </summary>
    private void OnClickCall(EventContext context)
    {
        GButton btn = context.sender as GButton;
        GuildSummonMonsterMeta meta = btn.data as GuildSummonMonsterMeta;

        // Checks run in order: act authority, remaining summons, then cooldown; the first one that
        // fails shows its tip and stops.
        if (!Singleton<GuildModel>.Instance.IsHaveActAuthority())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_50");
            return;
        }
        if (Singleton<GuildModel>.Instance.GetCallACBossRemainTimes() <= 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_51");
            return;
        }

        int summonCD = GlobalDao.GetGlobal().GuildSummonMonsterCd;
        // The cooldown ends at last call time plus GuildSummonMonsterCd; with last 1000, cooldown
        // 600 and server time 1300, 1600 > 1300, so the call is refused with 300 seconds left.
        if ((Singleton<GuildModel>.Instance.GetLastCallMonsterTime() + summonCD) > Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Guild_Tishi_52", Singleton<TimeManager>.Instance.GetCountdownTime(Singleton<GuildModel>.Instance.GetLastCallMonsterTime() + summonCD)));
            return;
        }

        bool isHeroInPvp = Singleton<HeroModel>.Instance.heroData.InPVPArea();

        string mapCode = meta.MapCode;
        // The position is picked once here, so the confirm callbacks travel to that same spot.
        Vector3 pos = meta.RandomPos();
        MapMeta mapMeta = Singleton<DaoManager>.Instance.Query(DBName.MapDB, mapCode, false) as MapMeta;


        if (mapCode != Singleton<MapModel>.Instance.mapCode)//不在目标地图中
        {
            string tip = "";
            if (meta.NeedBattleArea)
            {
                tip = LanguageManager.GetFormat("Guild_Tishi_53", mapMeta.MapName);
            }
            else
            {
                tip = LanguageManager.GetFormat("Guild_Tishi_57", mapMeta.MapName);
            }
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), tip, () =>
            {
                CheckAutoGoToMap(mapMeta, pos);
            });
        }
        else if ( !isHeroInPvp && meta.NeedBattleArea)
        {
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.GetFormat("Guild_Tishi_53", mapMeta.MapName), () =>
            {
                CheckAutoGoToMap(mapMeta, pos);
            });
        }
        else
        {
            // On the right map and in a suitable area, the player confirms the cost and the
            // monster id is sent as uint.
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.GetFormat("Guild_Tishi_54", meta.CostKingGoldNum), () =>
           {
               Singleton<GuildModule>.Instance.SendSummonMonster((uint)meta.MonsterId);
           });
        }
    }

    private void CheckAutoGoToMap(MapMeta meta, Vector3 pos)
    {
        // A map level above the hero's level stops travel with a tip.
        if (meta.NeedLevel > Singleton<HeroModel>.Instance.GetLevel())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Fun_Open_Errcode_5");
            return;
        }

        // Both panels are closed before pathfinding starts.
        MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.GuildCallACBossView, false);
        MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.GuildMembersManagedPanel, false);
        Singleton<AIFindPathModel>.Instance.StartFindPath(meta.MapCode, pos);
    }

    public override void OnShow(object obj = null)
    {
        InitMetas();

        UpdateUI();

        StartTimer();
    }

    private void OnSelectMap(string mapCode)
    {
        _curMetas = _metas[mapCode];
        _uiMid.listBoss.numItems = _curMetas.Count;
    }

    /// <summary>
    /// 刷新界面信息
    /// </summary>
    private void UpdateUI()
    {
        _uiMid.txtDes.text = Singleton<ToolManager>.Instance.GetGlobalText("Call_BOSS1");
        _uiMid.txtDes2.text = Singleton<ToolManager>.Instance.GetGlobalText("Call_BOSS2");

        int remainTimes = Singleton<GuildModel>.Instance.GetCallACBossRemainTimes();

        int maxTimes = Singleton<SeasonModel>.Instance.GetCurStageMeta().GuildSummonTimes;

        // The remaining count is shown in one color while summons remain and in another at zero.
        string color = remainTimes > 0 ? "529049" : "a73939";
        _uiMid.txtRemainTimes.text = LanguageManager.GetFormat("Guild_Ui_36", color, remainTimes, maxTimes);
    }

    /// <summary>
    /// 召唤boss剩余时间
    /// </summary>
    private void StartTimer()
    {
        // Seconds left until the same cooldown end used in OnClickCall; no timer starts when none
        // are left or a timer already runs.
        int left = Singleton<GuildModel>.Instance.GetLastCallMonsterTime() + GlobalDao.GetGlobal().GuildSummonMonsterCd - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (left > 0 && _timer == null)
        {
            _timer = Singleton<TimeManager>.Instance.StartTimer(left, 1, OnTimer);
        }
    }

    private void OnTimer(float left, bool arg2)
    {
        // left is the remaining time the timer passes in; at zero the text clears and the timer is
        // released so StartTimer can create a new one.
        if (left > 0)
        {
            _uiMid.txtCountDown.text = LanguageManager.GetFormat("Guild_Tishi_55", Singleton<TimeManager>.Instance.GetCountdownTime((int)left, true));
        }
        else
        {
            _uiMid.txtCountDown.text = "";
            StopTimer();
        }
    }


    private void StopTimer()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }

    public override void OnHide()
    {
        StopTimer();
    }

}
