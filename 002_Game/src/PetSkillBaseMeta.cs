/*
 * Parses one pet skill from JSON into runtime units. Table integers are scaled to floats: 1/100
 * for animation speed, 1/1000 for cooldown and audio delay, and 1/10000 for range, distance and
 * bullet speed. Enum columns are cast directly, and delimited strings become lists of audio cues
 * and effect ids. Empty animation, bullet-effect and release-effect fields are tolerated.
 * ReleaseEffs is the only property with a public setter, so it can be replaced after loading.
 */
using System.Collections.Generic;
using System.Linq;



/// <summary>
/// Pet所掌握的技能
/// </summary>
public class PetSkillBaseMeta : IMeta
{
    /// <summary>
    /// 技能id
    /// </summary>
    public int SkillID { get; private set; }
    /// <summary>
    /// 名字
    /// </summary>
    public string Name { get; private set; }
    /// <summary>
    /// 图标
    /// </summary>
    public string Icon { get; private set; }
    /// <summary>
    /// 动作名
    /// </summary>
    public string AnimationName { get; private set; }

    /// <summary>
    /// 动画速度
    /// </summary>
    public float AnimationSpeed { get; private set; }
    /// <summary>
    /// 技能表现类型
    /// </summary>
    public EnumSkillEffectType EffectType { get; private set; }
    /// <summary>
    /// 触发类型
    /// </summary>
    public SkillTriggerType TriggerType { get; private set; }
    /// <summary>
    /// 作用范围
    /// </summary>
    public float CommandRange { get; private set; }

    /// <summary>
    /// 元素属性
    /// </summary>
    public EnumElementProperty ElementType { get; private set; }
    /// <summary>
    /// 品质
    /// </summary>
    public int Quality { get; private set; }

    /// <summary>
    /// 冷却时间
    /// </summary>
    public float ComboCD { get; private set; }

    /// <summary>
    /// 需要饥饿值
    /// </summary>
    public int NeedHunger { get; private set; }


    /// <summary>
    /// 选怪类型
    /// </summary>
    public SkillSelectType SelectType { get; private set; }

    /// <summary>
    /// 目标怪物类型
    /// </summary>
    public EnumSkillTargetType TargetType { get; private set; }

    /// <summary>
    /// 选中距离
    /// </summary>
    public float SkillDistance { get; private set; }
    /// <summary>
    /// 技能音效
    /// </summary>
    public List<ReleaseAudioInfo> ListReleaseAudioInfo { get; private set; }


    /// <summary>
    /// 弹道速度
    /// </summary>
    public float BulletSpeed { get; private set; }

    /// <summary>
    /// 弹道资源
    /// </summary>
    public List<int> BulletEff { get; private set; }  

    /// <summary>
    /// 技能释放特效
    /// </summary>
    public List<int> ReleaseEffs { get; set; }

    /// <summary>
    /// 受击特效
    /// </summary>
    public int BeHitEff { get; private set; }
    /// <summary>
    /// 技能描述
    /// </summary>

    public string SkillText { get; private set; }

    public void Init(LitJson.JsonData jsonData)
    {
        SkillID = (int)jsonData["SkillID"];
        Name = (string)jsonData["Name"];
        Icon = (string)jsonData["Icon"];
        string animationInfo = (string)jsonData["AnimationName"];

        // AnimationName is "speed|name", so "120|attack" gives the name attack and speed 1.2f; an
        // empty field leaves AnimationName null and AnimationSpeed 0.
        if(!string.IsNullOrEmpty(animationInfo))
        {
            string[] aniInfo = animationInfo.Split('|');
            AnimationName = aniInfo[1];
            AnimationSpeed = int.Parse(aniInfo[0]) * 0.01f;
        }

        EffectType = (EnumSkillEffectType)((int)jsonData["EffectType"]);
        TriggerType = (SkillTriggerType)((int)jsonData["TriggerType"]);
        // Stored in ten-thousandths, so 15000 becomes 1.5f; SkillDistance and BulletSpeed below
        // use the same scale.
        CommandRange = ((int)jsonData["CommandRange"]) * 0.0001f;
        ElementType = (EnumElementProperty)((int)jsonData["ElementType"]);
        Quality = (int)jsonData["Quality"];
        // Milliseconds are converted to seconds, so 1500 becomes 1.5f.
        ComboCD = ((int)jsonData["ComboCD"]) * 0.001f;
        NeedHunger = (int) jsonData["NeedHunger"];
        SelectType = (SkillSelectType)((int)jsonData["SelectType"]);
        TargetType = (EnumSkillTargetType)((int)jsonData["TargetType"]);
        SkillDistance = ((int)jsonData["SkillDistance"]) * 0.0001f;
        ListReleaseAudioInfo = new List<ReleaseAudioInfo>();
        // ReleaseAudio is a comma list of delay|path pairs; "200|a,500|b" yields two cues with
        // delays 0.2f and 0.5f.
        var audioEntries = ((string)jsonData["ReleaseAudio"]).Split(",");
        foreach (var audioEntry in audioEntries)
        {
            var delayAndPath = audioEntry.Split("|");
            // Entries without a '|' are skipped, so an empty field yields an empty list rather
            // than an error.
            if (delayAndPath.Length > 1)
            {
                ListReleaseAudioInfo.Add(new ReleaseAudioInfo
                {
                    delay = int.Parse(delayAndPath[0]) * 0.001f,
                    path =  delayAndPath[1]
                }) ;
            }
        }

        BulletSpeed = ((int)jsonData["BulletSpeed"]) * 0.0001f;
		var bulletEff = (string)jsonData["BulletEff"];
        // An empty BulletEff gives an empty list, so the list is never null after Init.
        if (string.IsNullOrEmpty(bulletEff))
        {
            BulletEff = new List<int>();
        }
        else
            BulletEff = ToolManager.Instance.ConvertStringToListInt(bulletEff, ",");

        var releaseEff =  (string)jsonData["ReleaseEff"];
        if (string.IsNullOrEmpty(releaseEff))
        {
            ReleaseEffs = new List<int>();
        }
        else
        {
            // This is parsed inline instead of through ToolManager, and any part that is not an
            // integer makes int.Parse throw.
            var releaseEffParts = releaseEff.Split(",");
            ReleaseEffs = releaseEffParts.Select(q => int.Parse(q)).ToList();
        }

        BeHitEff = (int) jsonData["BeHitEff"];

        SkillText = (string) jsonData["SkillText"];
    }
}
