/*
 * Holds one skill scheme: its name, faction id, the skill group in use, the point allocation per
 * group, the deployment grid per group and an upgrade count per blueprint. Deployment grids are
 * created the first time GetSkillDeploymentDatasByGroupId asks for a group and are stored back, so
 * later callers share and edit the same dictionary. GetCurSkillDeploymentDatas reaches the grid
 * through that method using curskillGroup. UpdataDictAttr swaps in a new allocation and shows a
 * line tip when it judges that the saved values changed.
 */
using System.Collections.Generic;

/// <summary>
/// 技能方案数据类
/// </summary>
public class SkillSchemeData
{
    /// <summary>
    /// 方案ID
    /// </summary>
    public int schemeId { get; }
    /// <summary>
    /// 方案名称
    /// </summary>
    public string schemeName { get; set; }
    /// <summary>
    /// 对应心法ID
    /// </summary>
    public int factionId { get; set; }
    /// <summary>
    /// 当前使用的技能组
    /// </summary>
    public int curskillGroup { get; set; }
    /// <summary>
    /// 每个技能组的配点数据 [技能组Key:第几技能组的数据]
    /// </summary>
    public Dictionary<int, int> dictAttr { get; set; }
    /// <summary>
    /// 技能图纸部署 [技能组ID，[(菱形格子ID+技能图纸ID)]]
    /// </summary>
    public Dictionary<int, Dictionary<int, SkillDeploymentData>> skillDeploymentDatas { get; set; }
    /// <summary>
    /// 技能图纸升级数据 [技能图纸ID，升级的次数]
    /// 如：如果使用此方案 拥有的技能图纸ID为1
    /// 那此字典存储的数据为 
    /// Key:图纸ID 1
    /// Key:图纸等级 1 + 技能等级数-1
    /// </summary>
    public Dictionary<int, int> dictSkillUpgradeMap { get; set; }

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="schemeId">方案ID</param>
    public SkillSchemeData(int schemeId, string schemeName, int curskillGroup, int factionId = 0)
    {
        this.schemeId = schemeId;
        this.schemeName = schemeName;
        this.factionId = factionId;
        // Group 0 is treated as unset and becomes group 1, as in the other constructor, so
        // GetCurSkillDeploymentDatas does not ask for group 0 right after a scheme is built.
        this.curskillGroup = curskillGroup == 0 ? 1 : curskillGroup;

        dictAttr = new Dictionary<int, int>();
        skillDeploymentDatas = new Dictionary<int, Dictionary<int, SkillDeploymentData>>();
        dictSkillUpgradeMap = new Dictionary<int, int>();
    }

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="schemeId"></param>
    /// <param name="schemeName"></param>
    /// <param name="curskillGroup"></param>
    /// <param name="factionId"></param>
    /// <param name="dictAttr"></param>
    /// <param name="skillDeploymentDatas"></param>
    /// <param name="dictSkillUpgradeMap"></param>
    public SkillSchemeData(int schemeId, string schemeName, int curskillGroup, int factionId,
                          Dictionary<int, int> dictAttr, Dictionary<int, Dictionary<int, SkillDeploymentData>> skillDeploymentDatas,
                             Dictionary<int, int> dictSkillUpgradeMap)
    {
        this.schemeId = schemeId;
        this.schemeName = schemeName;
        this.factionId = factionId;
        this.curskillGroup = curskillGroup == 0 ? 1 : curskillGroup;
        // The three dictionaries are stored by reference, not copied, so later changes made
        // through this object show up in the caller's dictionaries, and changes made by the caller
        // show up here.
        this.dictAttr = dictAttr;
        this.skillDeploymentDatas = skillDeploymentDatas;
        this.dictSkillUpgradeMap = dictSkillUpgradeMap;
    }

    /// <summary>
    /// 通过技能组Id 获取数据
    /// </summary>
    public Dictionary<int, SkillDeploymentData> GetSkillDeploymentDatasByGroupId(int groupId)
    {
        Dictionary<int, SkillDeploymentData> groupSlots;
        // A missing group is filled with 8 slots keyed 0 to 7, each a SkillDeploymentData for this
        // group and slot with 0 as its third argument. The group is added to skillDeploymentDatas
        // before it is returned, so asking twice for group 3 returns the same dictionary object.
        if (!skillDeploymentDatas.TryGetValue(groupId, out groupSlots))
        {
            groupSlots = new Dictionary<int, SkillDeploymentData>();
            // 创建8个空技能部署数据
            for (int i = 0; i < 8; i++)
            {
                groupSlots.Add(i, new SkillDeploymentData(groupId, i, 0));
            }
            skillDeploymentDatas.Add(groupId, groupSlots);
        }

        return groupSlots;
    }
    /// <summary>
    /// 获取当前技能组的技能部署数据
    /// </summary>
    public Dictionary<int, SkillDeploymentData> GetCurSkillDeploymentDatas()
    {
        return GetSkillDeploymentDatasByGroupId(curskillGroup);
    }

    /// <summary>
    /// 更新保存数据
    /// </summary>
    public void UpdataDictAttr(Dictionary<int, int> attr)
    {
        bool isChange = false;

        // When both the new and the saved allocation are empty there is nothing to compare or
        // store.
        if (attr.Count == 0 && dictAttr.Count == 0)
        {
            return;
        }

        // An empty saved allocation counts as a change, because at this point the new one has
        // entries.
        if (dictAttr.Count == 0)
        {
            isChange = true;
        }
        else
        {
            // Only keys present in both dictionaries are compared, and the first differing value
            // stops the scan. Example: with saved {1:3, 2:4}, a new {1:3, 2:5} shows the tip. A
            // new {1:3, 2:4, 3:1} or {1:3} shows no tip, because added or dropped keys are not
            // checked.
            foreach (var item in attr)
            {
                if (dictAttr.ContainsKey(item.Key) && dictAttr[item.Key] != item.Value)
                {
                    isChange = true;
                    break;
                }
            }
        }

        // The new dictionary replaces the saved one by reference in every case that reaches this
        // line, changed or not. The tip only reports the result of the check.
        dictAttr = attr;
        if (isChange)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Skill_02"));
        }
    }
}
