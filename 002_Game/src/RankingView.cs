/*
 * Shows ranking boards. Category tabs are built from the ranking-list table, and tab or sub-type
 * clicks ask RankingModule for a board's data. The UPDATE_RANK_RESULT event brings the result to
 * UpdateRankList, which stores rankingDatas and sizes the virtual list; OnItemRender then draws
 * rows from it. OnShow resets to the first tab and requests the board held in _curRankId.
 */
using System.Collections.Generic;
using FairyGUI;

public class RankingView : UIPanelBase
{
    #region UI

    private MidRankingView _uiMid;

    #endregion

    /// <summary>
    /// Board requested by OnShow. Only sub-type clicks change it; tab clicks request a board
    /// without storing it.
    /// </summary>
    private int _curRankId = (int)ENUM_RANK_ID.RANK_LEVEL;
    /// <summary>
    /// 1-based position of the clicked tab, used to set the c1 controller.
    /// </summary>
    private int _curKind;
    private int _curRewardId;

    /// <summary>
    /// Table rows grouped by category name; each key becomes one tab.
    /// </summary>
    private Dictionary<string, List<RankingListMeta>> dicRankingMetas;
    /// <summary>
    /// Row 101, reloaded on each OnShow. Its RankingID is sent with every like request, whichever
    /// board is shown.
    /// </summary>
    private RankingListMeta _curMeta;

    public override void OnInitUIMid()
    {
        _uiMid = new MidRankingView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBackImg(_uiMid.imgBg, "UI/AABigPic/common_bg.png");
        InitBtnClose(_uiMid.btnClose);
        // A virtual list reuses a few item objects while scrolling, so OnItemRender sets every
        // field and controller on each call.
        _uiMid.ranklist.SetVirtual();
        _uiMid.ranklist.itemRenderer = OnItemRender;
        _uiMid.ranklist.onClickItem.Set(OnClickRankItem);
        _uiMid.btnRewardShow.onClick.Set(OnShowRewardView);
        InitRankKindTab();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        _uiMid.typelist.selectedIndex = 0;
        (_uiMid.typelist.GetChildAt(0) as GButton).selected = true;
        _curRewardId = 1;
        _uiMid.c1.selectedIndex = (int) RANK_CMD.OPEN_FIRST;
        Singleton<RankingModule>.Instance.SendRankingReq(_curRankId);

        _curMeta = Singleton<DaoManager>.Instance
            .Query(DBName.RankingListDB, 101) as RankingListMeta;
    }

    /// <summary>
    /// The reward button only shows a tip line; it does not open a reward view.
    /// </summary>
    public void OnShowRewardView()
    {
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RuneShopTip"));
    }

    //点击排行类型 = 战力、等级等等
    public void InitRankKindTab()
    {
        dicRankingMetas =
            Singleton<DaoManager>.Instance.GetDao<RankingListDao>(DBName.RankingListDB).QuaryAllByType();
        _uiMid.typelist.RemoveChildrenToPool();
        foreach (KeyValuePair<string, List<RankingListMeta>> item in dicRankingMetas)
        {
            GComponent com = _uiMid.typelist.AddItemFromPool().asCom;
            GButton btnTab = com.GetChild("btnTab") as GButton;
            btnTab.title = item.Key;
            List<RankingListMeta> listMeta = item.Value;
            GList listType = com.GetChild("listType") as GList;
            // The handler captures this tab's com and listType, so each tab expands its own
            // sub-list. The index is read at click time from the tab's current position.
            btnTab.onClick.Set(() =>
            {
                _curKind = _uiMid.typelist.GetChildIndex(com) + 1;
                OnClickKindItem(item.Value[0], listType);
                if (!btnTab.selected)
                {
                    // When the click leaves the tab unselected, its sub-list collapses to height
                    // 0.
                    listType.height = 0;
                }
            });
            listType.RemoveChildrenToPool();
            // A sub-list is built only for categories with more than one row. FUSHI rows are
            // skipped, RANK_JOB_WARRIOR is preselected, and the list is resized to fit its items.
            if (listMeta.Count > 1)
            {
                foreach (RankingListMeta meta in listMeta)
                {
                    //特殊排行榜该界面不需要显示
                    if (meta.JobType == (int) ENUM_RANK_SPECIALNAME.FUSHI) continue;

                    GComponent subCom = listType.AddItemFromPool().asCom;
                    subCom.data = meta;
                    (subCom.GetChild("title") as GTextField).text = meta.RankingTypeName;
                    if (meta.RankingType == (int) ENUM_RANK_RECORE.RANK_JOB_WARRIOR)
                    {
                        subCom.asButton.selected = true;
                    }
                }

                listType.ResizeToFit();
                listType.onClickItem.Set(OnClickType);
            }
        }
    }

    /// <summary>
    /// Sends the request for the category's first row. When that row's RankingType is positive, it
    /// also selects the first sub-item.
    /// </summary>
    private void OnClickKindItem(RankingListMeta meta, GList glist)
    {
        _uiMid.c1.selectedIndex = _curKind - 1;

        if (meta.RankingType > 0)
        {
            glist.selectedIndex = 0;
        }

        Singleton<RankingModule>.Instance.SendRankingReq(meta.RankingID);
    }

