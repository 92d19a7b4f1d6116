/*
 * Places an effect at a fixed world position with no owner, turning it to face the same way as the
 * source entity when that entity still exists. Looping can be requested before the effect has
 * loaded. In that case the request is stored in _loopType and applied in OnEffCreate once the
 * GameObject exists; otherwise it is applied at once.
 */
using System;
using UnityEngine;

public class EffectOnPos : EffectBase
{
    private Vector3 _pos;
    protected Entity _agentFrom;
    public Entity agentFrom
    {
        get { return _agentFrom; }
    }
    private EnumLoopType _loopType;
    public EffectOnPos(EffectMeta meta, Vector3 pos,Entity agentFrom, Action finishCallback = null)
        : base(meta, agentFrom != null && agentFrom.isHero, null, finishCallback)
    {
        _pos = pos;
        _agentFrom = agentFrom;
    }

    public override void OnInitPosition()
    {
        _tfRoot.position = _pos;
        if (_agentFrom!=null && _agentFrom.isDestroy == false)
        {
            _tfRoot.rotation = _agentFrom.GetRotation();
        }
    }

    public override void OnPositionUpdate(float deltaTime)
    {}

    /// <summary>
    /// Turning looping on also restarts systems that have already stopped, so an effect that
    /// finished can start playing again.
    /// </summary>
    public void SetLoop(bool loop)
    {
        var partSystem = _tfEff.gameObject.GetComponentsInChildren<ParticleSystem>();

        foreach(var part in partSystem)
        {
            if(part.isStopped && loop)
            {
                part.Play();
            }
            var main = part.main;
            main.loop = loop;
        }
    }

    public void IsLoop(bool loop)
    {
        if(_isLoadFinish)
        {
            SetLoop(loop);
        } else
        {
            if(loop)
            {
                _loopType = EnumLoopType.SetLoop;
            }else
            {
                _loopType = EnumLoopType.SetNoLoop;
            }
        }
    }

    /// <summary>
    /// The base call runs first, so the effect object exists before the deferred loop setting is
    /// applied to it.
    /// </summary>
    public override void OnEffCreate(GameObject go, object info)
    {
        base.OnEffCreate(go, info);

        if (_loopType != EnumLoopType.Null)
        {
            if (_loopType == EnumLoopType.SetLoop)
            {
                SetLoop(true);
            }
            else
            {
                SetLoop(false);
            }
        }
    }

    /// <summary>
    /// Moves the root after creation; OnPositionUpdate never changes the position by itself.
    /// </summary>
    public void SetPos(Vector3 pos)
    {
        _tfRoot.position = pos;
    }
}
