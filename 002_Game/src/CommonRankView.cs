/*
 * Shows a damage ranking for one of three page types. The world boss page reads a per-job ranking
 * from the ranking module, and the guild dungeon and territory pages build a damage ("hurt") list
 * from a dungeon reply. OnShow picks the page type, sends a request and renders what is already
 * cached. Replies arrive as UI events: RankOnrankAck runs UpdateRankUI and Dungeon_UpdateHurtInfo
 * runs OnUpdateHurtInfo, and each resets the rank list's item count. The award list is built from
 * config tables, sorted by top rank, and highlights the range that contains the player's rank. A
 * broadcast handler re-sends the request every few seconds.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using Proto;
using UnityEngine;
using HotUpdate;

public class CommonRankView : UIPanelBase
{
    MidCommonRankView _uiMid;
    GComboBox _btnSelect;
    GList _listRank;
    GList _listAward;
    GTextField _textDamage;
    GTextField _textRank;
    Controller _cIsReward;
    Controller _cJobType;
    Controller _cUIType;
    GButton _btnTip;
    GButton _btnGoto;

    /// <summary>
    /// Server time in seconds after which UpdateTime sends the next request. It is seeded when the
    /// panel object is constructed, and OnShow and UpdateTime each advance it by one _interval.
    /// </summary>
    int _nextTime = TimeManager.Instance.ServerTimeSecInt;
    /// <summary>
    /// Seconds between automatic refresh requests.
    /// </summary>
    const int _interval = 5;

    GeneralRankListInfo _rankData = new GeneralRankListInfo();
    List<RankAwardData> _rankAwardDatas = new List<RankAwardData>();
    /// <summary>
    /// Caches the CommonItemCom cast for each reward cell object, so each pooled cell is cast only
    /// once.
    /// </summary>
    Dictionary<GObject, CommonItemCom> _itemComDic = new Dictionary<GObject, CommonItemCom>();

    CommonRankPageType _pageType;

    /// <summary>
    /// Filtered and descending-sorted damage entries for the two dungeon page types. OnListRenderer
    /// reads these instead of _rankData.
    /// </summary>
    List<HurtInfo> _listHurtInfo = new List<HurtInfo>();
    /// <summary>
    /// The player's own damage, taken by name match even when it falls below the listing threshold.
    /// </summary>
    long _myHurt;

    public override void OnInitUIMid()
    {
        _uiMid = new MidCommonRankView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitAlphaMaskLayer();
        _btnSelect = _uiMid.btnSelect;
        // Copies the panel's scale onto the dropdown popup so the popup appears at the same scale
        // as the panel.
        _btnSelect.dropdown.scaleX = view.scaleX;
        _btnSelect.dropdown.scaleY = view.scaleY;
        _listRank = _uiMid.listRank;
        _listRank.itemRenderer = OnListRenderer;
        _listAward = _uiMid.listAward;
        _listAward.itemRenderer = OnListAwardRenderer;
        _textDamage = _uiMid.textDamage;
        _textRank = _uiMid.textRank;
        _cIsReward = _uiMid.cIsReward;
        _cIsReward.onChanged.Set(OnIsRewardChange);
        _cJobType = _uiMid.cJobType;
        _cJobType.onChanged.Set(OnTypeChange);
        _cUIType = _uiMid.cUIType;
        _cUIType.onChanged.Set(OnUITypeChange);
        _btnTip = _uiMid.btnTip;
        _btnTip.onClick.Set(OnClickBtnTip);
        _btnGoto = _uiMid.btnGoto;
        _btnGoto.onClick.Set(OnClickBtnGoto);
    }

    void OnClickBtnGoto(EventContext context)
    {
        DungeonModel.Instance.GotoBossTransMapTips();
    }

    public override void OnShow(object UIType = null)
    {
        _rankData.Clear();
        _nextTime += _interval;
        // A null argument falls back to WorldBoss. The enum value doubles as the cUIType
        // controller index on the next line.
        _pageType = (UIType == null) ? CommonRankPageType.WorldBoss : (CommonRankPageType)UIType;
        _cUIType.selectedIndex = (int)_pageType;
        _cIsReward.selectedIndex = 0;
        // Job ids start at 1 and controller indices start at 0, so job 2 selects index 1.
        // SendRankReq and UpdateRankUI add the 1 back when indexing WorldBossRankId.
        _cJobType.selectedIndex = (int)HeroModel.Instance.GetJob() - 1;
        // The request goes out first, then the UI renders whatever is cached; the reply event
        // re-runs UpdateRankUI or OnUpdateHurtInfo.
        SendRankReq();
        UpdateRankUI();
        UpdateRankAward();
        if (_listRank.numChildren > 0)
        {
            _listRank.ScrollToView(0);
        }
    }

    public void SendRankReq()
    {
        if (_pageType == CommonRankPageType.WorldBoss)
        {
            var selectIdx = _cJobType.selectedIndex + 1;
            // The rank id is chosen by job: index 1 plus 1 looks up WorldBossRankId[2]. The reply
            // is delivered through RankOnrankAck.
            RankingModule.Instance.SendGetCommonRankingReq(RankingModule.Instance.WorldBossRankId[selectIdx], 1, 100);
        }
        else if (_pageType == CommonRankPageType.GuildDungeon)
        {
            // Both dungeon page types send the same damage request, and the reply is handled by
            // OnUpdateHurtInfo.
            DungeonModule.Instance.SendReqHurtInfo();
        }
        else if (_pageType == CommonRankPageType.TerriKaiHuang)
        {
            DungeonModule.Instance.SendReqHurtInfo();
        }
    }

    public void UpdateRankUI(object obj = null)
    {
        if (_pageType == CommonRankPageType.WorldBoss)
        {
            var selectIdx = _cJobType.selectedIndex + 1;
            _rankData = RankingModule.Instance.GetNewRankCache(RankingModule.Instance.WorldBossRankId[selectIdx]);
            _textDamage.text = _rankData.my_value;
            // A my_no of 0 is treated as "not ranked" and shows the RankingNone text instead of a
            // position.
            if (_rankData.my_no == 0)
            {
                _textRank.text = LanguageManager.Get("RankingNone");
            }
            else
            {
                _textRank.text = LanguageManager.GetFormat("RankingName", _rankData.my_no, null, null, null, null);
            }
            _uiMid.txtRankTitle.text = LanguageManager.Get("CommonRankTitle_1");
        }
        else if (_pageType == CommonRankPageType.GuildDungeon || _pageType == CommonRankPageType.TerriKaiHuang)
        {
            _uiMid.txtRankTitle.text = LanguageManager.Get("CommonRankTitle_2");
        }
        _listRank.numItems = _rankData.items.Count;
    }

    public void UpdateRankAward()
    {
        // Cleared on every call so reopening the panel does not append duplicate award rows.
        _rankAwardDatas.Clear();
        if (_pageType == CommonRankPageType.WorldBoss)
        {
            var list = DaoManager.Instance.QueryAll(DBName.GlobalBossRankDB);
            foreach (GlobalBossRankMeta item in list)
            {
                var rankMin = item.TopRanking;
                var rankMax = item.LowRanking;
                var rewards = item.Rewards;
                _rankAwardDatas.Add(RankingModule.Instance.CreateRankAwardData(rankMin, rankMax, rewards));
            }
        }
        else if (_pageType == CommonRankPageType.GuildDungeon)
        {
            // Returns before the sort and the numItems update below, so the award list keeps its
            // previous item count.
            if (SeasonModel.Instance.GetCurStageMeta() == null)
            {
                return;
            }
            var meta = GuildDungeonModel.Instance.GetCurDupMeta();
            // Award rows are looked up by the current dungeon's RankrewardID. Rank[0] and Rank[1]
            // give the range, and Reward is parsed with "," between entries and ":" inside an
            // entry.
            var list = (DaoManager.Instance.GetDao(DBName.CommonRankingDB) as CommonRankingDao).QueryAllByRewardId(meta.RankrewardID);
            foreach (var item in list)
            {
                var rankMin = item.Rank[0];
                var rankMax = item.Rank[1];
                var rewards = ToolManager.Instance.ConverStringToDicListInt(item.Reward, ",", ":");
                _rankAwardDatas.Add(RankingModule.Instance.CreateRankAwardData(rankMin, rankMax, rewards));
            }
        }
        else if (_pageType == CommonRankPageType.TerriKaiHuang)
        {
            var meta = TerritoryModel.Instance.GetCurTDMeta();
            var list = (DaoManager.Instance.GetDao(DBName.CommonRankingDB) as CommonRankingDao).QueryAllByRewardId(meta.RankrewardID);
            foreach (var item in list)
            {
                var rankMin = item.Rank[0];
                var rankMax = item.Rank[1];
                var rewards = ToolManager.Instance.ConverStringToDicListInt(item.Reward, ",", ":");
                _rankAwardDatas.Add(RankingModule.Instance.CreateRankAwardData(rankMin, rankMax, rewards));
            }
        }
        // Sorts ascending by top rank, so ranges 4–10, 1–1 and 2–3 display as 1–1, 2–3, 4–10.
        _rankAwardDatas.Sort((x, y) =>
        {
            return x.rankMin.CompareTo(y.rankMin);
        });
        _listAward.numItems = _rankAwardDatas.Count;
        if (_listAward.numChildren > 0)
        {
            _listAward.ScrollToView(0);
        }
    }

    void OnListRenderer(int index, GObject item)
    {
        var _index = index;
        var com = item.asCom;
        var textNo = com.GetChild("textNo").asTextField;
        var textDamage = com.GetChild("textDamage").asTextField;
        var textName = com.GetChild("textName").asTextField;
        var bg = com.GetChild("bg");

        if (_pageType == CommonRankPageType.WorldBoss)
        {
            RankDataInfo rankData = _rankData.items[_index];
            textNo.text = rankData.no.ToString();
            textDamage.text = rankData.k1.ToString();
            textName.text = rankData.name;
            // Only even rows (0, 2, 4…) show the background, giving alternating stripes.
            bg.visible = (index % 2) == 0;
        }
        else if (_pageType == CommonRankPageType.GuildDungeon || _pageType == CommonRankPageType.TerriKaiHuang)
        {
            var hurtInfo = _listHurtInfo[_index];
            // The position is the list index plus 1, because _listHurtInfo is sorted by damage
            // from highest to lowest.
            textNo.text = (_index + 1).ToString();
            textDamage.text = hurtInfo.hurt.ToString();
            textName.text = hurtInfo.name;
            bg.visible = (index % 2) == 0;
        }
    }
    void OnListAwardRenderer(int index, GObject item)
    {
        var _index = index;
        var com = item.asCom;
        var cItemBg = com.GetController("cItemBg");
        var textRank = com.GetChild("textRank").asTextField;
        var listReward = com.GetChild("listReward").asList;
        RankAwardData rankAwardData = _rankAwardDatas[_index];
        var rankMin = rankAwardData.rankMin;
        var rankMax = rankAwardData.rankMax;
        var itemDatas = rankAwardData.itemDatas;
        // Highlights the row whose inclusive range holds the player's rank. For example, my_no 5
        // lights the 4–10 row, and my_no 0 lights nothing unless a range starts at 0.
        if (_rankData.my_no >= rankMin && _rankData.my_no <= rankMax)
        {
            cItemBg.selectedIndex = 1;
        }
        else
        {
            cItemBg.selectedIndex = 0;
        }
        // There are three label forms: a single rank when min equals max, an open-ended
        // "RankingName_1" when rankMax is 0, and otherwise a min–max range.
        if (rankMin == rankMax)
        {
            textRank.text = LanguageManager.GetFormat("RankingName", rankMin, null, null, null, null);
        }
        else if (rankMax == 0)
        {
            textRank.text = LanguageManager.GetFormat("RankingName_1", rankMin, null, null, null, null);
        }
        else
        {
            // Only the range branch sets the font size to 30.
            textRank.textFormat.size = 30;
            textRank.text = LanguageManager.GetFormat("RankingName_2", rankMin, rankMax, null, null, null);
        }

        // The nested renderer is reassigned for every award cell. Its closure captures this row's
        // itemDatas, so each reward list reads its own rewards.
        listReward.itemRenderer = (int _index, GObject _obj) =>
        {
            OnRewardItemRender(_index, _obj, itemDatas);     
        };
        listReward.numItems = itemDatas.Count;
        if (listReward.numChildren > 0)
        {
            listReward.ScrollToView(0);
        }
    }

    void OnRewardItemRender(int index, GObject item, Dictionary<int, List<int>> rewardData)
    {
        var _index = index;
        CommonItemCom com;
        // The first time a cell object is seen, it is cast and stored; later renders reuse the
        // cached component.
        if (!_itemComDic.TryGetValue(item, out com))
        {
            com = item.asCom as CommonItemCom;
            _itemComDic.Add(item, com);
        }
        // Reward entries are looked up by position as the dictionary key. Any index past the count
        // clears the cell.
        if (rewardData.Count > _index)
        {
            List<int> rewardInfo = rewardData[_index];
            // The first two values go to SetData. A third value, when present, becomes the
            // quality; otherwise the quality is -1.
            com.ItemQuality = rewardInfo.Count > 2 ? rewardInfo[2] : -1;
            com.SetData(rewardInfo[0], rewardInfo[1], false, true);
            com.AddClickShowTip();
        }
        else
        {
            com.Clear();
        }
    }

    void OnIsRewardChange()
    {

    }

    void OnTypeChange()
    {
        SendRankReq();
    }

    void OnUITypeChange()
    {

    }

    /// <summary>
    /// Runs on each RefreshMainBroadcast. Each call advances _nextTime by only one interval, so
    /// while server time is well past it, every broadcast sends a request until _nextTime catches
    /// up.
    /// </summary>
    public void UpdateTime(object obj = null)
    {
        if (TimeManager.Instance.ServerTimeSecInt > _nextTime)
        {
            _nextTime += _interval;
            SendRankReq();
        }
    }

    private void OnClickBtnTip()
    {
        string tipText = "";
        if (_pageType == CommonRankPageType.WorldBoss)
        {
            // The world boss tip text comes from the "worldboss_tip" text table row. It stays an
            // empty string when the row is missing.
            var meta = DaoManager.Instance.Query(DBName.GlobalTextDB, "worldboss_tip", true) as GlobalTextMeta;
            if (meta != null)
            {
                tipText = meta.TalkShow;
            }
            ToolManager.Instance.ShowInterfaceHelpById(null, null, tipText);
        }
        else if (_pageType == CommonRankPageType.GuildDungeon)
        {
            ToolManager.Instance.ShowInterfaceHelpById("Guildduplicate_Tip3");
        }
        else if (_pageType == CommonRankPageType.TerriKaiHuang)
        {
            ToolManager.Instance.ShowInterfaceHelpById("Territory_Tip4");
        }
    }

    /// <summary>
    /// Rebuilds the damage list from the reply. The threshold comes from the current dungeon or
    /// territory meta's RankNeed, and a territory page without a meta returns with the list already
    /// cleared.
    /// </summary>
    private void OnUpdateHurtInfo(object obj)
    {
        var dataList = obj as Google.Protobuf.Collections.RepeatedField<DuplicationHurt>;
        _listHurtInfo.Clear();
        int minHurt = 0;
        if (_pageType == CommonRankPageType.GuildDungeon)
        {
            minHurt = GuildDungeonModel.Instance.GetCurDupMeta().RankNeed;
        }
        else if (_pageType == CommonRankPageType.TerriKaiHuang)
        {
            var meta = TerritoryModel.Instance.GetCurTDMeta();
            if (meta == null)
            {
                return;
            }
            minHurt = meta.RankNeed;
        }

        var name = HeroModel.Instance.GetHeroName();

        for (int i = 0, length = dataList.Count; i < length; i++)
        {
            HurtInfo info = new HurtInfo();
            info.hurt = dataList[i].Hurt;
            // A positive ISZip marks a reduced value that is scaled back up, for example 1234
            // becomes 123400.
            if (dataList[i].ISZip > 0)
            {
                info.hurt = info.hurt * 100;
            }
            info.name = dataList[i].PlayerName;
            // Only entries strictly above the threshold are listed. With RankNeed 500, a hurt of
            // exactly 500 is left out.
            if (info.hurt > minHurt)
            {
                _listHurtInfo.Add(info);
            }
            
            // The player's damage is recorded whether or not it passes the threshold. _myHurt is
            // not reset here, so it keeps an earlier value when the name is absent.
            if (info.name == name)
            {
                _myHurt = info.hurt;
            }        
        }
        _listHurtInfo.Sort(Compare);

        // A rank of 0 means the player is not in the filtered list. The panel then shows
        // RankingNone with _myHurt as the damage.
        var (rank, myInfo) = GetMyHurtInfo();
        if (rank > 0)
        {
            _textRank.text = LanguageManager.GetFormat("RankingName", rank, null, null, null, null);
            _textDamage.text = myInfo.hurt.ToString();
        }
        else
        {
            _textRank.text = LanguageManager.Get("RankingNone");
            _textDamage.text = _myHurt.ToString();
        }
        _listRank.numItems = _listHurtInfo.Count;
    }

    /// <summary>
    /// Returns the 1-based position of the first entry whose name matches the hero name, or (0, an
    /// empty HurtInfo) when there is no match.
    /// </summary>
    private (int, HurtInfo) GetMyHurtInfo()
    {
        var name = HeroModel.Instance.GetHeroName();
        for (int i = 0; i < _listHurtInfo.Count; ++i)
        {
            if (_listHurtInfo[i].name == name)
            {
                return (i+1, _listHurtInfo[i]);
            }
        }

        HurtInfo _info = new HurtInfo();
        return (0, _info);
    }

    /// <summary>
    /// Descending comparer for damage. Equal values return 0, and since List.Sort is unstable, tied
    /// entries may swap order.
    /// </summary>
    private int Compare(HurtInfo a, HurtInfo b)
    {
        if (a.hurt > b.hurt)
        {
            return -1;
        }
        else if (a.hurt < b.hurt)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Each listener added here has a matching removal in OnRemoveUIListener.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.RefreshMainBroadcast, UpdateTime);
        AddListener(UIEventType.RankOnrankAck, UpdateRankUI);
        AddListener(UIEventType.WorldbossResetdata, OnWorldbossResetdata);
        AddListener(UIEventType.Dungeon_UpdateHurtInfo, OnUpdateHurtInfo);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.RefreshMainBroadcast, UpdateTime);
        RemoveListener(UIEventType.RankOnrankAck, UpdateRankUI);
        RemoveListener(UIEventType.WorldbossResetdata, OnWorldbossResetdata);
        RemoveListener(UIEventType.Dungeon_UpdateHurtInfo, OnUpdateHurtInfo);
    }

    void OnWorldbossResetdata(object obj)
    {
        if (_pageType == CommonRankPageType.WorldBoss)
        {
            // On the world boss page, the panel closes when the boss id resets to 0.
            if (DungeonModule.Instance.WorldBossID == 0)
            {
                Hide();
            }
        }
    }

    public override void OnClickMask()
    {
        Hide();
    }
}
