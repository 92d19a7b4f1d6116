/*
 * Defines the buff config row and the replace data parsed from its ReplaceFlag text. In Init,
 * IsShow is true for any non-zero value but BuffShow only for 1. An empty AttributeBuff becomes 0,
 * and LastTime is converted from milliseconds to seconds.
 */
using System;
using LitJson;

public class BuffReplaceData
{
    public EnumBuffReplaceFlag flag;
    /// <summary>
    /// 叠加层数
    /// </summary>
    public int count;
    /// <summary>
    /// Parses "Flag:count": Enum.Parse reads the first part as an EnumBuffReplaceFlag name or
    /// number, and the second part is the stack count. A missing second part leaves count at 0. An
    /// empty string still splits into one empty part, which Enum.Parse rejects.
    /// </summary>
    public BuffReplaceData(string val)
    {
        var parts = val.Split(":", StringSplitOptions.None);
        if (parts.Length > 0)
        {
            flag = (EnumBuffReplaceFlag)Enum.Parse(typeof(EnumBuffReplaceFlag), parts[0]);
        }
        if (parts.Length > 1)
        {
            count = int.Parse(parts[1]);
        }
    }
}
// Buff模型配置
public class BuffMeta : IMeta
{
    //buff编号   
    public int Id { get; private set; }
    //名称   
    public string Name { get; private set; }
    //状态显示类型    
    public EnumBuffShowType ShowType { get; private set; }
    //是否有状态图标
    public bool IsShow { get; private set; }
    //持续时间
    public int Duration { get; private set; }
    //1.核心属性id  10002
    public int AttributeBuff { get; private set; }
    //状态图标
    public string IconId { get; private set; }
    //状态大图
    public string BigIconId { get; private set; }
    //状态出现时文字描述  
    public string BuffDes { get; private set; }
    //状态特殊效果（特效） 
    public int EffectId { get; private set; }
    public int ActionId { get; private set; }
    /// <summary>
    /// 毫秒变成s
    /// </summary>
    public float LastTime { get; private set; }
    /// <summary>
    /// 替代标志
    /// </summary>
    public BuffReplaceData buffReplaceData { get; private set; }
    public bool BuffShow { get; private set; }
    public void Init(JsonData jsonData)
    {
        Id = (int)jsonData["Id"];
        Name = (string)jsonData["Name"];
        ShowType = (EnumBuffShowType)(int)jsonData["ShowType"];
        IsShow = (int)jsonData["IsShow"] != 0;
        Duration = (int)jsonData["Duration"];
        // A null or empty AttributeBuff gives 0; otherwise the text must be an integer.
        if (string.IsNullOrEmpty((string)jsonData["AttributeBuff"]))
        {
            AttributeBuff = 0;
        }
        else
        {
            AttributeBuff = int.Parse((string)jsonData["AttributeBuff"]);
        }
        IconId = (string)jsonData["IconId"];
        BigIconId = (string)jsonData["BigIconId"];
        BuffDes = (string)jsonData["BuffDes"];
        EffectId = (int)jsonData["EffectId"];
        ActionId = (int)jsonData["ActionId"];
        // For example, 1500 ms becomes 1.5 seconds.
        LastTime = (int)jsonData["LastTime"] * 0.001f;
        buffReplaceData = new BuffReplaceData((string)jsonData["ReplaceFlag"]);
        BuffShow = (int)jsonData["BuffShow"] == 1 ? true : false;
    }
}
