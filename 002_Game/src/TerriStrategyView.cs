/*
 * Shows the territory strategy panel, with the releasable strategies in one list and the active
 * ones in another. OnShow stores the TerritoryMeta, and UpdateUI loads the territory info, every
 * row of the strategy table and the active strategies, then sets numItems so the two renderers
 * run. Each renderer stores something in button.data for its click handler to read back: the list
 * index for releasable strategies and the TerriStrategyInfo for active ones. Tapping a strategy
 * runs several checks in order before it opens the option panel, and tapping an active one shows a
 * dialog whose text depends on the strategy id. The OnStrategyInfo event refreshes only the active
 * list.
 */
using NetCmd;
using System;
using System.Collections.Generic;
using FairyGUI;
using System.Linq;

/// <summary>
/// 领地战术界面
/// 1.释放战术
/// 2.生效中的战术
/// </summary>
public class TerriStrategyView : UIViewBase
{
    private GList _listStrategy;
    private GList _listOn;
    private GButton _btnBack;
    //领地
    private TerritoryMeta _terriMeta;
    //战术
    private List<TerritoryStrategyMeta> _strategyList = new List<TerritoryStrategyMeta>();
    //当前生效的战术
    private List<TerriStrategyInfo> _onEffectStrategys;
    //领地信息
    private NetCmd.TerritoryInfo _terriInfo;
    public override void OnCreate(object obj = null)
    {
        _listStrategy = view.GetChild("listStrategy").asList;
        _listStrategy.itemRenderer = OnStrategyItemRender;
        _listStrategy.onClickItem.Set(OnClickStrategy);
        _listOn = view.GetChild("listOn").asList;
        _listOn.itemRenderer = OnOnItemRender;
        _listOn.onClickItem.Set(OnClickOn);
        _btnBack = view.GetChild("btnBack").asButton;
        _btnBack.onClick.Set(OnClickBack);
    }

    //展示正在生效的战术详情
    private void OnClickOn(EventContext context)
    {
        // OnOnItemRender stored this TerriStrategyInfo in the button's data.
        TerriStrategyInfo info = (TerriStrategyInfo)(context.data as GButton).data;
        TerritoryStrategyMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryStrategyDB, info.strategyId) as TerritoryStrategyMeta;
        string title = LanguageManager.GetFormat("TerriTory_Strategy_9", meta.StrategyName);
        string content = "";
        string offTime = "";
        // Each strategy id picks its own language key, and an id outside 1 to 5 leaves the content
        // empty; only id 3 also builds a countdown to effectEnd.
        switch (info.strategyId)
        {
            case 3:
                // Only the second comma-separated field of Effect is passed, so an Effect of
                // "10,20" passes "20".
                content = LanguageManager.GetFormat("TerriTory_Strategy_11", info.guildName, info.guildName, meta.Effect.Split(',')[1]);
                //倒计时
                offTime = LanguageManager.GetFormat("TerriTory_47", Singleton<TimeManager>.Instance.GetCountdownTime2(info.effectEnd, false));
                break;
            case 1:
                content = LanguageManager.GetFormat("TerriTory_Strategy_20", info.guildName);
                break;
            case 2:
                content = LanguageManager.GetFormat("TerriTory_Strategy_10", info.guildName, meta.Effect);
                break;
            case 4:
                content = LanguageManager.GetFormat("TerriTory_Strategy_27", info.guildName);
                break;
            case 5:
                content = LanguageManager.GetFormat("TerriTory_Strategy_30", info.guildName, info.guildName);
                break;
        }

