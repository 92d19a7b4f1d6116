/*
 * A projectile effect that starts at a bone on the shooter and moves each frame toward either a
 * target entity or a fixed world position. Hurt records are queued on it through SetHurt or
 * AddHurt before it lands. On arrival DoHurt hands each record to CharModule and the effect
 * destroys itself. If the shooter disappears mid-flight, the hurt is applied at once. Hidden
 * entities are handled by lifting the positions involved 10000 units on the y axis.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectBullet : EffectBase
{

    private int _skillId;
    private int _skillIndex;
    private int _skillHitIndex;
    private Entity _agentFrom;
    private EnumBulletTargetType _bulletTargetType;
    private Vector3 _targetPos;
    private float _speed;
    private EnumWeaponType _weaponType;
    private Queue<NetCmd.ObjHurtInfo> _hurt;

    public int skillId
    {
        get { return _skillId; }
    }

    public int skillIndex
    {
        get { return _skillIndex; }
    }
    public int skillHitIndex
    {
        get { return _skillHitIndex; }
    }
    public Entity agentFrom
    {
        get { return _agentFrom; }
    }
    /// <summary>
    /// The target entity is passed to the base as its owner, so _owner below means the target,
    /// while the hero flag comes from the shooter.
    /// </summary>
    public EffectBullet(int skillId, int skillIndex, int skillHitIndex, EffectMeta meta, Entity agentFrom, EnumBulletTargetType bulletTargetType, Entity agentTo, Vector3 targetPos, float speed,EnumWeaponType weaponType ,Action finishCallback = null)
        : base(meta, agentFrom != null && agentFrom.isHero, agentTo, finishCallback)
    {
        this._skillId = skillId;
        this._skillIndex = skillIndex;
        this._skillHitIndex = skillHitIndex;
        this._agentFrom = agentFrom;
        this._bulletTargetType = bulletTargetType;
        this._targetPos = targetPos;
        this._speed = speed;
        this._weaponType = weaponType;
    }

    public override void OnInitPosition()
    {
        // Progress marker that tells the catch block's log how far setup got before an exception.
        int dot = 0;
        try
        {
            if (_owner == null || _owner.isDestroy || !_owner.isInitFinish)
            {
                OnDestroy();
                return;
            }

            dot = 1;
            if (_agentFrom == null || _agentFrom.isDestroy || !_agentFrom.isInitFinish)
            {
                OnDestroy();
                return;
            }     

            dot = 2;

            // Bone is read as "type|boneName"; a missing '|' or a non-numeric type throws and
            // lands in the catch, which destroys the effect.
            if (!string.IsNullOrEmpty(_meta.Bone))
            {
                var strs = _meta.Bone.Split('|');

                var appType = (EnumApprType)int.Parse(strs[0]);
                string boneName = strs[1];
                if (appType == EnumApprType.Weapon && _agentFrom.objType == ObjType.Player)
                {
                    dot = 3;
                    if (_agentFrom.GetComponent<ComPlayer>().GetJob() == EnumJob.Valkyrie && 
                        _weaponType == EnumWeaponType.Ether)
                    {     
                        boneName = "Bone-Weapon_Right";
                    }
                }

                dot = 4;
                var comChar = _agentFrom.GetComponent<ComChar>();
                // The parsed appearance type is overwritten here, so it only matters for the
                // Valkyrie Ether bone swap above; the bone is always looked up on the default
                // appearance.
                appType = comChar.GetDefaultApprType();
                var tfBone = comChar.FindBone(appType, boneName);
                if (tfBone != null)
                {
                    dot = 5;
                    _tfRoot.position = tfBone.position;
                }
                else
                {
                    dot = 6;
                    _tfRoot.position = _agentFrom.GetPos();
                    Logger.LogError(string.Format("[特效] {0} 在 {1} 身上未找到跟随骨骼 {2}", _meta.Path, _agentFrom.GetGameObjectName(), _meta.Bone));
                }
            }
            else
            {
                _tfRoot.position = _agentFrom.GetPos();
                dot = 7;
            }

            // A hidden shooter still fires, but the bullet starts 10000 units up so it is out of
            // view.
            if(_agentFrom.IsHide())
            {
                dot = 8;
                var rootPos = _tfRoot.position;
                var add = new Vector3(0, 10000, 0);
                rootPos += add;
                _tfRoot.position = rootPos;
            }

            _tfRoot.rotation = _agentFrom.GetRotation();
		}
        catch (Exception e)
        {
            Logger.LogError("OnInitPosition 失败Dot = " + dot + " msg"+e.Message);
            OnDestroy();
        }
    }

    /// <summary>
    /// Called every frame; the step is speed times deltaTime, e.g. speed 20 at deltaTime 0.05 moves
    /// 1 unit, and MoveTowards never overshoots the goal.
    /// </summary>
    public override void OnPositionUpdate(float deltaTime)
    {
        // 如果是实体
        if (_bulletTargetType == EnumBulletTargetType.Entity)
        {
            // If the target is gone, the bullet vanishes without applying any hurt.
            if (_owner == null || _owner.isDestroy || !_owner.isInitFinish)
            {
                OnDestroy();
                return;
            }
            // If only the shooter is gone, the hurt is still applied before the bullet is removed.
            if (_agentFrom == null || _agentFrom.isDestroy || !_agentFrom.isInitFinish)
            {
                DoHurt();
                OnDestroy();
                return;
            }

            var comChar = _owner.GetComponent<ComChar>();
     
            var tfBname = comChar.FindBone(comChar.GetDefaultApprType(), "Bip01 Spine2");
            if(tfBname == null)
            {
                Logger.LogError("[特效] " + _meta.Path + " 未找到受击挂点 Bip01 Spine2");
                DoHurt();
                OnDestroy();
                return;
            }
             
            // The goal is re-read each frame, so the bullet tracks a moving target.
            var to = tfBname.position;
    
            if (_owner.IsHide())
            {
              

                var add = new Vector3(0, 10000, 0);
               to += add;
            }

            float tmpSpeed = _speed * deltaTime;
            _tfRoot.position = Vector3.MoveTowards(_tfRoot.position, to, tmpSpeed);
            var rotation = _tfRoot.rotation;
            var pos = to - _tfRoot.position;

            // A zero direction has no defined look rotation, so the previous rotation is kept once
            // the bullet sits on the goal.
            if (pos.x != 0 || pos.y != 0 || pos.z != 0)
            {
                rotation.SetLookRotation(pos);
            }

            _tfRoot.rotation = rotation;

			// Arrival within 0.001 units counts as a hit.
			if (Vector3.Distance(_tfRoot.position, to) < 0.001f)
            {
                DoHurt();
                OnDestroy();
                return;
            }
        }
        else if (_bulletTargetType == EnumBulletTargetType.Pos)
        {
            float tmpSpeed = _speed * deltaTime;
            _tfRoot.position = Vector3.MoveTowards(_tfRoot.position, _targetPos, tmpSpeed);

            if (Vector3.Distance(_tfRoot.position, _targetPos) < 0.001f)
            {
                // The hit effect is spawned at the bullet's final position even when its type
                // check fails; the mismatch is only logged.
                if (_meta.HitEffectId > 0)
                {
                    var meta = Singleton<DaoManager>.Instance.Query(DBName.EffectDB, _meta.HitEffectId) as EffectMeta;
                    if (meta.Type != EnumEffectType.OnPosition)
                    {
                        Logger.LogError("命中坐标特效类型错误");
                    }
                    Singleton<EffectManager>.Instance.PlayEffectOnPos(meta, _tfRoot.position, _agentFrom);
                }
                DoHurt();
                OnDestroy();
            }
        }
    }

    /// <summary>
    /// With a positive DelayDestroy, particle systems are stopped so emitted particles can finish,
    /// and the effect is destroyed after that delay; otherwise it is destroyed at once.
    /// </summary>
    public  void DestroyEffect()
    {
        if(_meta.DelayDestroy>0)
        {
            var arr = _tfEff.GetComponentsInChildren<ParticleSystem>();
            foreach (var item in arr)
            {
                item.Stop();
            }
            Singleton<TimeManager>.Instance.DelayDoByTime(_meta.DelayDestroy, () => { OnDestroy(); });
        }else
        {
            OnDestroy();
        }
    }
    /// <summary>
    /// Drains and then nulls the queue, so a second call applies nothing and each record is applied
    /// once.
    /// </summary>
    public void DoHurt()
    {
        if (_hurt != null)
        {
            while (_hurt.Count > 0)
            {
                Singleton<CharModule>.Instance.DoHurt(_hurt.Dequeue());
            }
            _hurt = null;
        }
    }

    /// <summary>
    /// Copies the caller's records and clears the caller's queue, so they are owned only by this
    /// bullet; any previously queued records are replaced.
    /// </summary>
    public void SetHurt(Queue<NetCmd.ObjHurtInfo> hurt)
    {
        _hurt = new Queue<NetCmd.ObjHurtInfo>(hurt);
		hurt.Clear();
	}

	/// <summary>
	/// Creates the queue on first use so records can be added without a prior SetHurt.
	/// </summary>
	public void AddHurt(NetCmd.ObjHurtInfo hurt)
    {
        if(_hurt == null)
            _hurt = new Queue<NetCmd.ObjHurtInfo>();
		_hurt.Enqueue(hurt);
	}
}
