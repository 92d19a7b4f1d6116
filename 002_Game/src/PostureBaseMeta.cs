/// <summary>
///  姿态基础表 PostureMeta.json
/// </summary>
public class PostureBaseMeta : IMeta
{
    /// <summary>
    /// 打坐1|姿态2
    /// </summary>
    public EnumPostureType Type { get; private set; }
    /// <summary>
    /// 武器种类(没有则为0) 1长枪，2长剑
    /// </summary>
    public int WeaponType { get; private set; }
    /// <summary>
    /// 槽位 1|2|3|4|5
    /// </summary>
    public int Slot { get; private set; }
    /// <summary>
    /// 图标
    /// </summary>
    public string Icon { get; private set; }
    /// <summary>
    /// 阶段
    /// </summary>
    public int Step { get; private set; }
    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; private set; }
    /// <summary>
    /// 描述
    /// </summary>
    public string Desc { get; private set; }
    /// <summary>
    /// PostureMeta finds its base row through Type, WeaponType and Slot, combined by
    /// PostureBaseDao.ConvertId.
    /// </summary>
    public void Init(LitJson.JsonData jsonData)
    {
        Type = (EnumPostureType)(int)jsonData["Type"];
        // WeaponType is stored as a JSON string and then parsed; a bare number in the table fails
        // the string cast.
        WeaponType = int.Parse((string)jsonData["WeaponType"]);
        Slot = (int)jsonData["Slot"];
        Icon = (string)jsonData["Icon"];
        Step = (int)jsonData["Step"];
        Name = (string)jsonData["Name"];
        Desc = (string)jsonData["Desc"];
    }
}
