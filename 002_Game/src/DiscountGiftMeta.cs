/*
 * Holds one discount gift row: an open-day window, cost and reward text, purchase limits, display
 * text and art, a prerequisite gift and an optional season range. Init copies each column
 * directly. It parses SeasonRange into an int array only when the cell is not empty.
 */
using HotUpdate;
using LitJson;
using System;
using Proto;

public class DiscountGiftMeta : IMeta
{
    ///特惠礼包定义        # 中控一出现，只要玩家需要开启器，就调用取，取以后挂起，到时间了再发，不再重复取
    //#未获取，未开启则直接返回
    //#同一个礼包达到购买次数后，不再刷新出来，直接跳过
    //#客户端会给中控传递开启器的时间戳
    public int ID { get; private set; }

    ///开服时间的天数（礼包使用的时间）
    public int OpendayStart { get; private set; }

    ///开服时间的天数（礼包使用的时间）
    public int OpendayEnd { get; private set; }

    ///原价 单位：元宝
    public string Cost { get; private set; }

    public string Reward { get; private set; }

    ///优惠牌ID 展示参照limitPackMini
    public int ColorId { get; private set; }

    public EnumTimeType timetype { get; private set; }

    public string timevalue { get; private set; }

    ///持续类型
    public int MaxBuyType { get; private set; }

    ///秒购买次数
    public int MaxBuyCount { get; private set; }

    ///礼包打折多少
    public string Discount { get; private set; }

    ///礼包文本内容，用小写加下划线格式定义，去locale里面去询问暂位符。策划提供其它语言表。久就会有多语就要求是后期多语言检索不会丢的
    public string Text { get; private set; }

    ///礼包类型：全部用小写加下线形式定义，作为部分礼包的打标记区分统一的区域。策划给一个最初的可以扩展形式。@限时折扣礼包@
    public int Type { get; private set; }

    ///开服时间
    public string OpenTimevalue { get; private set; }

    ///形象
    public string Appr { get; private set; }

    ///前置礼包
    public int PreGift { get; private set; }

    ///说明部分的礼包内外道具
    public string Desc { get; private set; }

    ///指定赛季范围，服务器开启时间大于等于赛季1且小于等于赛季2，英文逗号拼接，目前一个赛季2个月
    public int[] SeasonRange { get; private set; }

    public void Init(JsonData jsonData)
    {
        ID = (int)(jsonData["ID"]);
        OpendayStart = (int)(jsonData["OpendayStart"]);
        OpendayEnd = (int)(jsonData["OpendayEnd"]);
        Cost = (string)(jsonData["Cost"]);
        Reward = (string)(jsonData["Reward"]);
        ColorId = (int)(jsonData["ColorId"]);
        // The cast to EnumTimeType does no range check, so any integer in the column is stored as
        // it is.
        timetype = (EnumTimeType)(int)(jsonData["timetype"]);
        timevalue = (string)(jsonData["timevalue"]);
        MaxBuyType = (int)(jsonData["MaxBuyType"]);
        MaxBuyCount = (int)(jsonData["MaxBuyCount"]);
        Discount = (string)(jsonData["Discount"]);
        Text = (string)(jsonData["Text"]);
        Type = (int)(jsonData["Type"]);
        OpenTimevalue = (string)(jsonData["OpenTimevalue"]);
        Appr = (string)(jsonData["Appr"]);
        PreGift = (int)(jsonData["PreGift"]);
        Desc = (string)(jsonData["Desc"]);
        // A null or empty SeasonRange leaves the array null rather than empty, so any code that
        // reads it must check for null. Otherwise each part is parsed in order, so "2,4" gives [2,
        // 4], and a non-numeric part throws.
        string seasonRangeStr = (string)(jsonData["SeasonRange"]);
        if (!string.IsNullOrEmpty(seasonRangeStr))
        {
            string[] seasonRange = seasonRangeStr.Split(",");
            SeasonRange = new int[seasonRange.Length];
            for (int i = 0; i < seasonRange.Length; i++)
            {
                SeasonRange[i] = int.Parse(seasonRange[i]);
            }
        }
    }
}
