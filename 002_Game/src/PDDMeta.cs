/*
 * Reads one refresh row from JSON that links sorted recharge thresholds to a shop group, a coupon
 * turntable and time settings.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 拼多多 - 刷新机制 PDD.json
/// </summary>
public class PDDMeta : IMeta
{
    /// <summary>
    /// 序列号
    /// </summary>
    public int ID { get; private set; }
    /// <summary>
    /// 充值节点
    /// </summary>
    public List<int> RechargeNum { get; private set; }
    /// <summary>
    /// 对应拼多多商店ID
    /// </summary>
    public int ShopId { get; private set; }
    /// <summary>
    /// 对应优惠券ID
    /// </summary>
    public int TurntableId { get; private set; }

    public EnumTimeType timetype { get; private set; }

    public string timevalue { get; private set; }
    /// <summary>
    /// 开服隐藏时间类型为指定时间时候使用
    /// </summary>
    public string OpenTimevalue { get; private set; }

    public void Init(LitJson.JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        string rechargeNumText = (string)jsonData["RechargeNum"];
        RechargeNum = new List<int>();
        ShopId = (int)jsonData["ShopId"];
        TurntableId = (int)jsonData["TurntableId"];
        // RechargeNum is colon-separated, so "300:100" parses to 300 and 100; an empty part or
        // empty text makes int.Parse throw.
        string[] numParts = rechargeNumText.Split(':');
        foreach (string part in numParts)
        {
            RechargeNum.Add(int.Parse(part));
        }

        // Sorting ascending puts the thresholds in rising order whatever the table order was, so
        // the example becomes {100, 300}.
        RechargeNum.Sort();
        // The stored integer is cast straight to EnumTimeType, and nothing checks that it names a
        // defined member.
        timetype = (EnumTimeType) ((int) jsonData["timetype"]);
        timevalue = (string) jsonData["timevalue"];
        OpenTimevalue = (string) jsonData["OpenTimevalue"];
    }
}
