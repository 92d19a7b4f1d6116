/*
 * Shows a floating marker over an NPC for its current task state and tells the UI when the hero
 * comes within talking range. OnInit reads the task state for this NPC's id and caches its flags,
 * and UpdateTaskStateEff swaps the marker as the state changes. OnUpdate checks the hero's
 * distance every tenth frame and broadcasts NpcInteractiveChange only when the in-range flag
 * flips, or on each check while a force-hidden NPC has the hero nearby. OnDestroy returns the
 * marker to the pool and sends a final out-of-range event if one is still pending, so the UI is
 * not left showing a prompt.
 */
using UnityEngine;

public class ComNpcInteractive : ComBase
{
    /// <summary>
    /// True only after an entry event was broadcast. Every path that clears it also broadcasts
    /// false, except Clear.
    /// </summary>
    private bool _isInRange;
    private GameObject _curShowEff;

    /// <summary>
    /// State whose marker is shown or is loading. It is also the key used to find the pool path
    /// when the marker is recycled.
    /// </summary>
    private TaskState _curState = TaskState.None;
    private bool _isACBoxNpc;
    /// <summary>
    /// Set only for AC-box NPCs, from ACModel visibility on each distance check. While true the NPC
    /// counts as out of range.
    /// </summary>
    private bool _foreHide;
    private bool _isShowGather;
    private float _interactiveDis;

    protected override void OnInit(object data)
    {
        TaskState state = Singleton<TaskModule>.Instance.GetTaskNpcState(_agent.GetComponent<ComNpc>().GetNpcId());
        UpdateTaskStateEff(state);
        ComNpc npc = _agent.GetComponent<ComNpc>();
        _isACBoxNpc = npc.IsACBoxNpc;
        _isShowGather = npc.IsShowGather;
        // Gather NPCs get a slightly larger radius. OnUpdate compares squared distances, so 3
        // becomes 9 and 2.8 becomes 7.84.
        _interactiveDis = _isShowGather ? 3f : 2.8f;
    }

    public override void OnDestroy()
    {
        // The marker is pooled under the path of the state it was loaded for. If that state has no
        // entry, the object is destroyed instead.
        if (_curShowEff != null)
        {
            if (Constant.TaskStateEffect.ContainsKey(_curState))
            {
                MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(_curShowEff, Constant.TaskStateEffect[_curState]);
            }
            else
            {
                Object.Destroy(_curShowEff);
            }

            _curShowEff = null;
        }

        _curState = TaskState.None;
        if (_isInRange)
        {
            _isInRange = false;
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NpcInteractiveChange, new UIEventParm.NpcInteractiveChange(_agent, _agent.GetName(), _isInRange, _isACBoxNpc, _isShowGather));
        }

        base.OnDestroy();
    }

    public override void OnUpdate(float deltaTime)
    {
        base.OnUpdate(deltaTime);
        // A hidden agent ends any open interaction once. Later frames return early without
        // broadcasting again.
        if (_agent.IsHide())
        {
            if (_isInRange)
            {
                _isInRange = false;
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NpcInteractiveChange, new UIEventParm.NpcInteractiveChange(_agent, _agent.GetName(), _isInRange, _isACBoxNpc, _isShowGather));
            }

            return;
        }
        // 每10帧检测一下
        if (Time.frameCount % 10 == 3)
        {
            Entity heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
            if (heroAgent != null)
            {
                if (_isACBoxNpc)
                {
                    bool canBeSee = Singleton<ACModel>.Instance.GetIsNpcCanBeSee(_agent.GetComponent<ComNpc>().GetNpcId());
                    _foreHide = !canBeSee;
                }
                // Passing true to CalcDistanceSquare is taken as it stands. The result is compared
                // with the squared radius, so no square root is needed.
                if (Singleton<ToolManager>.Instance.CalcDistanceSquare(_agent.GetPos(), heroAgent.GetPos(), true) < _interactiveDis * _interactiveDis)
                {
                    if (!_isInRange)
                    {
                        _isInRange = !_foreHide;
                        // _isInRange stays false while the NPC is force-hidden, so the entry event
                        // is sent once it shows while the hero is still in range.
                        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NpcInteractiveChange, new UIEventParm.NpcInteractiveChange(_agent, _agent.GetName(), _isInRange && !_foreHide, _isACBoxNpc, _isShowGather));
                        return;
                    }

                    // The NPC became hidden after the hero arrived. It counts as out of range
                    // again, so false goes on being broadcast on every check until it shows.
                    if (_foreHide)
                    {
                        _isInRange = false;
                        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NpcInteractiveChange, new UIEventParm.NpcInteractiveChange(_agent, _agent.GetName(), false, _isACBoxNpc, _isShowGather));
                        return;
                    }
                }
                else if (_isInRange)
                {
                    _isInRange = false;
                    MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NpcInteractiveChange, new UIEventParm.NpcInteractiveChange(_agent, _agent.GetName(), _isInRange, _isACBoxNpc, _isShowGather));
                }
            }
        }
    }

    /// <summary>
    /// A repeat of the current state returns at once, so no second load starts. A state that has a
    /// marker path replaces the old marker. Any other state removes the marker and resets to None.
    /// </summary>
    public void UpdateTaskStateEff(TaskState state)
    {
        if (state == _curState)
        {
            return;
        }

        string path;
        if (Constant.TaskStateEffect.TryGetValue(state, out path))
        {
            if (_curShowEff != null)
            {
                // The old marker belongs to the previous _curState, so it is pooled under that
                // state's path before _curState changes.
                MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(_curShowEff, Constant.TaskStateEffect[_curState]);
                _curShowEff = null;
            }

            MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync(path, delegate(GameObject go, object info)
            {
                if (go != null)
                {
                    // The component or agent may have been destroyed during the async load, or the
                    // state may have changed since it started. The object is then pooled under its
                    // own path, or destroyed when the current state has no effect, instead of being
                    // attached.
                    if (isDestroy || _agent.isDestroy || state != _curState)
                    {
                        if (Constant.TaskStateEffect.ContainsKey(_curState))
                        {
                            MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(go, path);
                        }
                        else
                        {
                            Object.Destroy(go);
                        }

                        return;
                    }
                    _curShowEff = go;
                    _curShowEff.SetActive(true);
                    _agent.SetChild(_curShowEff.transform);
                    Vector3 modelSize = _agent.GetNoScaleModelSize();
                    // Places the marker 0.8 units above the unscaled model height. For example, a
                    // model 1.7 tall puts it at y = 2.5 local.
                    _curShowEff.transform.localPosition = new Vector3(0f, modelSize.y + 0.8f, 0f);
                }
            }, unClear: true);
            // Set right after the load starts, not in the callback. A later call can then change
            // _curState, and the callback's state != _curState check throws the stale object away.
            _curState = state;
        }
        else
        {
            if (_curShowEff != null)
            {
                if (Constant.TaskStateEffect.ContainsKey(_curState))
                {
                    MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(_curShowEff, Constant.TaskStateEffect[_curState]);
                }
                else
                {
                    Object.Destroy(_curShowEff);
                }

                _curShowEff = null;
            }

            _curState = TaskState.None;
        }
    }

    /// <summary>
    /// Resets the flag without broadcasting. If the hero is still close, the next check sends a
    /// fresh entry event.
    /// </summary>
    public void Clear()
    {
        _isInRange = false;
    }
}
