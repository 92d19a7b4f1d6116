/*
 * Holds one multiplier marker row: an id, a multiplier, a name value and an effect id, all read as
 * ints by Init.
 */
using LitJson;

public class CaimaoRewardMeta : IMeta
{
    /// <summary>
    /// 自增id
    /// </summary>
    public int Id { get; private set; }

    /// <summary>
    /// 下标倍数范围
    /// </summary>
    public int Multiplier { get; private set; }

    /// <summary>
    /// 下标名称
    /// </summary>
    public int MulName { get; private set; }

    /// <summary>
    /// 下标特效
    /// </summary>
    public int EffectId { get; private set; }
    public void Init(JsonData jsonData)
    {
        Id = (int)jsonData["Id"];
        Multiplier = (int)jsonData["Multiplier"];
        MulName = (int)jsonData["MulName"];
        EffectId = (int)jsonData["EffectId"];
    }
}
