/*
 * Holds per-skill runtime state. SkillData tracks the cooldown and the continue window as absolute
 * server times. SkillAutoData decides whether an auto-cast slot may fire now, and
 * SkillDeploymentData records which skill sits in a group slot. CanRelease re-fetches SkillData
 * from SkillModule on each call, then applies cooldown, weapon and special-type checks before the
 * public-cooldown gate that Release and ReleaseError move forward.
 */
using UnityEngine;

public class SkillAutoData
{
    public int slotId = -1;  
    public SkillData skillData;
    public float lastUseTime;
    public int interval;
    /// <summary>
    /// Row 0 of GlobalDB, read once when the object is built; it supplies MagicPublicCD.
    /// </summary>
    private GlobalMeta _globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
    private int _lastSkillId;

    public bool CanRelease()
    {
        if(skillData == null)
        {
            return false;
        }
        // A different skill in the slot resets lastUseTime, so the previous skill's public
        // cooldown does not block it.
        if (_lastSkillId == 0 || _lastSkillId != skillData.SkillId)
        {
            _lastSkillId = skillData.SkillId;
            lastUseTime = 0;            
        }
        skillData = Singleton<SkillModule>.Instance.GetSkillData(skillData.SkillId);
        // GetRemainCDPercent is clamped to 0..1, so any positive value means the cooldown is still
        // running.
        if(skillData.GetRemainCDPercent() > 0)
        {
            return false;
        }
        if(skillData.Meta.Type == EnumSkillType.Normal)
        {
            // A Normal skill requires the current weapon type to be listed for it.
            if (!(skillData.Meta as SkillPlayerMeta).WeaponType.Contains(Singleton<SkillModule>.Instance.CurWeaponType))
            {
                return false;
            }
        }

        if (skillData.Meta.SpecialType == EnumSkillSpecialType.Restrict && skillData.Meta.Type == EnumSkillType.Normal)
        {
            if (!Singleton<SkillModule>.Instance.SkillRestrictCheck((skillData.Meta as SkillPlayerMeta).SpecialTypeArg))
            {
                return false;
            }
        }
        if(skillData.Meta.SpecialType == EnumSkillSpecialType.DragonTransfiguration && skillData.Meta.Type == EnumSkillType.Normal)
        {
            // Dragon transfiguration skills with "2" at argument position 1 are never auto-cast,
            // and those with "1" skip the public-cooldown check below.
            if((skillData.Meta as SkillPlayerMeta).SpecialTypeArg != null && (skillData.Meta as SkillPlayerMeta).SpecialTypeArg.Length > 1 && (skillData.Meta as SkillPlayerMeta).SpecialTypeArg[1] == "2")
            {
                return false;
            }
        }
        if (skillData.Meta.SpecialType == EnumSkillSpecialType.DragonTransfiguration && skillData.Meta.Type == EnumSkillType.Normal)
        {
            if ((skillData.Meta as SkillPlayerMeta).SpecialTypeArg != null && (skillData.Meta as SkillPlayerMeta).SpecialTypeArg.Length > 1 && (skillData.Meta as SkillPlayerMeta).SpecialTypeArg[1] == "1")
            {
                return true;
            }
        }

        // lastUseTime holds the game time when the public cooldown ends, so a future value blocks
        // release.
        if (Time.time - lastUseTime < 0)
        {
            return false;
        }

        return true;        
    }

    public void Release()
    {
        // Moves the next allowed use MagicPublicCD seconds past the current game time;
        // ReleaseError adds one more second.
        lastUseTime = Time.time + _globalMeta.MagicPublicCD;
    }

    public void ReleaseError()
    {
        lastUseTime = Time.time + _globalMeta.MagicPublicCD + 1.0f;
    }
}
public class SkillData
{
    private float _cd;
    /// <summary>
    /// Absolute server time, in seconds, when the cooldown ends.
    /// </summary>
    private double _nextTime;
    private float _continueCd;
    private double _continueTime;
    private double _continueAniEndTime;
    private float _serverCd;  

    public int SkillId { get;}

    /// <summary>
    /// 技能等级
    /// </summary>
    public int SkillLevel { get; private set;}

