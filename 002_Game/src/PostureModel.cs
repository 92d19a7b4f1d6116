/*
 * Keeps posture and passive-skill state by combining PostureDB with server levels: each weapon
 * type's posture slots, and the hero's passive slots, come from the level-1 PostureDB rows for
 * that weapon or job, and each slot's current row is looked up by the level the server sent.
 * Posture data is built when the server sends it, or lazily on first request, while passive data
 * is rebuilt from the stored levels on every SetDictPassiveSkillData call and every read of
 * DictPassiveSkillData. Clear empties all three maps.
 */
using System.Collections.Generic;
using Google.Protobuf.Collections;
using NetCmd;

/// <summary>
/// 姿态数据：PostureModule 把服务器的姿态和被动升级数据交给这里，槽位来自 PostureDB，等级来自服务器
/// （服务器没给的槽位等级为 0，即未解锁）。
/// </summary>
public class PostureModel : Singleton<PostureModel>
{
    /// <summary>
    /// 武器类型 → 姿态
    /// </summary>
    private Dictionary<EnumWeaponType, WeaponPostureData> _dictWeaponPostureData = new Dictionary<EnumWeaponType, WeaponPostureData>();
    /// <summary>
    /// 被动槽位 → 等级（服务器数据）
    /// </summary>
    private Dictionary<int, int> _dictPassiveLevel = new Dictionary<int, int>();
    /// <summary>
    /// 被动槽位 → 被动技能，按英雄职业从配置生成
    /// </summary>
    private Dictionary<int, PassiveSkillData> _dictPassiveSkillData = new Dictionary<int, PassiveSkillData>();

    /// <summary>
    /// Rebuilds the map on every read so it follows the hero's current job; the dictionary instance
    /// stays the same, but PassiveSkillData objects from an earlier read are not the ones in it
    /// after the next.
    /// </summary>
    public Dictionary<int, PassiveSkillData> DictPassiveSkillData
    {
        get
        {
            UpdatePassiveSkillData();
            return _dictPassiveSkillData;
        }
    }

    public void Clear()
    {
        _dictWeaponPostureData.Clear();
        _dictPassiveLevel.Clear();
        _dictPassiveSkillData.Clear();
    }

    /// <summary>
    /// 全量姿态：键是武器类型
    /// </summary>
    public void SetAllPosture(MapField<int, OnePosture> postureMap)
    {
        // A full update: the map keys are not read, each entry's own WeaponType decides where it
        // is stored, and weapon types absent from postureMap are dropped until
        // GetWeaponPostureData rebuilds them.
        _dictWeaponPostureData.Clear();
        foreach (var pair in postureMap)
        {
            SetOnePosture(pair.Value);
        }
    }

    public void SetOnePosture(OnePosture posture)
    {
        EnumWeaponType weaponType = (EnumWeaponType)posture.WeaponType;
        // Slots come from PostureDB, so a slot the server sends with no level-1 row is ignored,
        // and a configured slot the server omits keeps its initial level.
        WeaponPostureData data = CreateWeaponPostureData(weaponType, posture.SlotLevel);
        data.activePostureSkillSlot = posture.ActiveSlot;
        // Replaces any earlier data for the weapon type, including data created on demand by
        // GetWeaponPostureData.
        _dictWeaponPostureData[weaponType] = data;
    }

    /// <summary>
    /// 被动升级数据：槽位 → 等级
    /// </summary>
    public void SetDictPassiveSkillData(MapField<int, int> attrUpgrade)
    {
        _dictPassiveLevel.Clear();
        foreach (var pair in attrUpgrade)
        {
            _dictPassiveLevel[pair.Key] = pair.Value;
        }
        // Rebuilt right away so the derived map matches the new levels, using the hero's job at
        // this moment.
        UpdatePassiveSkillData();
    }

    /// <summary>
    /// 服务器没给过这种武器的姿态时，按配置生成，各槽位等级为 0、启用槽位 1
    /// </summary>
    public WeaponPostureData GetWeaponPostureData(EnumWeaponType weaponType)
    {
        // The created data is cached, and later server data replaces it through SetOnePosture.
        if (!_dictWeaponPostureData.TryGetValue(weaponType, out var data))
        {
            data = CreateWeaponPostureData(weaponType, null);
            _dictWeaponPostureData.Add(weaponType, data);
        }
        return data;
    }

