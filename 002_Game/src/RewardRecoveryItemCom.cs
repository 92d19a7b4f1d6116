/*
 * Renders one reward-recovery row. SetData looks up the retrieval entry for the current season
 * stage's group and the given id, picks the reward tier that matches the player's recovery level,
 * fills the texts and item list, and rebinds both buttons. A click checks free uses or cost-item
 * stock before sending the retrieval request with the chosen option type. The free button is
 * registered with the red-point manager on construction and unregistered on Dispose.
 */
using FairyGUI;



public class RewardRecoveryItemCom : GComponent
{
    public const string URL = "ui://RewardRecovery/RewardRecoveryItemCom";

    private GTextField _title;
    private GTextField _count;
    private GTextField _freeCount;
    private GRichTextField _payCount;
    private GList _itemList;
    private GButton _btnFree;
    private GButton _btnPay;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        _title = GetChild("title") as GTextField;
        _count = GetChild("count") as GTextField;
        _freeCount = GetChild("freeCount") as GTextField;
        _payCount = GetChild("payCount") as GRichTextField;
        _itemList = GetChild("itemList") as GList;
        _btnFree = GetChild("btnFree") as GButton;
        _btnPay = GetChild("btnPay") as GButton;
        // Binding here and removing the binding in Dispose ties the red-point registration to this
        // component's lifetime.
        Singleton<RedManager>.Instance.AddObjectBind(_btnFree, (int)SystemFunctionType.RETRIEVE);
    }

    public override void Dispose()
    {
        Singleton<RedManager>.Instance.RemoveObjectBind(_btnFree);
        base.Dispose();
    }

    public void SetData(int id, int num)
    {
        SeasonStageMeta curMeta = Singleton<SeasonModel>.Instance.GetCurStageMeta();
        RewardRetrievalMeta meta = Singleton<DaoManager>.Instance.Query(DBName.RewardRetrievalDB, RewardRetrievalDao.ConvertId(curMeta.RewardRetrievalGroupId, id)) as RewardRetrievalMeta;
        RewardRetrievalRewardItem rewardMeta = null;
        // Takes the first tier in list order whose lv is at or below the player's Level, so the
        // order of meta.Reward decides the result: with tiers [lv 10, lv 5, lv 1] and Level 7, the
        // lv 5 tier wins. If no tier qualifies, rewardMeta stays null and the item list keeps its
        // previous contents.
        for (int i = 0; i < meta.Reward.Count; i++)
        {
            if (Singleton<RewardRecoveryModel>.Instance.Level >= meta.Reward[i].lv)
            {
                rewardMeta = meta.Reward[i];
                break;
            }
        }

        _title.text = meta.Name;
        _count.SetVar("count", num.ToString()).FlushVars();
        _freeCount.SetVar("count", RewardRecoveryModel.FreeCost.ToString()).FlushVars();

        ItemMeta costItemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, RewardRecoveryModel.CostItem) as ItemMeta;
        // Builds rich text with the cost item's icon, followed by a template variable whose
        // default value is the cost in points.
        _payCount.text = "<img src=\"" + costItemMeta.IconId + "\" width=\"36\" height=\"36\" />{count=" + meta.CostPoints.ToString() + "}";
        if (rewardMeta != null)
        {
            Singleton<UIHelper>.Instance.SetItemList(_itemList, rewardMeta.itemInfos);
        }
        // Set replaces any earlier handler, so a recycled row does not keep firing for the id it
        // showed before.
        _btnFree.onClick.Set(() => ClickRewardBtn(id, RewardRecoveryOptType.Free, meta));
        _btnPay.onClick.Set(() => ClickRewardBtn(id, RewardRecoveryOptType.Cost, meta));
    }

    private void ClickRewardBtn(int id, RewardRecoveryOptType optType, RewardRetrievalMeta meta)
    {
        if (optType == RewardRecoveryOptType.Free)
        {
            if (Singleton<RewardRecoveryModel>.Instance.GetFreeNum() < RewardRecoveryModel.FreeCost)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RewardRecoveryUI_1"));
                return;
            }
        }
        else
        {
            bool isEnough = Singleton<ItemModel>.Instance.CheckItemCount(RewardRecoveryModel.CostItem, meta.CostPoints, true);
            if (isEnough == false)
            {
                return;
            }
        }
        Singleton<RewardRecoveryModule>.Instance.SendRewardRetrievalOpt(id, optType);

    }
}
