/*
 * A character-bound effect whose behaviour all comes from EffectBase, with the hero flag taken
 * from the owner.
 */
using System;
using UnityEngine;

public class EffectOnChar : EffectBase
{
    public EffectOnChar(EffectMeta meta, Entity owner, Action finishCallback = null) :
        base(meta, owner != null && owner.isHero, owner, finishCallback)
    {
    }
}