        // An OK-only dialog, with offTime as the last argument, which stays empty for every id but
        // 3.
        Singleton<ToolManager>.Instance.ShowCheck(title, content
            , null, null, UIParamTipCheck.CtType.OnlyOk, "", "", 0, UIParamTipCheck.KeepType.Cancel, "", 0,offTime);
    }

    //释放战术
    private void OnClickStrategy(EventContext context)
    {
        // OnStrategyItemRender stored this list index, so it points into _strategyList as it stood
        // at render time.
        int index = (int)(context.data as GButton).data;
        //1.目标是否满足
        if (!CheckTarget(_strategyList[index]))
        {
            return;
        }
        //2.是否被拒绝宣战
        if (CheckRefuseBattle(_strategyList[index]))
        {
            return;
        }
        int strategyId = _strategyList[index].StrategyId;
        // An existing entry for this strategy on the territory blocks only id 2; other ids carry
        // on to the next check.
        if (Singleton<TerritoryModel>.Instance.GetTerriStrategyInfo(_terriMeta.TerritoryId, strategyId, false) != null)
        {
            if (strategyId == 2)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_Strategy_12");
                return;
            }
        }

        //撤军和宣战战术则会先判定持有领地数量为两个以上
        int countNum = Singleton<TerritoryModel>.Instance.GetHaveTerriCount(_terriInfo.OwnerId);
        if (strategyId == 1 || strategyId == 2)
        {
            // An owner holding one territory blocks strategies 1 and 2, while two or more lets
            // them through.
            if (countNum < 2)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("TerriTory_Strategy_21", _strategyList[index].StrategyName));
                return;
            }
        }

        //打开战略操作界面
        ParamStrategyOpt param = new ParamStrategyOpt() { strategyId = strategyId,terriId=_terriMeta.TerritoryId };
        // The option panel receives both the strategy id and the territory id.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.MapTerriStrategyOptView, 0, false, param, true);
    }

    /// <summary>
    /// 校验目标
    /// </summary>
    /// <param name="meta"></param>
    /// <returns></returns>
    bool CheckTarget(TerritoryStrategyMeta meta)
    {
        // The else-if order makes the checks exclusive: friend is tested first, then own guild,
        // and enemy applies only when neither holds.
        bool isFriendGuild = Singleton<GuildModel>.Instance.IsMyGuildFriend(_terriInfo.OwnerId);
        bool isMySelfHost = _terriInfo.OwnerId == Singleton<GuildModel>.Instance.GetGuildId();
        bool isEnemy = !isFriendGuild && !isMySelfHost;
        //有一个目标满足则为true
        bool isPassCheck = false;
        if (isFriendGuild)
        {
            isPassCheck = meta.StrategyTarget.Contains(EnumStrategyTarget.GuildFriend);
        }
        else if (isMySelfHost)
        {
            isPassCheck = meta.StrategyTarget.Contains(EnumStrategyTarget.MySelf);
        }
        else if (isEnemy)
        {
            isPassCheck = meta.StrategyTarget.Contains(EnumStrategyTarget.Enemy);
        }
        // On failure every allowed target is listed through the key TerriTory_Strategy_Target_{n},
        // with n the enum's numeric value, joined by "、" into one tip.
        if (!isPassCheck)//未通过
        {
            List<string> info = new List<string>();
            for (int i = 0; i < meta.StrategyTarget.Count; i++)
            {
                info.Add(LanguageManager.Get(string.Format("TerriTory_Strategy_Target_{0}", (int)meta.StrategyTarget.ElementAt(i))));
            }
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("TerriTory_Strategy_Target",string.Join("、",info),meta.StrategyName));
        }
        return isPassCheck;

    }

    /// <summary>
    /// 拒绝宣战 
    /// </summary>
    /// <param name="meta"></param>
    /// <returns></returns>
    bool CheckRefuseBattle(TerritoryStrategyMeta meta)
    {
        // Strategy 4 active on this territory blocks every strategy unless the territory belongs
        // to the player's guild; a true return stops the release.
        TerriStrategyInfo info = Singleton<TerritoryModel>.Instance.GetTerriStrategyInfo(_terriMeta.TerritoryId, 4, false);
        var territoryInfo = Singleton<TerritoryModel>.Instance.GetTerriInfoByTerriId(_terriMeta.TerritoryId);
        if (info != null && territoryInfo.OwnerId != Singleton<GuildModel>.Instance.GetGuildId())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("TerriTory_Strategy_22", meta.StrategyName));
            return true;
        }
        return false;
    }
    //返回
    private void OnClickBack(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.BackToTerriInfo);
    }
    //正在生效的战术
    private void OnOnItemRender(int index, GObject item)
    {
        var info = _onEffectStrategys[index];
        GButton button = item as GButton;
        button.data = info;
        // The ctType page is the strategy id minus one, so id 1 shows page 0.
        button.GetController("ctType").selectedIndex = info.strategyId-1;
    }
    //战术渲染
    private void OnStrategyItemRender(int index, GObject item)
    {
        int strategyId = _strategyList[index].StrategyId;
        GButton button = item as GButton;
        // The list index is stored rather than the id, and OnClickStrategy reads it back.
        button.data = index;
        button.GetController("ctType").selectedIndex = strategyId-1;
    }

    public override void OnShow(object obj = null)
    {
        if (obj == null)
        {
            return;
        }
        _terriMeta = obj as TerritoryMeta;
        UpdateUI();
    }

    private void UpdateUI()
    {
        // When the model has no info for the territory, both lists keep their earlier contents.
        _terriInfo = Singleton<TerritoryModel>.Instance.GetTerriInfoByTerriId(_terriMeta.TerritoryId);
        if (_terriInfo == null)
        {
            return;
        }
        // Rebuilt on each show from every row of TerritoryStrategyDB, in query order.
        _strategyList.Clear();
        List<IMeta> list = Singleton<DaoManager>.Instance.QueryAll(DBName.TerritoryStrategyDB);
        for (int i = 0; i < list.Count; i++)
        {
            TerritoryStrategyMeta meta = list[i] as TerritoryStrategyMeta;
            _strategyList.Add(meta);
        }
        _listStrategy.numItems = _strategyList.Count;
        _onEffectStrategys = Singleton<TerritoryModel>.Instance.GetTerriStrategyInfo(_terriMeta.TerritoryId);
        _listOn.numItems = _onEffectStrategys.Count;
    }

    //更新战术效果界面
    private void UpdateStrategyInfo(object obj)
    {
        // Refreshes only the active strategies, and uses the _terriMeta set by OnShow.
        _onEffectStrategys = Singleton<TerritoryModel>.Instance.GetTerriStrategyInfo(_terriMeta.TerritoryId);
        _listOn.numItems = _onEffectStrategys.Count;
    }

    public override void OnHide()
    {
        _strategyList?.Clear();
        // The next OnShow sets the meta again.
        _terriMeta = null;
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnStrategyInfo, UpdateStrategyInfo);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnStrategyInfo, UpdateStrategyInfo);
    }
}
