using UnityEngine;


/// <summary>
/// One refinable attribute: its id, maximum level and total weight.
/// </summary>
public struct ChallengerEquipRefineAttr
{
    /// <summary>
    /// 属性ID
    /// </summary>
    public int AttrId;
    /// <summary>
    /// 属性最高值
    /// </summary>
    public int MaxLevel;
    /// <summary>
    /// 属性总权重
    /// </summary>
    public int SumWeight;
}
