/*
 * Tracks the buffs on an entity and applies their client-side effects. Server buff messages
 * (OnBuffChange) and property updates (OnBuffChangeByProperty) add, update or remove BuffBase
 * objects. AddBuffDispose and DelBuffDispose keep the main list and three indexes, by combination
 * id, action id and buff state, in step. The first buff entering an action or state group starts
 * its action or effect, and the last one leaving undoes it. OnUpdate runs each buff, drops those
 * that flag themselves for client removal, and eases the entity toward a fixed position after a
 * no-move state starts. UI listeners hear of changes through EntityBuffChange broadcasts.
 */
using UnityEngine;
using System.Collections.Generic;
using Google.Protobuf.Collections;

using PerProperty = NetCmd.PerProperty;

public class ComBuff : ComBase
{
    /// <summary>
    /// All current buffs in insertion order. GetBuff returns the first buff with a given id, and
    /// ClearBuff removes from the front.
    /// </summary>
    private List<BuffBase> _listBuff = new List<BuffBase>();
    /// <summary>
    /// Combination id to buffs. Emptied lists are left in place, which is why IsInCombinationId
    /// checks Count rather than the key.
    /// </summary>
    private Dictionary<int, List<BuffBase>> _dictCombination = new Dictionary<int, List<BuffBase>>();
    /// <summary>
    /// Action id to buffs. A key exists only while its list is non-empty: creating it plays the
    /// action, and removing it stops the action.
    /// </summary>
    private Dictionary<int, List<BuffBase>> _dictAction = new Dictionary<int, List<BuffBase>>();
    /// <summary>
    /// State to buffs. A key exists only while at least one buff carries that state, so IsInState
    /// can just test the key.
    /// </summary>
    private Dictionary<EnumBuffState, List<BuffBase>> _dictBuffState = new Dictionary<EnumBuffState, List<BuffBase>>();

    /// <summary>
    /// Position easing started by BUFF_NOMOVE on a non-hero: target position and frames left.
    /// </summary>
    private bool _isFixPosWhenNoMove;
    private Vector3 _fixPos;
    private int _leftFixPosFrame;
    protected override void OnInit(object data)
    {
    }
    #region 生命周期

    public override void OnUpdate(float deltaTime)
    {
        int delCount = 0;
        // Walks backwards so that removing an entry does not shift the entries still to be
        // visited.
        for (int i = _listBuff.Count - 1; i >= 0; --i)
        {
            if (_listBuff[i].IsClientRemove())
            {
                ++delCount;
                DelBuff(_listBuff[i].GetBuffId());
            }
            else
            {
                _listBuff[i].OnUpdate(deltaTime);
                
            }
        }
        if (delCount > 0)
        {
            // One broadcast covers however many buffs were dropped this frame.
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.EntityBuffChange, _agent.objId);
        }

