/*
 * Holds one shine reward tier: the shine level a fashion item must reach, a fixed combat value and
 * an attribute string, all copied unchanged by Init.
 */
using LitJson;

public class FashionShinerewardMeta : IMeta
{
    /// <summary>
    /// 奖励ID
    /// </summary>
    public int ShineRewardID { get; private set; }
    /// <summary>
    /// 服饰达到光泽级别要求
    /// </summary>
    public int Shinedemand { get; private set; }
    /// <summary>
    /// 固定战力
    /// </summary>
    public int FixCombat { get; private set; }
    /// <summary>
    /// 基础属性列表（属性_1|属性值_1）
    /// </summary>
    public string AttrList { get; private set; }

    public void Init(JsonData jsonData)
    {
        ShineRewardID = (int)jsonData["ShineRewardID"];
        Shinedemand = (int)jsonData["Shinedemand"];
        FixCombat = (int)jsonData["FixCombat"];
        AttrList = (string)jsonData["AttrList"];
    }
}
