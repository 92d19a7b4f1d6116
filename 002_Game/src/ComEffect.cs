/*
 * Maps action types to effect ids and plays effects from the EffectDB table on or at the owning
 * agent. InitAction fills the map, PlayActionEffect and PlayListEffect look up ids, and PlayEffect
 * chooses where each effect appears from its meta Type.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Proto;

public class ComEffect : ComBase
{
    protected Dictionary<EnumActionType, int> _dictActionEffId = new Dictionary<EnumActionType, int>();

    protected override void OnInit(object data)
    {
    }

    public override void OnUpdate(float deltaTime)
    {
    }

    /// <summary>
    /// Any existing entry is replaced. An id of zero or less only removes the entry: for example,
    /// InitAction(type, 0) clears that type's effect.
    /// </summary>
    public void InitAction(EnumActionType actionType, int effectId)
    {
        if (_dictActionEffId.ContainsKey(actionType))
        {
            _dictActionEffId.Remove(actionType);
        }
        if (effectId > 0)
        {
            _dictActionEffId.Add(actionType, effectId);
        }
    }

    public void PlayActionEffect(EnumActionType actionType)
    {
        if (_dictActionEffId.TryGetValue(actionType, out var effectId))
        {
            PlayEffect(effectId);
        }
    }

    /// <summary>
    /// Plays the ids in list order; PlayEffect skips ids of zero or less.
    /// </summary>
    public void PlayListEffect(List<int> listEffect)
    {
        for (int i = 0; i < listEffect.Count; i++)
        {
            PlayEffect(listEffect[i]);
        }
    }

    /// <summary>
    /// Ids of zero or less, and ids with no EffectMeta, are ignored. OnPosition plays at the
    /// agent's current position even before it is initialised. OnOwner needs the agent initialised,
    /// and OnOwnerPos also needs it visible. Any other Type plays nothing.
    /// </summary>
    public void PlayEffect(int effectId)
    {
        if (effectId > 0)
        {
            var effectMeta = DaoManager.Instance.Query(DBName.EffectDB, effectId) as EffectMeta;
            if (effectMeta != null)
            {
                if (effectMeta.Type == EnumEffectType.OnPosition)
                {
                    EffectManager.Instance.PlayEffectOnPos(effectMeta, _agent.GetPos(), _agent);
                }
                else if (effectMeta.Type == EnumEffectType.OnOwner)
                {
                    if (_agent.isInitFinish)
                    {
                        EffectManager.Instance.PlayEffectOnChar(effectMeta, _agent);
                    }
                }
                else if (effectMeta.Type == EnumEffectType.OnOwnerPos)
                {
                    if (_agent != null && _agent.isInitFinish && !_agent.IsHide())
                    {
                        EffectManager.Instance.PlayEffectOnPos(effectMeta, _agent.GetPos(), _agent);
                    }
                }
            }
        }
    }
}
