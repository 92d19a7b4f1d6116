/*
 * Holds one bingo board row with its grid, probability, cost and reward strings, and picks the
 * marquee reward for the current season. Init copies the JSON fields. GetBingoAwardItemInfo parses
 * AwardDsiplay again on each call and asks SeasonModel for the current season.
 */
using System;
using LitJson;

public class BingoMeta : IMeta
{
    public int ID { get; private set; }

    /// <summary>
    /// 顺序
    /// </summary>
    public int _Order { get; private set; }

    /// <summary>
    /// 配置格子ID
    /// </summary>
    public string Composition { get; private set; }

    /// <summary>
    /// 配置概率
    /// </summary>
    public string Probability { get; private set; }

    /// <summary>
    /// 消耗道具
    /// </summary>
    public string Cost { get; private set; }

    /// <summary>
    /// 获得物品
    /// </summary>
    public string Award { get; private set; }

    /// <summary>
    /// 触发条件
    /// </summary>
    public string Bingo { get; private set; }

    /// <summary>
    /// 中奖跑马灯奖池展示奖励
    /// </summary>
    public string AwardDsiplay { get; private set; }

    /// <summary>
    /// 部分投骰子免费轮次，与免费礼包绑定
    /// </summary>
    public int LunNum { get; private set; }

    public int OpendayStart { get; private set; }

    public int OpendayEnd { get; private set; }

    public int timetype { get; private set; }

    public string timevalue { get; private set; }

    public string OpenTimevalue { get; private set; }

    /// <summary>
    /// 是否拉出一键快捷购买，仅一轮显示一次，跳转相应礼包
    /// </summary>
    public string QuickPurchase { get; private set; }
    public void Init(JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        _Order = (int)jsonData["_Order"];
        Composition = (string)jsonData["Composition"];
        Probability = (string)jsonData["Probability"];
        Cost = (string)jsonData["Cost"];
        Award = (string)jsonData["Award"];
        Bingo = (string)jsonData["Bingo"];
        AwardDsiplay = (string)jsonData["AwardDsiplay"];
        LunNum = (int)jsonData["LunNum"];
        OpendayStart = (int)jsonData["OpendayStart"];
        OpendayEnd = (int)jsonData["OpendayEnd"];
        timetype = (int)jsonData["timetype"];
        timevalue = (string)jsonData["timevalue"];
        OpenTimevalue = (string)jsonData["OpenTimevalue"];
        QuickPurchase = (string)jsonData["QuickPurchase"];
    }

    /// <summary>
    /// Returns the entry whose season equals the current one. If none matches, it returns the entry
    /// with the highest season, and it returns null when the string is empty or no entry parses.
    /// For example, with "1:100:5|3:200:2", season 3 gives item 200 x2, and season 2 also gives 200
    /// x2 as the highest-season fallback.
    /// </summary>
    public ItemInfo GetBingoAwardItemInfo()
    {
        if (string.IsNullOrEmpty(AwardDsiplay)) return null;
        string[] strArr = AwardDsiplay.Split('|', StringSplitOptions.RemoveEmptyEntries);

        if (strArr.Length == 0) return null;

        int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();

        ItemInfo defaultItem = null;
        int maxSeason = int.MinValue;

        foreach (var s in strArr)
        {
            var parts = s.Split(':', StringSplitOptions.RemoveEmptyEntries);
            // An entry with fewer than three parts or a non-integer part is skipped silently; any
            // parts after the third are ignored.
            if (parts.Length < 3) continue;

            if (!int.TryParse(parts[0], out int season)) continue;
            if (!int.TryParse(parts[1], out int id)) continue;
            if (!int.TryParse(parts[2], out int amount)) continue;

            // The first match returns at once, so a later entry for the same season is never read.
            if (curSeason == season)
            {
                return new ItemInfo(id, amount);
            }

            // 记录最大赛季的条目作为备选
            if (season > maxSeason)
            {
                // Because the test is strict greater-than, the first of several entries tied for
                // the highest season is kept.
                maxSeason = season;
                defaultItem = new ItemInfo(id, amount);
            }
        }
        return defaultItem;
    }
}
