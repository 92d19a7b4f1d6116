/*
 * Describes one evolution recipe: a base pet and its evolved result, minimum level, stage and
 * skill counts for the main pet and for the minor pets, the consumed materials, and text for step
 * costs, evolved skills and a prompt. At load time only MinorId and Consume are split into lists.
 * StepCost and EvolveSkill stay as raw strings in the formats their property comments give, and
 * callers split them.
 */
using System.Collections.Generic;

public class PetEvolveMeta : IMeta
{
    /// <summary>
    /// 侠客ID
    /// </summary>
    public int PetIdx { get; private set; }
    /// <summary>
    /// 进化侠客
    /// </summary>
    public int EvolvePet { get; private set; }
    /// <summary>
    /// 主侠客等级必备
    /// </summary>
    public int MainLv { get; private set; }
    /// <summary>
    /// 主侠客阶级必备
    /// </summary>
    public int MainStage { get; private set; }
    /// <summary>
    /// 主侠客己有技能进阶条数必备
    /// </summary>
    public int MainOwnSkill { get; private set; }
    /// <summary>
    /// 主侠客技能升阶个数必备
    /// </summary>
    public int MainStepSkillSum { get; private set; }
    /// <summary>
    /// 次侠客ID
    /// </summary>
    public List<int> MinorId { get; private set; }
    /// <summary>
    /// 次侠客等级必备
    /// </summary>
    public int MinorLv { get; private set; }
    /// <summary>
    /// 次侠客阶级必备
    /// </summary>
    public int MinorStage { get; private set; }
    /// <summary>
    /// 次侠客己有技能进阶条数必备
    /// </summary>
    public int MinorOwnSkill { get; private set; }
    /// <summary>
    /// 次侠客技能升阶个数必备
    /// </summary>
    public int MinorStepSkillSum { get; private set; }
    /// <summary>
    /// 进化消耗材料
    /// </summary>
    public List<int> Consume { get; private set; }

    /// <summary>
    /// 进阶所需材料 格式：侠客ID:阶数
    /// </summary>
    public string StepCost { get; private set; }
    /// <summary>
    /// 进化技能格式：进化侠客ID:技能位置1:技能位置2,...
    /// </summary>
    public string EvolveSkill { get; private set; }

    /// <summary>
    /// 进化弹出提示
    /// </summary>
    public string EvolveTips { get; private set; }

    public void Init(LitJson.JsonData jsonData)
    {
        PetIdx = (int)jsonData["PetIdx"];
        EvolvePet = (int)jsonData["EvolvePet"];
        MainLv = (int)jsonData["MainLv"];
        MainStage = (int)jsonData["MainStage"];
        MainOwnSkill = (int)jsonData["MainOwnSkill"];
        MainStepSkillSum = (int)jsonData["MainStepSkillSum"];
        // MinorId holds comma-separated pet ids, so one row can name several minor pets.
        MinorId = ToolManager.Instance.ConvertStringToListInt((string)jsonData["MinorId"], ",");
        MinorLv = (int)jsonData["MinorLv"];
        MinorStage = (int)jsonData["MinorStage"];
        MinorOwnSkill = (int)jsonData["MinorOwnSkill"];
        MinorStepSkillSum = (int)jsonData["MinorStepSkillSum"];
        // Consume is split on ':' rather than ',', so "1001:5" yields the two-element list {1001,
        // 5}.
        Consume = ToolManager.Instance.ConvertStringToListInt((string)jsonData["Consume"], ":");
        // StepCost and EvolveSkill are stored unparsed, so any split on their documented pet:stage
        // and pet:slot:slot,... shapes happens where they are read.
        StepCost = (string)jsonData["StepCost"];
        EvolveSkill = (string)jsonData["EvolveSkill"];
        EvolveTips = (string)jsonData["EvolveTips"];
    }
}