    public int GetActivePostureSkillSlot(EnumWeaponType weaponType)
    {
        return GetWeaponPostureData(weaponType).activePostureSkillSlot;
    }

    private WeaponPostureData CreateWeaponPostureData(EnumWeaponType weaponType, MapField<int, int> slotLevel)
    {
        WeaponPostureData data = new WeaponPostureData();
        foreach (PostureMeta slotMeta in GetSlotMetas(EnumPostureType.PostureSkill, (int)weaponType))
        {
            PostureSkillData skillData = new PostureSkillData();
            skillData.slotPostureMeta = slotMeta;
            // A slot missing from slotLevel leaves skillData.level at its initial value.
            if (slotLevel != null && slotLevel.TryGetValue(slotMeta.Slot, out int level))
            {
                skillData.level = level;
            }
            // A level of 0 or below gives a null curPostureMeta, since GetPostureMeta looks
            // nothing up for it.
            skillData.curPostureMeta = GetPostureMeta(EnumPostureType.PostureSkill, (int)weaponType, slotMeta.Slot, skillData.level);
            data.dictPostureSkillData[slotMeta.Slot] = skillData;
        }
        return data;
    }

    /// <summary>
    /// 被动技能按英雄当前职业生成；nextSlot 是前置条件写着本槽位的那个槽位
    /// </summary>
    private void UpdatePassiveSkillData()
    {
        _dictPassiveSkillData.Clear();
        int job = (int)Singleton<HeroModel>.Instance.GetJob();
        List<PostureMeta> slotMetas = GetSlotMetas(EnumPostureType.PassiveSkill, job);
        foreach (PostureMeta slotMeta in slotMetas)
        {
            PassiveSkillData skillData = new PassiveSkillData();
            skillData.slotPostureMeta = slotMeta;
            // TryGetValue writes 0 into level when the server sent nothing for the slot.
            _dictPassiveLevel.TryGetValue(slotMeta.Slot, out skillData.level);
            skillData.curPostureMeta = GetPostureMeta(EnumPostureType.PassiveSkill, job, slotMeta.Slot, skillData.level);
            _dictPassiveSkillData[slotMeta.Slot] = skillData;
        }
        // A second pass is needed because the prerequisite slot's data must exist before its
        // nextSlot can be set.
        foreach (PostureMeta slotMeta in slotMetas)
        {
            if (string.IsNullOrEmpty(slotMeta.Precondition))
            {
                continue;
            }
            // Only the part before the first colon is used, e.g. slot 4 with a Precondition
            // starting "3:" sets slot 3's nextSlot to 4; if several slots name the same
            // prerequisite, the last in PostureDB order wins, and a non-numeric first part makes
            // int.Parse throw.
            int preSlot = int.Parse(slotMeta.Precondition.Split(':')[0]);
            // A prerequisite outside this job's slots is skipped.
            if (_dictPassiveSkillData.TryGetValue(preSlot, out var preData))
            {
                preData.nextSlot = slotMeta.Slot;
            }
        }
    }

    /// <summary>
    /// 这种类型、武器（或职业）的各槽位 1 级配置
    /// </summary>
    private List<PostureMeta> GetSlotMetas(EnumPostureType type, int weaponOrJob)
    {
        // Scans every PostureDB row on each call, keeping the order QueryAll returns.
        List<PostureMeta> list = new List<PostureMeta>();
        foreach (IMeta meta in Singleton<DaoManager>.Instance.QueryAll(DBName.PostureDB))
        {
            PostureMeta postureMeta = meta as PostureMeta;
            // weaponOrJob is compared with the row's WeaponType field for both kinds: it holds a
            // weapon type for posture skills and a job for passive skills.
            if (postureMeta.Type == type && postureMeta.WeaponType == weaponOrJob && postureMeta.Level == 1)
            {
                list.Add(postureMeta);
            }
        }
        return list;
    }

    private PostureMeta GetPostureMeta(EnumPostureType type, int weaponOrJob, int slot, int level)
    {
        if (level <= 0)
        {
            return null;
        }
        // A result that is not a PostureMeta yields null through the as-cast.
        return Singleton<DaoManager>.Instance.Query(DBName.PostureDB, PostureDao.ConvertId(type, weaponOrJob, slot, level), false) as PostureMeta;
    }
}
