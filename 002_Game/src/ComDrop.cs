/*
 * Represents an item lying on the map as a component of its entity, keyed by the item id stored in
 * the entity's properties. Each item-related call looks up that id's row in the item table to get
 * the display name, drop model, scale, sounds and ground effect. CreateModel loads the model
 * through LoadAppr, and once it is loaded OnLoadAllAppr shows the entity, takes it off the loading
 * queue, plays the drop sound and spawns a tinted ground effect. Pickup moves the state from None
 * to PickingUp to PickedUp, or from PickingUp back to None on failure. IsCanPickUp checks the
 * owner and that state, and the range checks use squared distances to the hero.
 */
using System;
using GameFramework;
using UnityEngine;

public class ComDrop : ComChar
{
    /// <summary>
    /// Pickup progress for this drop; the field starts at None, the enum's default value, so a
    /// fresh drop counts as not yet picked.
    /// </summary>
    private enum EnumDropState
    {
        None,
        PickingUp,
        PickedUp
    }

    public bool InAutoDropErr
    {
        get { return _inAutoDropErr; }
        set { _inAutoDropErr = value; }
    }

    private string _prefabName;

    private GameObject _goEffect;
    private string _effPath;

    private bool _inAutoDropErr;

    private ComDrop.EnumDropState _state;

    public bool IsPickingUp()
    {
        return _state == ComDrop.EnumDropState.PickingUp;
    }

    public bool IsPickedUp()
    {
        return _state == ComDrop.EnumDropState.PickedUp;
    }

