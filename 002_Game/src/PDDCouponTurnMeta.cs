/*
 * Builds one coupon turntable row from JSON: a recharge range, the raw probability text, and a
 * parsed list of coupon-id and weight pairs whose weights are summed into TotalProbability. Init
 * should run once per instance, because TotalProbability is only ever added to and is never reset.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 拼多多转盘 - 优惠券转盘 PDDCouponTurn.json
/// </summary>
public class PDDCouponTurnMeta : IMeta
{
    /// <summary>
    /// 转盘Id
    /// </summary>
    public int TurntableId { get; private set; }
    /// <summary>
    /// 充值范围
    /// </summary>
    public int[] RechargeRange { get; private set; }
    /// <summary>
    /// 概率（概率：优惠券Id）
    /// </summary>
    public string Probability { get; private set; }

    /// <summary>
    /// 优惠券概率
    /// </summary>
    public List<CouponProbability> ItemProbabilities { get; private set; }

    /// <summary>
    /// 中奖规则说明
    /// </summary>
    public string PddCouponTips { get; private set; }
    


    /// <summary>
    /// The sum of every entry's weight in Probability; "1:30|2:70" ends at 100. It starts at 0 and
    /// only grows inside Init.
    /// </summary>
    public int TotalProbability { get; private set; }

    public void Init(LitJson.JsonData jsonData)
    {
        TurntableId = (int)jsonData["TurntableId"];
        
        // RechargeRange comes from a comma list, so "100,500" gives {100, 500}; any part that is
        // not an integer makes int.Parse throw.
        RechargeRange = ((string)jsonData["RechargeRange"]).Split(',').Select(int.Parse).ToArray();
        Probability = (string)jsonData["Probability"];
        string[] itemProbabilityArray = Probability.Split('|');
        ItemProbabilities = new List<CouponProbability>();
        for (int i = 0; i < itemProbabilityArray.Length; i++)
        {
            // Each '|' entry is couponId:weight, so info[0] is the id and info[1] the weight; an
            // entry without a colon throws on info[1].
            string[] info = itemProbabilityArray[i].Split(':');
            int couponId = int.Parse(info[0]);
            int probability = int.Parse(info[1]);
            TotalProbability += probability;
            ItemProbabilities.Add(new CouponProbability(couponId,probability));
        }
        PddCouponTips = (string)jsonData["PddCouponTips"];
    }
}

public class CouponProbability
{
    public int couponId;
    public int probability;

    public CouponProbability(int couponId, int probability)
    {
        this.couponId = couponId;
        this.probability = probability;
    }
}