    /// <summary>
    /// 技能配表
    /// </summary>
    public SkillMeta Meta { get; private set;}

    public SkillData(int skillId, int skillLevel, int remainCd = 0, int serverCd = 0)
    {
        SkillId = skillId;
        // Must run first because it sets _continueCd, which the continue time two lines below
        // uses.
        SetSkillLevel(skillLevel);
        // remainCd is in milliseconds; for example, 1500 puts the end 1.5 s ahead.
        _nextTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble + remainCd * 0.001f;
        _continueTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble + _continueCd;
        _continueAniEndTime = 0;
        _serverCd = serverCd;
    }

    public void SetSkillLevel(int skillLevel)
    {
        SkillLevel = skillLevel;

        GameData param = new GameData();
        param["skillId"] = SkillId;
        param["level"] = skillLevel;
        // The table row is looked up by skill id and level, so changing the level also swaps Meta
        // and the base cooldown.
        Meta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, param) as SkillMeta;
        _cd = Meta.Cd;
        if(Meta.SpecialType == EnumSkillSpecialType.DragonTransfiguration && Meta.Type == EnumSkillType.Normal)
        {
            // The continue duration comes from the third argument, in milliseconds, minus half a
            // second; for example, "3000" gives 2.5 s.
            _continueCd = int.Parse((Meta as SkillPlayerMeta).SpecialTypeArg[2]) * 0.001f - 0.5f;
        }
        else
        {
            _continueCd = 0;
        }
    }  

    /// <summary>
    /// 废弃
    /// </summary>
    /// <returns></returns>
    public float GetRemainCDPercent()
    {
        // Gives the remaining cooldown as a fraction of the full cooldown, clamped to 0..1 by
        // Lerp.
        return Mathf.Lerp(0.0f, 1.0f, (float)(_nextTime - Singleton<TimeManager>.Instance.ServerTimeSecDouble) / GetCdTime());
    }  
    public float GetRemainCD()
    {
        return (float)(_nextTime - Singleton<TimeManager>.Instance.ServerTimeSecDouble);
    }

    public bool IsInCd()
    {
        return GetRemainCD() > 0;
    }

    public void ResetCD()
    {
        _nextTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble + GetCdTime();
    }
    public void SetRemainCD(float remainCD)
    {
        _nextTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble + remainCD;
    }

    public void SetServerCD(float serverCD)
    {
        _serverCd = serverCD;
    }

    public void ResetContinueTime()
    {
        _continueTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble + _continueCd;
    }  
    public float GetContinueTime()
    {
        return (float)(_continueTime - Singleton<TimeManager>.Instance.ServerTimeSecDouble);
    }

    public float GetContinueTimePercent()
    {
        if(_continueCd <= 0)
        {
            return 0;
        }
        float time = (float)(_continueTime - _continueAniEndTime);
        // Gives the fraction still left of the span from the animation end to the continue
        // deadline, clamped to 0..1.
        return Mathf.Lerp(0.0f, 1.0f, (float)(_continueTime - Singleton<TimeManager>.Instance.ServerTimeSecDouble) / time);
    }

    public void SetSkillAniEndTime(double time)
    {
        _continueAniEndTime = time;
        _continueTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble + _continueCd;
    }

    public float GetCdTime()
    {
        // A server cooldown of 0 falls back to the table value in seconds; otherwise the server
        // value is in milliseconds, so 8000 gives 8 s.
        if(_serverCd == 0)
        {
            return _cd;
        }
        return _serverCd * 0.001f;
    }  
}

public class SkillDeploymentData
{
    public int groupId { get; }
    public int slotId { get; }
    /// <summary>
    /// Only the skill can change; the group and slot are fixed at construction, and the copy
    /// constructor duplicates all three.
    /// </summary>
    public int skillId { get; set; }

    public SkillDeploymentData(int groupId, int slotId, int skillId)
    {
        this.groupId = groupId;
        this.slotId = slotId;
        this.skillId = skillId;
    }

    public SkillDeploymentData(SkillDeploymentData data)
    {
        this.groupId = data.groupId;
        this.slotId = data.slotId;
        this.skillId = data.skillId;
    }
}
