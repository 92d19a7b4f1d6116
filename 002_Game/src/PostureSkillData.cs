/// <summary>
/// 一个姿态技能槽：按武器类型配置，等级来自服务器的姿态数据
/// </summary>
public class PostureSkillData
{
    /// <summary>
    /// 槽位配置（1 级那一行），读图标、名称、槽位
    /// </summary>
    public PostureMeta slotPostureMeta;
    /// <summary>
    /// 当前等级，0 表示未解锁
    /// </summary>
    public int level;
    /// <summary>
    /// 当前等级的配置，未解锁时为 null
    /// </summary>
    public PostureMeta curPostureMeta;
}
