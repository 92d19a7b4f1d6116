/*
 * Builds a mount's model from three appearance parts (main model, head, body), all derived from
 * the riding id stored in the Attr_Appr property. OnInit resolves that id, caches its model row
 * and names the scene object. CreateModel then walks List_ApprType and calls LoadAppr for each
 * part. LoadAppr keeps one ApprInfo per part in the shared _dictApprInfos and either loads the
 * part's model path or unloads it. Once all parts report loaded, OnLoadAllAppr unhides the agent
 * and starts the looping idle action.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Numerics;
using FairyGUI;


public class ComRiding : ComChar
{

    /// <summary>
    /// Queried in OnInit straight from RidingModelDB by the appearance id; LoadAppr shadows it with
    /// a local and uses the RidingDB → ModelIdx lookup instead.
    /// </summary>
    public RidingModelMeta ridingModelMeta;

    protected override void OnInit(object data)
    {
        base.OnInit(data);

        var ridingId = GetRidingId();
        ridingModelMeta = Singleton<DaoManager>.Instance.Query(DBName.RidingModelDB, ridingId) as RidingModelMeta;

        // For example, objType Player, riding id 1005 and objId 42 give "Player_1005_42"; UI
        // preview agents keep their existing name.
        string gameObjectName = string.Format("{0}_{1}_{2}", _agent.objType, ridingId, _agent.objId);
        if (_agent.isInUI == false)
        {
            _agent.SetGameObjectName(gameObjectName);
        }

        // Only player mounts get a head bar component.
        if (_agent.type == EnumEntityType.Player)
        {
            _comHeadBar = _agent.GetComponent<ComHeadBar>(true);
        }
    }

    public int GetRidingId()
    {
        // Read through the base property data, unlike GetRidingMeta, which casts to
        // PlayerPropertyData first.
        return (int)comProp.propertyData.GetIntValue(PropCode.Attr_Appr);
    }

    #region 模型相关

    /// <summary>
    /// Fixed load order of the parts; GetApprInfos reports parts in this same order.
    /// </summary>
    protected static List<EnumApprType> List_ApprType = new List<EnumApprType> { EnumApprType.Riding, EnumApprType.RidingHead, EnumApprType.RidingBody };

    public override void CreateModel()
    {
        for (int i = 0; i < List_ApprType.Count; i++)
        {
            LoadAppr(List_ApprType[i]);
        }
    }


    /// <summary>
    /// 加载部件
    /// </summary>
    public override void LoadAppr(EnumApprType apprType)
    {
        ApprInfo apprInfo;

        // Reusing the existing slot means a repeated call reloads in place; Dictionary.Add would
        // throw on a duplicate key.
        if (_dictApprInfos.ContainsKey(apprType))
        {
            apprInfo = _dictApprInfos[apprType];
        }
        else
        {
            apprInfo = new ApprInfo(this._agent, this, apprType, _agent.objType);
            _dictApprInfos.Add(apprType, apprInfo);
        }


        if (apprType == EnumApprType.Riding)
        {
            RidingModelMeta ridingModelMeta = GetRidingModelMeta();
            if (ridingModelMeta != null)
            {
                apprInfo.Load(ridingModelMeta.ModelPath);
            }
            else
            {
                apprInfo.UnLoad();
            }
        }
        else if (apprType == EnumApprType.RidingHead)
        {
            RidingMeta ridingMeta = GetRidingMeta();
            // Head and body are optional: a missing riding row or a model index of 0 or less
            // unloads the slot, so no stale part stays visible.
            if (ridingMeta != null && ridingMeta.HeadModelIdx > 0)
            {
                RidingModelMeta ridingHeadModelMeta = Singleton<DaoManager>.Instance.Query(DBName.RidingModelDB, ridingMeta.HeadModelIdx) as RidingModelMeta;
                apprInfo.Load(ridingHeadModelMeta.ModelPath);
            }
            else
            {
                apprInfo.UnLoad();
            }
        }
        else if (apprType == EnumApprType.RidingBody)
        {
            RidingMeta ridingMeta = GetRidingMeta();
            if (ridingMeta != null && ridingMeta.BodyModelIdx > 0)
            {
                RidingModelMeta ridingBodyModelMeta = Singleton<DaoManager>.Instance.Query(DBName.RidingModelDB, ridingMeta.BodyModelIdx) as RidingModelMeta;
                apprInfo.Load(ridingBodyModelMeta.ModelPath);
            }
            else
            {
                apprInfo.UnLoad();
            }
        }
    }

    public RidingMeta GetRidingMeta()
    {
        var ridingId = (int)(comProp.propertyData as PlayerPropertyData).GetIntValue(PropCode.Attr_Appr);
        // An id of 0 means nothing is ridden, and callers treat the null as "unload".
        if (ridingId == 0)
        {
            return null;
        }

        var ridingMeta = Singleton<DaoManager>.Instance.Query(DBName.RidingDB, ridingId) as RidingMeta;
        return ridingMeta;
    }

    public RidingMeta GetShowRidingMeta()
    {
        // When the same-model setting bans this agent, world instances show the fixed RidingDB row
        // 1, while UI previews still show the real riding.
        if (Singleton<SettingModel>.Instance.IsSameModelBan(_agent, EnumSameMode.Reinforce))
        {
            return _agent.isInUI ? this.GetRidingMeta() : Singleton<DaoManager>.Instance.Query(DBName.RidingDB, 1) as RidingMeta;
        }
        else
        {
            return GetRidingMeta();
        }
    }

    public RidingModelMeta GetShowRidingModelMeta()
    {
        RidingMeta ridingMeta = GetShowRidingMeta();
        if (ridingMeta == null)
        {
            return null;
        }

        // ModelIdx links the RidingDB row to its RidingModelDB row.
        return Singleton<DaoManager>.Instance.Query(DBName.RidingModelDB, ridingMeta.ModelIdx) as RidingModelMeta;
    }


    public RidingModelMeta GetRidingModelMeta()
    {
        RidingMeta ridingMeta = GetRidingMeta();
        if (ridingMeta == null)
        {
            return null;
        }

        return Singleton<DaoManager>.Instance.Query(DBName.RidingModelDB, ridingMeta.ModelIdx) as RidingModelMeta;
    }
    #endregion


    protected override void AddComAction()
    {
        _comAction = _agent.GetComponent<ComActionPlayer>(true);
    }


    public override void OnLoadApprModel(EnumApprType apprType, GameObject go)
    {
        base.OnLoadApprModel(apprType, go);
    }
    public override void OnLoadAllAppr()
    {
        // The animator is refreshed before the idle action is queued, so the action plays on the
        // freshly loaded parts; _isInitFinish is set in between.
        _comAction.UpdateAnim();
        _agent.SetHide(false, "Load");
        _isInitFinish = true;
        _comAction.PlayActionByPriority(EnumActionType.Idle, WrapMode.Loop);

        if (_agent.isInUI)
        {
            _agent.uiModelInfo.OnLoadAllAppr();
        }
    }


    /// <summary>
    /// Returns only parts that exist and are flagged isUseable, so unloaded head or body slots are
    /// skipped; the result is a new list on each call.
    /// </summary>
    public List<ApprInfo> GetApprInfos()
    {
        List<ApprInfo> list = new List<ApprInfo>();
        ApprInfo apprInfo;
        for (int i = 0; i < List_ApprType.Count; i++)
        {
            if (_dictApprInfos.ContainsKey(List_ApprType[i]))
            {
                apprInfo = _dictApprInfos[List_ApprType[i]];
                if (apprInfo.isUseable)
                {
                    list.Add(apprInfo);
                }
            }
        }

        return list;
    }

    #region 角色缩放


    public override void InitUIScale()
    {
        // UI previews use a fixed uniform 0.6 scale instead of any table-driven size.
        this.metaSize.Set(0.6f, 0.6f, 0.6f);
        _agent.SetScale(metaSize);
    }

    #endregion
}
