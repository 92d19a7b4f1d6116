using System.Collections.Generic;
using LitJson;

/// <summary>
/// 属性评分配置
/// </summary>
public class AttributeScoreMeta : IMeta
{
    /// <summary>
    /// id
    /// </summary>
    public int ID { get; private set; }


    /// <summary>
    /// 等级限制(等于)
    /// </summary>
    public int NeedLevel { get; private set; }

    /// <summary>
    /// 属性枚举（AttributeDisplayMeta查）
    /// </summary>
    public int Attribute { get; private set; }

    /// <summary>
    /// 1战士  2法师2 3弓箭手4道士
    /// </summary>
    public Dictionary<int, int> JobScore { get; private set; }




    public void Init(JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        NeedLevel = (int)jsonData["NeedLevel"];
        Attribute = (int)jsonData["Attribute"];
        // Pairs are separated by ',' and key from value by ':', e.g. "1:120,2:95" maps job 1 to
        // 120 and job 2 to 95.
        JobScore = Singleton<ToolManager>.Instance.ConverStringToDicInt((string)jsonData["JobScore"], ",", ":");
    }

}
