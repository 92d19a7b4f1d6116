/*
 * Shows the detail panel for either a guild dungeon, picked from a tab list of dungeon configs, or
 * a KaiHuang dungeon passed in with its TerritoryMeta. OnShow picks the mode and UpdateUI fills
 * the shared widgets: description, level, time, cost, guild rewards, the first-place personal
 * reward and the ranking data that the rank popup renders later. The update methods store the
 * shown config, the rank rows and the rank threshold in fields. The enter button and the rank
 * popup read those fields afterwards. Entering runs a chain of checks, each of which stops with a
 * tip on failure, and then asks for confirmation before sending the enter request for the current
 * mode.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class GuildDungeonDetailView : UIPanelBase
{
    private MidGuildDungeonDetailView _uiMid;
    private GList _guildRewards;
    private GList _personRewards;
    private GTextField _txtGuildCondition;
    private GTextField _txtPersonCondition;
    private DungeonDetailType _detailType;
    /// <summary>
    /// Holds the TerritoryMeta supplied in KaiHuang mode and is null in guild dungeon mode;
    /// UpdateGuildKaiHuangDetail does nothing while it is null.
    /// </summary>
    private IMeta _meta;
    private Controller _ctType;
    private GButton _btnRank;
    private GLoader _imgMask;
    /// <summary>
    /// All ranking rows sharing the shown reward id, set by whichever update method ran last and
    /// rendered by the rank popup.
    /// </summary>
    private List<CommonRankingMeta> _rankMetas;
    private GList _rankList;
    private GTextField _txtCondition;
    /// <summary>
    /// Rank requirement copied from the config's RankNeed and inserted into the rank popup's
    /// condition text.
    /// </summary>
    private int _rankLimit;
    /// <summary>
    /// Guild dungeon configs sorted by Sort; tab indexes, the index stored in btn.data and the
    /// index given to UpdateGuildDungeonDetail all refer to positions in this list.
    /// </summary>
    private List<GuildDuplicateMeta> _gdDupMetas = new List<GuildDuplicateMeta>();
    /// <summary>
    /// Config currently shown; EnterGuildDungeon reads its cost, DuplicateId and ID, so
    /// UpdateGuildDungeonDetail must have set it before entry.
    /// </summary>
    private GuildDuplicateMeta _curGdDupMeta;

    public override void OnInitUIMid()
    {
        _uiMid = new MidGuildDungeonDetailView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitBtnClose(_uiMid.btnClose);
        InitMaskLayer();
        _uiMid.btnEnter.onClick.Set(OnClickEnter);
        _guildRewards = _uiMid.rewardGuild.GetChild("itemList").asList;
        _personRewards = _uiMid.rewardPersonal.GetChild("itemList").asList;
        _ctType = _uiMid.rewardPersonal.GetController("ctType");
        // Sets the personal reward component's ctType controller to its second state when the
        // panel is created.
        _ctType.selectedIndex = 1;
        _btnRank = _uiMid.rewardPersonal.GetChild("btnRank").asButton;
        _imgMask = _uiMid.comRank.GetChild("imgMask").asLoader;
        // The rank button opens the comRank popup and its mask image closes it again.
        _btnRank.onClick.Set(OnClickRank);
        _imgMask.onClick.Set(OnClickRankMask);
        _rankList = _uiMid.comRank.GetChild("rankList").asList;
        _txtCondition = _uiMid.comRank.GetChild("txtCondition").asTextField;
        _rankList.itemRenderer = OnRankItemRender;
        _txtGuildCondition = _uiMid.rewardGuild.GetChild("txtCondition").asTextField;
        _txtPersonCondition = _uiMid.rewardPersonal.GetChild("txtCondition").asTextField;
        _uiMid.tablist.itemRenderer = OnTabItemRender;
        _uiMid.tablist.onClickItem.Set(OnClickTabItem);
        _uiMid.btnHelp.onClick.Set(OnClickBtnHelp);
    }

    private void OnClickBtnHelp(EventContext context)
    {
        // The help tip id depends on the mode; any other detail type shows nothing.
        if (_detailType == DungeonDetailType.GuildDungeon)
        {
           Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Guildduplicate_Tip4");
        }
        else if (_detailType == DungeonDetailType.KaiHuang)
        {
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Guildduplicate_Tip5");
        }
    }

    private void OnClickTabItem(EventContext context)
    {
        // The tab index is read back from the data that OnTabItemRender stored on the button, so
        // the two methods must stay in step.
        int index = (int)(context.data as GButton).data;
        UpdateGuildDungeonDetail(index);
    }

    private void OnTabItemRender(int index, GObject item)
    {
        GuildDuplicateMeta meta = _gdDupMetas[index];
        GButton btn = item as GButton;
        var dupMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, meta.DuplicateId) as DuplicateMeta;
        // The tab title comes from the duplicate table row that the config points to.
        btn.title = dupMeta.Title;
        btn.data = index;
    }

    private void OnRankItemRender(int index, GObject item)
    {
        CommonRankingMeta meta = _rankMetas[index];
        GComponent btn = item as GComponent;
        GList listReward = btn.GetChild("listReward").asList;
        // The label is formatted from the first two Rank entries of the row, so each row needs at
        // least two.
        btn.GetChild("textRank").asTextField.text =
            LanguageManager.GetFormat("Season_21", meta.Rank[0], meta.Rank[1]);
        // The row's reward string is converted into item infos and shown in the row's own reward
        // list.
        var rank = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(meta.Reward);
        Singleton<UIHelper>.Instance.SetItemList(listReward, rank); 
    }

    private void OnClickRankMask(EventContext context)
    {
        _uiMid.comRank.visible = false;
    }

    /// <summary>
    /// Opening the popup refreshes it from the rank rows stored by the last update.
    /// </summary>
    private void OnClickRank(EventContext context)
    {
        _uiMid.comRank.visible = true;
        UpdateRankList();
    }

    private void UpdateRankList()
    {
        // With null or empty rank rows, the popup keeps whatever list and condition text it had
        // before.
        if (_rankMetas != null && _rankMetas.Count > 0)
        {
            _rankList.numItems = _rankMetas.Count;
            _txtCondition.text = LanguageManager.GetFormat("GuildDungeon_36", _rankLimit);
        }
    }

    private void OnClickEnter(EventContext context)
    {
        // System guild members skip the authority check. The checks run in order: authority, team,
        // PVP area, then the time window. The first one that fails shows its tip and stops.
        bool isSysGuild = Singleton<GuildModel>.Instance.IsSystemGuild();
        if (!Singleton<GuildDungeonModel>.Instance.IsHaveAuthority() && !isSysGuild)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("GuildDungeon_3");
            return;
        }
        if (Singleton<TeamModel>.Instance.HasTeam())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonError_10056");
            return;
        }
        if (Singleton<HeroModel>.Instance.heroData.InPVPArea())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonError_100601");
            return;
        }
        // GuildDungeonTime must hold at least two comma-separated parts, passed as start and end
        // to JudgeInTime2; when that returns true, entry is refused in both modes.
        string[] strLvItem = GlobalDao.GetGlobal().GuildDungeonTime.Split(',');
        bool isInTime = Singleton<TimeManager>.Instance.JudgeInTime2(strLvItem[0], strLvItem[1]);
        if (_detailType == DungeonDetailType.GuildDungeon)
        {      
            if (isInTime)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(
                LanguageManager.GetFormat("GuildDungeon_49", strLvItem[0], strLvItem[1]));
                return;        
            }
            // A system guild must also be inside its own dungeon window from CreateSysGuildDao
            // before it can enter.
            if (isSysGuild)
            {
                var sysMeta = CreateSysGuildDao.GetCreateSysGuildMeta();
                if (!Singleton<TimeManager>.Instance.JudgeInTime2(sysMeta.SysGuildDungeonStartTime,
                    sysMeta.SysGuildDunegonEndTime))
                {
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_60");
                    return;
                }
            }
            EnterGuildDungeon();
        }
        else if (_detailType == DungeonDetailType.KaiHuang)
        {
            if (isInTime)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(
                    LanguageManager.GetFormat("TerriTory_90",strLvItem[0], strLvItem[1]));
                return; 
            }
            EnterKaiHuang();
        }
    }

    private void EnterGuildDungeon()
    {
        // Checks run in order: preparing state, remaining times above zero, guild fund covering
        // PreparationCost, then hero level against the duplicate's LimitLevel. For example, a cost
        // of 500 against a fund of 300 stops at the fund check.
        if (Singleton<GuildDungeonModel>.Instance.IsInPrepare())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("GuildDungeon_6");
            return;
        }
        if (Singleton<GuildDungeonModel>.Instance.GetRemainTimes() <= 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("GuildDungeon_7");
            return;
        }
        int cost = _curGdDupMeta.PreparationCost;        
        long curCost = Singleton<GuildModel>.Instance.GetGuildFund();
        if (cost > curCost)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("GuildDungeon_8");
            return;
        }
       var dupMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, _curGdDupMeta.DuplicateId) as DuplicateMeta;
        if (dupMeta.LimitLevel > Singleton<HeroModel>.Instance.GetLevel())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("GuildDungeon_45");
            return;
        }

        // The request is sent only if the player confirms. The lambda reads _curGdDupMeta when it
        // runs, so it sends the config shown at the moment of confirmation.
        Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
            LanguageManager.GetFormat("GuildDungeon_9", dupMeta.LimitLevel),
            () => 
            {
                Singleton<GuildDungeonModule>.Instance.SendSeasonDupOpt(1, _curGdDupMeta.ID);
            },null,
            UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, "");
    }

    private void EnterKaiHuang()
    {
        // Besides the level check, the confirmation text shows the territory's PreparationCost,
        // and confirming sends the territory id with option 1.
        var meta = _meta as TerritoryMeta;
        var dupMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, meta.DuplicateId) as DuplicateMeta;
        if (dupMeta.LimitLevel > Singleton<HeroModel>.Instance.GetLevel())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("GuildDungeon_45");
            return;
        }

        Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
            LanguageManager.GetFormat("TerriTory_13", meta.PreparationCost),
            () =>
            {
                Singleton<TerritoryModule>.Instance.SendTerritoryDupOpt((uint) meta.TerritoryId, 1);
            }, null,
            UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, "");
    }

    public override void OnShow(object obj = null)
    {
        // A null argument means guild dungeon mode, so the tab list is shown and rebuilt. Any
        // other argument must be a ParamGDDetail carrying the detail type and meta, and the tabs
        // are hidden.
        if (obj == null)
        {
            _detailType = DungeonDetailType.GuildDungeon;
            _uiMid.tablist.visible = true;
            _meta = null;
            InitTabList();
        }
        else
        {
            var param = obj as ParamGDDetail;
            _detailType = param.detailType;
            _meta = param.meta;
            _uiMid.tablist.visible = false;
        }

        UpdateUI();
    }

    private void UpdateUI()
    {
        if (_detailType == DungeonDetailType.GuildDungeon)
        {
            // Guild dungeon mode always opens on the last tab, which matches the selection that
            // InitTabList sets.
            UpdateGuildDungeonDetail(_gdDupMetas.Count-1);
            int curGuildLv = Singleton<GuildModel>.Instance.GetGuildLevel();
            int needGuildLv = GlobalDao.GetGlobal().GuildDupOpenLv;
            // Below the required guild level, the locked state and the level tip take priority,
            // and the return skips the authority check below.
            if (curGuildLv < needGuildLv)
            {
                _uiMid.ctType.selectedIndex = 1;
                _uiMid.txtTip.text = LanguageManager.GetFormat("GuildDungeon_33", needGuildLv);
                return;
            }
          
        }
        else if (_detailType == DungeonDetailType.KaiHuang)
        {
            UpdateGuildKaiHuangDetail();
        }

        // Both modes end here: authority or system guild membership unlocks the panel (ctType 0),
        // otherwise the panel shows the no-authority tip.
        bool isAuthority = Singleton<GuildDungeonModel>.Instance.IsHaveAuthority();
        bool isSysGuild = Singleton<GuildModel>.Instance.IsSystemGuild();

        if (isAuthority || isSysGuild)
        {
            _uiMid.ctType.selectedIndex = 0;
        }
        else
        {
            _uiMid.ctType.selectedIndex = 1;
            _uiMid.txtTip.text = LanguageManager.Get("GuildDungeon_37");
        }
    }

    private void InitTabList()
    {
        // The list is replaced by GetCurDupMetas and sorted ascending by Sort, so the last tab
        // holds the highest Sort value.
        _gdDupMetas.Clear();
        _gdDupMetas = Singleton<GuildDungeonModel>.Instance.GetCurDupMetas();
        _gdDupMetas.Sort((x, y) => x.Sort.CompareTo(y.Sort));
        _uiMid.tablist.numItems = _gdDupMetas.Count;
        _uiMid.tablist.selectedIndex = _gdDupMetas.Count - 1;
    }

    private void UpdateGuildDungeonDetail(int index)
    {
        GuildDuplicateMeta meta = _gdDupMetas[index];
        // A null entry leaves the panel as it was.
        if (meta == null)
        {
            return;
        }

        var dupMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, meta.DuplicateId) as DuplicateMeta;
        _curGdDupMeta = meta;
        _uiMid.txtDes.text = dupMeta.Des;
        _uiMid.txtLevel.text = LanguageManager.GetFormat("Guild_Ui_9", dupMeta.LimitLevel);
        _uiMid.txtRecommend.text = dupMeta.Recommend.ToString();
        // Times is divided by 60 before formatting; for example, 300 becomes 5.
        _uiMid.txtTime.text = LanguageManager.GetFormat("DungeonDetail_8", dupMeta.Times/60);
        _uiMid.txtPrepareTime.text =
            Singleton<TimeManager>.Instance.GetCountdownTime2(meta.PreparationTime, true);
        _uiMid.txtCp.text = dupMeta.Combat.ToString();
        int count = Singleton<GuildDungeonModel>.Instance.GetRemainTimes();
        // Count and cost each use one of two color strings: the first when there is enough (count
        // above zero, or fund at least the cost) and the second otherwise.
        string colorStr = count > 0 ? "628d3e" : "a73939";
        _uiMid.txtCount.text = LanguageManager.GetFormat("GuildDungeon_1", colorStr,count,meta.PreparationNum);
        long curCost = Singleton<GuildModel>.Instance.GetGuildFund();
        _uiMid.labCost.title =
            Singleton<ToolManager>.Instance.GetColorStr(
                meta.PreparationCost.ToString(),curCost>= meta.PreparationCost?"628d3e":"a73939");
        _uiMid.labCost.icon = Constant.MoneyType.GuildFund.Icon;

        // The guild list shows the config's GuildReward. The personal list shows only the rank 1
        // row for RankrewardID, while every row with that id goes to the rank popup.
        var guild = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(meta.GuildReward);
        GameData param = new GameData();
        param["rewardId"] = meta.RankrewardID;
        param["rank"] = 1; //冠军
        CommonRankingMeta personReward =
            Singleton<DaoManager>.Instance.Query(DBName.CommonRankingDB, param) as CommonRankingMeta;
        var person = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(personReward.Reward);

        Singleton<UIHelper>.Instance.SetItemList(_guildRewards, guild);
        Singleton<UIHelper>.Instance.SetItemList(_personRewards, person);
        CommonRankingDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.CommonRankingDB) as CommonRankingDao;
        _rankMetas = dao.QueryAllByRewardId(meta.RankrewardID);
        _rankLimit = meta.RankNeed;
        _txtGuildCondition.text = Singleton<ToolManager>.Instance.GetGlobalText("Guildduplicate_Tip1");
        _txtPersonCondition.text = Singleton<ToolManager>.Instance.GetGlobalText("Guildduplicate_Tip2");
        _uiMid.txtTitle.text = LanguageManager.Get("GuildDungeon_26");
    }

    /// <summary>
    /// Works like UpdateGuildDungeonDetail but for a TerritoryMeta: cost is compared with guild
    /// radiance, the count text is cleared, rewards come from FirstguildReward and
    /// FirstrankrewardID, and the title includes TerritoryName.
    /// </summary>
    private void UpdateGuildKaiHuangDetail()
    {
        if (_meta == null)
        {
            return;
        }

        var meta = _meta as TerritoryMeta;
        var dupMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, meta.DuplicateId) as DuplicateMeta;
        _uiMid.txtDes.text = dupMeta.Des;
        _uiMid.txtRecommend.text = dupMeta.Recommend.ToString();
        _uiMid.txtTime.text = LanguageManager.GetFormat("DungeonDetail_8", dupMeta.Times/60);
        _uiMid.txtPrepareTime.text =
            Singleton<TimeManager>.Instance.GetCountdownTime2(meta.PreparationTime, true);
        _uiMid.txtCp.text = dupMeta.Combat.ToString();
        _uiMid.txtCount.text = "";
        _uiMid.txtLevel.text = LanguageManager.GetFormat("Guild_Ui_9", dupMeta.LimitLevel);
        long curCost = Singleton<GuildModel>.Instance.GetGuildRadiance();
        _uiMid.labCost.title =
            Singleton<ToolManager>.Instance.GetColorStr(
                meta.PreparationCost.ToString(),curCost>= meta.PreparationCost?"628d3e":"a73939");
        _uiMid.labCost.icon = Constant.MoneyType.RadianceGuild.Icon;
        var guild = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(meta.FirstguildReward);
        GameData param = new GameData();
        param["rewardId"] = meta.FirstrankrewardID;
        param["rank"] = 1; //冠军
        CommonRankingMeta personReward =
            Singleton<DaoManager>.Instance.Query(DBName.CommonRankingDB, param) as CommonRankingMeta;
        var person = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(personReward.Reward);

        Singleton<UIHelper>.Instance.SetItemList(_guildRewards, guild);
        Singleton<UIHelper>.Instance.SetItemList(_personRewards, person);
        CommonRankingDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.CommonRankingDB) as CommonRankingDao;
        _rankMetas = dao.QueryAllByRewardId(meta.FirstrankrewardID);
        _rankLimit = meta.RankNeed;
        _txtGuildCondition.text = Singleton<ToolManager>.Instance.GetGlobalText("Territory_Tip1");
        _txtPersonCondition.text = Singleton<ToolManager>.Instance.GetGlobalText("Territory_Tip2");
        _uiMid.txtTitle.text = LanguageManager.GetFormat("TerriTory_22", meta.TerritoryName);
    }
}
