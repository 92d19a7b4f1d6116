/*
 * Drives a player character's visual model. Property listeners registered in OnInit pass changes
 * to OnApprChange and to the riding, wing, action and transformation handlers. These handlers
 * update the cover map in _dictApprCover and then call LoadAppr for each affected slot.
 * OnLoadOneApprAll waits until every slot in List_ApprType is ready; OnLoadAllAppr then attaches
 * the mount, wing, back and effect parts and picks an animation. Dragon transformation changes are
 * delayed through timers and skill animation callbacks, and OnUpdate steps the revert sequence.
 * The class also decides friend, enemy and threat status against the local hero's PvP modes.
 */
using Newtonsoft.Json;
using Proto;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Rendering;

public class ComPlayer : ComChar
{
    /// <summary>
    /// Set only in the revert skill's animation callback, once the clip length is known.
    /// PlayCheckTransFigurationStepTo clears it after that clip ends and rebuilds the model.
    /// </summary>
    private bool _isTransfiguration; //true留在临门一脚状态
    /// <summary>
    /// True from the moment PlayTransfiguration starts the revert skill until ResetTransfiguration
    /// or ResetTransfigurationCancel runs; exposed read-only through onTransfiguration.
    /// </summary>
    private bool _onTransfiguration; //技能播放的时候包含了收脚和前置动作
    /// <summary>
    /// _aniStartTime and _aniTime form the window polled by PlayCheckTransFigurationStepTo. A stage
    /// ends once Time.time passes their sum: start 10.0 with length 1.5 ends after 11.5. A start of
    /// 0 means no stage is running.
    /// </summary>
    private float _aniStartTime;
    private float _aniTime;
    /// <summary>
    /// Revert skill whose first stage is playing. Non-null selects the first branch of
    /// PlayCheckTransFigurationStepTo; null with a nonzero start time means the second stage is
    /// running.
    /// </summary>
    private SkillPlayerMeta _aniSkillMeta;
    /// <summary>
    /// Set when a Weapon slot reports its load, read by OnLoadAllAppr to replay the current action
    /// and rebind the weapon, then cleared there.
    /// </summary>
    private bool _isWeaponChanged;
    /// <summary>
    /// Cover map keyed by the hidden slot; each value lists the slots covering it. A key is added
    /// with its first coverer and removed when its list empties, and ApprInfo.SetCovered follows
    /// those two events.
    /// </summary>
    private Dictionary<EnumApprType, List<EnumApprType>> _dictApprCover = new Dictionary<EnumApprType, List<EnumApprType>>();
    /// <summary>
    /// Local position that parks a covered part far below its parent, so it is hidden without being
    /// unloaded.
    /// </summary>
    private Vector3 _farPos = new Vector3(0, -10000, 0);
    /// <summary>
    /// Default local rotation, Euler(90, 0, 0), for parts parented to a mount bone when the mount
    /// model row gives no rotation.
    /// </summary>
    private Quaternion _rotateY90 = Quaternion.Euler(90f, 0, 0);
    /// <summary>
    /// Slots that can cover other slots. UpdateApprCover returns early for any other type and
    /// recurses only into slots in this list.
    /// </summary>
    protected static List<EnumApprType> List_Cover_ApprType = new List<EnumApprType>() { EnumApprType.Helm, EnumApprType.TotalBody, EnumApprType.Riding, EnumApprType.FishingRod, EnumApprType.Back };
    /// <summary>
    /// Slots CheckRidingState moves onto the mount bone. It reads each one with the dictionary
    /// indexer, so every one needs an entry in _dictApprInfos by then.
    /// </summary>
    private static List<EnumApprType> List_ApprType_On_Riding = new List<EnumApprType>() { EnumApprType.Chest, EnumApprType.Hand, EnumApprType.Pants, EnumApprType.Boots, EnumApprType.Helm, EnumApprType.Hair, EnumApprType.Face, EnumApprType.DragonClaw, EnumApprType.TotalBody, EnumApprType.WeaponExHand, EnumApprType.WeaponExBack };
    public bool wingOn = true;
    /// <summary>
    /// Released and nulled in OnDestroy.
    /// </summary>
    private EffectOnChar suitEffect;