    public void SetPickingUp()
    {
        // The pickup animation runs only when the model has clips, and it is stopped after 0.6
        // seconds through the time manager rather than left to finish.
        Animation componentOnGameObjectChildren = _agent.GetComponentOnGameObjectChildren<Animation>();
        if (componentOnGameObjectChildren != null && componentOnGameObjectChildren.GetClipCount() > 0)
        {
            componentOnGameObjectChildren.Play();
            Singleton<TimeManager>.Instance.DelayDoByTime(0.6f, new Action(componentOnGameObjectChildren.Stop));
        }
        _state = ComDrop.EnumDropState.PickingUp;
        // The pickup sound is played at the hero's position rather than the drop's, so it is
        // skipped when there is no hero.
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, this.GetItemId(), true) as ItemMeta;
        if (itemMeta != null && !string.IsNullOrEmpty(itemMeta.putAudio) && MonoSingleton<CharManager>.Instance.GetHeroAgent() != null)
        {
            MonoSingleton<AudioManager>.Instance.Play3DSound(itemMeta.putAudio, 0f, true, false, true, MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos(), null, 1f);
        }
    }

    /// <summary>
    /// Going back to None lets IsCanPickUp accept a retry; the default clip's time is set to its
    /// length and sampled, so the model snaps straight to the clip's last frame.
    /// </summary>
    public void SetPickingUpFail()
    {
        _state = ComDrop.EnumDropState.None;
        Animation componentOnGameObjectChildren = _agent.GetComponentOnGameObjectChildren<Animation>();
        if (componentOnGameObjectChildren != null && componentOnGameObjectChildren.GetClipCount() > 0)
        {
            AnimationState animationState = componentOnGameObjectChildren[componentOnGameObjectChildren.clip.name];
            animationState.time = animationState.length;
            componentOnGameObjectChildren.Play();
            componentOnGameObjectChildren.Sample();
        }
    }

    public void SetPickedUp()
    {
        _state = ComDrop.EnumDropState.PickedUp;
    }

    protected override void OnInit(object data)
    {
        base.OnInit(data);
        int itemId = this.GetItemId();
        // The name joins type, item id and object id, e.g. objType 5, item 1001, objId 77 gives
        // "5_1001_77".
        string goName = string.Format("{0}_{1}_{2}", _agent.objType, itemId, _agent.objId);
        _agent.SetGameObjectName(goName);
        _comHeadBar = _agent.GetComponent<ComHeadBar>(true, null);
    }

    public int GetItemId()
    {
        // The property is stored as a long and cast to int.
        return (int)this.comProp.propertyData.GetIntValue(PropCode.Attr_ItemIdx, false);
    }

    /// <summary>
    /// The item row is queried again on every call; nothing is cached.
    /// </summary>
    public EnumItemKind GetKind()
    {
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, this.GetItemId(), true) as ItemMeta;
        return itemMeta.Kind;
    }

    public int GetQuality()
    {
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, this.GetItemId(), true) as ItemMeta;
        return itemMeta.Quality;
    }

    /// <summary>
    /// Builds "Name(durability)", adds "+level" for strengthened equipment, prefixes the tier name
    /// for starred equipment, then colors the result by quality; e.g. "Sword", durability 50, level
    /// 3, star 2 with tier "T2" gives "(T2)Sword(50)+3".
    /// </summary>
    public override string GetName()
    {
        using (zstring.Block())
        {
            ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, this.GetItemId(), true) as ItemMeta;
            zstring text = string.Format("{0}({1})", itemMeta.Name, (int)this.comProp.propertyData.GetIntValue(PropCode.Attr_Dura, false));
            if (itemMeta.Kind == EnumItemKind.EQUIP)
            {
                long intValue = this.comProp.propertyData.GetIntValue(PropCode.Attr_EquipStrengthenLv, false);
                if (intValue > 0L)
                {
                    text = string.Format("{0}+{1}", text, intValue);
                }

                int star = (int)this.comProp.propertyData.GetIntValue(PropCode.Attr_EquipStar, false);
                if (star > 0)
                {
                    EquipTierMeta equipTierMeta = Singleton<DaoManager>.Instance.Query(DBName.EquipTierDB, star, true) as EquipTierMeta;
                    text = string.Format("({0}){1}", equipTierMeta.TierName, text);
                }
            }

            text = Singleton<UIHelper>.Instance.GetItemColorNameByQuality((string)text, itemMeta.Quality);
            return (string)text;
        }
    }

    public string GetOwnerObjId()
    {
        return this.comProp.propertyData.GetStrValue(PropCode.Attr_ItemOwner);
    }

    public override void CreateModel()
    {
        this.LoadAppr(EnumApprType.TotalBody);
    }

    public override void LoadAppr(EnumApprType apprType)
    {
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, this.GetItemId(), true) as ItemMeta;
        // An item with no DropID uses the "pocket" prefab; e.g. DropID "box01" resolves to
        // "Prefab/Element/box01.prefab".
        if (string.IsNullOrEmpty(itemMeta.DropID))
        {
            _prefabName = "pocket";
        }
        else
        {
            _prefabName = itemMeta.DropID;
        }

        string resPath = string.Format("Prefab/Element/{0}.prefab", _prefabName);
        ApprInfo apprInfo;
        // One ApprInfo is kept per appearance type, so loading again reuses it instead of adding a
        // duplicate dictionary key, which Add would reject.
        if (_dictApprInfos.ContainsKey(apprType))
        {
            apprInfo = _dictApprInfos[apprType];
        }
        else
        {
            apprInfo = new ApprInfo(_agent, this, apprType, _agent.objType);
            _dictApprInfos.Add(apprType, apprInfo);
        }

        apprInfo.Load(resPath, EnumWeaponType.None, EnumFashionType.No, "", 0, 0, 0);
    }

    /// <summary>
    /// Runs after the model has loaded: the collider is sized to the model, the entity is unhidden,
    /// marked finished and removed from the loading queue before sound and effect start.
    /// </summary>
    public override void OnLoadAllAppr()
    {
        this.SetModelColliderSize();
        _agent.SetHide(false, "Load");
        _isInitFinish = true;
        MonoSingleton<LoadCharManager>.Instance.RemoveChar(_agent);
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, this.GetItemId(), true) as ItemMeta;
        if (!string.IsNullOrEmpty(itemMeta.DropAudio) && MonoSingleton<CharManager>.Instance.GetHeroAgent() != null)
        {
            MonoSingleton<AudioManager>.Instance.Play3DSound(itemMeta.DropAudio, 0.5f, true, false, true, MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos(), null, 1f);
        }

        // A DropEffect of 0 means no effect; values 1 to 5 use one prefab and larger values the
        // other, and the value also indexes DROP_COLOR for the tint, e.g. 3 gives fx_DropZhu
        // tinted with DROP_COLOR[3].
        if (itemMeta.DropEffect != 0)
        {
            if (itemMeta.DropEffect <= 5)
            {
                _effPath = "Prefab/Effect/Scene/fx_DropZhu.prefab";
            }
            else
            {
                _effPath = "Prefab/Effect/Scene/fx_DropQuan.prefab";
            }
            this.PlayEffect(this._effPath, itemMeta.DropEffect);
        }
    }

    /// <summary>
    /// Only the owning player may pick the drop up, and only while no pickup is in progress or
    /// done.
    /// </summary>
    public bool IsCanPickUp()
    {
        string ownerObjId = this.GetOwnerObjId();
        string playerId = Singleton<HeroModel>.Instance.GetPlayerId();
        if (ownerObjId != playerId)
        {
            return false;
        }

        if (this.IsPickingUp() || this.IsPickedUp())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Any drop within 3 units (squared distance below 9) is in range; with the autopick privilege,
    /// the limit is also RangePick divided by 10000 with integer truncation, e.g. RangePick 85000
    /// gives 8 units, compared as 64.
    /// </summary>
    public bool IsInHeroPickUpRange()
    {
        Vector3 pos = _agent.GetPos();
        Vector3 pos2 = MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos();
        float num = pos.x - pos2.x;
        float num2 = pos.y - pos2.y;
        float num3 = pos.z - pos2.z;
        int privilege = Singleton<RechargeModule>.Instance.GetPrivilege("autopick");
        int num4 = (Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0, true) as GlobalMeta).RangePick / 10000;
        if (num * num + num2 * num2 + num3 * num3 < 9f)
        {
            return true;
        }

        if (privilege > 0 && num * num + num2 * num2 + num3 * num3 < num4 * num4)
        {
            return true;
        }

        return false;
    }

    public float GetDistSquareWithHero()
    {
        Vector3 pos = _agent.GetPos();
        Vector3 heroPos = MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos();
        float dx = pos.x - heroPos.x;
        float dy = pos.y - heroPos.y;
        float dz = pos.z - heroPos.z;
        return dx * dx + dy * dy + dz * dz;
    }

    public float GetDistSquareWithAutoFightPos()
    {
        Vector3 pos = _agent.GetPos();
        // Inside a normal dungeon the hero's position is the centre; elsewhere the AI manager's
        // auto-fight centre is used.
        Vector3 centre = (!Singleton<DungeonModel>.Instance.CheckInNormalDungeon()) ? MonoSingleton<AIManager>.Instance.autoFightCentre : MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos();
        float dx = pos.x - centre.x;
        float dy = pos.y - centre.y;
        float dz = pos.z - centre.z;
        return dx * dx + dy * dy + dz * dz;
    }

    public void InitScale()
    {
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, this.GetItemId(), true) as ItemMeta;
        // A DropScale of 0 is treated as 1, so a row without a scale keeps the model at normal
        // size.
        float scale = itemMeta.DropScale;
        if (scale == 0f)
        {
            scale = 1f;
        }
        _agent.SetScale(new Vector3(scale, scale, scale));
    }

    /// <summary>
    /// An already loaded effect is just reactivated; otherwise it is loaded asynchronously and
    /// every enabled renderer gets the tint through a MaterialPropertyBlock, leaving the shared
    /// material unchanged.
    /// </summary>
    private void PlayEffect(string path, int colorIndex)
    {
        if (this._goEffect != null)
        {
            this._goEffect.SetActive(true);
            return;
        }

        Action<GameObject, object> finishCallback = delegate(GameObject go, object info)
        {
            if (go != null)
            {
                _goEffect = go;
                // If the drop was destroyed while the load was pending, OnDestroy found no effect
                // to recycle, so the callback recycles it here.
                if (isDestroy)
                {
                    MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(_goEffect, _effPath);
                    return;
                }

                Renderer[] componentsInChildren = go.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < componentsInChildren.Length; i++)
                {
                    if (componentsInChildren[i].enabled)
                    {
                        MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
                        componentsInChildren[i].GetPropertyBlock(materialPropertyBlock);
                        materialPropertyBlock.SetColor("_TintColor", Singleton<ToolManager>.Instance.GetColorByCode(Constant.DROP_COLOR[colorIndex], true));
                        componentsInChildren[i].SetPropertyBlock(materialPropertyBlock);
                    }
                }

                this._goEffect.transform.localPosition = this._agent.GetPos();
                this._goEffect.SetActive(true);
            }
        };
        MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync(path, finishCallback, null, true);
    }

    /// <summary>
    /// The effect is recycled under _effPath, the same path it was loaded from.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (this._goEffect != null)
        {
            MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(this._goEffect, _effPath);
        }
    }
}
