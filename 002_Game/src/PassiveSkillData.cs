/// <summary>
/// 一个被动技能槽：按英雄职业配置，等级来自服务器的被动升级数据
/// </summary>
public class PassiveSkillData
{
    /// <summary>
    /// 槽位配置（1 级那一行），读图标、名称、槽位、阶段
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
    /// <summary>
    /// 以本槽为前置条件的槽位，没有时为 0
    /// </summary>
    public int nextSlot;
}
