/*
 * Attaches an effect under a loaded appearance, either at its root transform or at a named bone,
 * then applies the meta's local scale, offset and angle. When a color code is given, it overrides
 * the start color of every particle system in the effect. Position updates do nothing, so the
 * effect simply follows its parent.
 */
using System;
using UnityEngine;

public class EffectOnAppr : EffectBase
{
    private ApprInfo _apprInfo;
    private string _color;

    public EffectOnAppr(EffectMeta meta, Entity owner, ApprInfo apprInfo, string color, Action finishCallback = null)
        : base(meta, owner != null && owner.isHero, owner, finishCallback)
    {
        _apprInfo = apprInfo;
        _color = color;
    }

    public override void FindBone(PropertyData.Property prop = null,uint objId = 0)
    {
        // Returns without destroying while the effect or the appearance is still loading, so it
        // can be called again later.
        if (_tfRoot == null || _apprInfo == null || _apprInfo.isLoadFinish == false)
        {
            return;
        }

        if (_owner == null || _owner.isDestroy || !_owner.isInitFinish)
        {
            OnDestroy();
            return;
        }

        if (string.IsNullOrEmpty(_meta.Bone))
        {
            _tfRoot.SetParent(_apprInfo.transform);
        } else
        {
            // The bone name is the part after '|' in the meta's Bone string.
            _tfRoot.SetParent(_apprInfo.FindBone(_meta.Bone.Split('|')[1]));
        }

        _tfRoot.localScale = Vector3.one * _meta.Scale;
        _tfRoot.localPosition = _meta.Offset;
        var rotation = Quaternion.identity;
        // Angle is applied as Euler angles in degrees.
        rotation.eulerAngles = _meta.Angle;
        _tfRoot.localRotation = rotation;

        ChangeColor();
    }

    public override void OnPositionUpdate(float deltaTime)
    {

    }

    private void ChangeColor()
    {
        // An empty or null color leaves the prefab's own particle colors unchanged.
        if (string.IsNullOrEmpty(_color))
        {
            return;
        }

        var particleSystems = _tfEff.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0, count = particleSystems.Length; i < count; i++)
        {
            var main = particleSystems[i].main;
            main.startColor = Singleton<ToolManager>.Instance.GetColorByCode(_color);
        }
    }
}
