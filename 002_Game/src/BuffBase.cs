/*
 * Represents one buff on one entity on the client. It is built either from a server BuffOrStatus
 * message or from a buff id, sender and stack count. It looks up its BuffMeta, and for the message
 * path its BuffCombinationMeta, turns the remaining milliseconds into an absolute end time in
 * server seconds, and plays the buff effect on the owner once the owner has finished initialising.
 * Later messages refresh the timing and stacks through UpdateInfo. IsClientRemove lets the holder
 * drop buffs whose removal never arrived, and OnDestroy releases the effect. Most getters read
 * _buffMeta directly, so they need a meta that was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NetCmd;
using UnityEngine;

public class BuffBase
{
    #region Var

    /// <summary>
    /// 角色身上的Buff总体的变化信息放到CharManager里，这里操作具体某一个单体Buff
    /// </summary>

    private Entity _owner;
    /// <summary>
    /// In the id-based constructor, ids of 100000 or more resolve their meta by integer division,
    /// so 250003 queries BuffDB with 2.
    /// </summary>
    private int _buffId;
    private int _combinationId;
    private uint _sendObjID;
    /// <summary>
    /// Stack count, replaced wholesale by either UpdateInfo overload.
    /// </summary>
    private uint _buffOverlapCount;
    private BuffMeta _buffMeta;
    private BuffCombinationMeta _buffCombinationMeta;
    private bool _isDestroy;
    /// <summary>
    /// State values copied from the message; GetBuffBuffDes checks it for 28.
    /// </summary>
    private List<uint> _listState = new List<uint>();
    /// <summary>
    /// Absolute server time in seconds; -1 marks a buff with no expiry, which IsClientRemove never
    /// times out.
    /// </summary>
    private double _endTime = -1;
    /// <summary>
    /// Server time at which the current _timeRemain arrived; it stays -1 for the id-based
    /// constructor.
    /// </summary>
    private double _addTime = -1;

    /// <summary>
    /// Handle to the effect playing on the owner, or null when none was started.
    /// </summary>
    private EffectBase _effect;
    /// <summary>
    /// Remaining time in milliseconds, as sent; -1 when built without server timing.
    /// </summary>
    private int _timeRemain;

    #endregion

    #region Get

    /// <summary>
    /// 获取buff的CombinationId
    /// </summary>
    public int GetBuffCombinationId()
    {
        return _combinationId;
    }


    public int GetBuffId()
    {
        return _buffId;
    }

    public uint GetSendObjID()
    {
        return _sendObjID;
    }
  

    public string GetBuffName()
    {
        return _buffMeta.Name;
    }

    public BuffReplaceData GetBuffReplaceData()
    {
        return _buffMeta.buffReplaceData;
    }

    public EnumBuffShowType GetBuffShowType()
    {
        return _buffMeta.ShowType;
    }

    /// <summary>
    /// An IconId of "12" gives "UI/Icon/Buff/12.png"; a missing IconId gives an empty string rather
    /// than a path.
    /// </summary>
    public string GetBuffIconUrl()
    {
        if(string.IsNullOrEmpty(_buffMeta.IconId))
        {
            return "";
        }
        return string.Format("UI/Icon/Buff/{0}.png", _buffMeta.IconId);
    }

    public string GetBuffBuffDes()
    {
        var des = _buffMeta.BuffDes;
        // With state 28 the description's placeholder is filled from the season medal slot
        // attributes; only slotDic entries are listed.
        if (GetListState().Contains(28))
        {
            Dictionary<int, int> medalDic = new Dictionary<int, int>();
            Dictionary<int, int> slotDic = new Dictionary<int, int>();
            StringBuilder sb = new StringBuilder();
            Singleton<SeasonMedalModel>.Instance.GetAttrs(ref medalDic, ref slotDic);
            foreach (var kv in slotDic)
            {
                var propCode = kv.Key;
                var propValue = kv.Value;
                // Each entry is written as name, "+", formatted value and a comma, so two entries
                // give "A+5,B+3," before the trim below.
                sb.Append(Singleton<ToolManager>.Instance.GetPropNameById(propCode)).Append("+").Append(Singleton<ToolManager>.Instance.GetPropValueById((PropCode)propCode, propValue)).Append(",");
            }
            if (sb.Length > 0) {
                sb.Remove(sb.Length - 1, 1);
            }
            
            des = string.Format(_buffMeta.BuffDes, sb.ToString());
        }
        else
        {
            // Otherwise the value comes from the combination's DesVal keyed by this buff's meta
            // id; with no combination or no entry, the raw BuffDes is returned.
            if (_buffCombinationMeta != null && _buffCombinationMeta.DesVal.TryGetValue(_buffMeta.Id, out var buffVal))
            {
                des = string.Format(_buffMeta.BuffDes, buffVal);
            }
        }

        return des;
    }

    public int GetActionId()
    {
        return _buffMeta.ActionId;
    }

    public bool GetBuffShow()
    {
        return _buffMeta.BuffShow;
    }

    public bool GetIsShow()
    {
        return _buffMeta.IsShow;
    }

    public double GetEndTime()
    {
        return _endTime;
    }

    public double GetAddTime()
    {
        return _addTime;
    }

    public uint GetOverlapCount()
    {
        return _buffOverlapCount;
    }

    public float GetBuffLastTime()
    {
        return _buffMeta.LastTime;
    }

    /// <summary>
    /// Returns the live list, so changes made by a caller alter this buff's state.
    /// </summary>
    public List<uint> GetListState()
    {
        return _listState;
    }
    

    public int GetTimeRemain()
    {
        return _timeRemain;
    }

    #endregion

    public BuffBase(BuffOrStatus buffData, Entity owner)
    {
        _owner = owner;
        _buffId = buffData.BuffId;
        _combinationId = buffData.CombinationId;
        _sendObjID = buffData.SendobjID;
        _timeRemain = buffData.TimeRemain;
        _buffOverlapCount = buffData.BuffOverlapCount;
        for (int i = 0, iMax = buffData.BuffState.Count; i < iMax; ++i)
        {
            _listState.Add(buffData.BuffState[i].BuffState_);
        }

        _buffMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffDB, _buffId, true) as BuffMeta;
        _buffCombinationMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, _combinationId, false) as BuffCombinationMeta;
        _addTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble;
        if(_buffMeta != null)
        {
            if (_buffMeta.Duration > 0)
            {
                // TimeRemain 5000 at server time 1000.0 gives an end time of 1005.0.
                _endTime = buffData.TimeRemain * 0.001f + Singleton<TimeManager>.Instance.ServerTimeSecDouble;
            }
            else
            {
                _endTime = -1;
            }
            if (_buffMeta.EffectId > 0)
            {
                var effectMeta = Singleton<DaoManager>.Instance.Query(DBName.EffectDB, _buffMeta.EffectId, true) as EffectMeta;
                // When the owner is not yet initialised, no effect starts here;
                // LoadEffectOnCharInitFinish plays it later.
                if (effectMeta != null && _owner.isInitFinish)
                    _effect = Singleton<EffectManager>.Instance.PlayEffectOnChar(effectMeta, _owner, null, true);
            }
        }
    }

    /// <summary>
    /// Built without server timing or a combination id, so this buff never expires on the client
    /// and its description stays the raw BuffDes.
    /// </summary>
    public BuffBase(int buffId, uint sendObjId, uint buffOverlapCount, Entity owner)
    {
        _owner = owner;
        _buffId = buffId;
        _sendObjID = sendObjId;
        _buffOverlapCount = buffOverlapCount;
        _endTime = -1;
        _timeRemain = -1;
        if (_buffId >= 100000)
        {
            _buffMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffDB, _buffId / 100000, true) as BuffMeta;
        }
        else
        {
            _buffMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffDB, _buffId, true) as BuffMeta;
        }

        if(_buffMeta != null && _buffMeta.EffectId > 0)
        {
            var effectMeta = Singleton<DaoManager>.Instance.Query(DBName.EffectDB, _buffMeta.EffectId, true) as EffectMeta;
            if (effectMeta != null && _owner.isInitFinish)
                _effect = Singleton<EffectManager>.Instance.PlayEffectOnChar(effectMeta, _owner, null, true);
        }
    }
    
    public void OnUpdate(float deltaTime)
    {
        if (_isDestroy)
            return;
    }

    /// <summary>
    /// 是否超时，始终没有收到移除Buff的操作
    /// </summary>
    public bool IsClientRemove()
    {
        if (_isDestroy)
        {
            return true;
        }

        // Gives the server a 3-second grace: an end time of 1005.0 is dropped once server time
        // passes 1008.0.
        if (_endTime > 0d && _endTime + 3 < Singleton<TimeManager>.Instance.ServerTimeSecDouble)
        {
            Logger.Log($"objId{_owner.objId} Buff超时没收到移除同步，前端主动移除 BuffId {_buffId} CombinationId {_combinationId}");
            return true;
        }
        return false;
    }


    public void UpdateInfo(BuffOrStatus buffData)
    {
        // This re-bases the end time on the fresh TimeRemain, which is kept with the time it
        // arrived.
        _timeRemain = buffData.TimeRemain;
        _addTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble;
        // Unlike the constructors, this reads _buffMeta without a null check, so the meta must
        // have been found.
        if (_buffMeta.Duration > 0)
        {
            _endTime = buffData.TimeRemain * 0.001f + Singleton<TimeManager>.Instance.ServerTimeSecDouble;
        }
        else
        {
            _endTime = -1;
        }
        _buffOverlapCount = buffData.BuffOverlapCount;
    }

    /// <summary>
    /// Changes only the stack count and leaves the timing unchanged.
    /// </summary>
    public void UpdateInfo(uint buffOverlapCount)
    {
        _buffOverlapCount = buffOverlapCount;
    }

    public void OnDestroy()
    {
        if (_isDestroy)
            return;
        if (_effect != null)
        {
            // The reference is cleared after release so that a repeated call does not destroy the
            // same effect twice.
            _effect.OnDestroy();
            _effect = null;
        }
    }

    /// <summary>
    /// 模型层级的priority比特效要低，所以延后模型下载时间
    /// </summary>
    public void LoadEffectOnCharInitFinish()
    {
        // The old effect is released first, so that calling this again does not leave two copies
        // playing.
        if (_effect != null)
        {
            _effect.OnDestroy();
            _effect = null;
        }
        if (_buffMeta != null)
        {
            // A buff built without server timing (_timeRemain -1) keeps no expiry.
            if (_buffMeta.Duration > 0 && _timeRemain >= 0)
            {
                // _timeRemain is the value last received, counted from the time it arrived.
                _endTime = _timeRemain * 0.001f + _addTime;
            }
            else
            {
                _endTime = -1;
            }
           
            if (_buffMeta.EffectId > 0)
            {
                var effectMeta = Singleton<DaoManager>.Instance.Query(DBName.EffectDB, _buffMeta.EffectId, true) as EffectMeta;
                if (effectMeta != null && _owner.isInitFinish)
                    _effect = Singleton<EffectManager>.Instance.PlayEffectOnChar(effectMeta, _owner, null, true);
            }
        }
    }
}
