/*
 * Maps one fashion effect group number to the list of effect IDs that ToolManager parses from its
 * Effect column.
 */
using System.Collections.Generic;
using LitJson;

public class FashionEffectGroupMeta : IMeta
{
    /// <summary>
    /// 组号
    /// </summary>
    public int Group { get; private set; }
    /// <summary>
    /// 特效
    /// </summary>
    public List<int> Effect { get; private set; }

    public void Init(JsonData jsonData)
    {
        Group = (int)jsonData["Group"];
        Effect = Singleton<ToolManager>.Instance.ConvertStringToListInt((string)jsonData["Effect"]);
    }
}
