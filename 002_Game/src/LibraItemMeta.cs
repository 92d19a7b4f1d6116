/*
 * Loads one prize-pool item row and splits its Reward field into a LibraProbInfo that holds a rate
 * and a reward count.
 */
using System;
using LitJson;

//奖池物品
public class LibraItemMeta : IMeta
{
    //奖池ID
    public int PoolID { get; private set; }
    //道具itemid
    public int ItemId { get; private set; }
    //奖品ID
    public int PrizeId { get; private set; }
    //是否sp
    public int IsGrand { get; private set; }
    //道具个数
    public int BaseNumb { get; private set; } 
    //大奖播报 序号
    public int OrderID { get; private set; } 

    // 奖励
    public string Reward { get; private set; }
    public LibraProbInfo probInfo;
    public void Init(JsonData jsonData)
    {
        PoolID = (int)jsonData["PoolID"];
        ItemId = (int)jsonData["ItemId"];
        PrizeId = (int)jsonData["PrizeId"];
        IsGrand = (int)jsonData["IsGrand"];
        BaseNumb = (int)jsonData["BaseNumb"];
        OrderID = (int)jsonData["OrderID"];

        // Reward is read with ToString rather than a string cast, so a numeric JSON value is also
        // accepted before the split.
        Reward = jsonData["Reward"].ToString();

        // Expects "rate:count"; for example "500:3" gives rate 500 and rewardNum 3. Fewer than two
        // parts, or a non-integer part, throws.
        var rewardParts = Reward.Split(':');
        probInfo = new LibraProbInfo();
        probInfo.rate = int.Parse(rewardParts[0]);
        probInfo.rewardNum = int.Parse(rewardParts[1]);
    }
}

public class LibraProbInfo
{
    public int rate;
    public int rewardNum;
}
