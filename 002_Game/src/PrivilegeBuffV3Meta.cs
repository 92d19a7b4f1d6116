/// <summary>
/// 特权 - 特权Buff（v3版本启用） PrivilegeBuffV3.json
/// </summary>
public class PrivilegeBuffV3Meta : IMeta
{
    /// <summary>
    /// 主键
    /// </summary>
    public int Id { get; private set; }
    /// <summary>
    /// 角色等级区间（下限）
    /// </summary>
    public int LevelMin { get; private set; }
    /// <summary>
    /// 角色等级区间（上限）
    /// </summary>
    public int LevelMax { get; private set; }
    /// <summary>
    /// 授予Buff包ID
    /// </summary>
    public int BuffGroupId { get; private set; }
    /// <summary>
    /// The bounds are read as given; LevelMin not exceeding LevelMax, and bands not overlapping
    /// across rows, are not enforced at load.
    /// </summary>
    public void Init(LitJson.JsonData jsonData)
    {
        Id = (int)jsonData["Id"];
        LevelMin = (int)jsonData["LevelMin"];
        LevelMax = (int)jsonData["LevelMax"];
        BuffGroupId = (int)jsonData["BuffGroupId"];
    }
}
