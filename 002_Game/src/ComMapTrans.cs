/*
 * Acts as a map-transfer gate. OnInit reads the gate's row from the map-transfer table, and its
 * effect path from the effect table when present. Once every ten frames, OnUpdate checks the
 * hero's squared distance. When the hero steps within 1.5 units after having been beyond 2, his
 * movement is stopped and a transfer request with the gate id is sent. IsCanTransToMap matches the
 * gate's target map code.
 */
using System;
using UnityEngine;

public class ComMapTrans : ComBase
{
    public ComMapTrans() { }

    private string EFF_PATH = "Prefab/Effect/Scene/fx_Gate.prefab";

    private GameObject _go;
    /// <summary>
    /// Starting as in range keeps a hero who spawns on the gate from being transferred until he has
    /// left it once.
    /// </summary>
    private bool _isInRange = true;
    private MapTransMeta _meta;
    private EffectMeta _effectMeta;

    protected override void OnInit(object transId)
    {
        this._meta = (Singleton<DaoManager>.Instance.Query(DBName.MapTransDB, (int) transId, true) as MapTransMeta);
        this._effectMeta = (Singleton<DaoManager>.Instance.Query(DBName.EffectDB, _meta.EffectId, false) as EffectMeta);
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
        if (Time.frameCount % 10 == 3)
        {
            Entity heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
            if (heroAgent != null)
            {
                float distSq = Singleton<ToolManager>.Instance.CalcDistanceSquare(_agent.GetPos(), heroAgent.GetPos(), true);
                // 2.25 is 1.5 squared and 4 is 2 squared; setting the flag after sending means one
                // request per entry, not one every tenth frame.
                if (distSq < 2.25f)
                {
                    if (!_isInRange)
                    {
                        heroAgent.GetComponent<ComMove>(true, null).StopMove(false, false, false);
                        Singleton<CharModule>.Instance.SendMapTrans(_meta.Id);
                    }
                    _isInRange = true;
                }
                else if (distSq > 4f)
                {
                    _isInRange = false;
                }
            }
        }
    }

    /// <summary>
    /// The match compares exact string equality with the target code.
    /// </summary>
    public bool IsCanTransToMap(string mapCode)
    {
        return _meta.TargetCode == mapCode;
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