    private void OnClickType(EventContext context)
    {
        RankingListMeta meta = (context.data as GComponent).data as RankingListMeta;
        _curRankId = meta.RankingID;
        Singleton<RankingModule>.Instance.SendRankingReq(_curRankId);
        // Stops the click from bubbling up to the enclosing tab.
        context.StopPropagation();
    }

    List<RankingData> rankingDatas;

    /// <summary>
    /// rankingDatas is null until the first result arrives, and numItems is set only together with
    /// it.
    /// </summary>
    private void OnItemRender(int index, GObject item)
    {
        GComponent com = item.asCom;
        com.data = index;
        Controller c1 = com.GetController("cindex");
        Controller c2 = com.GetController("cIsSelf");
        GLoader job = com.GetChild("job") as GLoader;
        GLoader sex = com.GetChild("sex") as GLoader;
        GTextField rank = com.GetChild("no") as GTextField;
        GTextField name = com.GetChild("name") as GTextField;
        GTextField value = com.GetChild("value") as GTextField;
        GTextField lv = com.GetChild("lv") as GTextField;
        GTextField guildname = com.GetChild("guildname") as GTextField;
        GTextField btnGoodNum = com.GetChild("textGoodNum") as GTextField;
        GButton btnGood = com.GetChild("btnGood") as GButton;
        RankingData rankingData = rankingDatas[index];
        // Ranks 1 to 3 use medal states 0 to 2 with blank text. Higher ranks use state 3 with the
        // number, so rank 7 gives state 3 and "7".
        int rankNum = rankingData.GetRankNum();
        if (rankNum <= 3)
        {
            c1.selectedIndex = rankNum - 1;
            rank.text = "";
        }
        else
        {
            c1.selectedIndex = 3; 
            rank.text = rankNum.ToString();
        }

        // The player's own row is recognised by matching the name against the hero's name.
        if (rankingData.GetName() == Singleton<HeroModel>.Instance.GetHeroName())
        {
            c2.selectedIndex = 1;
        }
        else
        {
            c2.selectedIndex = 0;
        }

        int jobnum = rankingData.GetJob();
        job.url = Constant.JobIconText[((EnumJob) jobnum)];
        name.text = rankingData.GetName();
        value.text = rankingData.GetValue().ToString();
        lv.text = rankingData.GetLevel().ToString();
        guildname.text = rankingData.GetGuildName();
        btnGoodNum.text = rankingData.GetBelike().ToString();
        // Set replaces the previous handler, so recycled items never stack likes from earlier
        // rows.
        btnGood.onClick.Set(() =>
        {
            Singleton<RankingModule>.Instance.Send_RankBelike(rankingData.GetUid(), _curMeta.RankingID);
        });
    }

    private void OnClickRankItem(EventContext context)
    {
        // The row index was stored in the item's data during render.
        int index = (int) (context.data as GComponent).data;
        RankingData rankingData = rankingDatas[index];
        Singleton<ToolManager>.Instance.ShowPlayerTips((EnumJob)rankingData.GetJob(), (EnumSex)rankingData.GetSex(),
            rankingData.GetName(), rankingData.GetLevel(), rankingData.GetUid());
    }

    public void UpdateRankList(object rankId)
    {
        // A null result keeps the previous rows. Otherwise the list is resized and scrolled to the
        // top. The player's own summary is refreshed either way.
        List<RankingData> newDatas = Singleton<RankingModule>.Instance.GetRankingData((int) rankId);
        if (newDatas != null)
        {
            rankingDatas = newDatas;
            _uiMid.ranklist.numItems = rankingDatas.Count;
            _uiMid.ranklist.ScrollToView(0);
        }

        UpdateMyRankData();
    }

    public void UpdateMyRankData()
    {
        var rankNum = Singleton<RankingModule>.Instance.GetMyRankNum();
        GButton my = _uiMid.btnMyRank;
        my.title = LanguageManager.Get("RankingView_1");
        // Only a rank from 1 to 100 is shown as a number; 0 or anything above 100 keeps the
        // default title.
        if (0 < rankNum && rankNum <= 100)
        {
            my.title = LanguageManager.GetFormat("RankingView_2", rankNum);
        }

        _uiMid.jobLoader.url = Constant.JobIconText[Singleton<HeroModel>.Instance.GetJob(true)];
        _uiMid.nameText.text = Singleton<HeroModel>.Instance.GetHeroName();
        _uiMid.scoreText.text = Singleton<TaskModule>.Instance.PlayerFightScore.ToString();
        _uiMid.levelText.text = Singleton<HeroModel>.Instance.GetLevel().ToString();
        _uiMid.guildText.text = Singleton<GuildModel>.Instance.GetGuildName();
    }

    public override void OnHide()
    {
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.UPDATE_RANK_RESULT, UpdateRankList);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.UPDATE_RANK_RESULT, UpdateRankList);
    }
}
