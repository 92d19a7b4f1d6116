/*
 * Score tab of the bag: each label shows an item's icon and name with a value read from
 * SeasonModel or ItemModel. The rank label is filled later from the ranking reply. OnShow fills
 * the scores and sends a ranking request for rank 20103. UpdateRank receives the RankOnrankAck
 * event, registered in OnAddUIListener, and ignores replies for other rank ids.
 */
using System;
using FairyGUI;
using UnityEngine;

public class BagScoreSubview : UISubViewBase
{
    MidBagScoreSubview _uimid;

    public override void OnInitUIMid()
    {
        _uimid = new MidBagScoreSubview(view);
    }

    public override void OnCreate(object obj = null)
    {
        // Each call pairs a label with an item id whose table row supplies the icon and name;
        // labRank gets a custom name instead.
        InitLable(_uimid.labSeasonScore, 10);
        InitLable(_uimid.labRank, 10, false, LanguageManager.Get("Season_2"));
        InitLable(_uimid.labContribute, 7);
        InitLable(_uimid.labHisContribute, 7, true);
        InitLable(_uimid.labRadiance, 4001);
        InitLable(_uimid.labPVPScore, 16);
        InitLable(_uimid.labPVPHisScore, 11);
        InitLable(_uimid.labPVEScore, 17);
        InitLable(_uimid.labPVEHisScore, 12);
    }

    /// <summary>
    /// Name text priority: a non-empty customName wins, then isHis puts the Season_9 text before
    /// the item name, else the item name stands alone; both item-name forms end with a colon. The
    /// table row is queried even when customName is used, and the icon click shows the tip for the
    /// captured itemId.
    /// </summary>
    private void InitLable(GLabel label, int itemId, bool isHis = false, string customName = "")
    {
        ItemMeta meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        label.icon = Singleton<ToolManager>.Instance.GetItemIconById(itemId);
        GTextField txtName = label.GetChild("name").asTextField;
        if (!String.IsNullOrEmpty(customName))
        {
            txtName.text = customName;
        }
        else if (isHis)
        {
            txtName.text = LanguageManager.Get("Season_9") + meta.Name + ":";
        }
        else
        {
            txtName.text = meta.Name + ":";
        }
        label.GetChild("icon").onClick.Set(()=> {
            Singleton<ToolManager>.Instance.ShowItemTip(itemId);
        });
    }

    public override void OnShow(object obj = null)
    {
        // UpdateUI calls UpdateRank with no argument, so that call returns at the null check; the
        // rank text is only set when the reply event arrives.
        UpdateUI();
        ReqRankData();
    }

    private void ReqRankData()
    {
        Singleton<RankingModule>.Instance.SendGetCommonRankingReq(20103, 1, 1, 0);
    }

    private void UpdateUI()
    {
        UpdateScore();
        UpdateRank();
    }

    private void UpdateRank(object obj = null)
    {
        if (obj == null)
        {
            return;
        }
        GeneralRankListInfo generalRankListInfo = (GeneralRankListInfo)obj;
        if (generalRankListInfo.rank_id == 20103)
        {
            // A my_no above 0 is shown as the rank number; 0 or below shows the Season_23 text.
            if (generalRankListInfo.my_no > 0)
            {
                _uimid.labRank.title = generalRankListInfo.my_no.ToString();
            }
            else
            {
                _uimid.labRank.title = LanguageManager.Get("Season_23");
            }
        }
    }
    
    private void UpdateScore()
    {
        _uimid.labSeasonScore.title = Singleton<SeasonModel>.Instance.GetGuildSeasonScore().ToString();
        _uimid.labContribute.title = Singleton<SeasonModel>.Instance.GetMyGuildContribute().ToString();
        _uimid.labHisContribute.title = Singleton<SeasonModel>.Instance.GetMyHisContribute().ToString();
        _uimid.labRadiance.title = Singleton<ItemModel>.Instance.GetItemCount(Constant.ItemId.Radiance_Self).ToString();
        
        _uimid.labPVPScore.title = Singleton<SeasonModel>.Instance.GetPVPScore().ToString();
        _uimid.labPVPHisScore.title = Singleton<SeasonModel>.Instance.GetPVPHisScore().ToString();
        _uimid.labPVEScore.title = Singleton<SeasonModel>.Instance.GetPVEScore().ToString();
        _uimid.labPVEHisScore.title = Singleton<SeasonModel>.Instance.GetPVEHisScore().ToString();
    }
    
    public override void OnAddUIListener()
    {
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.RankOnrankAck, UpdateRank);
    }
    
    public override void OnRemoveUIListener()
    {
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.RankOnrankAck, UpdateRank);
    }
}
