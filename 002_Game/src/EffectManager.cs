/*
 * Creates and tracks running visual effects in three collections: positional effects, effects
 * attached to a character keyed by objId, and bullets together with appearance effects. Each Play
 * method first decides whether to create the effect at all, and when it declines it calls the
 * callback at once so waiting callers still continue. OnUpdate ticks every effect each frame and
 * drops those whose IsDestroy is true. DestroyAgent and DestroyAll call OnDestroy, and Dispose
 * runs DestroyAll.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : Singleton<EffectManager>
{
    public override void Dispose()
    {
        DestroyAll();
    }

    private List<EffectBase> _listEffectOnPos = new List<EffectBase>();
    private Dictionary<uint, List<EffectBase>> _dictEffectOnChar = new Dictionary<uint, List<EffectBase>>();
    private List<EffectBase> _listEffect = new List<EffectBase>();

    //创建并播放
    public EffectOnPos PlayEffectOnPos(
        EffectMeta effectMeta, Vector3 pos, Entity agentFrom, System.Action callback = null, bool isCanHide = true)
    {
        // With no hero present, nothing plays. 225 is a squared distance, so effects from others
        // are dropped beyond 15 units of the hero, or when 4 positional effects are already
        // running. The hero's own effects, and calls with isCanHide false, skip both limits.
        Entity agent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        if (agent == null)
        {
            if (callback != null) callback();
            return null;
        }

        if (isCanHide)
        {
            if (agentFrom == null || !agentFrom.isHero)
            {
                if (_listEffectOnPos.Count >= 4 ||
                    Singleton<ToolManager>.Instance.CalcDistanceSquare(agent.GetPos(), pos, false) > 225f)
                {
                    if (callback != null) callback();
                    return null;
                }
            }
        }

        EffectOnPos effectOnPos = new EffectOnPos(effectMeta, pos, agentFrom, callback);
        _listEffectOnPos.Add(effectOnPos);

        return effectOnPos;
    }

    public EffectBullet PlayEffectBullet(int skillID, int skillIndex, int skillHitIndex, EffectMeta effectMeta,
        Entity agentFrom,
        EnumBulletTargetType bulletTargetType, Entity agentTo, Vector3 targetPos, float speed, EnumWeaponType weaponType,
        System.Action callback = null)
    {
        // The source must be initialised, and a hidden source is rejected unless it is the hero.
        if (agentFrom == null || !agentFrom.isInitFinish || (!agentFrom.isHero && agentFrom.IsHide()))
        {
            if (callback != null) callback();
            return null;
        }

        Entity agent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        if (agent == null)
        {
            if (callback != null) callback();
            return null;
        }

        // Range is measured from the hero, not the shooter. A Role target must also be initialised
        // and visible, and both target kinds must lie within 15 units (225 squared); other target
        // types skip these checks.
        if (bulletTargetType == EnumBulletTargetType.Role)
        {
            if (agentTo == null || !agentTo.isInitFinish || agentTo.IsHide())
            {
                if (callback != null) callback();
                return null;
            }

            if (Singleton<ToolManager>.Instance.CalcDistanceSquare(agent.GetPos(), agentTo.GetPos(), false) > 225f)
            {
                if (callback != null) callback();
                return null;
            }
        }
        else if (bulletTargetType == EnumBulletTargetType.Pos)
        {
            if (Singleton<ToolManager>.Instance.CalcDistanceSquare(agent.GetPos(), targetPos, false) > 225f)
            {
                if (callback != null) callback();
                return null;
            }
        }

        EffectBullet effectBullet = new EffectBullet(
            skillID, skillIndex, skillHitIndex, effectMeta, agentFrom,
            bulletTargetType, agentTo, targetPos, speed, weaponType,
            callback);
        _listEffect.Add(effectBullet);

        return effectBullet;
    }

    public EffectOnChar PlayEffectOnChar(EffectMeta effectMeta, Entity owner, System.Action callback = null,
        bool isCompulsion = false)
    {
        if (owner == null || !owner.isInitFinish || owner.IsHide())
        {
            if (callback != null) callback();
            return null;
        }

        // Each character keeps at most 4 effects in its list, counting finished ones OnUpdate has
        // not yet removed, and isCompulsion bypasses the cap. The list is created on first use and
        // stays in the dictionary even when empty.
        if (_dictEffectOnChar.ContainsKey(owner.objId) &&
            _dictEffectOnChar[owner.objId].Count >= 4 &&
            !isCompulsion)
        {
            if (callback != null) callback();
            return null;
        }

        EffectOnChar effectOnChar = new EffectOnChar(effectMeta, owner, callback);
        if (!_dictEffectOnChar.ContainsKey(owner.objId))
        {
            _dictEffectOnChar.Add(owner.objId, new List<EffectBase>());
        }

        _dictEffectOnChar[owner.objId].Add(effectOnChar);

        return effectOnChar;
    }

    public EffectOnAppr PlayEffectOnAppr(EffectMeta effectMeta, Entity owner, ApprInfo apprInfo, string color,
        System.Action callback = null)
    {
        // Appearance effects are created with no visibility, range or count checks.
        EffectOnAppr effectOnAppr = new EffectOnAppr(effectMeta, owner, apprInfo, color, callback);
        _listEffect.Add(effectOnAppr);

        return effectOnAppr;
    }

    //帧轮询
    public void OnUpdate(float deltaTime)
    {
        // Each loop runs backwards so RemoveAt never shifts an unvisited item into the current
        // index. The check follows the update, so an effect that finishes during this tick is
        // removed in the same frame.
        for (int i = _listEffectOnPos.Count - 1; i >= 0; i--)
        {
            _listEffectOnPos[i].OnUpdate(deltaTime);

            if (_listEffectOnPos[i].IsDestroy())
            {
                _listEffectOnPos.RemoveAt(i);
            }
        }

        foreach (var charEffects in _dictEffectOnChar.Values)
        {
            for (int i = charEffects.Count - 1; i >= 0; i--)
            {
                charEffects[i].OnUpdate(deltaTime);

                if (charEffects[i].IsDestroy())
                {
                    charEffects.RemoveAt(i);
                }
            }
        }

        for (int i = _listEffect.Count - 1; i >= 0; i--)
        {
            _listEffect[i].OnUpdate(deltaTime);

            if (_listEffect[i].IsDestroy())
            {
                _listEffect.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Scans bullets and appearance effects in order and returns the first bullet whose shooter id,
    /// skill id, index and hit index all match, or null.
    /// </summary>
    public EffectBullet GetSkillEffectBullet(uint ownerID, int skillId, int skillIndex, int skillHitIndex)
    {
        int i = 0,
            len = _listEffect.Count;
        while (i < len)
        {
            if (_listEffect[i] is EffectBullet)
            {
                EffectBullet effectBullet = _listEffect[i] as EffectBullet;
                if (effectBullet.agentFrom != null &&
                    effectBullet.agentFrom.objId == ownerID &&
                    effectBullet.skillId == skillId &&
                    effectBullet.skillIndex == skillIndex &&
                    effectBullet.skillHitIndex == skillHitIndex)
                {
                    return effectBullet;
                }
            }

            i++;
        }

        return null;
    }

    //销毁角色相关
    public void DestroyAgent(Entity agent)
    {
        // Calls OnDestroy but removes nothing here; removal is left to OnUpdate's IsDestroy check.
        // Positional effects in _listEffectOnPos are not touched.
        if (_dictEffectOnChar.ContainsKey(agent.objId))
        {
            for (int i = 0; i < _dictEffectOnChar[agent.objId].Count; i++)
            {
                EffectBase effect = _dictEffectOnChar[agent.objId][i];
                if (effect.owner == agent)
                {
                    effect.OnDestroy();
                }
            }
        }

        for (int i = 0, len = _listEffect.Count; i < len; i++)
        {
            // Entries of type OnPosition in this list are skipped even when the agent owns them.
            if (_listEffect[i].effectType == EnumEffectType.OnPosition)
            {
                continue;
            }

            if (_listEffect[i].owner == agent)
            {
                _listEffect[i].OnDestroy();
            }
        }
    }

    //销毁所有
    public void DestroyAll()
    {
        // Every effect gets OnDestroy before its collection is cleared, and the per-character
        // lists are emptied before the dictionary itself.
        for (int i = 0; i < _listEffectOnPos.Count; i++)
        {
            _listEffectOnPos[i].OnDestroy();
        }

        _listEffectOnPos.Clear();

        foreach (var charEffects in _dictEffectOnChar.Values)
        {
            for (int i = 0; i < charEffects.Count; i++)
            {
                charEffects[i].OnDestroy();
            }

            charEffects.Clear();
        }

        _dictEffectOnChar.Clear();

        for (int i = 0; i < _listEffect.Count; i++)
        {
            _listEffect[i].OnDestroy();
        }

        _listEffect.Clear();
    }
}
