/*
 * Shows the hero's level, shield, HP, MP and rage bars and fight score, plus a panel for whatever
 * object the AI has locked as target, with its buffs, hate and hurt lists and an owner button.
 * OnCreate caches the child widgets, and OnAddUIListener / OnRemoveUIListener pair the
 * hero-property and UI-event subscriptions. OnUpdateLockTarget is the target hub: it swaps
 * per-object property listeners keyed by _targetObjId, picks the matching ComTargetBase and
 * selects the controller page. Hate and hurt events always go to the monster panel, whichever
 * target kind is shown. OnShow rebuilds everything through UpdateInfo, which calls OnHpMpUpdate
 * and OnUpdateLockTarget(null).
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

public class RoleInfoView : UIViewBase
{
    GProgressBar barSd;
    GProgressBar barHp;
    GProgressBar barMp;
    GProgressBar barRage;//怒气

    CommonPlayerHeadCom _comPlayerHead;
    GTextField txtLevel;
    GGroup group_target;
    GButton btnCloseTarget;
    /// <summary>
    /// Page 0 shows the monster panel, 1 the player panel and 2 the NPC panel; only
    /// OnUpdateLockTarget sets it.
    /// </summary>
    Controller ctTargetType;
    /// <summary>
    /// Set once in OnCreate: page 0 when GlobalVar.isChannelBanshu is true, otherwise page 1.
    /// </summary>
    Controller cBanShu;
    ComTargetMonster targetMonster;
    ComTargetPlayer targetPlayer;
    ComTargetNpc targetNpc;
    /// <summary>
    /// Refreshed only in OnUpdateLockTarget; OnUpdataHurtLine compares against its objId and
    /// OnClickBtnCloseTarget passes it on.
    /// </summary>
    Entity target;//锁定目标
    /// <summary>
    /// One of targetMonster, targetPlayer or targetNpc, or null when nothing suitable is locked;
    /// callbacks use ?. and SetTargetBarVisible does nothing while it is null.
    /// </summary>
    ComTargetBase comTarget;

    GTextField lblSD;
    GTextField lblHP;
    GTextField lblMP;
    GTextField lblSP;

    /// <summary>
    /// myBuff follows the hero's agent, and targeBuff follows the locked target, being cleared on
    /// unlock or when the target's HP change reports a previous value of 0.
    /// </summary>
    MainBuffCom myBuff;
    MainBuffCom targeBuff;
    GTextField curScore;

    GButton objOwn;//当前目标的拥有者
    /// <summary>
    /// Countdown text and mask inside objOwn, shown together only while the owner end time is
    /// between 1 and 30.
    /// </summary>
    GTextField objOwnTime;
    GImage objOwnMask;

    /// <summary>
    /// 当前锁定目标的id
    /// </summary>
    uint _targetObjId;
    /// <summary>
    /// Must run before the listener and show methods, because they all use the widgets cached here.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        _comPlayerHead = view.GetChild("objPlayerIcon").asCom as CommonPlayerHeadCom;
        txtLevel = view.GetChild("txtLevel").asTextField;
        barSd = view.GetChild("barSD").asProgress;
        barHp = view.GetChild("barHp").asProgress;
        barMp = view.GetChild("barMp").asProgress;
        barRage = view.GetChild("barRage").asProgress;

        group_target = view.GetChild("group_target").asGroup;
        btnCloseTarget = view.GetChild("btnCloseTarget").asButton;
        // FairyGUI's Set replaces any earlier click handler, while objOwn below uses Add, which
        // appends.
        btnCloseTarget.onClick.Set(OnClickBtnCloseTarget);
        targetMonster = view.GetChild("targetMonster") as ComTargetMonster;
        targetPlayer = view.GetChild("targetPlayer") as ComTargetPlayer;
        targetNpc = view.GetChild("targetNpc") as ComTargetNpc;
        ctTargetType = view.GetController("ctTargetType");

        objOwn = view.GetChild("objOwn").asButton;

        lblSD = view.GetChild("lblSD").asTextField;
        lblHP = view.GetChild("lblHP").asTextField;
        lblMP = view.GetChild("lblMP").asTextField;
        lblSP = view.GetChild("lblSP").asTextField;

        myBuff = view.GetChild("myBuff") as MainBuffCom;
        targeBuff = view.GetChild("targeBuff") as MainBuffCom;
        curScore = view.GetChild("curScore").asTextField;
        cBanShu = view.GetController("cBanShu");
        cBanShu.selectedIndex = GlobalVar.isChannelBanshu ? 0 : 1;
        objOwn.onClick.Add(OnClickOwn);
        objOwnTime = objOwn.GetChild("time").asTextField;
        objOwnMask = objOwn.GetChild("mask").asImage;
    }

    /// <summary>
    /// Each registration here has a matching removal in OnRemoveUIListener, so a handler added to
    /// one list must be added to the other or it keeps firing after removal.
    /// </summary>
    public override void OnAddUIListener()
    {
        // All hero property changes go to OnHpMpUpdate, which rereads the whole hero record, so
        // any single change refreshes the level text and every bar.
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_CurHp, OnHpMpUpdate);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_CurSd, OnHpMpUpdate);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_CurMp, OnHpMpUpdate);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_CurSp, OnHpMpUpdate);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_MaxHp, OnHpMpUpdate);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_MaxSd, OnHpMpUpdate);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_MaxMp, OnHpMpUpdate);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_Level, OnHpMpUpdate);

        myBuff.OnAddUIListener();
        targeBuff.OnAddUIListener();
        AddListener(UIEventType.OnCharUpdate, OnCharUpdate);
        AddListener(UIEventType.OnHeroDie, OnHeroDie);
        AddListener(UIEventType.REFRESH_EQUIP_FIGHT, OnCurScoreUpdate);
        AddListener(UIEventType.UpdataHurtDelayList, OnUpdataDelayHurts);
        AddListener(UIEventType.UpdataHurtList, OnUpdataHurts);
        AddListener(UIEventType.UpdataHurt, OnUpdataHurt);
        AddListener(UIEventType.UpdataHurtLine, OnUpdataHurtLine);
        AddListener(UIEventType.UpdataHateDelayList, OnUpdataDelayHates);
        AddListener(UIEventType.UpdataHateList, OnUpdataHates);
        AddListener(UIEventType.UpdataHate, OnUpdataHate);
        AddListener(UIEventType.OnCharDie, OnCharDie);
        // This event reaches OnHpMpUpdate with an EventEnum argument, which it ignores.
        Singleton<EventCenter>.Instance.AddListener(EventEnum.HeroPlayDie, OnHpMpUpdate);
        Singleton<EventCenter>.Instance.AddListener(EventEnum.Battle_Update_LockTarget, OnUpdateLockTarget);
    }

    public override void OnRemoveUIListener()
    {
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_CurHp, OnHpMpUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_CurSd, OnHpMpUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_CurMp, OnHpMpUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_CurSp, OnHpMpUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_MaxHp, OnHpMpUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_MaxSd, OnHpMpUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_MaxMp, OnHpMpUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_Level, OnHpMpUpdate);

        myBuff.OnRemoveUIListener();
        targeBuff.OnRemoveUIListener();
        RemoveListener(UIEventType.OnCharUpdate, OnCharUpdate);
        RemoveListener(UIEventType.OnHeroDie, OnHeroDie);
        RemoveListener(UIEventType.REFRESH_EQUIP_FIGHT, OnCurScoreUpdate);
        RemoveListener(UIEventType.UpdataHurtDelayList, OnUpdataDelayHurts);
        RemoveListener(UIEventType.UpdataHurtList, OnUpdataHurts);
        RemoveListener(UIEventType.UpdataHurt, OnUpdataHurt);
        RemoveListener(UIEventType.UpdataHurtLine, OnUpdataHurtLine);
        RemoveListener(UIEventType.UpdataHateDelayList, OnUpdataDelayHates);
        RemoveListener(UIEventType.UpdataHateList, OnUpdataHates);
        RemoveListener(UIEventType.UpdataHate, OnUpdataHate);
        RemoveListener(UIEventType.OnCharDie, OnCharDie);
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.HeroPlayDie, OnHpMpUpdate);
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.Battle_Update_LockTarget, OnUpdateLockTarget);
    }

    /// <summary>
    /// Subscribes to one object's properties by id; each call must be undone by
    /// RemoveUIListenerTarget with the same id, which OnUpdateLockTarget tracks through
    /// _targetObjId.
    /// </summary>
    public void AddUIListenerTarget(uint objId)
    {
        Singleton<PropertyObserverManager>.Instance.AddListener(objId, PropCode.Attr_CurSd, OnHpMpUpdateTarget);
        Singleton<PropertyObserverManager>.Instance.AddListener(objId, PropCode.Attr_CurMp, OnHpMpUpdateTarget);
        Singleton<PropertyObserverManager>.Instance.AddListener(objId, PropCode.Attr_CurSp, OnHpMpUpdateTarget);
        Singleton<PropertyObserverManager>.Instance.AddListener(objId, PropCode.Attr_MaxHp, OnHpMpUpdateTarget);
        Singleton<PropertyObserverManager>.Instance.AddListener(objId, PropCode.Attr_MaxSd, OnHpMpUpdateTarget);
        Singleton<PropertyObserverManager>.Instance.AddListener(objId, PropCode.Attr_MaxMp, OnHpMpUpdateTarget);

        Singleton<PropertyObserverManager>.Instance.AddListener(objId, PropCode.FightScore, OnCurScoreUpdateTarget);
    }

    public void RemoveUIListenerTarget(uint objId)
    {
        Singleton<PropertyObserverManager>.Instance.RemoveListener(objId, PropCode.Attr_CurSd, OnHpMpUpdateTarget);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(objId, PropCode.Attr_CurMp, OnHpMpUpdateTarget);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(objId, PropCode.Attr_CurSp, OnHpMpUpdateTarget);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(objId, PropCode.Attr_MaxHp, OnHpMpUpdateTarget);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(objId, PropCode.Attr_MaxSd, OnHpMpUpdateTarget);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(objId, PropCode.Attr_MaxMp, OnHpMpUpdateTarget);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(objId, PropCode.FightScore, OnCurScoreUpdateTarget);
    }

    /// <summary>
    /// UpdateInfo fills the bars and the target panel, then the bar labels, then the hero's score
    /// and the target's score.
    /// </summary>
    public override void OnShow(int pageIdx, object obj = null)
    {
        UpdateInfo();
        InitBarTitle();
        OnCurScoreUpdate();
    }

    private void UpdateInfo()
    {
        var heroData = Singleton<HeroModel>.Instance.heroData;
        // With no hero data only the head portrait is skipped; the buff agent, bar visibility and
        // target refresh still run.
        if (heroData != null)
        {
            _comPlayerHead.SetData(heroData.GetJob(true), heroData.GetSex(), false, "");
            _comPlayerHead.onClick.Set(OnClickHeroHead);
        }

        myBuff.Agent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        // JobConsume Mp shows the MP bar and label, Sp shows the rage bar and label, and any other
        // value hides both pairs.
        var type = Singleton<HeroModel>.Instance.GetCharacterCreation().JobConsume;
        barMp.visible = type == EnumJobConsume.Mp;
        lblMP.visible = type == EnumJobConsume.Mp;
        barRage.visible = type == EnumJobConsume.Sp;
        lblSP.visible = type == EnumJobConsume.Sp;

        OnHpMpUpdate();
        // Passing null still rereads the lock target from AIManager, so every show rebuilds the
        // target panel.
        OnUpdateLockTarget(null);
    }

    /// <summary>
    /// Picks the key set by channel flag, the CN keys under Banshu, and maps index 1 to 4 onto the
    /// SD, HP, MP and SP labels.
    /// </summary>
    void InitBarTitle()
    {
        if (GlobalVar.isChannelBanshu)
        {
            lblSD.text = LanguageManager.Get("CommonAttrNameCN_1");
            lblHP.text = LanguageManager.Get("CommonAttrNameCN_2");
            lblMP.text = LanguageManager.Get("CommonAttrNameCN_3");
            lblSP.text = LanguageManager.Get("CommonAttrNameCN_4");
        }
        else
        {
            lblSD.text = LanguageManager.Get("CommonAttrName_1");
            lblHP.text = LanguageManager.Get("CommonAttrName_2");
            lblMP.text = LanguageManager.Get("CommonAttrName_3");
            lblSP.text = LanguageManager.Get("CommonAttrName_4");
        }
    }

    private void OnHpMpUpdate(object obj = null)//此处传的obj可能为eventenum，为null，为property
    {
        var heroData = Singleton<HeroModel>.Instance.heroData;
        if (heroData != null)
        {
            // The argument is never read; everything comes from HeroModel, and nothing happens
            // while heroData is null.
            txtLevel.text = LanguageManager.GetFormat("CommonLvShow", heroData.GetLevel());
            barHp.max = heroData.GetMaxHp();
            barHp.value = heroData.GetCurHp();

            barMp.max = heroData.GetMaxMp();
            barMp.value = heroData.GetCurMp();

            //怒气根据默认最大值来显示展示 
            barRage.max = heroData.GetMaxMp();
            // Rage is fed the same MP numbers as barMp; only their visibility, chosen in
            // UpdateInfo, tells them apart.
            barRage.value = heroData.GetCurMp();

            barSd.max = heroData.GetMaxSd();
            barSd.value = heroData.GetCurSd();
        }
    }

    private void OnCurScoreUpdate(object obj = null)
    {
        // The score comes from TaskModule, and the target component is asked to refresh too, with
        // a null property, and skipped when no target is shown.
        curScore.text = Singleton<TaskModule>.Instance.GetCurFightScore().ToString();
        comTarget?.UpdateCurScore(null);
    }

    void OnHpMpUpdateTarget(PropertyData.Property prop, uint objId)
    {
        // Forwards the changed property to the visible target component; the objId argument is not
        // used.
        comTarget?.UpdateHpMp(prop);
        // Example: a change with propCode Attr_CurHp and preIntVal 0 sets the target buff agent to
        // null, emptying that buff list.
        if (prop.preIntVal == 0 && prop.propCode == PropCode.Attr_CurHp)
        {
            targeBuff.Agent = null;
        }
    }

    void OnCurScoreUpdateTarget(PropertyData.Property prop, uint objId)
    {
        comTarget?.UpdateCurScore(prop);
    }

    void OnUpdateLockTarget(object obj)
    {
        // The argument is ignored; the lock target is always read back from AIManager.
        target = MonoSingleton<AIManager>.Instance.GetLockTarget();
        // Set before the null check, so unlocking also empties the target buff list.
        targeBuff.Agent = target;
        if (target == null)
        {
            // An id of 0 means no per-object listeners are currently registered.
            if (_targetObjId > 0)
            {
                RemoveUIListenerTarget(_targetObjId);
                _targetObjId = 0;
            }
            group_target.visible = false;
            comTarget = null;
            objOwn.visible = false;
        }
        else
        {
            // The old id is unsubscribed before the new one is added, so switching from object 5
            // to object 9 leaves only 9's listeners, and relocking the same id does not double
            // them.
            if (_targetObjId > 0)
            {
                RemoveUIListenerTarget(_targetObjId);
            }
            _targetObjId = target.objId;
            AddUIListenerTarget(_targetObjId);
            // For monsters the owner button is left alone here; OnUpdataHurtLine decides its
            // visibility.
            if(target.objType != ObjType.Monster)
            {
                objOwn.visible = false;
            }
            switch (target.objType)
            {
                case ObjType.Player:
                    comTarget = targetPlayer;
                    ctTargetType.selectedIndex = 1;
                    break;
                case ObjType.Monster:
                    comTarget = targetMonster;
                    ctTargetType.selectedIndex = 0;
                    break;
                case ObjType.NPC:
                    comTarget = targetNpc;
                    ctTargetType.selectedIndex = 2;
                    break;
                // For any other object type this method does not show or hide the target group.
                default:
                    comTarget = null;
                    break;
            }
            if (comTarget != null)
            {
                comTarget.SetTarget(target);
                SetTargetBarVisible(true);
            }
        }
        // If MainView is not open, isTopRightBtnShow is false and the bar is not hidden.
        var mainView = MonoSingleton<UIMgr>.Instance.GetPanel(UIDefine.MainView.name) as MainView;
        var isTopRightBtnShow = mainView != null ? mainView.GetIsTopRightBtnShow() : false;
        // While auto-fighting with the top-right buttons shown, the target bar set up above is
        // hidden again.
        if (MonoSingleton<AIManager>.Instance.IsAutoFighting() && isTopRightBtnShow)
        {
            SetTargetBarVisible(false);
        }

    }

    private void OnClickHeroHead()
    {
        // Locks the hero's own agent as the target.
        MonoSingleton<AIManager>.Instance.SetLockTarget(MonoSingleton<CharManager>.Instance.GetHeroAgent());
    }


    private void OnClickBtnCloseTarget()
    {
        // Hands the current target field to AISearchTargetModel; the panel itself is not cleared
        // here.
        Singleton<AISearchTargetModel>.Instance.RemoveTarget(target);
    }
    /// <summary>
    /// 角色的加减buff刷新
    /// </summary>
    /// <param name="obj"></param>
    private void OnCharUpdate(object obj)
    {
        // The payload must be a CharUpdate; a different boxed type throws on this cast.
        UIEventParm.CharUpdate updata = (UIEventParm.CharUpdate)obj;
        // Updates for other objects and non-Add operations are ignored.
        if (updata.objId == Singleton<HeroModel>.Instance.GetHeroObjId() && updata.optType == UIEventParm.CharUpdate.OptType.Add)
        {//地图加角色才刷新
            myBuff.Agent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        }
    }
    private void OnHeroDie(object obj)
    {
        // On death the hero's buff list is emptied and the HP bar drops to 0 at once; its max is
        // left as it was.
        myBuff.Agent = null;
        barHp.value = 0;
    }

    /// <summary>
    /// 设置目标条显示
    /// </summary>
    /// <param name="isVisible">true->显示;false->隐藏</param>
    public void SetTargetBarVisible(bool isVisible)
    {
        // Without a target component the call does nothing, so showing or hiding never affects an
        // empty panel.
        if (comTarget != null)
            group_target.visible = isVisible;
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    private void OnCharDie(object objId)
    {
        // The payload must be a boxed uint; unboxing any other type throws InvalidCastException.
        // Unknown ids return quietly.
        var agent = MonoSingleton<CharManager>.Instance.GetAgentByObjId((uint)objId);
        if (agent == null)
            return;
        //更新目标仇恨  
        targetMonster.RemoveHate(agent.objId);

    }

    private void OnUpdataHate(object obj)
    {
        // The payload is a (uint, HateData) tuple; Item1 is passed as the id, and the data always
        // goes to the monster panel, whichever panel is shown.
        var data = ((uint, HateData))obj;
        targetMonster.UpdataHate(data.Item1, data.Item2);
    }

    private void OnUpdataHates(object obj)
    {
        // The same as OnUpdataHate, but with a whole list in one call.
        var data = ((uint, List<HateData>))obj;
        targetMonster.UpdataHates(data.Item1, data.Item2);
    }

    private void OnUpdataHurt(object obj)
    {
        // The payload is a (uint, HurtData) tuple, forwarded to the monster panel like the hate
        // data.
        var data = ((uint, HurtData))obj;
        targetMonster.UpdataHurt(data.Item1, data.Item2);
    }

    private void OnUpdataHurts(object obj)
    {
        // A list version of OnUpdataHurt, handed over as one batch.
        var data = ((uint, List<HurtData>))obj;
        targetMonster.UpdataHurts(data.Item1, data.Item2);
    }

    private void OnUpdataHurtLine(object obj)
    {
        var data = (HurtLineData)obj;
        // Hides the owner button when nothing is locked, when the data is about a different
        // object, or when it has no line text and a playerId of 0.
        if (target == null || data.objId != target.objId || (string.IsNullOrEmpty(data.strLine) && data.playerId == 0))
        {
            objOwn.visible = false;
            return;
        }
        objOwn.visible = true;
        // Stored after the early return, so OnClickOwn only uses the owner name of the current
        // target, never one from another object's data.
        objOwn.data = data.name;
        // Example: an endtime of 12 shows "12" with the mask; 0 or 45 hides both the countdown and
        // the mask.
        if (data.endtime <= 30 && data.endtime != 0)
        {
            objOwnTime.visible = true;
            objOwnMask.visible = true;
            objOwnTime.text = data.endtime.ToString();
        }
        else
        {
            objOwnTime.visible = false;
            objOwnMask.visible = false;
        }
        objOwn.title = data.strLine;
        // The color code from the data is turned into a color by ToolManager.
        objOwn.titleColor = Singleton<ToolManager>.Instance.GetColorByCode(data.color, true);
    }
    private void OnClickOwn(EventContext context)
    {
        // Does nothing until OnUpdataHurtLine has stored a non-empty owner name.
        if (objOwn.data == null || string.IsNullOrEmpty((string)objOwn.data))
            return;
        // This local shadows the target field; the field changes only when OnUpdateLockTarget
        // runs.
        var target = MonoSingleton<CharManager>.Instance.GetAgentByName((string)objOwn.data, ObjType.Player);
        MonoSingleton<AIManager>.Instance.SetLockTarget(target);
    }
    /// <summary>
    /// 更新被延迟的列表存儲的优先级数据
    /// </summary>
    /// <param name="obj"></param>
    private void OnUpdataDelayHates(object obj)
    {
        var data = ((uint, List<HateData>))obj;
        // Delayed hate entries are replayed one at a time through UpdataHate, not handed over as a
        // batch.
        for (int i = 0; i < data.Item2.Count; i++)
        {
            targetMonster.UpdataHate(data.Item1, data.Item2[i]);
        }
    }

    /// <summary>
    ///  更新被延迟的列表存儲的伤害数据
    /// </summary>
    /// <param name="obj"></param>
    private void OnUpdataDelayHurts(object obj)
    {
        var data = ((uint, List<HurtData>))obj;
        // Delayed hurt entries are replayed one at a time through UpdataHurt, like the delayed
        // hate list.
        for (int i = 0; i < data.Item2.Count; i++)
        {
            targetMonster.UpdataHurt(data.Item1, data.Item2[i]);
        }
    }
}
