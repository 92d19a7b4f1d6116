/*
 * Holds the shared definition of one skill, which Init fills from a JSON row. Integer columns are
 * cast to enums, fixed-point integers are scaled to floats, and delimited strings are split into
 * weapon type, audio and effect lists. Empty ReleaseEff and BulletEff columns become empty lists.
 * An empty WeaponType column yields a single None entry instead.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;


public class SkillBaseMeta : IMeta
{
    /// <summary>
    /// id 和配置表id相同
    /// </summary>
    public int SkillID { get; private set; }

    public string Name { get; private set; }

    /// <summary>
    /// 排序之前的SkillID
    /// </summary>
    public int Order { get; private set; }

    public int Faction { get; private set; }

    public string Icon { get; private set; }

    /// <summary>
    /// 触发类型
    /// </summary>
    public SkillTriggerType TriggerType { get; private set; }

    /// <summary>
    /// 特殊技能类型
    /// </summary>
    public string SpecialType { get; private set; }

    /// <summary>
    /// 技能类型
    /// </summary>
    public SkillKind SkillKind { get; private set; }

    /// <summary>
    /// 技能位置
    /// </summary>
    public string SkillPos { get; private set; }

    /// <summary>
    /// 职业限制
    /// </summary>
    public string Job { get; private set; }

    /// <summary>
    /// 武器类型
    /// </summary>
    public List<EnumWeaponType> WeaponType { get; private set; }

    /// <summary>
    /// 属性 对应 元素
    /// </summary>
    public EnumElementProperty ElementType { get; private set; }

    /// <summary>
    /// 选择类型
    /// </summary>
    public SkillSelectType SelectType { get; private set; }

    /// <summary>
    /// 技能可以选择的对象
    /// </summary>
    public EnumSkillTargetType TargetType { get; private set; }

    /// <summary>
    /// 技能距离
    /// </summary>
    public float SkillDistance { get; private set; }

    /// <summary>
    /// 技能说明
    /// </summary>
    public string SkillText { get; private set; }
    
    /// <summary>
    /// 后摇
    /// </summary>
    public float ComTimeOut { get; private set; }

    /// <summary>
    /// 子弹速度
    /// </summary>
    public float BulletSpeed { get; private set; }

    /// <summary>
    /// 释放技能音效 delay|path
    /// </summary>
    public List<ReleaseAudioInfo> ListReleaseAudioInfo { get; private set; }

    /// <summary>
    /// 释放技能施法特效
    /// </summary>
    public List<int> ReleaseEffs { get; private set; }

    /// <summary>
    /// 技能子弹特效
    /// </summary>
    public List<int> BulletEff { get; private set; }

    /// <summary>
    /// 被击特效
    /// </summary>
    public int BeHitEff { get; private set; }

    /// <summary>
    /// 震动频率和幅度[0.1]
    /// </summary>
    public float Shake { get; private set; }

    public void Init(JsonData jsonData)
    {
        SkillID = (int)jsonData["SkillID"];

        Name = (string)jsonData["Name"];

        Order = (int)jsonData["Order"];

        Faction = (int)jsonData["Faction"];

        Icon = (string)jsonData["Icon"];

        TriggerType = (SkillTriggerType)(int)jsonData["TriggerType"];

        SpecialType = (string)jsonData["SpecialType"];

        SkillKind = (SkillKind)(int)jsonData["SkillKind"];

        SkillPos = (string)jsonData["SkillPos"];

        Job = (string)jsonData["Job"];

        WeaponType = new List<EnumWeaponType>();
        // Codes are separated by ';' and empty pieces are dropped. So "1;;3" gives two entries,
        // and a blank column gives none, which the else branch turns into a single
        // EnumWeaponType.None.
        string[] weaponTypeCodes = ((string)jsonData["WeaponType"]).Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        if (weaponTypeCodes.Length > 0)
        {
            for (int i = 0, imax = weaponTypeCodes.Length; i < imax; i++)
            {
                // int.Parse throws on any non-numeric code, which ends Init before the later
                // fields are set.
                WeaponType.Add((EnumWeaponType)int.Parse(weaponTypeCodes[i]));
            }
        }
        else
        {
            WeaponType.Add(EnumWeaponType.None);
        }

        ElementType = (EnumElementProperty)(int)jsonData["ElementType"];
        SelectType = (SkillSelectType)(int)jsonData["SelectType"];
        TargetType = (EnumSkillTargetType) (int) jsonData["TargetType"];
        // Distances and speeds are stored in ten-thousandths, so a cell of 15000 becomes 1.5f.
        SkillDistance = (int)jsonData["SkillDistance"] * 0.0001f;
        SkillText = (string)jsonData["SkillText"];
        // ComTimeOut is in milliseconds, so 500 becomes 0.5 seconds.
        ComTimeOut = (int)jsonData["ComTimeOut"] * 0.001f;
        BulletSpeed = (int)jsonData["BulletSpeed"] * 0.0001f;

        //释放音效
        ListReleaseAudioInfo = new List<ReleaseAudioInfo>();
        // Entries are separated by ',' and each one is 'delay|path'. "200|a,b" yields one entry
        // with delay 0.2 and path a, because b has no '|' and is skipped.
        string[] audios = ((string) jsonData["ReleaseAudio"]).Split(",");
        foreach (string audioEntry in audios)
        {
            var delayAndPath = audioEntry.Split("|");
            if (delayAndPath.Length > 1)
            {
                // ReleaseAudioInfo is a struct, which is why its fields can be assigned without
                // new before it is added to the list by value.
                ReleaseAudioInfo audioInfo;
                audioInfo.delay = int.Parse(delayAndPath[0]) * 0.001f;
                audioInfo.path = delayAndPath[1];
                ListReleaseAudioInfo.Add(audioInfo);
            }
        }

        string releaseEffstr = (string) jsonData["ReleaseEff"];
        // An empty or null column gives an empty list. Otherwise every comma-separated piece must
        // parse as an int, or int.Parse throws.
        if (string.IsNullOrEmpty(releaseEffstr))
        {
            ReleaseEffs = new List<int>();
        }
        else
        {
            var releaseEffParts = releaseEffstr.Split(",");
            ReleaseEffs = releaseEffParts.Select(q => int.Parse(q)).ToList();
        }

        string bulleteffStr = (string)jsonData["BulletEff"];
        if (string.IsNullOrEmpty(bulleteffStr))
        {
            BulletEff = new List<int>();
        }
        else
        {
            // Same empty-column rule as ReleaseEff, but ToolManager does the parsing.
            BulletEff = Singleton<ToolManager>.Instance.ConvertStringToListInt(bulleteffStr, ",");
        }

        BeHitEff = (int)jsonData["BeHitEff"];
        // Shake uses the same ten-thousandths scale as SkillDistance.
        Shake = (int)jsonData["Shake"] * 0.0001f;
    }
}
