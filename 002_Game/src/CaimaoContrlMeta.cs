/*
 * Holds one exchange group row and, on request, turns its StageReward and ExchangeCons strings
 * into lists of StageItem and ExchangeConsData. Init only copies the raw fields. Each Get method
 * clears and refills a cached list field and returns that same instance every time.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 图标上升阶段奖励
/// </summary>
public class StageItem
{
    /// <summary>
    /// 索引
    /// </summary>
    public int stage;
    public ItemInfo itemInfo;
}

/// <summary>
/// 自选物品消耗次数
/// </summary>
public class ExchangeConsData
{
    public ItemInfo itemInfo;
    public int minTimes;
    public int maxTimes;
}
public class CaimaoContrlMeta : IMeta
{
    /// <summary>
    /// id
    /// </summary>
    public int GroupId { get; private set; }

    /// <summary>
    /// 消耗组合
    /// </summary>
    public string ExchangeCons { get; private set; }

    /// <summary>
    /// 获得组合
    /// </summary>
    public string ExchangeGet { get; private set; }

    /// <summary>
    /// 免费获得
    /// </summary>
    public string FreeGet { get; private set; }

    /// <summary>
    /// 阶段奖励
    /// </summary>
    public string StageReward { get; private set; }
    public int DailyLimit { get; private set; }
    public string GlobalText { get; private set; }

    /// <summary>
    /// These lists are shared caches: each Get call clears and rebuilds its list, so a caller
    /// holding an earlier result sees it change.
    /// </summary>
    public List<StageItem> stageItems;
    public List<ExchangeConsData> listExchangeConsData;
    public void Init(JsonData jsonData)
    {
        GroupId = (int)jsonData["GroupId"];
        ExchangeCons = (string)jsonData["ExchangeCons"];
        ExchangeGet = (string)jsonData["ExchangeGet"];
        FreeGet = (string)jsonData["FreeGet"];
        StageReward = (string)jsonData["StageReward"];
        DailyLimit = (int)jsonData["DailyLimit"];
        GlobalText = (string)jsonData["GlobalText"];
    }

    /// <summary>
    /// Splits StageReward on '|' and each piece on ';' into a stage index and an item string that
    /// ToolManager converts. A piece without exactly two parts is skipped, and a non-integer stage
    /// makes int.Parse throw.
    /// </summary>
    public List<StageItem> GetStageRewardList()
    {
        if (stageItems == null)
        {
            stageItems = new List<StageItem>();
        }
        stageItems.Clear();
        var stageAry = StageReward.Split("|");
        foreach (var item in stageAry)
        {
            var ary = item.Split(";");
            if (ary.Length == 2)
            {
                StageItem stageItem = new StageItem();
                stageItem.stage = int.Parse(ary[0]);
                //物品id,物品索引,物品数量,绑定状态
                stageItem.itemInfo = Singleton<ToolManager>.Instance.ConvertStringToItemInfo(ary[1]);
                stageItems.Add(stageItem);
            }
        }
        return this.stageItems;
    }
    /// <summary>
    /// 阶梯消耗
    /// </summary>
    /// <returns></returns>
    public List<ExchangeConsData> GetListExchangeConsData()
    {
        if (listExchangeConsData == null)
        {
            listExchangeConsData = new List<ExchangeConsData>();
        }
        // Each tier runs from one above the previous tier's upper bound up to its own bound. For
        // example, "3;…|10;…" gives counts 1 to 3 for the first cost and 4 to 10 for the second,
        // so the bounds need to be listed in rising order.
        int minTimes = 0;
        listExchangeConsData.Clear();
        var exchangeConsAry = ExchangeCons.Split("|");
        foreach (var exchangeCons in exchangeConsAry)
        {
            var exchangeConsAry1 = exchangeCons.Split(";");
            // A piece without exactly two ';' parts is skipped and does not move minTimes forward.
            if (exchangeConsAry1.Length == 2)
            {
                int maxTimes = int.Parse(exchangeConsAry1[0]);
                //物品id,物品索引,物品数量,绑定状态
                var itemInfo = Singleton<ToolManager>.Instance.ConvertStringToItemInfo(exchangeConsAry1[1]);
                ExchangeConsData exchangeConsData = new ExchangeConsData();
                exchangeConsData.minTimes = minTimes + 1;
                exchangeConsData.maxTimes = maxTimes;
                exchangeConsData.itemInfo = itemInfo;
                minTimes = maxTimes;
                listExchangeConsData.Add(exchangeConsData);
            }
        }
        return listExchangeConsData;
    }
}
