/*
 * Describes one stage target tier read from JSON and decodes its packed string fields on demand.
 * GetAttribute parses the attribute string into id/value pairs. GetPower builds on it, summing
 * values per property id and passing the totals to EquipModel's scorer. The task list and daily
 * gift strings are decoded separately, the gift one through ToolManager. Every call parses again;
 * nothing is cached.
 */
using System.Collections.Generic;
using LitJson;

public class StageTargetMeta : IMeta
{
    /// <summary> 阶段目标编号 </summary>
    public int ID { get; private set; }

    /// <summary> 阶级 </summary>
    public int Level { get; private set; }

    /// <summary> 阶级品质 </summary>
    public int Quality { get; private set; }

    /// <summary> 阶级名称 </summary>
    public string Name { get; private set; }

    /// <summary> 要求主角等级 </summary>
    public int NeedLevel { get; private set; }

    /// <summary> 所需声望 </summary>
    public int NeedReputation { get; private set; }

    /// <summary> 属性 </summary>
    public string Attribute { get; private set; }

    /// <summary> 任务需求 </summary>
    public string TaskNum { get; private set; }

    /// <summary> 每日福利 </summary>
    public string DailyGift { get; private set; }

    /// <summary> 免费福利 </summary>
    public string FreeGift { get; private set; }

    /// <summary> 额度免费 </summary>
    public string PointGift { get; private set; }

    /// <summary> 需要额度 </summary>
    public string NeedPoint { get; private set; }

    /// <summary> 折扣 </summary>
    public int Discount { get; private set; }

    /// <summary> 头像icon </summary>
    public string Icon { get; private set; }

    /// <summary> 特效ID </summary>
    public string Effect { get; private set; }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="jsonData"></param>
    public void Init(JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        Level = (int)jsonData["Level"];
        Quality = (int)jsonData["Quality"];
        Name = (string)jsonData["Name"];
        NeedLevel = (int)jsonData["NeedLevel"];
        NeedReputation = (int)jsonData["NeedReputation"];
        Attribute = (string)jsonData["Attribute"];
        TaskNum = (string)jsonData["TaskNum"];
        DailyGift = (string)jsonData["DailyGift"];
        FreeGift = (string)jsonData["FreeGift"];
        PointGift = (string)jsonData["PointGift"];
        NeedPoint = (string)jsonData["NeedPoint"];
        Discount = (int)jsonData["Discount"];
        Icon = (string)jsonData["Icon"];
        Effect = (string)jsonData["Effect"];
    }

    /// <summary>
    /// 获得属性
    /// </summary>
    /// <returns></returns>
    public List<PropData> GetAttribute()
    {
        // Returns an empty list, never null, when Attribute is null or empty.
        List<PropData> dataList = new List<PropData>();
        if (!string.IsNullOrEmpty(Attribute))
        {
            // Pairs are id:value joined by "|". For example, "1:100|2:50" yields (1,100) and
            // (2,50). A pair without a colon, or with a non-integer part, throws.
            string[] attStr = Attribute.Split("|");
            for (int i = 0; i < attStr.Length; i++)
            {
                string[] value = attStr[i].Split(":");
                int propId = int.Parse(value[0]);
                int propVal = int.Parse(value[1]);
                PropData data = new PropData();
                data.propId = propId;
                data.propVal = propVal;
                dataList.Add(data);
            }
        }

        return dataList;
    }

    /// <summary>
    /// 获得战力
    /// </summary>
    /// <returns></returns>
    public int GetPower()
    {
        List<PropData> listdata = GetAttribute();
        if (null == listdata || listdata.Count == 0)
        {
            // With no attributes the power is 0, and the scorer is not called.
            return 0;
        }

        // Duplicate ids are summed, so "1:100|1:50" becomes {1:150}. The scorer therefore sees one
        // total per property.
        Dictionary<int, int> dic = new Dictionary<int, int>();
        foreach (PropData propData in listdata)
        {
            if (dic.ContainsKey(propData.propId))
            {
                dic[propData.propId] += propData.propVal;
            }
            else
            {
                dic.Add(propData.propId, propData.propVal);
            }
        }

        // Passes the summed dictionary to EquipModel's scorer and returns its score unchanged.
        return Singleton<EquipModel>.Instance.GetScore(dic, 0, 1);
    }

    /// <summary>
    /// 获得任务要求
    /// </summary>
    /// <returns></returns>
    public List<int> GetTaskNum()
    {
        List<int> dataList = new List<int>();
        if (!string.IsNullOrEmpty(TaskNum))
        {
            // Ids are comma-separated, so "101,102" gives [101,102]. Empty entries are not
            // skipped; int.Parse receives them as they are.
            string[] taskStr = TaskNum.Split(",");
            for (int i = 0; i < taskStr.Length; i++)
            {
                dataList.Add(int.Parse(taskStr[i]));
            }
        }

        return dataList;
    }

    /// <summary>
    /// 获得每日福利
    /// </summary>
    /// <returns></returns>
    public List<ItemInfo> GetDailyGift()
    {
        //奖励表
        return Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(DailyGift, "|", ":", true);
    }
}

/// <summary>
/// 属性数据
/// </summary>
public class PropData
{
    /// <summary>
    /// A plain mutable pair filled by GetAttribute and summed by GetPower.
    /// </summary>
    public int propId;
    public int propVal;
}
