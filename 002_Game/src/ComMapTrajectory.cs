/*
 * Marks the start point of a flight route. OnInit reads the route, and the route's start effect
 * path from the effect table, replacing the default gate prefab when found. Once every ten frames,
 * OnUpdate measures the hero's squared distance; when the hero walks in after having been out, a
 * 3-second progress bar appears. When the bar finishes, the hero's trajectory component starts the
 * route.
 */
using System;
using UnityEngine;

public class ComMapTrajectory : ComBase
{
    public ComMapTrajectory() { }

    /// <summary>
    /// Default effect path, used only when the route's start effect is not in the effect table.
    /// </summary>
    private string EFF_PATH = "Prefab/Effect/Scene/fx_Gate.prefab";

    private GameObject _go;
    /// <summary>
    /// Starting as in range means a hero who spawns on the point does not trigger it until he has
    /// first moved beyond 2 units.
    /// </summary>
    private bool _isInRange = true;
    private WingFlyRouteMeta _meta;
    private EffectMeta _effectMeta;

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
        // The remainder test runs the check on one frame in ten.
        if (Time.frameCount % 10 == 3)
        {
            Entity heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
            if (heroAgent != null)
            {
                float distSq = Singleton<ToolManager>.Instance.CalcDistanceSquare(_agent.GetPos(), heroAgent.GetPos(), true);
                // The thresholds form a band: entering below 1.5 units (2.25 squared) arms the
                // bar, leaving beyond 2 units (4 squared) resets, and between them nothing
                // changes.
                if (distSq < 2.25f)
                {
                    // TryPlayTrajectory is checked once before the bar is shown and again in the
                    // finish callback, since conditions can change during the 3 seconds.
                    if (!this._isInRange && Singleton<TrajectoryModel>.Instance.TryPlayTrajectory(0, this._meta, true))
                    {
                        TransmitData transmitData = new TransmitData();
                        transmitData.time = 3f;
                        transmitData.title = LanguageManager.Get("MainViewTihsi_13");
                        transmitData.interruptType = 12;
                        transmitData.isPlayCollectAction = false;
                        transmitData.finishCb = delegate
                        {
                            if (Singleton<TrajectoryModel>.Instance.TryPlayTrajectory(0, this._meta, true))
                            {
                                MonoSingleton<CharManager>.Instance.GetHeroAgent().GetComponent<ComTrajectory>(true, null).StartTrajectory(this._meta.FlyRouteID);
                            }
                        };
                        Singleton<ToolManager>.Instance.ShowMainViewProgramBar(transmitData);
                    }
                    this._isInRange = true;
                }
                else if (distSq > 4f)
                {
                    // The bar is killed only on the transition out of range, not on every frame
                    // spent outside.
                    if (this._isInRange)
                    {
                        Singleton<ToolManager>.Instance.KillMainViewProgramBar();
                    }
                    this._isInRange = false;
                }
            }
        }
    }

    public bool IsCanTrajectory()
    {
        return Singleton<TrajectoryModel>.Instance.CheckTrajectoryPoint(this._meta.FlyRouteID);
    }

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
