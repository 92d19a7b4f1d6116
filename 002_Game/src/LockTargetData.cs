/*
 * Tracks one entity's locked target and a preferred attack target (_beatAgent), and draws two
 * selection effects, a ground ring and an overhead arrow, on the locked entity. The two effect
 * objects are static, so every instance shares them. PreLoadEffect loads them once; showing
 * reparents them under the current target, and hiding returns them inactive to the cache root.
 * SetTarget always clears _beatAgent, so SetBestAgent assigns the agent only after calling
 * SetTarget.
 */
using UnityEngine;

/// <summary>
/// 锁定目标数据
/// </summary>
public class LockTargetData
{
    /// <summary>
    /// Loads both effect prefabs asynchronously and parks them inactive under the cache root; until
    /// both callbacks have run, ShowEffOnSelectTarget shows nothing.
    /// </summary>
    public static void PreLoadEffect()
    {
        MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync("Prefab/Effect/Scene/fx_xuanzhong.prefab", (go, info) =>
        {
            if (go != null)
            {
                _goEffSelect = go;
                _goEffSelect.SetActive(false);
                _goEffSelect.transform.SetParent(MonoSingleton<GameObjectMgr>.Instance.CacheRootTransform);
            }
        });

        MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync("Prefab/Effect/Scene/fx_xuanzhong_jiantou.prefab", (go, info) =>
        {
            if (go != null)
            {
                _goEffSelect2 = go;
                _goEffSelect2.SetActive(false);
                _goEffSelect2.transform.SetParent(MonoSingleton<GameObjectMgr>.Instance.CacheRootTransform);
            }
        });
    }

    /// <summary>
    /// 特效
    /// </summary>
    private static GameObject _goEffSelect;

    private static GameObject _goEffSelect2;

    /// <summary>
    /// 拥有者
    /// </summary>
    private Entity _owner;

    /// <summary>
    /// 目标对象
    /// </summary>
    private Entity _target;

    private Entity _beatAgent;

    public LockTargetData(Entity owner)
    {
        _owner = owner;

        // With no target yet, this call only hides the shared effects.
        ShowEffOnSelectTarget();
    }

    public Entity GetTarget()
    {
        return _target;
    }

    public void ClearTarget()
    {
        SetTarget(null);
        HideEffect();
    }

    /// <summary>
    /// A null or destroyed agent counts as dead; otherwise the agent's ComChar decides.
    /// </summary>
    public bool BestAgentIsDeadOrNull()
    {
        if (_beatAgent == null || _beatAgent.isDestroy)
        {
            return true;
        }
        return _beatAgent.GetComponent<ComChar>().IsDeadOrDeadState();
    }

    /// <summary>
    /// A null target clears only the agent and leaves _target unchanged. A living agent is kept, a
    /// target that must be pulled back is ignored, and a pet is replaced by its master for both
    /// target and agent.
    /// </summary>
    public void SetBestAgent(Entity target)
    {
        if (target == null)
        {
            _beatAgent = target;
            return;
        }

        //活着的不需要重置，冰封王座需要精确目标
        if (!BestAgentIsDeadOrNull())
        {
            return;
        }

        //拉回来中
        if (Singleton<AISearchTargetModel>.Instance.CheckNeedBackToTheBeginning(target))
        {
            return;
        }
        
        //是宠物，设置对象为主人
        ComPet pet = target.GetComponent<ComPet>(false);
        if (pet == null)
        {
            SetTarget(target);
            _beatAgent = target;
        }
        else
        {
            SetTarget(pet.GetMaster());
            _beatAgent = pet.GetMaster();
        }
    }

