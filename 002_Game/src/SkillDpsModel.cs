/*
 * Measures skill damage over a timed window in abattoir maps. Start opens the window and schedules
 * End. ReCode adds damage per skill while the window is open and schedules a throttled change
 * broadcast. End shows SkillDpsView and broadcasts the end state, while Stop and Clear cancel
 * without either. SkillDpsData keeps each skill's damage per attack index and derives its DPS and
 * share from the model's totals.
 */
using System;
using System.Collections.Generic;

public class SkillDpsModel : Singleton<SkillDpsModel>
{
    double _startTime;
    double _endTime;
    int _damageTime;    
    long _damage;
    private Dictionary<int, SkillDpsData> _dpsData = new Dictionary<int, SkillDpsData>();       
    int _normalAtkId;
    Timer _timer;
    Timer _timerSkillDpsChange;

    /// <summary>
    /// 开始Dps统计
    /// </summary>
    /// <param name="time">总计时，单位：秒</param>
    public void Start(int time)
    {        
        _damageTime = time;
        // The window spans _damageTime seconds of server time from now, and End runs when it
        // expires.
        _startTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble;
        _endTime = _startTime + _damageTime;        
        _damage = 0;
        _normalAtkId = 0;   
        _dpsData.Clear();
        _timer = Singleton<TimeManager>.Instance.DelayDoByTime(_damageTime, End);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.SkillDpsState, EnumDpsState.Start);
    }

    public void Stop()
    {
        if (_timerSkillDpsChange != null)
        {
            _timerSkillDpsChange.Stop();
            _timerSkillDpsChange = null;
        }

        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
            // _endTime is cleared only when a window was running; GetState reads this value.
            _endTime = 0;            
        } 
    }

    public void End()
    {
        if (_timerSkillDpsChange != null)
        {
            _timerSkillDpsChange.Stop();
            _timerSkillDpsChange = null;
        }

        // The _timer check makes End show the panel and broadcast only once; calls after that, or
        // after Stop, do nothing.
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
            _endTime = 0;
            
            if(!MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.SkillDpsView))
            {
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SkillDpsView);
            }  
            
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.SkillDpsState, EnumDpsState.End);
        }      
    }

    public void ReCode(int skillId, long skillDamage, int attackIndex)
    {
        if(!Singleton<MapModel>.Instance.IsAbattoirMap())
        {
            return;
        }
        // Damage after the window, or after Stop or Clear has zeroed _endTime, is ignored.
        if (Singleton<TimeManager>.Instance.ServerTimeSecDouble > _endTime)
        {
            return;
        }

        int id = skillId;
        // Every normal-attack id is folded into the first one seen since Start, so all normal
        // attacks share one entry.
        if (Singleton<SkillModule>.Instance.IsNormalAttackSkillId(skillId))
        {
            if (_normalAtkId == 0)
            {
                _normalAtkId = skillId;
            }
            else
            {
                id = _normalAtkId;
            }          
        }
        
        SkillDpsData data;
        if (!_dpsData.TryGetValue(id, out data))
        {
            data = new SkillDpsData(id);
            _dpsData.Add(id, data); 
        }
      
        _damage += skillDamage;
        data.ReCode(skillDamage, attackIndex);
        // Only one broadcast is pending at a time: the first hit schedules it 0.5 s ahead, and
        // later hits in that gap share it.
        if(_timerSkillDpsChange == null)
        {
            _timerSkillDpsChange = Singleton<TimeManager>.Instance.DelayDoByTime(0.5f, DelayBroadcastDpsChange);
        }
    }

    private void DelayBroadcastDpsChange()
    {
        if (_timerSkillDpsChange != null)
        {
            _timerSkillDpsChange.Stop();
            _timerSkillDpsChange = null;
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.SkillDpsChange);
    }

    public double GetEndTime()
    {
        return _endTime;
    }

    public EnumDpsState GetState()
    {
        EnumDpsState state = EnumDpsState.None;
        // Any nonzero _endTime counts as running.
        if(_endTime != 0)
        {
            state = EnumDpsState.PlayIng;            
        }
        return state;
    }

    public long GetDamage()
    {
        return _damage;
    }

    public int GetDps()
    {
        // Divides total damage by elapsed time and rounds up; for example, 12,345 damage after a
        // 10 s window gives 1234.5, reported as 1235.
        return (int)Math.Ceiling(_damage * 1.0f / GetPlayTime());
    }

    public double GetPlayTime()
    {
        // Capped at the window length, so DPS stops falling after the window ends.
        return Math.Min(Singleton<TimeManager>.Instance.ServerTimeSecDouble - _startTime, _damageTime);
    }
    
    public Dictionary<int, SkillDpsData> GetDpsData()
    {
        return _dpsData;
    }

    public void Clear()
    {
        _endTime = 0;
        _damageTime = 0;
        _damage = 0;
        _normalAtkId = 0;
        _dpsData.Clear();
        Stop();
    }

    public override void Dispose()
    {
    }
}

public class SkillDpsData
{
    public int skillId { get; private set; }
    public int relCount { get; private set; }
    public Dictionary<int, long> damageDic { get; private set; }
    long _lastSumDamage;
    long _damage;

    public SkillDpsData(int id)
    {
        skillId = id;
        relCount = 0;
        damageDic = new Dictionary<int, long>();        
    }

    /// <summary>
    /// Damage is summed per attackIndex, zero or negative amounts are ignored, and relCount becomes
    /// the number of distinct indices.
    /// </summary>
    public void ReCode(long addDamage, int attackIndex)
    {
        if(addDamage <= 0)
        {
            return;
        }
        long oldDamage;
        if (damageDic.TryGetValue(attackIndex, out oldDamage))
        {
            damageDic[attackIndex] = oldDamage + addDamage;
        }
        else
        {
            damageDic.Add(attackIndex, addDamage);
        }
        relCount = damageDic.Count;        
    }

    public long GetDamage()
    {
        // Recomputes the sum over damageDic when the time check passes, and otherwise returns the
        // cached total.
        if (Singleton<TimeManager>.Instance.ServerTimeSecDouble - _lastSumDamage > 0.5)
        {
            _damage = 0;
            foreach(var value in damageDic.Values)
            {
                _damage += value;
            }
        }
        return _damage;
    }

    public int GetDps()
    {
        return (int)Math.Ceiling(GetDamage() * 1.0f / Singleton<SkillDpsModel>.Instance.GetPlayTime());
    }

    public float GetPer()
    {
        // Gives the percentage of the model's total damage; for example, 300 out of 1,200 gives
        // 25.
        return GetDamage() * 1.0f / Singleton<SkillDpsModel>.Instance.GetDamage() * 100;
    }
}
