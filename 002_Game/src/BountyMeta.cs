using LitJson;

/// <summary>
/// Bounty settings. Costs and probabilities stay raw strings for the caller to parse.
/// </summary>
public class BountyMeta : IMeta
{
    /// <summary>
    /// 刷新时间（小时）
    /// </summary>
    public int RefreshTime { get; private set; }

    /// <summary>
    /// 公示条数
    /// </summary>
    public int PublicNum { get; private set; }

    /// <summary>
    /// 刷新消耗
    /// </summary>
    public string RefreshItem { get; private set; }

    /// <summary>
    /// 快速完成(绑仓库 只存有这两类货币 没有货币的话就没有任选券)
    /// </summary>
    public string QuickCompletion { get; private set; }

    /// <summary>
    /// 触发保底概率(达到次数后，带保底替换时，有一定概率替换为高品质)
    /// </summary>
    public int Guaranteed { get; private set; }

    /// <summary>
    /// 替换概率

    /// </summary>
    public string Probability { get; private set; }

    /// <summary>
    /// 每日最大完成上限
    /// </summary>
    public int MaxCompleteNum { get; private set; }

    /// <summary>
    /// 充值贵族后 每日最大完成上限
    /// </summary>
    public int PayMaxCompleteNum { get; private set; }

    /// <summary>
    /// 增加上限消耗
    /// </summary>
    public string PayItem { get; private set; }

    /// <summary>
    /// 最大购买上限
    /// </summary>
    public int PayLimitNum { get; private set; }

    /// <summary>
    /// 免费刷新
    /// </summary>
    public int FreeRefresh { get; private set; }

    /// <summary>
    /// Every column is required. Int columns must hold JSON numbers, because a string cell fails
    /// the (int) cast and aborts the row.
    /// </summary>
    public void Init(JsonData jsonData)
    {
        RefreshTime = (int)jsonData["RefreshTime"];
        PublicNum = (int)jsonData["PublicNum"];
        RefreshItem = (string)jsonData["RefreshItem"];
        QuickCompletion = (string)jsonData["QuickCompletion"];
        Guaranteed = (int)jsonData["Guaranteed"];
        Probability = (string)jsonData["Probability"];
        MaxCompleteNum = (int)jsonData["MaxCompleteNum"];
        PayMaxCompleteNum = (int)jsonData["PayMaxCompleteNum"];
        PayItem = (string)jsonData["PayItem"];
        PayLimitNum = (int)jsonData["PayLimitNum"];
        FreeRefresh = (int)jsonData["FreeRefresh"];
    }

}