        if (_isFixPosWhenNoMove)
        {
            if (_leftFixPosFrame > 1)
            {
                Vector3 curPos = _agent.GetPos();
                // Each frame leaves 1/n of the remaining gap, where n is _leftFixPosFrame. With a
                // gap of 6 and n=6 the gap becomes 1; with n=5 it becomes 0.2. When n reaches 1,
                // the else branch snaps exactly to _fixPos and ends the easing.
                Vector3 pos = (_fixPos - curPos) * (_leftFixPosFrame - 1) / _leftFixPosFrame + curPos;
                _agent.SetPos(pos);
                --_leftFixPosFrame;
            }
            else
            {
                _agent.SetPos(_fixPos);
                _isFixPosWhenNoMove = false;
            }
        }
    }

    #endregion

    public void OnBuffChange(NetCmd.BuffOrStatus buffData)
    {
        // The UI broadcast at the end is skipped here as well.
        if (_agent.GetComponent<ComChar>(true).IsDeadState())
        {
            // 角色死亡，服务器会发送删除buff协议
            // 但是前端此时不会立即移除死亡buff，需要等死亡动作播放完毕才行
            // 死亡播放结束后的翻滚动作若是代码层播则使用OnDeadMoveEnd逻辑移除buff
            // 若是服务器guard控制则死亡播放完需要等待服务器顶号通知，这样流程比较长
            // 所以优先前端自己移除，从而提升体感
            return;
        }

        // AddOrDel is 1 to add, 2 to delete, 3 to update. Any other value changes nothing but
        // still broadcasts.
        if (buffData.AddOrDel == 1)
        {
            AddBuff(buffData);
        }
        else if (buffData.AddOrDel == 2)
        {
            DelBuff(buffData);
        }
        else if (buffData.AddOrDel == 3)
        {
            UpdateBuff(buffData);
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.EntityBuffChange, _agent.objId);
    }
    public List<BuffBase> GetBuffList()
    {
        // Returns a copy, so callers can iterate it while buffs are added or removed.
        return new List<BuffBase>(_listBuff);
    }

    //服务器数据接口处理分发
    #region ECS数据接口

    private void AddBuff(NetCmd.BuffOrStatus buffData)
    {
        BuffBase newBuff = new BuffBase(buffData, _agent);
        AddBuffDispose(newBuff);
    }

    private void AddBuffDispose(BuffBase buff)
    {
        // The same-id buff is looked up before the new buff is added, so the new one cannot match
        // itself.
        BuffBase sameBuff = GetBuff(buff.GetBuffId());
        // Tips appear only when the state is not yet held. The check runs before the same-id buff
        // is removed, so replacing a buff that already carries the state shows no tip.
        if (buff.GetListState().Contains((uint)EnumBuffState.BUFF_NOFLY)&&!_dictBuffState.ContainsKey(EnumBuffState.BUFF_NOFLY))
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingError_20");
        }
        if (buff.GetListState().Contains((uint)EnumBuffState.BUFF_NORIDE)
            && !_dictBuffState.ContainsKey(EnumBuffState.BUFF_NORIDE))
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("RidingError_12");
        }
        if (sameBuff != null)
        {
            // The existing buff's replace flag decides. For Overlap, OverlapPartTime and None the
            // old buff is removed first. For any other flag both stay, the list can hold two buffs
            // with one id, and GetBuff then returns the older one.
            if (sameBuff.GetBuffReplaceData().flag == EnumBuffReplaceFlag.Overlap 
                || sameBuff.GetBuffReplaceData().flag == EnumBuffReplaceFlag.OverlapPartTime
                || sameBuff.GetBuffReplaceData().flag == EnumBuffReplaceFlag.None)
            {
                DelBuffDispose(sameBuff);
            }
        }

        _listBuff.Add(buff);
        if (_agent.isHero && buff.GetBuffShow())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("PrivilegeBuffUI_6", buff.GetBuffName()));
        }

        int combinationId = buff.GetBuffCombinationId();
        if (combinationId != 0)
        {
            List<BuffBase> combinationBuffs;
            if (!_dictCombination.TryGetValue(combinationId, out combinationBuffs))
            {
                combinationBuffs = new List<BuffBase>();
                _dictCombination.Add(combinationId, combinationBuffs);
            }
            combinationBuffs.Add(buff);
        }

        int actionId = buff.GetActionId();
        // Action indexing needs a live, fully initialised agent. DelBuffDispose applies the same
        // test, so a buff added before init never touches the action index.
        if (actionId > 0 && _agent != null && _agent.isDestroy == false && _agent.isInitFinish)
        {
            if (_dictAction.ContainsKey(actionId))
            {
                _dictAction[actionId].Add(buff);
            }
            else
            {
                // Only the first buff for an action plays it: Down once, HitFly clamped forever,
                // anything else looping. Later buffs with that action just join the list.
                _dictAction.Add(actionId, new List<BuffBase>() {buff});
                var actionTypeEnum = (EnumActionType)actionId;
                
                if (actionTypeEnum == EnumActionType.Down)
                {
                    _agent.GetComponent<ComAction>()?.PlayActionByPriority(actionTypeEnum, WrapMode.Once, false);
                }
                else if (actionTypeEnum == EnumActionType.HitFly)
                {
                    _agent.GetComponent<ComAction>()?.PlayActionByPriority(actionTypeEnum, WrapMode.ClampForever, false);
                }
                else
                {
                    _agent.GetComponent<ComAction>()?.PlayActionByPriority(actionTypeEnum, WrapMode.Loop, false);
                }

                if (actionTypeEnum == EnumActionType.HitFly)
                {
                    // GetTimeRemain is scaled by 1/1000 before it is passed on; for example, 2500
                    // becomes 2.5.
                    _agent.GetComponent<ComHitFly>(true).StartHitFly(buff.GetTimeRemain()/1000.0f);
                }
            }
        }
        
        List<uint> listState = buff.GetListState();
        for (int i = 0, imax = listState.Count; i < imax; ++i)
        {
            EnumBuffState state = (EnumBuffState)listState[i];
            // Values outside EnumBuffState are logged and skipped, so they never enter the state
            // index.
            if (System.Enum.IsDefined(typeof(EnumBuffState), state) == false)
            {
                Logger.LogError(string.Format("EnumBuffState未实现类型{0}，请联系前端处理", listState[i]));
                continue;
            }
            if (_dictBuffState.ContainsKey(state))
            {
                var buffList = _dictBuffState[state];
                buffList.Add(buff);
            }
            else
            {
                // A state's first buff triggers OnAddNewState; later buffs carrying the same state
                // only join its list.
                _dictBuffState.Add(state, new List<BuffBase>(){buff});
                OnAddNewState(state);
            }
        }
    }

    private void DelBuff(NetCmd.BuffOrStatus buffData)
    {
        BuffBase buff = GetBuff(buffData.BuffId);
        if (buff == null)
        {
            return;
        }

        DelBuffDispose(buff);
    }

    private void DelBuffDispose(BuffBase buff)
    {
        if (buff == null)
        {
            return;
        }

        // On a destroyed agent the combination and action indexes are skipped, but the state index
        // is still updated, so OnDelState can still run.
        if (false == _agent.isDestroy)
        {
            int combinationId = buff.GetBuffCombinationId();
            if (combinationId != 0)
            {
                if (_dictCombination.TryGetValue(combinationId, out var combinationBuffs))
                {
                    combinationBuffs.Remove(buff);
                }
            }

            int actionId = buff.GetActionId();
            if (actionId > 0 && _agent != null && _agent.isDestroy == false && _agent.isInitFinish)
            {
                // Remove returns false for a buff that was never indexed, so the action is not
                // stopped for it.
                if (_dictAction.ContainsKey(actionId) && _dictAction[actionId].Remove(buff))
                {
                    if (_dictAction[actionId].Count == 0)
                    {
                        _dictAction.Remove(actionId);
                        _agent.GetComponent<ComAction>()?.StopActionByPriority((EnumActionType)actionId);
                    }
                }
            }
        }

        List<uint> listState = buff.GetListState();
        for (int i = 0, imax = listState.Count; i < imax; ++i)
        {
            EnumBuffState state = (EnumBuffState)listState[i];
            if (System.Enum.IsDefined(typeof(EnumBuffState), state) == false)
            {
                Logger.LogError(string.Format("EnumBuffState未实现类型{0}，请联系前端处理", listState[i]));
                continue;
            }
            if (_dictBuffState.ContainsKey(state))
            {
                var buffList = _dictBuffState[state];
                // A missing entry is logged, but the empty-list check still runs.
                if (buffList.Remove(buff) == false)
                {
                    Logger.LogError("要删除的buff状态数据不存在");
                }

                if (buffList.Count == 0)
                {
                    _dictBuffState.Remove(state);
                    OnDelState(state);
                }
            }
            else
            {
                Logger.LogError("要删除的buff状态类型不存在");
            }
        }

        // The buff leaves the main list only after its indexes are cleared, and is then destroyed.
        _listBuff.Remove(buff);
        buff.OnDestroy();
    }

    private void UpdateBuff(NetCmd.BuffOrStatus buffData)
    {
        BuffBase buff = GetBuff(buffData.BuffId);
        if (buff == null)
        {
            Logger.LogError("要更新的buff不存在");
            return;
        }
        buff.UpdateInfo(buffData);
    }

    private BuffBase GetBuff(int id)
    {
        BuffBase ret = null;
        for (int i = 0, imax = _listBuff.Count; i < imax; ++i)
        {
            ret = _listBuff[i];
            if (ret.GetBuffId() == id)
            {
                return ret;
            }
        }

        return null;
    }
    #endregion

    /// <summary>
    /// Returns the largest end time minus server time among buffs with this action. For example,
    /// end times 105 and 110 with server time 100 give 10. The result is float.MinValue when none
    /// match and can be negative for buffs already past their end.
    /// </summary>
    public float GetRemainTime(EnumActionType actionType)
    {
        float maxTime = float.MinValue;
        for (int i = 0, imax = _listBuff.Count; i < imax; ++i)
        {
            BuffBase buff = _listBuff[i];
            if(buff.GetActionId() == (int)actionType)
            {
                maxTime = Mathf.Max(maxTime, (float)(buff.GetEndTime() - Singleton<TimeManager>.Instance.ServerTimeSecDouble));
            }
        }

        return maxTime;
    }

    /// <summary>
    /// True while any buff carries the state, because empty state lists are removed from the index.
    /// </summary>
    public bool IsInState(EnumBuffState state)
    {
        return _dictBuffState.ContainsKey(state);
    }

    public bool IsInCombinationId(int combinationId)
    {
        bool result = false;
        if (_dictCombination.TryGetValue(combinationId, out var temp))
        {
            result = temp.Count > 0;
        }

        return result;
    }

    #region 新状态处理

    private void OnAddNewState(EnumBuffState state)
    {
        switch (state)
        {
            case EnumBuffState.BUFF_HIDE:
                {
                    // Hiding applies only to non-hero entities; the head bar is hidden under the
                    // same "BUFF_HIDE" key.
                    if(_agent.isHero == false)
                    {
                        _agent.SetHide(true, "BUFF_HIDE");
                        _agent.GetComponent<ComHeadBar>()?.SetHide(true, "BUFF_HIDE");
                        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnBuffHideChange, _agent.objId);
                    }
                    break;
                }
            case EnumBuffState.BUFF_NOMOVE:
                {
                    // The entity stops at once. The hero also drops its pathfinding, while other
                    // entities correct toward a server-side position.
                    _agent.GetComponent<ComMove>()?.StopMove(false, false, true);
                    if (_agent.isHero)
                    {
                        Singleton<AIFindPathModel>.Instance.StopFindPath();
                    }
                    else
                    {
                        var comProtoHandler = _agent.GetComponent<ComProtoHandler>();
                        if (comProtoHandler != null)
                        {
                            Vector3 pos = comProtoHandler.SetNoMoveFromBuff();
                            // A zero vector from SetNoMoveFromBuff means no position was given, so
                            // the stored server position is used instead.
                            if (pos != Vector3.zero)
                            {
                                _agent.SetServerPos(pos);
                            }
                            else
                            {
                                pos = _agent.GetServerPos();
                            }

                            // Easing runs only when the target differs from the current position.
                            // At a target rate of 60 this gives 6 frames; with a product of 1 or
                            // less, such as Unity's unset rate of -1, the next update snaps
                            // straight to the target.
                            if (pos != _agent.GetPos())
                            {
                                _isFixPosWhenNoMove = true;
                                _fixPos = pos;
                                _leftFixPosFrame = (int)(Application.targetFrameRate * 0.1f);
                            }
                        }
                    }

                    
                    
                    break;
                }
            case EnumBuffState.BUFF_NOCASTSKILL:
                {
                    var comSkill = _agent.GetComponent<ComSkill>();
                    // A skill is cancelled only when it is not charging, transfiguring, flashing
                    // or flying. This case passes -1; BUFF_NOATTACK passes -2.
                    if (comSkill != null
                        && comSkill.isEnable
                        && comSkill.isSkillCharge() == false
                        && comSkill.IsTransfiguration() == false
                        && comSkill.isSkillFlash() == false 
                        && comSkill.isSkillFly() == false)
                    {
                        comSkill.CancelSkill(-1);
                    }

                    break;
                }
            case EnumBuffState.BUFF_NOATTACK:
                {
                    var comSkill = _agent.GetComponent<ComSkill>();
                    if (comSkill != null
                        && comSkill.isEnable
                        && comSkill.isSkillCharge() == false
                        && comSkill.IsTransfiguration() == false
                        && comSkill.isSkillFlash() == false
                        && comSkill.isSkillFly() == false)
                    {
                        comSkill.CancelSkill(-2);
                    }

                    break;
                }
        }
    }

    private void OnDelState(EnumBuffState state)
    {
        switch (state)
        {
            case EnumBuffState.BUFF_HIDE:
                {
                    if(_agent.isHero == false)
                    {
                        _agent.SetHide(false, "BUFF_HIDE");
                        _agent.GetComponent<ComHeadBar>()?.SetHide(false, "BUFF_HIDE");
                        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnBuffHideChange, _agent.objId);
                    }
                    break;
                }
            case EnumBuffState.BUFF_NOMOVE:
                {
                    // Losing the no-move state finishes any easing still running by snapping to
                    // the target.
                    if (_isFixPosWhenNoMove)
                    {
                        _isFixPosWhenNoMove = false;
                        _agent.SetPos(_fixPos);
                    }
                    break;
                }
        }
    }

    #endregion
    
    public void LoadEffectOnCharInitFinish()
    {
        for(int i = 0; i < _listBuff.Count; ++i)
        {
            _listBuff[i].LoadEffectOnCharInitFinish();
        }
    }

    public void ClearBuff()
    {
        // The loop is capped at the starting count, so it ends even if a removal fails to shrink
        // the list; each pass removes the front buff.
        for(int i = _listBuff.Count; _listBuff.Count > 0 && i > 0; --i)
        {
            DelBuffDispose(_listBuff[0]);
        }
    }

    public override void OnDestroy()
    {
        // Buffs are removed and their states undone before the base marks this component
        // destroyed.
        ClearBuff();
        base.OnDestroy();
    }

    #region 属性转换buff

    /// <summary>
    /// BuffDB maps property codes to buffs. A positive IntValue adds the buff, or updates it, with
    /// that value as its overlap count, and zero or less removes it. Unlike OnBuffChange there is
    /// no death check here. The broadcast fires whenever any property was mapped, even when nothing
    /// actually changed.
    /// </summary>
    public void OnBuffChangeByProperty(RepeatedField<PerProperty> _properties)
    {
        var buffDao = Singleton<DaoManager>.Instance.GetDao(DBName.BuffDB) as BuffDao;
        var attributeToBuff = buffDao.GetAttributeBuffData();
        bool isChanged = false;
        foreach (var prop in _properties)
        {
            int proCode = prop.ProperCode;
            if (attributeToBuff.TryGetValue(proCode, out var buffMeta))
            {
                isChanged = true;
                int buffId = buffMeta.Id;
                BuffBase buff = GetBuff(buffId);
                if (prop.IntValue > 0)
                {
                    if (buff == null)
                    {
                        AddBuff(buffId, (uint)prop.IntValue);
                    }
                    else
                    {
                        UpdateBuff(buffId, (uint)prop.IntValue);
                    }
                }
                else
                {
                    if (buff != null)
                    {
                        DelBuff(buffId);
                    }
                }
            }
        }

        if (isChanged)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.EntityBuffChange, _agent.objId);
        }
    }

    private void AddBuff(int buffId, uint buffOverlapCount)
    {
        // Built from the buff id, the agent's objId and the overlap count, then indexed like a
        // server-sent buff.
        BuffBase newBuff = new BuffBase(buffId, _agent.objId, buffOverlapCount, _agent);
        AddBuffDispose(newBuff);
    }
    
    private void DelBuff(int buffId)
    {
        BuffBase buff = GetBuff(buffId);
        if (buff == null)
        {
            return;
        }

        DelBuffDispose(buff);
    }
    
    private void UpdateBuff(int buffId, uint buffOverlapCount)
    {
        BuffBase buff = GetBuff(buffId);
        if (buff == null)
        {
            Logger.LogError("要更新的buff不存在");
            return;
        }
        // An unknown id is only logged; it does not add the buff.
        buff.UpdateInfo(buffOverlapCount);
    }

    #endregion
}
