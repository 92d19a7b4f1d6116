/*
 * Places an air wall on the map. The obstacle type passed to OnInit decides what CreateModel does:
 * Normal loads the wall effect, and ClientNoShow only removes the entity from the loading queue.
 * The loaded effect is parented under the entity with its local transform reset and stretched
 * along x by the value given to SetScaleX.
 */
using System;
using UnityEngine;

public class ComMapObstacle : ComBase
{
    public ComMapObstacle() { }

    private EnumObstacleType _obstacleType;
    private float _scaleX;

    private GameObject _go;
    public const string EFF_PATH = "Prefab/Effect/Scene/fx_Airwall.prefab";

    protected override void OnInit(object data)
    {
        this._obstacleType = (EnumObstacleType)data;
        isEnable = true;
    }

    /// <summary>
    /// The stored scale is read only when the load finishes, so it must be set before then.
    /// </summary>
    public void SetScaleX(float scaleX)
    {
        this._scaleX = scaleX;
    }

    public void CreateModel()
    {
        if (this._obstacleType == EnumObstacleType.Normal)
        {
            MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync(EFF_PATH, new Action<GameObject, object>(this.OnLoadFinish), null, false);
        }
        else if (this._obstacleType == EnumObstacleType.ClientNoShow)
        {
            MonoSingleton<LoadCharManager>.Instance.RemoveChar(_agent);
        }
    }

    private void OnLoadFinish(GameObject gObj, object parm)
    {
        // If the component was destroyed during the load, the object goes straight back to the
        // pool; either way the entity leaves the loading queue.
        if (isDestroy)
        {
            MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(gObj, EFF_PATH);
        }
        else
        {
            this._go = gObj;
            _agent.SetChild(this._go.transform);
            _agent.SetHide(false, "Load");
            this._go.transform.localPosition = Vector3.zero;
            this._go.transform.localRotation = Quaternion.identity;
            this._go.transform.localScale = new Vector3(this._scaleX, 1f, 1f);
        }
        
        MonoSingleton<LoadCharManager>.Instance.RemoveChar(_agent);
    }

    /// <summary>
    /// If no effect was kept (still loading, destroyed or ClientNoShow), the entity is removed from
    /// the loading queue instead.
    /// </summary>
    public override void OnDestroy()
    {
        if (this._go != null)
        {
            MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(this._go, EFF_PATH);
            this._go = null;
        }
        else
        {
            MonoSingleton<LoadCharManager>.Instance.RemoveChar(_agent);
        }
        base.OnDestroy();
    }
}
