using System.Collections.Generic;
using LitJson;

/// <summary>
/// 玩家技能表
/// </summary>
public class SkillMeta : IMeta
{
    /// <summary>
    /// 技能类型
    /// </summary>
    public EnumSkillType Type { get; protected set; }

    /// <summary>
    /// 技能最大等级
    /// eg: 11101 编号对中的最后一位表示最大阶段数量
    /// 11101 最大等级为1 ，11102 最大等级为2 
    /// </summary>
    public int MaxLevel { get; set; }

    /// <summary>
    /// 技能编号 
    /// </summary>
    public int SkillID { get; protected set; }

    /// <summary>
    /// 等级
    /// </summary>
    public int Lv { get; protected set; }

    public virtual string Name { get; protected set; }

    public virtual string Icon { get; protected set; }

    /// <summary>
    /// 触发类型
    /// </summary>
    public virtual SkillTriggerType TriggerType { get; protected set; }

    /// <summary>
    /// 特殊技能类型
    /// </summary>
    public EnumSkillSpecialType SpecialType { get; protected set; }
    
    /// <summary>
    /// cd
    /// </summary>
    public float Cd { get; protected set; }

    /// <summary>
    /// 属性 对应 元素
    /// </summary>
    public virtual EnumElementProperty ElementType { get; protected set; }

    /// <summary>
    /// 选择类型
    /// </summary>
    public virtual SkillSelectType SelectType { get; protected set; }

    /// <summary>
    /// 技能可以选择的对象
    /// </summary>
    public virtual EnumSkillTargetType TargetType { get; protected set; }
    /// <summary>
    /// 技能距离
    /// </summary>
    public virtual float SkillDistance { get; protected set; }

    /// <summary>
    /// This getter-only auto-property is never assigned in this class, so it is null unless an
    /// override supplies text.
    /// </summary>
    public virtual string SkillText { get; }

    public virtual string SkillTextParam { get; protected set; }

    /// <summary>
    /// 吟唱时间
    /// </summary>
    public float CastingTime
    {
        // CastingTime and Backswing are fixed at zero and never read from config.
        get { return 0f; }
    }

    /// <summary>
    /// 后摇
    /// </summary>
    public float Backswing
    {
        get { return 0; }
    }

    /// <summary>
    /// 子弹速度
    /// </summary>
    public virtual float BulletSpeed { get; protected set; }

    /// <summary>
    /// 释放技能音效 delay|path
    /// </summary>
    public virtual List<ReleaseAudioInfo> ListReleaseAudioInfo { get; protected set; }

    /// <summary>
    /// 释放技能施法特效
    /// </summary>
    public virtual List<int> ReleaseEffs { get; protected set; }

    /// <summary>
    /// 技能子弹特效
    /// </summary>
    public virtual List<int> BulletEff { get; protected set; }

    /// <summary>
    /// 被击特效
    /// </summary>
    public virtual int BeHitEff { get; protected set; }

    /// <summary>
    /// 震动频率和幅度[0.1]
    /// </summary>
    public virtual float Shake { get; protected set; }

    /// <summary>
    /// 角色动作
    /// </summary>
    public virtual string AnimationName { get; protected set; }

    /// <summary>
    /// 动作速度
    /// </summary>
    public virtual float AnimationSpeed { get; protected set; }
    
    /// <summary>
    /// This does nothing, so a plain SkillMeta keeps default values. SkillMonsterMeta and
    /// SkillPetMeta override it to fill the fields.
    /// </summary>
    public virtual void Init(JsonData jsonData)
    {
        
    }
}
