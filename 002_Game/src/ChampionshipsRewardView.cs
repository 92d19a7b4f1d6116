/*
 * Shows the reward brackets of the current championship season as a list. OnShow takes a rank
 * type, picks the season's score or round reward id, loads the matching ranking rows, and sets the
 * list length. Setting the length makes the list call OnRankPerRenderer, which fills each row with
 * its rank range and reward items. OnCreate attaches that renderer, so it must run before any rows
 * are drawn.
 */
using System.Collections.Generic;
using FairyGUI;

public class ChampionshipsRewardView : UIPanelBase
{
    private MidChampionshipsRewardView _uiMid;
    private List<CommonRankingMeta> _rankMetas = null;
    public override void OnInitUIMid()
    {
        _uiMid = new MidChampionshipsRewardView(view);
        InitBtnClose(_uiMid.btnMask);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _uiMid.rankPerList.itemRenderer = this.OnRankPerRenderer;
    }

    public override void OnShow(object obj = null)
    {
        // Only the score and rankRound types load rows; any other type leaves _rankMetas as it
        // was, so the list keeps its previous contents.
        EnumCtRankType rewardType = (EnumCtRankType)obj;
        ChampionshipMeta meta = Singleton<ChampionshipsModel>.Instance.GetCurSeasonChampionshipMeta();
        CommonRankingDao commonRankingDao = Singleton<DaoManager>.Instance.GetDao(DBName.CommonRankingDB) as CommonRankingDao;
        if (rewardType == EnumCtRankType.score)
        {
            _rankMetas = commonRankingDao.QueryAllByRewardId(meta.RankRewardId);
            _uiMid.title.text= LanguageManager.Get("Championships_5");
        }
        else if (rewardType == EnumCtRankType.rankRound)
        {
            _rankMetas = commonRankingDao.QueryAllByRewardId(meta.RoundRewardId);
            _uiMid.title.text= LanguageManager.Get("Championships_5");
        }
        UpdateUI(); 
    }

    public void UpdateUI()
    {
        if (_rankMetas == null)
        {
            return;
        }
        // Setting numItems makes the list call OnRankPerRenderer once for each index from 0 to
        // Count - 1.
        _uiMid.rankPerList.numItems = _rankMetas.Count;
    }

    private void OnRankPerRenderer(int index, GObject item)
    {
        if (_rankMetas == null)
        {
            return;
        }
        CommonRankingMeta rankingMeta = _rankMetas[index];
        GComponent child = item as GComponent;
        GTextField txtRankNo = child.GetChild("txtNo").asTextField;
        
        GList rankList = child.GetChild("itemList").asList;
        int[] rankRange = rankingMeta.Rank;
        // Rank holds a [low, high] pair. For example, [1, 1] uses the single-rank text
        // "Season_20", while [4, 10] uses the range text "Season_21".
        if (rankRange[0] == rankRange[1])
        {
            txtRankNo.text = LanguageManager.GetFormat("Season_20",rankRange[0]);
        }
        else
        {
            txtRankNo.text = LanguageManager.GetFormat("Season_21", rankRange[0], rankRange[1]);
        }

        // The Reward string is split on commas into item infos, which then fill this row's item
        // list.
        List<ItemInfo> itemInfos = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(rankingMeta.Reward, ",");
        Singleton<UIHelper>.Instance.SetItemList(rankList, itemInfos);
    }
}
