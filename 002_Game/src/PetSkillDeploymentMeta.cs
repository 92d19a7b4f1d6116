/// <summary>
/// 侠客技能部署 - 操作成本 PetSkillDeployment.json
/// </summary>
public class PetSkillDeploymentMeta : IMeta
{
    /// <summary>
    /// 部署顺序 对应角色技能界面的技能位置 0为基础技能
    /// </summary>
    public int Hole { get; private set; }
    /// <summary>
    /// 解锁等级 对应侠客等级
    /// </summary>
    public int NeedLevel { get; private set; }

    /// <summary>
    /// 成本 对应道具ID:数量 置换不同的技能
    /// </summary>
    public ItemInfo Cost { get; private set; }

    public void Init(LitJson.JsonData jsonData)
    {
        Hole = (int)jsonData["Hole"];
        NeedLevel = (int)jsonData["NeedLevel"];
        // One item split on ':'. The last argument is false here, while the reward tables pass
        // true; keep it when copying.
        Cost = ToolManager.Instance.ConvertStringToItemInfo((string)jsonData["Cost"],":",false);
    }
}