    /// <summary>
    /// Frame timer started by PlayTransfiguration as a fallback for the revert animation. Its
    /// callback does nothing once this handle has been nulled.
    /// </summary>
    private Timer CancelPlayTransfigurationHandel; //取消有些表现
    /// <summary>
    /// Delay timer started by OnTransformationChange. A newer change stops and replaces it, so only
    /// the latest change goes on to run.
    /// </summary>
    private Timer CancelOnTransformationChangeHandel; //取消有些表现
    /// <summary>
    /// Temporary skill object for the revert sequence. PlayCheckTransFigurationStepTo or
    /// ResetTransfiguration finishes it and drops it.
    /// </summary>
    private SkillDragonTransfiguration skillDragonTransfigurationTemp;
    public bool onTransfiguration
    {
        get
        {
            return _onTransfiguration;
        }
    }
    /// <summary>
    /// Runs base initialisation first, and fetches the head bar only for Hero-type entities. Then
    /// it subscribes to property codes of this object. Equipment, fashion and the numeric codes all
    /// go to OnApprChange. Transformation, constellation, riding, action, run speed and the four
    /// wing codes each have their own handler. OnDestroy removes these subscriptions.
    /// </summary>
    protected override void OnInit(object data)
    {
        base.OnInit(data);
        if (_agent.type == EnumEntityType.Hero)
        {
            _comHeadBar = _agent.GetComponent<ComHeadBar>(true);
        }

        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_WeaponThread, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_CoatShoulder, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.PA_Wing, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_Weapon, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_Helm, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_Chest, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_Hand, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_Pants, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_Boots, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_Face, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_Hair, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_Back, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_VehiclesSkin, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_BodyManifestation, OnApprChange);
        // The numeric codes are handled exactly like the named ones; OnApprChange maps each code
        // to a slot through ToolManager.
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, 1089, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, 1090, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, 1091, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, 1092, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, 1093, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, 1094, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, 1095, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, 1096, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, 1468, OnApprChange);

        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, 21089, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, 21090, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, 21091, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, 21092, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, 21093, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, 21094, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, 21095, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, 21096, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, 21468, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_Transformation, OnTransformationChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_ConstellationCallOut, OnConstellationCallOutIDChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_Appr, OnRidingChanged);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_Action, OnActionChange);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_RunSpeedRate, OnSpeedRateChange);

        //翅膀
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_WingID, OnWingChanged);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_WingEquip, ChangeWingState);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_WingFlight, ChangeWingFlyState);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, PropCode.Attr_WingLuster, OnWingLusterChanged);
    }

    /// <summary>
    /// Plays the animation that matches the server action state. Collecting and opening or closing
    /// a door share the Collect animation. FishThrow enters fishing through StartFish, which also
    /// swaps the rod in. Returning to idle stops Collect and ends the current fishing session by
    /// passing the current _fishIndex.
    /// </summary>
    private void OnActionChange(PropertyData.Property property, uint objId)
    {
        // A null property carries no action value and is ignored.
        if (property == null)
        {
            return;
        }
        EnumAttrActionType actionType = (EnumAttrActionType)property.intVal;

        if (actionType == EnumAttrActionType.Collect || actionType == EnumAttrActionType.OpendDoor ||
            actionType == EnumAttrActionType.CloseDoor)
        {
            _comAction.PlayActionByPriority(EnumActionType.Collect, WrapMode.Once, false, 1, 1, 0);
        }
        else if (actionType == EnumAttrActionType.FishThrow)
        {
            StartFish();
        }
        else if (actionType == EnumAttrActionType.FishSuccess)
        {
            _comAction.PlayActionByPriority(EnumActionType.Fish, WrapMode.Once, false, 3, 1, 0);
        }
        else if (actionType == EnumAttrActionType.STATE_CHANGED_IDLE)
        {
            //表现停止采集 或 表现钓鱼停止
            _comAction.StopActionByPriority(EnumActionType.Collect);
            if (_isFishing)
            {
                StopFish(_fishIndex);
            }
        }
    }

    /// <summary>
    /// Ignores the property value. Only when ComMove exists and is enabled does it issue the Run
    /// animation again after the rate changes; a standing player's animation is left alone.
    /// </summary>
    private void OnSpeedRateChange(PropertyData.Property property, uint objId)
    {

        ComMove comMove = _agent.GetComponent<ComMove>(false);
        if (comMove != null && comMove.isEnable)
        {
            _comAction.PlayActionByPriority(EnumActionType.Run, WrapMode.Loop, true, 1, 1, 0);
        }
    }

    /// <summary>
    /// Reloads the slot for this property code. Only for the local hero outside UI models, it then
    /// shows one of two tips, chosen by whether ConstellationModule reports a current ID above
    /// zero. The red-dot refresh and the star UI broadcast run for every agent.
    /// </summary>
    private void OnConstellationCallOutIDChange(PropertyData.Property property, uint objId)
    {
        if (property == null)
        {
            return;
        }
        OnApprChange(property, objId);
        // 1新增 0取消
        if (_agent.isHero && !_agent.isInUI)
        {
            if (Singleton<ConstellationModule>.Instance.GetCurConstellationID() > 0)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ConstellationFloow_0"));
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ConstellationFloow_1"));
            }
        }
        Singleton<RedManager>.Instance.UpdateRedType(42);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UPDATE_STAR_UP);
    }
    public override string GetName()
    {
        return comProp.propertyData.GetStrValue(PropCode.Attr_DisplayName);
    }
    public string GetGuildName()
    {
        return comProp.propertyData.GetGuildName();
    }
    public string GetPlayerId()
    {
        return comProp.propertyData.GetStrValue(PropCode.Attr_PlayerID);
    }
    public EnumSex GetSex()
    {
        return (EnumSex)comProp.propertyData.GetIntValue(PropCode.Attr_Sex);
    }
    /// <summary>
    /// Any player that isEnemy rejects counts as friendly, including when no hero data exists.
    /// </summary>
    public override bool isFriend()
    {
        return !isEnemy();
    }
    /// <summary>
    /// Decides whether this player threatens the local hero, judged by this player's own modes. The
    /// first matching check wins: teammate false, this player in team mode true, same guild or
    /// guild friend false, PvP area true, safe map or safe area false. In a freedom area it is true
    /// when this player is in all or guide mode, or in hunt mode while the hero is marked bad.
    /// Missing data for either side yields false.
    /// </summary>
    public override bool isMenace()
    {
        PlayerPropertyData myData = _agent.GetPlayerData();
        PlayerPropertyData heroData = Singleton<HeroModel>.Instance.heroData;
        if (heroData == null || myData == null)
        {
            return false;
        }
        if (Singleton<TeamModel>.Instance.IsMyTeamMeb(GetPlayerId()))
        {
            return false;
        }
        if (myData.InTeamMode())
        {
            return true;
        }
        if (Singleton<GuildModel>.Instance.IsMyMebsOrGuildFriend(_agent.GetPlayerData().GetUnionId()))
        {
            return false;
        }
        if (myData.InPVPArea())
        {
            return true;
        }
        if (Singleton<MapModel>.Instance.IsSafeMap() || myData.InSafeArea()) //安全区
        {
            return false;
        }
        if (myData.InFreedomArea() && //自由区
                (myData.InAllMode() ||
                 myData.InGuideMode() ||
                 (myData.InHuntMode() && heroData.IsBadPerson()))
           )
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Judged by the hero's modes, with only this player's area checked. Earlier checks win: a
    /// teammate is never an enemy, even in a PvP area. A hero in team mode makes every non-teammate
    /// an enemy. A PvP area makes a non-guild player an enemy unless the hero is in peace mode.
    /// Only missing hero data returns false up front.
    /// </summary>
    public override bool isEnemy()
    {
        PlayerPropertyData myData = _agent.GetPlayerData();
        PlayerPropertyData heroData = Singleton<HeroModel>.Instance.heroData;
        if (heroData == null)
        {
            return false;
        }
        if (Singleton<TeamModel>.Instance.IsMyTeamMeb(GetPlayerId()))
        {
            return false;
        }
        if (heroData.InTeamMode())
        {
            return true;
        }
        if (Singleton<GuildModel>.Instance.IsMyMebsOrGuildFriend(_agent.GetPlayerData().GetUnionId()))
        {
            return false;
        }
        if (myData.InPVPArea() && !heroData.InPeaceMode()) //PVP区域平和模式不是敌方
        {
            return true;
        }
        if (Singleton<MapModel>.Instance.IsSafeMap() || myData.InSafeArea()) //安全区
        {
            return false;
        }
        if (myData.InFreedomArea() && //自由区
                (heroData.InAllMode() || heroData.InGuideMode() || heroData.InTeamMode() ||
                 (heroData.InHuntMode() && myData.IsBadPerson())
                ) //邪恶玩家
           )
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Uses the player-specific action component, so the casts to ComActionPlayer elsewhere in this
    /// class hold.
    /// </summary>
    protected override void AddComAction()
    {
        _comAction = _agent.GetComponent<ComActionPlayer>(true);
    }
    /// <summary>
    /// Rebuilds the cover map from scratch for a full model creation. Riding covers Star and
    /// TotalEffect only while mounted. Every other cover slot, Helm and FishingRod included, adds
    /// the CoverType list from its appearance row. The helm visibility and fishing cases handled in
    /// UpdateApprCover are not applied here.
    /// </summary>
    private void InitApprCover()
    {
        // This only empties the map. ApprInfo covered flags are corrected later, when LoadAppr
        // calls SetCovered(IsCovered(...)) for each slot.
        _dictApprCover.Clear();
        for (int i = 0, max = List_Cover_ApprType.Count; i < max; i++)
        {
            EnumApprType apprType = List_Cover_ApprType[i];
            if (apprType == EnumApprType.Riding)//骑乘覆盖
            {
                if (IsRiding())
                {
                    AddApprCover(apprType, EnumApprType.Star);
                    AddApprCover(apprType, EnumApprType.TotalEffect);
                }
            }
            else//配装覆盖
            {
                EnumFashionType fashionType;
                AppearanceMeta appearanceMeta = GetAppearanceMeta(apprType, out fashionType);
                if (appearanceMeta != null && appearanceMeta.CoverType.Count != 0)
                {
                    for (int j = 0, maxj = appearanceMeta.CoverType.Count; j < maxj; j++)
                    {
                        AddApprCover(apprType, appearanceMeta.CoverType[j]);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Recomputes what one cover slot hides and patches the map in place. The new list is empty
    /// when the slot is itself a key (it is covered), when it is Helm with the helm hidden, or when
    /// riding or fishing is off. It is Star and TotalEffect while riding, Weapon while fishing, and
    /// otherwise the appearance CoverType. The slot is then dropped from entries it no longer
    /// covers, added to new ones, and the call recurses into covered slots that cover in turn.
    /// </summary>
    private void UpdateApprCover(EnumApprType apprType)
    {
        if (!List_Cover_ApprType.Contains(apprType))//不属于Cover类型
        {
            return;
        }
        PlayerPropertyData playerData = comProp.propertyData as PlayerPropertyData;
        List<EnumApprType> nowList;
        if (_dictApprCover.ContainsKey(apprType))
        {
            nowList = new List<EnumApprType>();
        }
        else if (apprType == EnumApprType.Helm && !playerData.IsShowHelm())//头盔特殊情况
        {
            nowList = new List<EnumApprType>();
        }
        else if (apprType == EnumApprType.Riding)//骑乘覆盖
        {
            if (IsRiding())
            {
                nowList = new List<EnumApprType>() { EnumApprType.Star, EnumApprType.TotalEffect };
            }
            else
            {
                nowList = new List<EnumApprType>();
            }
        }
        else if (apprType == EnumApprType.FishingRod)
        {
            //渔具覆盖
            if (_isFishing)
            {
                nowList = new List<EnumApprType>() { EnumApprType.Weapon };
            }
            else
            {
                nowList = new List<EnumApprType>();
            }
        }
        else//配装覆盖
        {
            EnumFashionType fashionType;
            AppearanceMeta meta = GetAppearanceMeta(apprType, out fashionType);
            if (meta == null || meta.CoverType.Count == 0)
            {
                nowList = new List<EnumApprType>();
            }
            else
            {
                // This is the appearance row's own list, assigned by reference; the code below
                // only reads it.
                nowList = meta.CoverType;

            }
        }
        //删除旧的
        List<EnumApprType> removeList = new List<EnumApprType>();
        foreach (EnumApprType tempApprType in _dictApprCover.Keys)
        {
            if (!nowList.Contains(tempApprType))
            {
                removeList.Add(tempApprType);
            }
        }
        for (int i = 0, max = removeList.Count; i < max; i++)
        {
            List<EnumApprType> tempList = _dictApprCover[removeList[i]];
            if (tempList.Contains(apprType))
            {
                tempList.Remove(apprType);
                // An entry is also released when its only remaining coverer is Helm with the helm
                // hidden, since IsCovered ignores Helm as a coverer in that state.
                if (tempList.Count == 0 || (tempList.Count == 1 && tempList[0] == EnumApprType.Helm && !playerData.IsShowHelm()))
                {
                    _dictApprCover.Remove(removeList[i]);
                    if (_dictApprInfos.ContainsKey(removeList[i]))
                    {
                        _dictApprInfos[removeList[i]].SetCovered(false);
                    }
                }
            }
        }
        //添加新的
        for (int i = 0, max = nowList.Count; i < max; i++)
        {
            AddApprCover(apprType, nowList[i]);
        }

        //有自己的覆盖，递归
        if (nowList.Count > 0)
        {
            for (int i = 0; i < nowList.Count; i++)
            {
                if (List_Cover_ApprType.Contains(nowList[i]))
                {
                    UpdateApprCover(nowList[i]);
                }
            }
        }
    }
    /// <summary>
    /// Records that apprTypeCover hides apprTypeCovered, ignoring duplicates. Only the first
    /// coverer of a slot creates its entry and flips an existing ApprInfo to covered; later
    /// coverers just join the list.
    /// </summary>
    private void AddApprCover(EnumApprType apprTypeCover, EnumApprType apprTypeCovered)
    {
        if (_dictApprCover.ContainsKey(apprTypeCovered))
        {
            if (!_dictApprCover[apprTypeCovered].Contains(apprTypeCover))
            {
                _dictApprCover[apprTypeCovered].Add(apprTypeCover);
            }
        }
        else
        {
            _dictApprCover.Add(apprTypeCovered, new List<EnumApprType>() { apprTypeCover });
            if (_dictApprInfos.ContainsKey(apprTypeCovered))
            {
                _dictApprInfos[apprTypeCovered].SetCovered(true);
            }
        }
    }
    /// <summary>
    /// A slot is hidden when at least one of its coverers is itself visible, checked recursively.
    /// Example: TotalBody covers Chest and nothing covers TotalBody, so Chest is covered. If
    /// something also covers TotalBody, TotalBody no longer counts for Chest. With the helm hidden,
    /// Helm always reports covered and is skipped as a coverer.
    /// </summary>
    private bool IsCovered(EnumApprType apprType)
    {
        PlayerPropertyData playerData = comProp.propertyData as PlayerPropertyData;
        if (playerData.IsShowHelm())
        {
            if (_dictApprCover.ContainsKey(apprType) && _dictApprCover[apprType].Count > 0)
            {
                for (int i = 0; i < _dictApprCover[apprType].Count; i++)
                {
                    if (!IsCovered(_dictApprCover[apprType][i]))
                    {
                        return true;
                    }
                }
                return false;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (apprType == EnumApprType.Helm)
            {
                return true;
            }
            if (_dictApprCover.ContainsKey(apprType) && _dictApprCover[apprType].Count > 0)
            {
                for (int i = 0; i < _dictApprCover[apprType].Count; i++)
                {
                    if (_dictApprCover[apprType][i] != EnumApprType.Helm && !IsCovered(_dictApprCover[apprType][i]))
                    {
                        return true;
                    }
                }
                return false;
            }
            else
            {
                return false;
            }
        }
    }
    /// <summary>
    /// Full rebuild entry point. Clearing the init flag sends the next OnLoadAllAppr down the
    /// first-load path. Queued actions are dropped and covers rebuilt, then either the dragon form
    /// or the normal slot set is loaded.
    /// </summary>
    public override void CreateModel()
    {
        _isInitFinish = false;
        _agent.GetComponent<ComActionPlayer>(false)?.ClearReadyActionInfo();
        InitApprCover();
        if (Transfiguration())
        {
            return;
        }
        CreateCommonModel();
    }
    /// <summary>
    /// Handles every appearance property code. The Effect slot fans out to the seven effect slots.
    /// Other slots refresh their covers before loading, so the new ApprInfo gets the right covered
    /// flag. A weapon change also reloads LeftWeapon, whose visibility depends on the Weapon slot's
    /// weapon type.
    /// </summary>
    private void OnApprChange(PropertyData.Property prop, uint objId)
    {
        EnumApprType apprType = Singleton<ToolManager>.Instance.GetApprTypeByPropCode(prop.propCode);
        if (apprType == EnumApprType.Effect)
        {
            LoadAppr(EnumApprType.TotalEffect);
            LoadAppr(EnumApprType.HelmEffect);
            LoadAppr(EnumApprType.ChestEffect);
            LoadAppr(EnumApprType.RightHandEffect);
            LoadAppr(EnumApprType.LeftHandEffect);
            LoadAppr(EnumApprType.RightBootsEffect);
            LoadAppr(EnumApprType.LeftBootsEffect);
        }
        else
        {
            UpdateApprCover(apprType);
            LoadAppr(apprType);
            if (apprType == EnumApprType.Weapon)
            {
                LoadAppr(EnumApprType.LeftWeapon);
            }
        }
    }

    /// <summary>
    /// Loads or unloads the model for one slot. The slot's ApprInfo is reused or created, and its
    /// covered flag is set first. The slot type then picks the source: a fixed dragon path, prefab
    /// names built from job and sex for the WeaponEx slots, the wing and mount tables, a fixed
    /// fishing rod prefab, effect rows under the power-saving rule, or the appearance row for
    /// everything else.
    /// </summary>
    public override void LoadAppr(EnumApprType apprType)
    {
        //ApprInfo每次获取的都是同一个（因为ApprType对应） 因此在CreateCommonModel之前需要先对这个显示进行UnLoad.设置为空 否则LoadAppr无任何作用
        ApprInfo apprInfo;
        if (_dictApprInfos.ContainsKey(apprType))
        {
            apprInfo = _dictApprInfos[apprType];
        }
        else
        {
            apprInfo = new ApprInfo(_agent, this, apprType, _agent.objType);
            _dictApprInfos.Add(apprType, apprInfo);
        }
        //先把IsCovered的状态改变
        apprInfo.SetCovered(IsCovered(apprType));

        PlayerPropertyData playerProp = comProp.propertyData as PlayerPropertyData;

        string ab;
        string abPrefab;
        // The dragon slot takes this path only when Constant.TransfigurationModePath has a path
        // for it; otherwise it drops through to the generic appearance branch.
        if (apprType == EnumApprType.ChangeToDragon && Constant.TransfigurationModePath.TryGetValue(apprType, out abPrefab))
        {
            apprInfo.Load(abPrefab, EnumWeaponType.None, EnumFashionType.No, "");
            return;
        }
        // LeftWeapon is kept only for Dragon holding a DragonSword, or Valkyrie holding a
        // Crossbow, in the existing Weapon slot. When kept, it falls through to the generic
        // branch, where GetAppearanceMeta looks it up under Weapon.
        if (apprType == EnumApprType.LeftWeapon)
        {
            bool canChange = false;
            EnumJob actResult = GetJob(true);
            if (actResult == EnumJob.Dragon)
            {
                if (_dictApprInfos.ContainsKey(EnumApprType.Weapon) && _dictApprInfos[EnumApprType.Weapon].weaponType == EnumWeaponType.DragonSword)
                {
                    canChange = true;
                }
            }
            else if (actResult == EnumJob.Valkyrie)
            {
                if (_dictApprInfos.ContainsKey(EnumApprType.Weapon) && _dictApprInfos[EnumApprType.Weapon].weaponType == EnumWeaponType.Crossbow)
                {
                    canChange = true;
                }
            }

            if (!canChange)
            {
                apprInfo.UnLoad();
                return;
            }

        }
        // The path is built from the job enum's name: job Dragon with Boy gives
        // Prefab/WeaponEx/DragonHand.prefab, and Girl adds _W. Any other sex leaves an empty path,
        // which is still passed to Load.
        if (apprType == EnumApprType.WeaponExHand)
        {
            //异手、异背武器
            EnumJob actResult = GetJob(true);
            ab = string.Empty;
            EnumSex sex = playerProp.GetSex();
            if (sex == EnumSex.Boy)
            {
                ab = string.Format("Prefab/WeaponEx/{0}Hand.prefab", actResult);
            }
            else if (sex == EnumSex.Girl)
            {
                ab = string.Format("Prefab/WeaponEx/{0}Hand_W.prefab", actResult);
            }
            apprInfo.Load(ab, EnumWeaponType.None, EnumFashionType.No, "");
        }
        else if (apprType == EnumApprType.WeaponExBack)
        {
            //异手、异背武器
            EnumJob actResult = GetJob(true);
            // Only the Dragon job has a back weapon; every other job unloads this slot.
            if (actResult == EnumJob.Dragon)
            {
                ab = string.Empty;
                EnumSex sex = playerProp.GetSex();
                if (sex == EnumSex.Boy)
                {
                    ab = string.Format("Prefab/WeaponEx/{0}Back.prefab", actResult);
                }
                else if (sex == EnumSex.Girl)
                {
                    ab = string.Format("Prefab/WeaponEx/{0}Back_W.prefab", actResult);
                }
                apprInfo.Load(ab, EnumWeaponType.None, EnumFashionType.No, "");
            }
            else
            {
                apprInfo.UnLoad();
            }
        }
        else if (apprType == EnumApprType.Wing)
        {
            //翅膀
            WingModelMeta wingModelMeta = GetShowWingModelMeta();
            // Under the same-model setting, the shown wing can differ from the equipped one;
            // GetShowWingModelMeta decides which.
            if (wingModelMeta != null)
            {
                apprInfo.Load(wingModelMeta.ModelPath, EnumWeaponType.None, EnumFashionType.No, "");
            }
            else
            {
                apprInfo.UnLoad();
            }
        }
        else if (apprType == EnumApprType.Riding)
        {
            //骑乘mount
            RidingModelMeta ridingModelMeta = GetShowRidingModelMeta();
            // Null when unmounted, in a UI model, or when the shown mount has no model row, and
            // the slot is then unloaded.
            if (ridingModelMeta != null)
            {
                apprInfo.Load(ridingModelMeta.ModelPath, EnumWeaponType.None, EnumFashionType.No, "");
            }
            else
            {
                apprInfo.UnLoad();
            }
        }
        else if (apprType == EnumApprType.RidingHead)
        {
            //mount拆分
            RidingMeta ridingMeta = GetRidingMeta();
            // Split mounts store head and body as separate model rows. An index of 0 means the
            // mount has no such part, so the slot is unloaded.
            if (ridingMeta != null && ridingMeta.HeadModelIdx > 0)
            {
                RidingModelMeta ridingModelMeta = Singleton<DaoManager>.Instance.Query(DBName.RidingModelDB, ridingMeta.HeadModelIdx) as RidingModelMeta;
                apprInfo.Load(ridingModelMeta.ModelPath, EnumWeaponType.None, EnumFashionType.No, "");
            }
            else
            {
                apprInfo.UnLoad();
            }
        }
        else if (apprType == EnumApprType.RidingBody)
        {
            //mount拆分
            RidingMeta ridingMeta = GetRidingMeta();
            if (ridingMeta != null && ridingMeta.BodyModelIdx > 0)
            {
                RidingModelMeta ridingModelMeta = Singleton<DaoManager>.Instance.Query(DBName.RidingModelDB, ridingMeta.BodyModelIdx) as RidingModelMeta;
                apprInfo.Load(ridingModelMeta.ModelPath, EnumWeaponType.None, EnumFashionType.No, "");
            }
            else
            {
                apprInfo.UnLoad();
            }
        }
        else if (apprType == EnumApprType.FishingRod)
        {
            //渔具
            string prefabPath = "Prefab/Weapon/Berserker/Map01_z04_fishing_05.prefab";
            // The rod prefab is fixed; only the fishing flag decides between loading and unloading
            // it.
            if (_isFishing)
            {
                apprInfo.Load(prefabPath, EnumWeaponType.None, EnumFashionType.No, "");
            }
            else
            {
                apprInfo.UnLoad();
            }
        }
        else if (apprType == EnumApprType.TotalEffect || apprType == EnumApprType.HelmEffect || apprType == EnumApprType.ChestEffect ||
            apprType == EnumApprType.RightHandEffect || apprType == EnumApprType.LeftHandEffect || apprType == EnumApprType.RightBootsEffect || apprType == EnumApprType.LeftBootsEffect)
        {
            //节能
            if (Singleton<SettingModel>.Instance.IsSameModelBan(_agent, EnumSameMode.Normal) && Singleton<SettingModel>.Instance.GetNumberApp(SystemType.Effect) <= 1 &&
                !_agent.isInUI)
            {
                // Power saving applies here: under the Normal same-model ban with the effect
                // setting at 1 or below, effect slots are unloaded, except on UI models.
                apprInfo.UnLoad();
            }
            else
            {
                // An effect ID of 0 or below means the slot has no effect. Otherwise the ID is
                // passed to Load together with the effect table path.
                int effectId = playerProp.GetApprId(apprType, out EnumFashionType effectFashionType, _agent.isTry);
                if (effectId > 0)
                {
                    EffectMeta effectMeta = Singleton<DaoManager>.Instance.Query(DBName.EffectDB, effectId) as EffectMeta;
                    apprInfo.Load(effectMeta.Path, EnumWeaponType.None, effectFashionType, "", effectId);
                }
                else
                {
                    apprInfo.UnLoad();
                }
            }
        }
        else if (apprType == EnumApprType.Star && Singleton<SettingModel>.Instance.IsSameModelBan(_agent, EnumSameMode.Normal) && Singleton<SettingModel>.Instance.GetNumberApp(SystemType.Effect) <= 1)
        {
            //节能
            apprInfo.UnLoad();
        }
        else
        {
            // Generic slots read their appearance row. Star also lands here whenever the
            // power-saving check above is false, and for Star that check has no UI exception.
            EnumFashionType fashionType;
            AppearanceMeta appearanceMeta = GetAppearanceMeta(apprType, out fashionType);
            if (appearanceMeta != null)
            {
                string prefabPath = appearanceMeta.Prefab;
                // Low-detail variants apply only to other players' parts flagged IsLow. Reinforce
                // turns Foo.prefab into Foo_1.prefab when IsMultiPlayerMap is true. Acme uses
                // Foo_2.prefab when IsMultiPlayerMap or IsMultiPlayerExMap is true.
                if (appearanceMeta.IsLow && !_agent.isHero)
                {
                    EnumSameMode sameMode = (EnumSameMode)Singleton<SettingModel>.Instance.GetNumberApp(SystemType.SameModel);
                    if (sameMode == EnumSameMode.Reinforce)
                    {
                        if (Singleton<MapModel>.Instance.IsMultiPlayerMap())
                        {
                            prefabPath = prefabPath.Replace(".prefab", "_1.prefab");
                        }
                    }
                    else if (sameMode == EnumSameMode.Acme)
                    {
                        if (Singleton<MapModel>.Instance.IsMultiPlayerMap() || Singleton<MapModel>.Instance.IsMultiPlayerExMap())
                        {
                            prefabPath = prefabPath.Replace(".prefab", "_2.prefab");
                        }
                    }
                }
                apprInfo.Load(prefabPath, appearanceMeta.WeaponType, fashionType, appearanceMeta.EquipStrLvFxScale, 0, appearanceMeta.Type, appearanceMeta.Grade);
            }
            else
            {
                apprInfo.UnLoad();
            }
        }
    }

    /// <summary>
    /// Resolves the appearance row for a slot. An apprId of 0 falls back to the default look for
    /// the player's sex and job from AppearanceInitDB. The ID is read for the requested slot, but
    /// LeftWeapon is then looked up under Weapon. The result may be null, and callers treat null as
    /// no appearance.
    /// </summary>
    public AppearanceMeta GetAppearanceMeta(EnumApprType apprType, out EnumFashionType fashionType)
    {
        PlayerPropertyData playerProp = comProp.propertyData as PlayerPropertyData;
        int apprId = playerProp.GetApprId(apprType, out fashionType, _agent.isTry);
        if (apprId == 0)//默认外貌
        {
            int defaultId = AppearanceInitDao.ConvertId((int)playerProp.GetSex(), (int)playerProp.GetJob(true));
            AppearanceInitMeta appearanceInitMeta = Singleton<DaoManager>.Instance.Query(DBName.AppearanceInitDB, defaultId) as AppearanceInitMeta;
            apprId = appearanceInitMeta.ApprId;
        }
        if (apprType == EnumApprType.LeftWeapon)
        {
            apprType = EnumApprType.Weapon;
        }
        long id = AppearanceDao.ConvertId(apprId, (int)apprType);
        AppearanceMeta meta = Singleton<DaoManager>.Instance.Query(DBName.AppearanceDB, id, false) as AppearanceMeta;
        return meta;
    }
    /// <summary>
    /// Unloads each transfiguration slot that already has an ApprInfo; slots never created are
    /// skipped.
    /// </summary>
    public void UnTransfiguration()
    {
        foreach (EnumApprType enumApprType in Constant.TransfigurationAppr)
        {
            if (_dictApprInfos.ContainsKey(enumApprType))
            {
                _dictApprInfos[enumApprType].UnLoad();
            }
        }
    }
    /// <summary>
    /// Sets up the dragon form when the agent is not a UI model, is transformed and has the Dragon
    /// job. ChangeToDragon is made coverer of every other slot, marked as the pending special type
    /// and loaded, and every normal slot is unloaded. TotalBody then covers each transfiguration
    /// slot except the chosen one. Returns true only in the dragon case, which makes CreateModel
    /// skip CreateCommonModel.
    /// </summary>
    public bool Transfiguration()
    {
        EnumApprType enumApprType = EnumApprType.None;
        if (!_agent.isInUI && IsTransChangeToDragon()) //变龙
        {
            //添加覆盖关系
            foreach (EnumApprType enumApprTypeCover in System.Enum.GetValues(typeof(EnumApprType)))
            {
                if (EnumApprType.ChangeToDragon != enumApprTypeCover)
                {
                    AddApprCover(EnumApprType.ChangeToDragon, enumApprTypeCover);
                }
            }
            specialTypeReady = EnumApprType.ChangeToDragon;
            LoadAppr(EnumApprType.ChangeToDragon);
            for (int i = 0, max = List_ApprType.Count; i < max; i++)
            {
                EnumApprType apprType = List_ApprType[i];
                //ApprInfo每次获取的都是同一个（因为ApprType对应） 因此在CreateCommonModel之前需要先对这个显示进行UnLoad.设置为空 否则LoadAppr无任何作用
                ApprInfo apprInfo;
                if (_dictApprInfos.ContainsKey(apprType))
                {
                    apprInfo = _dictApprInfos[apprType];
                }
                else
                {
                    apprInfo = new ApprInfo(_agent, this, apprType, _agent.objType);
                    _dictApprInfos.Add(apprType, apprInfo);
                }
                apprInfo.UnLoad();
            }
            enumApprType = EnumApprType.ChangeToDragon;
        }
        //添加覆盖关系
        foreach (EnumApprType enumApprTypeCover in Constant.TransfigurationAppr)
        {
            if (enumApprType != enumApprTypeCover)
            {
                AddApprCover(EnumApprType.TotalBody, enumApprTypeCover);
            }
        }
        return enumApprType != EnumApprType.None;
    }
    /// <summary>
    /// Normal model path: clears the pending special type, unloads the transfiguration slots, then
    /// requests every slot in List_ApprType.
    /// </summary>
    private void CreateCommonModel()
    {
        specialTypeReady = EnumApprType.None;
        UnTransfiguration();
        for (int i = 0, max = List_ApprType.Count; i < max; i++)
        {
            LoadAppr(List_ApprType[i]);
        }
    }
    /// <summary>
    /// Ensures each loaded part carries an AnimEvent bound to this agent and slot, adding one when
    /// the prefab lacks it.
    /// </summary>
    public override void OnLoadApprModel(EnumApprType apprType, UnityEngine.GameObject go)
    {
        base.OnLoadApprModel(apprType, go);
        AnimEvent animEvent = go.GetComponent<AnimEvent>();
        if (animEvent == null)
        {
            animEvent = go.AddComponentWithLog<AnimEvent>();
        }
        animEvent.Init(_agent, apprType);
    }
    /// <summary>
    /// Completion gate called per slot. It returns early until every List_ApprType slot exists, has
    /// finished loading and is not changing; a pending dragon form must also be ready. Only then is
    /// specialType committed from specialTypeReady and OnLoadAllAppr run. The weapon flag is set
    /// before the gate, so it survives the early returns.
    /// </summary>
    public override void OnLoadOneApprAll(EnumApprType apprType)
    {
        if (apprType == EnumApprType.Weapon)
        {
            _isWeaponChanged = true;
        }
        for (int i = 0, max = List_ApprType.Count; i < max; i++)
        {
            if (!_dictApprInfos.ContainsKey(List_ApprType[i]))
            {
                return;
            }
            if (!_dictApprInfos[List_ApprType[i]].isLoadFinish)
            {
                return;
            }
            if (_dictApprInfos[List_ApprType[i]].isChanging)
            {
                return;
            }
        }
        if (specialTypeReady == EnumApprType.ChangeToDragon)
        {
            if (!_dictApprInfos.ContainsKey(EnumApprType.ChangeToDragon))
            {
                return;
            }
            if (!_dictApprInfos[EnumApprType.ChangeToDragon].isLoadFinish)
            {
                return;
            }
            if (_dictApprInfos[EnumApprType.ChangeToDragon].isChanging)
            {
                return;
            }
            specialType = EnumApprType.ChangeToDragon;
        }
        else
        {
            specialType = EnumApprType.None;
        }
        OnLoadAllAppr();
    }
    /// <summary>
    /// Finalises the model once all slots are ready. The first pass updates animation, collider and
    /// visibility, and may divert into TransfigurationCreateModel. It then marks init finished,
    /// applies death or riding state for Hero entities and binds the weapon. Later passes only
    /// refresh layer, animation, weapon, riding and fishing. Both passes then resize Hero models
    /// and rebind effects, back, claw, wing and rod.
    /// </summary>
    public override void OnLoadAllAppr()
    {
        if (!_isInitFinish)
        {
            _comAction.UpdateAnim();
            SetModelColliderSize();
            _agent.SetHide(false, "Load");
            EnumActionType actionType;
            //处理还原变身
            if (IsTransformation(true))
            {

                // With IsTransformation(true) and the ChangeToDragon job, a missing dragon part or
                // one without a GameObject triggers a rebuild instead of finishing.
                if (GetJob(true) == EnumJob.ChangeToDragon && (!_dictApprInfos.TryGetValue(EnumApprType.ChangeToDragon, out ApprInfo apprInfo) || apprInfo.gameObject == null))
                {
                    TransfigurationCreateModel();
                    return;
                }
            }
            else if (IsTransformation(false)) //一次返回需要播放还原动作
            {
                TransfigurationCreateModel();
                return;
            }
            // Reached only when no transformation rebuild was needed. Both earlier returns leave
            // this flag false, so the rebuilt model goes through the first-load path again.
            _isInitFinish = true;
            CheckModelShowOrHide();
            LoadEffectOnCharInitFinish();

            _comAction.PlayActionByPriority(EnumActionType.Idle, WrapMode.Loop);
            if (_agent.type == EnumEntityType.Hero)
            {
                // A dead Hero-type entity goes straight into the death state. The local hero is
                // hidden only in observer mode and its UI reacts. Other players are hidden when
                // their Attr_Observe value is nonzero.
                if ((comProp.propertyData as PlayerPropertyData).GetIsDie())
                {
                    _agent.GetComponent<ComDie>(true).Die(false);
                    if (_agent.isHero)
                    {
                        _agent.SetHide(Singleton<HeroModel>.Instance.IsObMod(), "ObMod");
                        Singleton<CharModel>.Instance.OnDieHideUI();
                        Singleton<CharModel>.Instance.heroDieData.Die();
                    }
                    else
                    {
                        //若配置了收到协议显示单位
                        _agent.SetHide(_agent.GetComponent<ComProperty>(true).propertyData.GetIntValue(PropCode.Attr_Observe) != 0, "ObMod");
                    }
                }
                else
                {
                    CheckRidingState();
                }
            }
            actionType = _agent.GetComponent<ComActionPlayer>(false).GetCurActionType();
            // 绑武器
            BindWeapon(actionType, "");
            // The first load ends by removing the agent from LoadCharManager.
            MonoSingleton<LoadCharManager>.Instance.RemoveChar(_agent);
        }
        else
        {
            SetCharLayer();
            _comAction.UpdateAnim(true);
            // After a weapon swap, idle, combat idle and run are restarted, and Play is stopped,
            // so clips match the new weapon; any other action keeps playing.
            if (_isWeaponChanged)
            {
                EnumActionType actionType = (_comAction as ComActionPlayer).GetCurActionType();
                if (actionType == EnumActionType.Idle || actionType == EnumActionType.AtkIdle ||
                     actionType == EnumActionType.Run || actionType == EnumActionType.Play)
                {
                    //重播 模态动画 处理左手左武器 帧数变化问题(需要帧数增长的攻击动画 重播时设置为0)
                    if (actionType == EnumActionType.Play)
                    {
                        _agent.GetComponent<ComActionPlayer>(false)?.StopActionByPriority(EnumActionType.Play);
                    }
                    else
                    {
                        _agent.GetComponent<ComActionPlayer>(false)?.PlayActionByPriority(actionType, WrapMode.Loop, true, 1, 1, 0);
                    }
                }
            }
            if (_isWeaponChanged)
            {
                EnumActionType actionType = _agent.GetComponent<ComActionPlayer>(false).GetCurActionType();
                BindWeapon(actionType, "");
            }
            CheckRidingState();
            CheckFishingState();
        }

        //重设模型大小
        if (_agent.type == EnumEntityType.Hero)
        {
            _agent.UpdataModelSize();
        }

        // Cleared only after both weapon checks above, so one swap causes one replay and one
        // rebind.
        _isWeaponChanged = false;

        //各特效绑点
        BindEffect();
        BindBack(); //绑背部挂件
        BindDragonClaw();
        BindWing();
        BindFishingRod();

        //英雄
        if (_agent.isHero && _agent.type == EnumEntityType.Hero)
        {
            // Only the local hero carries the audio listener, reset to the hero root's origin, and
            // only it broadcasts HeroInitFinish. That broadcast repeats on every completed load,
            // not only the first.
            MonoSingleton<AudioManager>.Instance.AdListener.SetParent(_agent.tfRoot);
            MonoSingleton<AudioManager>.Instance.SetListenerPos(Vector3.zero);
            Singleton<EventCenter>.Instance.Broadcast(EventEnum.HeroInitFinish);
        }
        if (_agent.isInUI)
        {
            _agent.uiModelInfo.OnLoadAllAppr();
        }

        if (_agent.objType == ObjType.Player)
        {
            _agent.GetComponent<ComHeadBar>(true)?.OnModelVisibleChange();
        }
    }
    /// <summary>
    /// Bone names are fixed strings: Position on the mount, Char_01_Position as the fallback, and
    /// Bip01 Spine2 for the wing.
    /// </summary>
    private string GetRidingBoneName()
    {
        return "Position";
    }
    private string GetRidingBoneName_Char2()
    {
        return "Char_01_Position";
    }
    private string GetWeaponBoneName()
    {
        return "Bip01 Spine2";
    }
    /// <summary>
    /// The transformation revert is polled only after the first full load.
    /// </summary>
    public override void OnUpdate(float deltaTime)
    {
        base.OnUpdate(deltaTime);
        if (!_isInitFinish)
        {
            return;
        }
        PlayCheckTransFigurationStepTo();
    }
    /// <summary>
    /// Repositions the Star part after a turn, only while that part is usable.
    /// </summary>
    public override void OnTurn()
    {
        if (_dictApprInfos.ContainsKey(EnumApprType.Star) && _dictApprInfos[EnumApprType.Star].isUseable)
        {
            _dictApprInfos[EnumApprType.Star].UpdateStarPos();
        }
    }
    protected override void CombineMesh(Transform root)
    {
    }
    /// <summary>
    /// Collects usable parts: normal slots first, then transfiguration slots.
    /// </summary>
    public List<ApprInfo> GetApprInfos()
    {
        List<ApprInfo> list = new List<ApprInfo>();
        for (int i = 0, max = List_ApprType.Count; i < max; i++)
        {
            if (_dictApprInfos.ContainsKey(List_ApprType[i]))
            {
                ApprInfo apprInfo = _dictApprInfos[List_ApprType[i]];
                if (apprInfo.isUseable)
                {
                    list.Add(apprInfo);
                }
            }
        }
        for (int i = 0; i < Constant.TransfigurationAppr.Count; i++)
        {
            if (_dictApprInfos.ContainsKey(Constant.TransfigurationAppr[i]))
            {
                ApprInfo apprInfo = _dictApprInfos[Constant.TransfigurationAppr[i]];
                if (apprInfo.isUseable)
                {
                    list.Add(apprInfo);
                }
            }
        }
        return list;
    }
    /// <summary>
    /// Returns null both for unknown slots and for slots whose part is not usable.
    /// </summary>
    public ApprInfo GetApprInfo(EnumApprType apprType)
    {
        if (!_dictApprInfos.ContainsKey(apprType))
        {
            return null;
        }
        if (!_dictApprInfos[apprType].isUseable)
        {
            return null;
        }
        return _dictApprInfos[apprType];
    }
    /// <summary>
    /// Head icon path chosen from job and sex.
    /// </summary>
    public override string GetHeadPath()
    {
        return Singleton<ToolManager>.Instance.GetRoleHead(GetJob(true), GetSex());
    }
    /// <summary>
    /// Attack is allowed only on a living, hostile, non-hidden player, checked in that order.
    /// </summary>
    public override bool CheckAttackAllow()
    {
        if (IsDeadOrDeadState())
        {
            return false;
        }
        if (!isEnemy())
        {
            return false;
        }
        if (_agent.GetComponent<ComBuff>(true).IsInState(EnumBuffState.BUFF_HIDE))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Fixed radius of 1 for every player, whatever the model or mount.
    /// </summary>
    public override float GetRadius()
    {
        return 1;
    }

    /// <summary>
    /// Unregisters the property listeners and, except for UI models, tells the UI the character is
    /// gone. It clears transformation state, releases the suit effect, and stops both timers and
    /// nulls their handles so pending callbacks exit. base.OnDestroy runs last.
    /// </summary>
    public override void OnDestroy()
    {
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_WeaponThread, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_CoatShoulder, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.PA_Wing, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_Weapon, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_Helm, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_Chest, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_Hand, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_Pants, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_Boots, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_Face, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_Transformation, OnTransformationChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_Hair, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_Back, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_VehiclesSkin, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_BodyManifestation, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, 1089, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, 1090, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, 1091, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, 1092, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, 1093, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, 1094, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, 1095, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, 1096, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, 1468, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, 21089, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, 21090, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, 21091, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, 21092, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, 21093, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, 21094, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, 21095, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, 21096, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, 21468, OnApprChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_ConstellationCallOut, OnApprChange);

        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_Action, OnActionChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_RunSpeedRate, OnSpeedRateChange);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_ConstellationCallOut, OnConstellationCallOutIDChange);
        //骑乘
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_Appr, OnRidingChanged);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_WingLuster, OnWingLusterChanged);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_WingID, OnWingChanged);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_WingEquip, ChangeWingState);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, PropCode.Attr_WingFlight, ChangeWingFlyState);

        if (!_agent.isInUI)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnCharUpdate,
               new UIEventParm.CharUpdate(UIEventParm.CharUpdate.OptType.Delete, _agent.objId));
        }
        // This variant only clears fields. Unlike ResetTransfiguration, it neither finishes the
        // temporary skill nor touches the protocol handler.
        ResetTransfigurationCancel();
        if (suitEffect != null)
        {
            suitEffect.OnDestroy();
            suitEffect = null;
        }
        if (CancelPlayTransfigurationHandel != null)
        {
            CancelPlayTransfigurationHandel.Stop();
            CancelPlayTransfigurationHandel = null;
        }
        if (CancelOnTransformationChangeHandel != null)
        {
            CancelOnTransformationChangeHandel.Stop();
            CancelOnTransformationChangeHandel = null;
        }
        base.OnDestroy();
    }
    /// <summary>
    /// Returns the dragon slot while the committed special type is the dragon form, otherwise
    /// WeaponExHand.
    /// </summary>
    public override EnumApprType GetDefaultApprType()
    {
        if (specialType == EnumApprType.ChangeToDragon)
        {
            return EnumApprType.ChangeToDragon;
        }
        return EnumApprType.WeaponExHand;
    }
    /// <summary>
    /// A null agent or a UI model yields false, because a null isInUI never equals false.
    /// </summary>
    public override bool IsTransChangeToDragon()
    {
        bool result = false;
        if (_agent?.isInUI == false)
        {
            result = IsTransformation(true) && GetJob(true) == EnumJob.Dragon;
        }

        return result;
    }

    /* 变身发生时，需要把之前的表现队列停止之后在变身表现执行
     */
    private void OnTransformationChange(PropertyData.Property prop, uint objId)
    {
        // UI models ignore the change. Each change stops any pending delay and starts a new one.
        // When the delay fires, dead players are skipped. With an active skill component, the
        // change goes to the skill or waits for it to end. During a jump, a hero trajectory or a
        // no-cast buff, the model swaps at once. Otherwise the revert sequence plays.
        if (_agent.isInUI) { return; }
        if (CancelOnTransformationChangeHandel != null)
        {
            CancelOnTransformationChangeHandel.Stop();
            CancelOnTransformationChangeHandel = null;
        }
        //延时一段执行变龙
        CancelOnTransformationChangeHandel = Singleton<TimeManager>.Instance.DelayDoByTime(1, () =>
         {
             // A nulled handle means OnDestroy cancelled this delay.
             if (CancelOnTransformationChangeHandel == null) { return; }
             if (IsDeadOrDeadState()) { return; }
             ComSkill comSkill = _agent.GetComponent<ComSkill>(false);
             if (comSkill != null && comSkill.isEnable)
             {
                 // When the running skill is itself a transfiguration, the skill handles the
                 // change and no revert animation is played here.
                 if (comSkill.IsTransfiguration())
                 {
                     comSkill.Transfiguration();
                     return;
                 }
                 //等技能结束之后变身
                 comSkill.SetOnFinishOrCancel(() =>
                 {
                     PlayTransfiguration(prop);
                 });
             }
             else
             {
                 ComJump comJump = _agent.GetComponent<ComJump>(true);
                 if (comJump.isEnable)
                 {
                     TransfigurationCreateModel();
                     return;
                 }
                 if (_agent.isHero)
                 {
                     ComTrajectory comTrajectory = _agent.GetComponent<ComTrajectory>(true);
                     if (comTrajectory.isEnable)
                     {
                         TransfigurationCreateModel();
                         return;
                     }
                 }
                 ComBuff comBuff = _agent.GetComponent<ComBuff>(false);
                 if (comBuff != null && comBuff.IsInState(EnumBuffState.BUFF_NOCASTSKILL))
                 {
                     //无法释放技能时直接释放
                     TransfigurationCreateModel();
                     return;
                 }
                 PlayTransfiguration(prop);
             }
         });
    }

    /// <summary>
    /// Plays the dragon revert when the property goes from nonzero to zero with the Dragon job; any
    /// other change, entering the form included, just rebuilds through TransfigurationCreateModel.
    /// The revert does nothing unless GetJob(false) is ChangeToDragon and the first load has
    /// finished.
    /// </summary>
    private void PlayTransfiguration(PropertyData.Property prop)
    {
        if (prop.preIntVal != 0 && prop.intVal == 0)
        {
            //还原变龙
            if (GetJob(true) == EnumJob.Dragon)
            {
                if (GetJob(false) != EnumJob.ChangeToDragon || _isInitFinish == false)
                {
                    return;
                }
                foreach (SkillPlayerMeta meta in Singleton<SkillModule>.Instance.GetJobAllSkill(EnumJob.Dragon))
                {
                    // Takes the first Dragon skill flagged IsTransfiguration whose ID gives 3
                    // after dropping the last two digits and keeping two: 10305 / 100 = 103 and
                    // 103 % 100 = 3. If none matches, the model is swapped without animation.
                    if (meta.SkillID / 100 % 100 == 3 && meta.IsTransfiguration)
                    {
                        //创建临时变身
                        skillDragonTransfigurationTemp = new SkillDragonTransfiguration(_agent, meta);
                        if (CancelPlayTransfigurationHandel != null)
                        {
                            CancelPlayTransfigurationHandel.Stop();
                            CancelPlayTransfigurationHandel = null;
                        }
                        // From here the protocol handler is stopped and tempIntVal stays -1 until
                        // the animation callback or the 30-frame fallback clears it.
                        _onTransfiguration = true;
                        _agent.GetComponent<ComProtoHandler>(true).HandleProtoStop();
                        prop.tempIntVal = -1; // 技能播放标记
                        int index = (_comAction as ComActionPlayer).GetAnimIdByActionType(EnumActionType.Skill,
                            meta.SkillID, 1, EnumWeaponType.None);
                        // The clip callback receives the clip length. A length of 0 rebuilds and
                        // resets only if the two IsTransformation readings differ. A positive
                        // length stores the timing for PlayCheckTransFigurationStepTo and sets the
                        // last-step flag.
                        _comAction.PlayActionByPriority(EnumActionType.Skill, WrapMode.ClampForever, false, 1, 1, index, "", (time) =>
                        {
                            // Stopping the fallback first keeps the callback and the fallback from
                            // both rebuilding the model.
                            if (CancelPlayTransfigurationHandel != null)
                            {
                                CancelPlayTransfigurationHandel.Stop();
                                CancelPlayTransfigurationHandel = null;
                            }
                            if (IsDeadOrDeadState()) { return; }
                            prop.tempIntVal = 0; // 技能停止播放标记
                            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPadSkillChange);
                            if (time == 0)
                            {
                                if (IsTransformation(false) != IsTransformation(true))
                                {
                                    TransfigurationCreateModel();
                                    ResetTransfiguration();
                                }
                                return;
                            }
                            skillDragonTransfigurationTemp?.PlayReleaseEffAudio();
                            _aniStartTime = Time.time;
                            _aniTime = time;
                            _aniSkillMeta = meta;
                            _isTransfiguration = true;
                        });
                        // Fallback after 30 frames: if the callback has not nulled the handle, the
                        // model is rebuilt, state is reset and a living player returns to idle.
                        CancelPlayTransfigurationHandel = Singleton<TimeManager>.Instance.DelayDoByFrame(30, () =>
                        {
                            if (CancelPlayTransfigurationHandel == null) { return; }
                            prop.tempIntVal = 0; // 技能停止播放标记
                            TransfigurationCreateModel();
                            ResetTransfiguration();
                            if (IsDeadOrDeadState() == false)
                            {
                                _comAction.StopActionByPriority(EnumActionType.Skill);
                                _comAction.PlayActionByPriority(EnumActionType.Idle, WrapMode.Loop);
                            }
                        });
                        return;
                    }
                }
                TransfigurationCreateModel();
            }
            else
            {
                // A revert for any job other than Dragon logs the previous value and swaps the
                // model without animation.
                Debug.LogError("未处理的变身还原 变身类型" + prop.preIntVal);
                TransfigurationCreateModel();
            }
        }
        else
        {
            TransfigurationCreateModel();
        }
    }

    /// <summary>
    /// Per-frame driver of the revert. Once a stored first-stage skill's time has passed, a set
    /// last-step flag rebuilds the model and finishes the temporary skill; on a later frame with
    /// specialType None, the second stage starts. With no stored skill, the end of the second stage
    /// resets state and returns to idle. Example: length 1.5 reported at 10.0 rebuilds on the first
    /// frame after 11.5.
    /// </summary>
    private void PlayCheckTransFigurationStepTo()
    {
        if (_aniSkillMeta != null)
        {
            if (Time.time > _aniStartTime + _aniTime)
            {
                if (_isTransfiguration)//技能播放完了但是临门一脚
                {
                    TransfigurationCreateModel();
                    _isTransfiguration = false;
                    skillDragonTransfigurationTemp?.SetSuccess(-1);
                    skillDragonTransfigurationTemp?.OnFinish();
                    skillDragonTransfigurationTemp = null;
                }
                else if (specialType == EnumApprType.None)
                {
                    PlayTransfigurationStepTo(_aniSkillMeta);
                }
            }
        }
        else
        {
            if (_aniStartTime != 0 && Time.time > (_aniStartTime + _aniTime))
            {
                ResetTransfiguration();
                _comAction.StopActionByPriority(EnumActionType.Skill);
                _comAction.PlayActionByPriority(EnumActionType.Idle, WrapMode.Loop);
            }
        }
    }
    /// <summary>
    /// Second stage: plays the step-2 animation for the skill ID in SpecialTypeArg[0], which must
    /// parse as an integer. It clears the stored skill so the poller moves to its other branch.
    /// _aniTime stays 1 until the callback reports the real length. Skills of any other special
    /// type end the revert at once.
    /// </summary>
    private void PlayTransfigurationStepTo(SkillPlayerMeta meta)
    {
        if (meta.SpecialType == EnumSkillSpecialType.DragonTransfiguration)
        {
            _aniTime = 1;
            int index = (_comAction as ComActionPlayer).GetAnimIdByActionType(EnumActionType.Skill,
                int.Parse(meta.SpecialTypeArg[0]), 2, EnumWeaponType.None);
            _comAction.PlayActionByPriority(EnumActionType.Skill, WrapMode.ClampForever, false, 1, 1, index, "",
                (time) =>
                {
                    _aniStartTime = Time.time;
                    _aniTime = time;
                });
            _aniSkillMeta = null;
        }
        else
        {
            ResetTransfiguration();
        }
    }
    /// <summary>
    /// Clears all revert state and finishes the temporary skill. Unless the component is destroyed,
    /// it then stops and restarts the protocol handler that PlayTransfiguration stopped.
    /// </summary>
    private void ResetTransfiguration()
    {
        _aniStartTime = 0;
        _aniTime = 0;
        _aniSkillMeta = null;
        skillDragonTransfigurationTemp?.OnFinish();
        skillDragonTransfigurationTemp = null;
        _isTransfiguration = false;
        _onTransfiguration = false;
        if (!isDestroy)
        {
            _agent.GetComponent<ComProtoHandler>(false)?.HandleProtoStop();
            _agent.GetComponent<ComProtoHandler>(false)?.HandleProtoReStart();
        }
    }
    private void ResetTransfigurationCancel()
    {
        _aniStartTime = 0;
        _aniTime = 0;
        _aniSkillMeta = null;
        skillDragonTransfigurationTemp = null;
        _isTransfiguration = false;
        _onTransfiguration = false;
    }

    #region 骑乘

    /// <summary>
    /// A mount ID above zero in Attr_Appr means mounted; UI models never count as riding.
    /// </summary>
    public bool IsRiding()
    {
        if (_agent.isInUI)
            return false;

        return (comProp.propertyData as PlayerPropertyData).GetIntValue(PropCode.Attr_Appr) > 0;
    }

    public bool IsRideFlying()
    {
        if(_agent.isInUI)
            return false;

        // Only a ride fly status of exactly 1 counts as flying on a mount.
        return GetRideFlyStatus() == 1;
    }

    public int GetRideFlyStatus()
    {
        return (int)(comProp.propertyData as PlayerPropertyData).GetIntValue(PropCode.Attr_RideFlyStatus);
    }
    public int GetRidingId()
    {
        if (_agent.isInUI)
        {
            return 0;
        }
        return (int)(comProp.propertyData as PlayerPropertyData).GetIntValue(PropCode.Attr_Appr);
    }
    public void CancelRiding()
    {
        (comProp.propertyData as PlayerPropertyData).SetIntValue(PropCode.Attr_Appr, 0);
    }
    /// <summary>
    /// Null for UI models or when no mount ID is set; otherwise the row for the real mount ID.
    /// </summary>
    public RidingMeta GetRidingMeta()
    {
        if (_agent.isInUI)
        {
            return null;
        }
        int uId = (int)(comProp.propertyData as PlayerPropertyData).GetIntValue(PropCode.Attr_Appr);
        if (uId == 0)
        {
            return null;
        }
        return Singleton<DaoManager>.Instance.Query(DBName.RidingDB, uId) as RidingMeta;
    }
    /// <summary>
    /// Under the Reinforce same-model ban, a mounted player shows mount row 1 instead of the real
    /// one, while UI models and unmounted players get null. Without the ban, the real mount row is
    /// returned.
    /// </summary>
    public RidingMeta GetShowRidingMeta()
    {
        if (Singleton<SettingModel>.Instance.IsSameModelBan(_agent, EnumSameMode.Reinforce))
        {
            if (_agent.isInUI)
            {
                return null;
            }
            if (!IsRiding())
            {
                return null;
            }
            return Singleton<DaoManager>.Instance.Query(DBName.RidingDB, 1) as RidingMeta;
        }
        else
        {
            return GetRidingMeta();
        }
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
    /// <summary>
    /// Null for UI models or when not mounted, which makes LoadAppr unload the mount; otherwise the
    /// model row of the shown mount.
    /// </summary>
    public RidingModelMeta GetShowRidingModelMeta()
    {
        if (_agent.isInUI || !IsRiding())//骑乘状态才需要变更
        {
            return null;
        }
        RidingMeta ridingMeta = GetShowRidingMeta();
        if (ridingMeta == null)
        {
            return null;
        }
        return Singleton<DaoManager>.Instance.Query(DBName.RidingModelDB, ridingMeta.ModelIdx) as RidingModelMeta;
    }
    /// <summary>
    /// Parents the rider's parts to the mount, or back to the appearance root, and picks a matching
    /// animation. The parent is the mount's Position bone while riding, otherwise tfAppr. If that
    /// is null, the mount slot's Char_01_Position bone is tried; with no parent nothing changes.
    /// Covered parts are parked at _farPos, the rest sit at the origin with unit scale, except the
    /// per-job dragon claw scale.
    /// </summary>
    public void CheckRidingState()
    {
        Transform fatherTrans = _agent.tfAppr;
        bool isRiding = IsRiding();
        if (isRiding)
        {
            fatherTrans = _dictApprInfos[EnumApprType.Riding].FindBone(GetRidingBoneName());
        }

        /*角色原版是Char_01_Position,而坐骑Maos_Action_02_01.Maos_Action_02_A_100101.prefab的骨骼
        是Position,所以原版角色特殊处理一下，当找不到Position骨骼时，去寻找角色骨骼Char_01_Position
         */
        if (fatherTrans == null)
        {
            // Reads the Riding entry with the indexer, so the Riding slot must exist whenever this
            // fallback runs.
            fatherTrans = _dictApprInfos[EnumApprType.Riding].FindBone(GetRidingBoneName_Char2());
        }

        if (fatherTrans == null)
        {
            return;
        }

        for (int i = 0; i < List_ApprType_On_Riding.Count; i++)
        {
            ApprInfo apprInfo = _dictApprInfos[List_ApprType_On_Riding[i]];
            if (apprInfo.isUseable)
            {
                apprInfo.transform.SetParent(fatherTrans);
                apprInfo.transform.localPosition = IsCovered(List_ApprType_On_Riding[i]) ? _farPos : Vector3.zero;
                if (apprInfo.apprType == EnumApprType.DragonClaw)
                {
                    int job = (int)_agent.GetComponent<ComChar>(true).GetJob();
                    // The job value indexes Constant.DragonClawSize; jobs past the end of the
                    // table get unit scale.
                    if (Constant.DragonClawSize.Length > job)
                    {
                        apprInfo.transform.localScale = Constant.DragonClawSize[job];
                    }
                    else
                    {
                        apprInfo.transform.localScale = Vector3.one;
                    }
                }
                else
                {
                    apprInfo.transform.localScale = Vector3.one;
                }
                RidingModelMeta ridingModelMeta = GetShowRidingModelMeta();
                // RotateType holds three Euler angles split by GlobalVar.splitDouHaoChar and
                // parsed with GlobalVar.cultureInfoCN; parts 0, 90 and 0 give Euler(0, 90, 0)
                // while riding. With fewer than three parts the rotation is left unchanged, and
                // without RotateType riding uses _rotateY90.
                if (ridingModelMeta != null && ridingModelMeta.RotateType != string.Empty)
                {
                    string[] rotate = ridingModelMeta.RotateType.Split(GlobalVar.splitDouHaoChar);
                    if (rotate.Length > 2)
                    {
                        apprInfo.transform.localRotation = isRiding ? Quaternion.Euler(float.Parse(rotate[0], GlobalVar.cultureInfoCN), float.Parse(rotate[1], GlobalVar.cultureInfoCN), float.Parse(rotate[2], GlobalVar.cultureInfoCN)) : Quaternion.identity;
                    }
                }
                else
                {
                    apprInfo.transform.localRotation = isRiding ? _rotateY90 : Quaternion.identity;
                }
            }
        }
        // Animation after reparenting: run while moving or on a trajectory, jump at the current
        // jump step, otherwise idle.
        ComMove comMove = _agent.GetComponent<ComMove>(false);
        if (comMove != null && comMove.isEnable)
        {
            _comAction.PlayActionByPriority(EnumActionType.Run, WrapMode.Loop, true, 1, 1, 0);
            return;
        }
        ComTrajectory comTrajectory = _agent.GetComponent<ComTrajectory>(false);
        if (comTrajectory != null && comTrajectory.isEnable)
        {
            _comAction.PlayActionByPriority(EnumActionType.Run, WrapMode.Loop, true, 1, 1, 0);
            return;
        }
        ComJump comJump = _agent.GetComponent<ComJump>(false);
        if (comJump != null && comJump.isEnable)
        {
            _comAction.PlayActionByPriority(EnumActionType.Jump, WrapMode.ClampForever, true, comJump.animStep, 1, 0);
            return;
        }
        _comAction.PlayActionByPriority(EnumActionType.Idle, WrapMode.Loop, true);
    }

    /// <summary>
    /// Refreshes mount covers and the three mount slots. Before the first load finishes it stops
    /// there and leaves reparenting to OnLoadAllAppr. Afterwards it reparents, plays the mount's
    /// call effect on mounting, and sets the shadow range to 3 x 3 x 5 when mounted or 2 x 2 x 5
    /// when not.
    /// </summary>
    public void ChangeRidingAppr()
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RidingStateChanged);

        UpdateApprCover(EnumApprType.Riding);
        LoadAppr(EnumApprType.Riding);
        LoadAppr(EnumApprType.RidingBody);
        LoadAppr(EnumApprType.RidingHead);
        if (!_isInitFinish)
        {
            return;
        }
        CheckRidingState();
        if (IsRiding())//骑乘开启时，需要播放开启特效
        {
            _agent.GetComponent<ComEffect>(true).PlayEffect(GetRidingMeta().CallEffect);
        }
        CustomShadowMapRenderer shadow = _agent.GetComponentOnGameObject<CustomShadowMapRenderer>();
        if (shadow)
        {
            shadow.range = IsRiding() ? new Vector3(3f, 3f, 5f) : new Vector3(2f, 2f, 5f);
        }
    }
    private void OnRidingChanged(PropertyData.Property prop, uint objId)
    {
        ChangeRidingAppr();
    }
    #endregion

    #region 飞行

    /// <summary>
    /// A nonzero Attr_Liftoff counts as battle flight; both flight checks are false for UI models.
    /// </summary>
    public bool IsGetFlyBattleIng()
    {
        if (_agent.isInUI == true)
        {
            return false;
        }
        return (comProp.propertyData as PlayerPropertyData).GetIntValue(PropCode.Attr_Liftoff) != 0;
    }

    /// <summary>
    /// Flying means Attr_FlyStatus equals 1 or the battle flight check above holds.
    /// </summary>
    public bool IsGetFlying()
    {
        if (_agent.isInUI == true)
        {
            return false;
        }
        return (comProp.propertyData as PlayerPropertyData).GetIntValue(PropCode.Attr_FlyStatus) == 1 || IsGetFlyBattleIng();
    }

    /// <summary>
    /// Null for UI models or wing ID 0; otherwise the wing row for that ID.
    /// </summary>
    public WingMeta GetWingMeta()
    {
        if (_agent.isInUI)
        {
            return null;
        }
        int uId = (int)(comProp.propertyData as PlayerPropertyData).GetIntValue(PropCode.Attr_WingID);
        if (uId == 0)
        {
            return null;
        }
        return Singleton<DaoManager>.Instance.Query(DBName.WingDB, uId) as WingMeta;
    }

    /// <summary>
    /// Unlike GetWingMeta, this uses the wing ID directly as the WingModelDB key and has no UI
    /// model check.
    /// </summary>
    public WingModelMeta GetWingModelMeta()
    {
        int uId = (int)(comProp.propertyData as PlayerPropertyData).GetIntValue(PropCode.Attr_WingID);
        if (uId == 0)
        {
            return null;
        }
        return Singleton<DaoManager>.Instance.Query(DBName.WingModelDB, uId) as WingModelMeta;
    }

    /// <summary>
    /// Under the Reinforce same-model ban: UI models show the real wing and grounded players none.
    /// Flying players show the model of the first wing for their job with WingTypeIdx 1, or none if
    /// no such wing exists. Without the ban, the real wing model is shown.
    /// </summary>
    public WingModelMeta GetShowWingModelMeta()
    {
        if (Singleton<SettingModel>.Instance.IsSameModelBan(_agent, EnumSameMode.Reinforce))
        {
            if (_agent.isInUI)
            {
                return GetWingModelMeta();
            }
            if (!IsGetFlying())
            {
                return null;
            }
            List<IMeta> list = Singleton<WingModel>.Instance.GetAllWingMetasFotJob(GetJob(true));
            WingMeta wingMeta = null;
            for (int i = 0; i < list.Count; i++)
            {
                WingMeta tempWingMeta = list[i] as WingMeta;
                if (tempWingMeta.WingTypeIdx == 1)
                {
                    wingMeta = tempWingMeta;
                    break;
                }
            }
            if (wingMeta == null)
            {
                return null;
            }
            return Singleton<DaoManager>.Instance.Query(DBName.WingModelDB, wingMeta.ModelIdx) as WingModelMeta;
        }
        else
        {
            return GetWingModelMeta();
        }
    }
    private void OnWingChanged(PropertyData.Property prop, uint objId)
    {
        ChangeWingAppr();
    }
    public void ChangeWingAppr()
    {
        LoadAppr(EnumApprType.Wing);
    }
    /// <summary>
    /// Skipped for UI models and for dead or destroyed agents. Reloads the wing, then leaves the
    /// animation alone during a jump, a hero trajectory or an active skill. Otherwise it plays
    /// FlyPrep once when flying, or run or idle depending on movement.
    /// </summary>
    public void ChangeWingState(PropertyData.Property prop, uint objId)
    {
        if (_agent.isInUI || IsDeadOrDeadState() || _agent.isDestroy)
        {
            return;
        }
        ChangeWingAppr();
        ComJump comJump = _agent.GetComponent<ComJump>(true);
        if (comJump.isEnable)
        {
            return;
        }
        if (_agent.isHero)
        {
            ComTrajectory comTrajectory = _agent.GetComponent<ComTrajectory>(true);
            if (comTrajectory.isEnable)
            {
                return;
            }
        }
        if (_agent.GetComponent<ComSkill>(true).isEnable)
        {
            return;
        }
        if (IsGetFlying())
        {
            _comAction.PlayActionByPriority(EnumActionType.FlyPrep, WrapMode.Once);
        }
        else if (_agent.GetComponent<ComMove>(false).isEnable)
        {
            _comAction.PlayActionByPriority(EnumActionType.Run, WrapMode.Loop);
        }
        else
        {
            _comAction.PlayActionByPriority(EnumActionType.Idle, WrapMode.Loop);
        }
    }
    /// <summary>
    /// The pad skill broadcast comes before the guard, so the UI updates even for UI models and
    /// dead agents. Once the wing has reloaded, a running jump is stopped.
    /// </summary>
    public void ChangeWingFlyState(PropertyData.Property prop, uint objId)
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPadSkillChange);
        if (_agent.isInUI || IsDeadOrDeadState() || _agent.isDestroy)
        {
            return;
        }
        ChangeWingAppr();
        ComJump comJump = _agent.GetComponent<ComJump>(true);
        if (comJump.isEnable)
        {
            comJump.StopJump();
        }
    }

    /// <summary>
    /// Attaches the wing to the Bip01 Spine2 bone of the WeaponExHand model; that lookup always
    /// replaces the tfAppr value. The WeaponExHand and Wing entries are read with the indexer and
    /// must exist. A covered wing is parked at _farPos; a visible one uses the position and
    /// rotation from the shown wing model row.
    /// </summary>
    public void BindWing()
    {
        Transform parentTrans = _agent.tfAppr;
        parentTrans = _dictApprInfos[EnumApprType.WeaponExHand].FindBone(GetWeaponBoneName());
        if (parentTrans == null)
        {
            return;
        }
        ApprInfo apprInfo = _dictApprInfos[EnumApprType.Wing];
        if (apprInfo != null && apprInfo.isUseable)
        {
            WingModelMeta wingModelMeta = _agent.GetComponent<ComPlayer>(true).GetShowWingModelMeta();
            if (wingModelMeta != null)
            {
              
                apprInfo.transform.SetParent(parentTrans);
                apprInfo.transform.localPosition = IsCovered(EnumApprType.Wing) ? _farPos : wingModelMeta.Position;
                apprInfo.transform.localRotation = Quaternion.Euler(wingModelMeta.Rotation);
                apprInfo.transform.localScale = Vector3.one;
            }
            
        }

    }
    #endregion

    #region 渔具

    /// <summary>
    /// True between StartFish and a matching StopFish; it also decides the rod's cover over Weapon
    /// and whether the rod model loads.
    /// </summary>
    protected bool _isFishing;
    /// <summary>
    /// Count of fishing sessions started, incremented after the flag is set and the rod is swapped
    /// in.
    /// </summary>
    private int _fishIndex;

    /// <summary>
    /// Calling this while already fishing does nothing, so the counter moves only on a real start.
    /// </summary>
    public void StartFish()
    {
        if (_isFishing)
        {
            return;
        }
        _isFishing = true;
        ChangeFishAppr();
        _fishIndex++;
    }
    /// <summary>
    /// Stops only the current session: index 0 means the latest, and a stop for an older session is
    /// ignored. Example: start, stop and start again bring the counter to 2, so a late StopFish(1)
    /// leaves fishing on.
    /// </summary>
    public void StopFish(int index = 0)
    {
        if (index == 0)
        {
            index = _fishIndex;
        }
        if (_isFishing == false || _fishIndex > index)
        {
            return;
        }
        _isFishing = false;
        ChangeFishAppr();
    }
    public int GetFishIndex()
    {
        return _fishIndex;
    }
    public bool IsFishing()
    {
        return _isFishing;
    }
    /// <summary>
    /// Covers are updated first, so the Weapon slot is hidden or shown before the rod itself loads
    /// or unloads.
    /// </summary>
    public void ChangeFishAppr()
    {
        UpdateApprCover(EnumApprType.FishingRod);
        LoadAppr(EnumApprType.FishingRod);
    }
    /// <summary>
    /// Applied again after every later load, so the fishing animation matches the flag.
    /// </summary>
    private void CheckFishingState()
    {
        if (_isFishing)
        {
            _comAction.PlayActionByPriority(EnumActionType.Fish, WrapMode.Once, false);
        }
        else
        {
            _comAction.StopActionByPriority(EnumActionType.Fish);
        }
    }

    #endregion

    /// <summary>
    /// Ignored until a wing slot exists; the luster effect is created on the existing wing part.
    /// </summary>
    private void OnWingLusterChanged(PropertyData.Property prop, uint objId)
    {
        if (!_dictApprInfos.ContainsKey(EnumApprType.Wing))
        {
            return;
        }
        ApprInfo apprInfo = _dictApprInfos[EnumApprType.Wing];
        apprInfo?.CreateWingLusterEffect();
    }
}
