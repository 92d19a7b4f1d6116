/*
 * Builds a player skill record from one JSON row. Init reads SkillID and Lv, uses SkillID to fetch
 * the matching base-table record through DaoManager, and then parses that record's SpecialType
 * string along with the row's level-specific numbers. Most display and combat properties read
 * straight from the base record, so they depend on Init having run first. SkillText and
 * WingSkillMeta are built on first read and cached. IsDragonSkill combines the parsed special-type
 * arguments with the base record's weapon types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

/// <summary>
/// 技能配置
/// </summary>
public class SkillPlayerMeta : SkillMeta
{
    // 合并“技能_表”技能附加属性
    private SkillBaseMeta _skillBaseMeta;

    /// <summary>
    /// Any property that reads _skillBaseMeta throws if Init has not run, or if the base query
    /// returned something that the as cast turned into null.
    /// </summary>
    public override string Name => _skillBaseMeta.Name;

    public int Order => _skillBaseMeta.Order;

    public int Faction => _skillBaseMeta.Faction;

    public override string Icon => _skillBaseMeta.Icon;

    public override SkillTriggerType TriggerType => _skillBaseMeta.TriggerType;

    public SkillKind Kind =>_skillBaseMeta.SkillKind;

    public string SkillPos => _skillBaseMeta.SkillPos;

    public string Job => _skillBaseMeta.Job;

    /// <summary>
    /// 技能武器类型
    /// </summary>
    public List<EnumWeaponType> WeaponType => _skillBaseMeta.WeaponType;

    /// <summary>
    /// 元素属性
    /// </summary>
    public override EnumElementProperty ElementType => _skillBaseMeta.ElementType;

    /// <summary>
    /// 选择类型
    /// </summary>
    public override SkillSelectType SelectType => _skillBaseMeta.SelectType;

    /// <summary>
    /// 目标对象
    /// </summary>
    public override EnumSkillTargetType TargetType => _skillBaseMeta.TargetType;

    /// <summary>
    /// 攻击距离上限
    /// </summary>
    public override float SkillDistance => _skillBaseMeta.SkillDistance;

    /// <summary>
    /// 自动解锁时间
    /// </summary>
    public float ComTimeOut => _skillBaseMeta.ComTimeOut;

    /// <summary>
    /// 移动速度
    /// </summary>
    public override float BulletSpeed => _skillBaseMeta.BulletSpeed;

    /// <summary>
    /// 释放声音
    /// </summary>
    public override List<ReleaseAudioInfo> ListReleaseAudioInfo => _skillBaseMeta.ListReleaseAudioInfo;

    /// <summary>
    /// 释放特效
    /// </summary>
    public override List<int> ReleaseEffs => _skillBaseMeta.ReleaseEffs;

    /// <summary>
    /// 子弹特效
    /// </summary>
    public override List<int> BulletEff => _skillBaseMeta.BulletEff;

    /// <summary>
    /// 挨打特效
    /// </summary>
    public override int BeHitEff => _skillBaseMeta.BeHitEff;

    /// <summary>
    /// 攻击抖动
    /// </summary>
    public override float Shake => _skillBaseMeta.Shake;

    /// <summary>
    /// 技能需求等级
    /// </summary>
    public int NeedLv { get; private set; }

    /// <summary>
    /// 技能需求熟练度
    /// </summary>
    public int NeedMastery { get; set; }


    /// <summary>
    /// 需求技能点数
    /// </summary>
    public int UpPoint { get; private set; }


    /// <summary>
    /// 消耗魔法值
    /// </summary>
    public int NeedMp { get; private set; }

    /// <summary>
    /// 技能说明
    /// </summary>
    private string _skillText = string.Empty;
    public override string SkillText
    {
        get
        {
            // The base text is a format string filled from SkillTextParam split on commas. For
            // example, "Deals {0} for {1}s" with "120,3" gives "Deals 120 for 3s". SkillTextParam
            // must already be set by Init, and an empty result is rebuilt on every read.
            if (string.IsNullOrEmpty(_skillText))
            {
                _skillText = string.Format(_skillBaseMeta.SkillText, SkillTextParam.Split(','));
            }
            return _skillText;
        }
    }

    /// <summary>
    /// 技能说明中$的参数
    /// </summary>
    public override string SkillTextParam { get; protected set; }

    /// <summary>
    /// Holds the colon-separated fields of SpecialType after the first one. It stays null when
    /// SpecialType is empty or has a single field.
    /// </summary>
    public string[] SpecialTypeArg { get; protected set; }
    /// <summary>
    /// Set only for DragonTransfiguration when the second argument is "1" or "2".
    /// </summary>
    public bool IsTransfiguration { get; protected set; } // 是否变身技能

    public EnumSkillSpecialWingSubType WingSubType { get; protected set; } //  翅膀技能子类型

    /// <summary>
    /// 是否是飞行技能（飞行技能中有的需要强制落地，有的则不需要）
    /// </summary>
    public bool IsFlySkill { get; protected set; }

    /// <summary>
    /// True only for the WingFly special type. IsFlySkill, by contrast, needs WingNormal with a
    /// non-None subtype.
    /// </summary>
    public bool IsWingFlySkill { get; protected set; }

    private WingSkillMeta _wingSkillMeta = null;
    public WingSkillMeta WingSkillMeta
    {
        get
        {
            // The lookup key combines SkillID and Lv. A null result is not cached, so the query
            // repeats on each read until it succeeds.
            if(_wingSkillMeta == null)
            {
                _wingSkillMeta = Singleton<DaoManager>.Instance.Query(DBName.WingSkillDB, WingSkillDao.ConvertId(SkillID, Lv), true) as WingSkillMeta;
            }
            return _wingSkillMeta;
        }
    }

    public override void Init(JsonData jsonData)
    {
        Type = EnumSkillType.Player;
        // SkillID has to be read before the base query below, which is keyed by it.
        SkillID = (int)jsonData["SkillID"];
        Lv = (int)jsonData["Lv"];
        _skillBaseMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillBaseDB, SkillID, true) as SkillBaseMeta;
        // From here on, any lookup or parse failure is logged and swallowed. The fields after the
        // failing step keep their defaults.
        try
        {
            if (string.IsNullOrEmpty(_skillBaseMeta.SpecialType))
            {
                SpecialType = EnumSkillSpecialType.Normal;
            }
            else
            {
                // The format is type[:arg...]. For example, "5:1:2" gives SpecialType 5 and
                // SpecialTypeArg {"1","2"}.
                string[] type = _skillBaseMeta.SpecialType.Split(":");
                SpecialType = (EnumSkillSpecialType)int.Parse(type[0]);
                if (type.Length > 1)
                {
                    SpecialTypeArg = new string[type.Length - 1];
                    for (int i = 1; i < type.Length; i++)
                    {
                        SpecialTypeArg[i - 1] = type[i];
                    }
                }
                // 是否是变身技能
                if (SpecialType == EnumSkillSpecialType.DragonTransfiguration && SpecialTypeArg != null && SpecialTypeArg.Length > 1)
                {
                    if (SpecialTypeArg[1] == "1" || SpecialTypeArg[1] == "2")
                    {
                        IsTransfiguration = true;
                    }
                }
                if (SpecialType == EnumSkillSpecialType.WingNormal)
                {
                    // WingNormal needs at least one argument. Without one, indexing SpecialTypeArg
                    // throws, and the catch below handles it.
                    WingSubType = (EnumSkillSpecialWingSubType)int.Parse(SpecialTypeArg[0]);
                }
                IsFlySkill = SpecialType == EnumSkillSpecialType.WingNormal && WingSubType != EnumSkillSpecialWingSubType.None;
                IsWingFlySkill = SpecialType == EnumSkillSpecialType.WingFly;
            }
            // These level values come after the special-type parsing, so a malformed SpecialType
            // also leaves them unset.
            NeedLv = (int)jsonData["NeedLv"];
            NeedMastery = (int)jsonData["NeedMastery"];
            UpPoint = (int)jsonData["UpPoint"];
            // The table value is scaled by 1/1000. For example, 1500 becomes 1.5.
            Cd = (int)jsonData["Cd"] * 0.001f;
            NeedMp = (int)jsonData["NeedMp"];
            SkillTextParam = (string)jsonData["SkillTextParam"];
        }
        catch (System.Exception e)
        {
            Logger.LogError($"技能表解析错误,请策划修改 id{SkillID} lv{Lv} \n{e.Message}");
        }
    }
    /// <summary>
    /// 是否是龙技能
    /// </summary>
    /// <returns></returns>
    public bool IsDragonSkill()
    {
        bool isDragon = false;

        // With DragonTransfiguration, the second argument decides the result: "2" or "4" makes
        // this a dragon skill, "1" does not. Note that "2" is also a transfiguration and "4" is
        // not. Any other special type falls back to WeaponType, which must be non-null here.
        if (SpecialType == EnumSkillSpecialType.DragonTransfiguration &&
            SpecialTypeArg != null && SpecialTypeArg.Length > 1 && (SpecialTypeArg[1] == "2" || SpecialTypeArg[1] == "4"))
        {
            isDragon = true;
        }
        else if (SpecialType != EnumSkillSpecialType.DragonTransfiguration && WeaponType.Contains(EnumWeaponType.Dragon))
        {
            isDragon = true;
        }

        return isDragon;
    }
}
