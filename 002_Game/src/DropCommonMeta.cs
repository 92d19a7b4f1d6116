/*
 * Holds one drop row: the monster or map id, the entry's index in its group, the dropped item and
 * count, the group, a probability value and the job text. Init copies each column directly, and
 * Job stays a string.
 */
using LitJson;
using System;

public class DropCommonMeta : IMeta
{
    ///UID
    public int UniqueID { get; private set; }

    ///怪物ID或地图ID
    public int Id { get; private set; }

    ///同组掉落中的第几条掉落  用本地给掉落
    public int Index { get; private set; }

    ///掉落物ID
    public int ItemId { get; private set; }

    ///掉落数量   必爆数量 配得数量掉落
    public int Num { get; private set; }

    ///掉落分组
    public int Group { get; private set; }

    ///掉落概率      本地给过掉落总权重，一分组一写操作分组用的概率值相加写到01组的第一个dometa中
    public int Opp { get; private set; }

    ///需要职业      -1通用职业。
    public string Job { get; private set; }

    public void Init(JsonData jsonData)
    {
        UniqueID = (int)(jsonData["UniqueID"]);
        Id = (int)(jsonData["Id"]);
        Index = (int)(jsonData["Index"]);
        ItemId = (int)(jsonData["ItemId"]);
        Num = (int)(jsonData["Num"]);
        Group = (int)(jsonData["Group"]);
        Opp = (int)(jsonData["Opp"]);
        Job = (string)(jsonData["Job"]);
    }
}