    public void SetTarget(Entity target)
    {
        // Cleared on every call, even when the target does not change.
        _beatAgent = null;

        //传进来的相同 切 当前是npc，也需要走逻辑
        if (_target != target || (target != null && target.objType == ObjType.NPC))
        {
            // NPCs pass the check even when selected again, so clicking the same NPC retries the
            // talk.
            _target = target;
            HideEffect();
            if (_target != null)
            {
                if (_target.objType == ObjType.Monster)
                {
                    ShowEffOnSelectTarget();
                }
                else if (_target.objType == ObjType.NPC)
                {
                    // Within 2.8 units the NPC is told at once; otherwise the player paths to
                    // within 1.7 units and talks on arrival. Either way the lock is then cleared.
                    uint npcId = target.objId;
                    //如果没有操作在npc的交互范围，无意义的操作就取消掉（发个协议上去都不听）
                    if (Singleton<ToolManager>.Instance.IsTargetInDistance(target.GetPos(), 2.8f))
                    {
                        Singleton<NpcModule>.Instance.SendNPCTell(npcId);
                        ClearTarget();
                    }
                    else
                    {
                        Singleton<AIFindPathModel>.Instance.StartFindPath(target.GetPos(), 1.7f, () =>
                        {
                            Singleton<NpcModule>.Instance.SendNPCTell(npcId);
                            ClearTarget();
                        }, false, false, true, true, true, 100f);
                    }
                }
                else if (_target.objType == ObjType.Char)
                {
                    ShowEffOnSelectTarget();
                }
            }

            //广播目标更改的事件，目的：优化战斗锁定时自动清理玩家视为结束战斗的问题
            Singleton<EventCenter>.Instance.Broadcast(EventEnum.Battle_Update_LockTarget);
        }
    }

    /// <summary>
    /// The ring sits 0.1 above the target's origin, scaled in x and z by the model radius. The
    /// arrow is scaled uniformly by that radius and placed 0.8 above the unscaled model height,
    /// with one tint code when the target may be attacked and another otherwise.
    /// </summary>
    public void ShowEffOnSelectTarget()
    {
        if (_goEffSelect == null || _goEffSelect2 == null)
        {
            return;
        }

        if (_target != null)
        {
            _target.SetChild(_goEffSelect.transform);
            _goEffSelect.transform.localPosition = new Vector3(0, 0.1f, 0);
            float entityRadius = _target.GetComponent<ComChar>().GetModelRadius();
            _goEffSelect.transform.localScale = new Vector3(entityRadius, 1f, entityRadius);
            _goEffSelect.SetActive(true);

            _target.SetChild(_goEffSelect2.transform);

            bool isEnemy = _target.GetComponent<ComChar>().CheckAttackAllow();
            Renderer mr = _goEffSelect2.transform.GetChild(0).GetChild(0).GetComponent<Renderer>();
            //敌方
            if (isEnemy)
            {

                mr.material.SetColor(ShaderProps.TintColor,
                    Singleton<ToolManager>.Instance.GetColorByCode("913900"));
            }
            else
            {
                mr.material.SetColor(ShaderProps.TintColor,
                    Singleton<ToolManager>.Instance.GetColorByCode("46FF00"));
            }
            if (_target.isInitFinish)
            {
                Vector3 modelSize = _target.GetNoScaleModelSize();
                _goEffSelect2.transform.localPosition = new Vector3(0, modelSize.y + 0.8f, 0);
            }
            else
            {
                // If the model is still loading, the arrow height is set when loading finishes;
                // the callback reads _target at that moment, which may then be another entity or
                // null.
                _target.GetComponent<ComChar>().AddToLoadFinish(entity =>
                {
                    if (_target == null)
                    {
                        HideEffect();
                        return;
                    }
                    Vector3 modelSize = _target.GetNoScaleModelSize();
                    _goEffSelect2.transform.localPosition = new Vector3(0, modelSize.y + 0.8f, 0);
                });
            }
            _goEffSelect2.transform.localScale = new Vector3(entityRadius, entityRadius, entityRadius);
            _goEffSelect2.SetActive(true);
        }
        else
        {
            HideEffect();
        }
    }

    /// <summary>
    /// Each effect is handled only if it has loaded; reparenting to the cache root keeps it from
    /// being destroyed along with the old target.
    /// </summary>
    private void HideEffect()
    {
        if (_goEffSelect != null)
        {
            _goEffSelect.SetActive(false);
            _goEffSelect.transform.SetParent(MonoSingleton<GameObjectMgr>.Instance.CacheRootTransform);
        }

        if (_goEffSelect2 != null)
        {
            _goEffSelect2.SetActive(false);
            _goEffSelect2.transform.SetParent(MonoSingleton<GameObjectMgr>.Instance.CacheRootTransform);
        }
    }
}
