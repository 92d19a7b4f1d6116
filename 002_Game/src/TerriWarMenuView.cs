/*
 * Popup that lists the territory war PvP reward tiers and the player's score. The ctShow
 * controller drives it: OnShow and the mask set it to 0, and switching to 1 refreshes the score
 * and fills the tier list. Both steps read TerritoryModel.TerriWarInfo each time.
 */
using System.Collections.Generic;
using FairyGUI;

public class TerriWarMenuView : UIViewBase
{
    private GButton _btnMask;
    private GList _listItem;
    private GTextField _txtTip;
    private GTextField _txtMyScore;
    private Controller _ctShow;
    private GButton _btnHelp;
    /// <summary>
    /// Cached reward tiers. The list stays empty until InitShow succeeds and is never cleared after
    /// that, so later opens reuse the first result.
    /// </summary>
    private List<TerritoryWarPvpRewardMeta> _rewardMetas = new List<TerritoryWarPvpRewardMeta>();

    public override void OnCreate(object obj = null)
    {
        _btnMask = view.GetChild("btnMask").asButton;
        _listItem = view.GetChild("listItem").asList;
        _txtTip = view.GetChild("txtTip").asTextField;
        _txtMyScore = view.GetChild("txtMyScore").asTextField;
        _ctShow = view.GetController("ctShow");
        _btnHelp = view.GetChild("btnHelp").asButton;
        _btnMask.onClick.Set(OnClickMask);
        _listItem.itemRenderer = OnItemRender;
        _ctShow.onChanged.Set(OnShowChange);
        _btnHelp.onClick.Set(()=> { Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Territory_Tip10"); });


    }

    private void OnShowChange(EventContext context)
    {
        if (_ctShow.selectedIndex == 1)
        {
            // The score is re-read on every open while TerritoryModel.TerriWarInfo is
            // set.
            if (Singleton<TerritoryModel>.Instance.TerriWarInfo != null)
            {
                UpdateMyScore();
            }
            InitShow();
        }
    }

    /// <summary>
    /// Renders one tier row. The title is formatted with the tier's LowerScore, and the nested list
    /// is filled from the tier's Reward string parsed into items.
    /// </summary>
    private void OnItemRender(int index, GObject item)
    {
        TerritoryWarPvpRewardMeta meta = _rewardMetas[index];
        GLabel label1 = item as GLabel;
        GList listReward = label1.GetChild("listReward").asList;
        label1.title = LanguageManager.GetFormat("TerriTory_71", meta.LowerScore);
        var itemInfos = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(meta.Reward);
        Singleton<UIHelper>.Instance.SetItemList(listReward, itemInfos);
    }

    private void OnClickMask(EventContext context)
    {
        _ctShow.selectedIndex = 0;
    }

    public override void OnShow(object obj = null)
    {
        _ctShow.selectedIndex = 0;
    }

    private void UpdateMyScore()
    {
        _txtMyScore.text = LanguageManager.GetFormat("TerriTory_69", Singleton<TerritoryModel>.Instance.TerriWarInfo.myScore);
    }

    private void InitShow()
    {
        // A non-empty cache means the list was already built, so the early return skips rebuilding
        // it.
        if (_rewardMetas.Count > 0)
        {
            return;
        }
        TerriWarInfo terriWarInfo = Singleton<TerritoryModel>.Instance.TerriWarInfo;
        // Without war info the cache stays empty, so the next switch to index 1 tries again.
        if (terriWarInfo == null)
        {
            return;
        }
        TerritoryWarPvpRewardDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.TerritoryWarPvpRewardDB) as TerritoryWarPvpRewardDao;

        _rewardMetas = dao.QueryByRewardId(terriWarInfo.terriMeta.PvpRewardId);

        // Setting numItems makes the list call OnItemRender for each index, which is why
        // _rewardMetas must be assigned first.
        _listItem.numItems = _rewardMetas.Count;
        _txtTip.text = Singleton<ToolManager>.Instance.GetGlobalText("Territory_Tip9");

    }

    public override void OnAddUIListener()
    {
    }
}
