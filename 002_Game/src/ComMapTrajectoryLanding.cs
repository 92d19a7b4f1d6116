/*
 * Marks a flight landing point with an effect that is loaded hidden. Once every ten frames, while
 * the hero is within 30 units, OnUpdate counts the other players that have buff combination 11 and
 * stand within 3 units of the point. With at least one such player, the effect and the head bar
 * are shown, and the head bar name is formatted with the count. Otherwise the effect is hidden,
 * and the same happens once the hero is beyond 32 units. GetName exposes that formatted text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ComMapTrajectoryLanding : ComBase
{
    public ComMapTrajectoryLanding() { }

    private string EFF_PATH = "Prefab/Effect/Scene/fx_FuBen.prefab";

    private GameObject _go;
    private bool _isInRange = true;
    private WingFlyRouteMeta _meta;
    private EffectMeta _effectMeta;

    /// <summary>
    /// Text for the head bar, empty until a nearby player is first counted.
    /// </summary>
    private string name = string.Empty;

    protected override void OnInit(object transId)
    {
        this._meta = Singleton<TrajectoryModel>.Instance.GetTrajectoryMeta((int)transId);
        this._effectMeta = (Singleton<DaoManager>.Instance.Query(DBName.EffectDB, this._meta.StartEffect, false) as EffectMeta);
        if (this._effectMeta != null) this.EFF_PATH = this._effectMeta.Path;
        isEnable = true;
    }

    public void CreateModel()
    {
        MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync(this.EFF_PATH, new Action<GameObject, object>(this.OnLoadFinish), null, false);
    }

    private void OnLoadFinish(GameObject gObj, object parm)
    {
        if (isDestroy)
        {
            MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(gObj, EFF_PATH);
        }
        else
        {
            _go = gObj;
            _agent.SetChild(_go.transform);
            _agent.SetHide(false, "Load");
            _go.transform.localPosition = this._effectMeta != null ? this._effectMeta.Offset : Vector3.zero;
            _go.transform.localRotation = Quaternion.identity;
            _go.transform.localScale = Vector3.one;
            // The effect starts hidden and becomes visible only when OnUpdate counts a nearby
            // player.
            this._go.SetVisible(false);
        }
        
        MonoSingleton<LoadCharManager>.Instance.RemoveChar(_agent);
    }

    public override void OnUpdate(float deltaTime)
    {
        if (!isEnable)
        {
            return;
        }
        base.OnUpdate(deltaTime);
        if (Time.frameCount % 10 == 3)
        {
            Entity heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
            if (heroAgent != null)
            {
                float distSq = Singleton<ToolManager>.Instance.CalcDistanceSquare(_agent.GetPos(), heroAgent.GetPos(), true);
                ComHeadBar comHeadBar = _agent.GetComponent<ComHeadBar>(true, null);
                // 900 is 30 squared and 1024 is 32 squared; between 30 and 32 units the last
                // visibility is kept.
                if (distSq < 900f)
                {
                    _isInRange = true;
                    int nearbyCount = 0;
                    List<Entity> allPlayers = MonoSingleton<CharManager>.Instance.GetAllPlayers();
                    for (int i = 0; i < allPlayers.Count; i++)
                    {
                        Entity entity = allPlayers[i];
                        // The hero itself is not counted, only other players.
                        if (!entity.isHero)
                        {
                            ComBuff component = entity.GetComponent<ComBuff>(false, null);
                            if (component != null)
                            {
                                if (component.IsInCombinationId(11))
                                {
                                    // 9 is 3 squared, so only players within 3 units of the point
                                    // count.
                                    if (Singleton<ToolManager>.Instance.CalcDistanceSquare(_agent.GetPos(), entity.GetPos(), true) < 9f)
                                    {
                                        nearbyCount++;
                                    }
                                }
                            }
                        }
                    }
                    if (nearbyCount > 0)
                    {
                        this._go.SetVisible(true);
                        // The name is rebuilt with the count before the head bar is told to
                        // refresh, e.g. two players nearby fill the format with 2.
                        name = LanguageManager.GetFormat("WingText_59", nearbyCount, null, null, null, null);
                        comHeadBar.OnNameUpdate();
                        comHeadBar.SetHide(false, "landing");
                    }
                    else
                    {
                        this._go.SetVisible(false);
                        comHeadBar.SetHide(true, "landing");
                    }
                }
                else if (distSq > 1024f)
                {
                    _isInRange = false;
                    this._go.SetVisible(false);
                    comHeadBar.SetHide(true, "landing");
                }
            }
        }
    }

    public string GetName() { return name; }

    /// <summary>
    /// Without a loaded effect the entity is removed from the loading queue instead of recycling.
    /// </summary>
    public override void OnDestroy()
    {
        if (this._go != null)
        {
            MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(this._go, this.EFF_PATH);
            this._go = null;
        }
        else
        {
            MonoSingleton<LoadCharManager>.Instance.RemoveChar(_agent);
        }
        base.OnDestroy();
    }
}
