/*
 * Holds one equipment tier, with its number, display name and icon, which Init copies from the
 * record without conversion.
 */
using LitJson;

public class EquipTierMeta : IMeta
{
    /// <summary>
    /// 层级数值
    /// </summary>
    public int Tier { get; private set; }
    /// <summary>
    /// 层级名称
    /// </summary>
    public string TierName { get; private set; }
    /// <summary>
    /// 层级图片
    /// </summary>
    public string TierIcon { get; private set; }

    public void Init(JsonData jsonData)
    {
        Tier = (int)jsonData["Tier"];
        TierName = (string)jsonData["TierName"];
        TierIcon = (string)jsonData["TierIcon"];
    }
}
