/*
 * Drives the main-screen control strip: a nearby-team button, a camera-view button, an auto-fight
 * toggle, a stat-point button and a combo box that picks the hero's attack mode. OnCreate binds
 * the widgets. OnAddUIListener and OnRemoveUIListener register matching UI, property and
 * event-center handlers, and OnShow refreshes everything once because events may have fired while
 * the view was hidden. Scene changes and battle-area property changes both lead into
 * OnBattleAreaChange, which resyncs the combo box through UpdataBtnMode and may announce the new
 * area. UpdataBtnMode also caches _isInPVPMap, which OnAddedToStage reads to block the dropdown,
 * and OnAddedToStage and OnPositionChanged together place the scaled dropdown.
 */
using FairyGUI;
using UnityEngine;

public class MainChatView : UIViewBase
{
    private GButton btnNear;
    private GButton btn3D;
    private GButton btnAuto;
    private GButton btnAddPoint;
    private GComboBox btnMode;
    
    /// <summary>
    /// cHighLight lives on the combo box and is set to 1 only for the Guide attack mode. cObMod
    /// picks the observer layout: 0 normal, 1 last-life challenger, 2 championship.
    /// </summary>
    private Controller cHighLight;
    private Controller cObMod;

    private Timer handel;
    /// <summary>
    /// Copy of IsCantOptAttackMode taken in UpdataBtnMode. OnAddedToStage reads it, so it is only
    /// as current as the last UpdataBtnMode call.
    /// </summary>
    private bool _isInPVPMap;
    /// <summary>
    /// Mirrors the AI manager's state as of the last MainAutoFight event; clicking the button does
    /// not change it directly.
    /// </summary>
    private bool _isAuto;
    
    public override void OnCreate(object obj = null)
    {
        btnNear = view.GetChild("btnNear").asButton;
        btnNear.onClick.Set(OnClickBtnNear);

        btn3D = view.GetChild("btn3D").asButton;
        btn3D.onClick.Set(OnClick3D);
        
        btnAuto = view.GetChild("btnAuto").asButton;
        btnAuto.onClick.Set(OnClickBtnAuto);

        btnAddPoint = view.GetChild("btnAddPoint").asButton;
        btnAddPoint.onClick.Set(OnClickBtnAddPoint);

        cObMod = view.GetController("cObMod");
        
        // The dropdown is a popup outside this view, so it gets the UI scale explicitly to match
        // the rest of the screen.
        Vector2 scale = MonoSingleton<UIMgr>.Instance.GetUIScale();
        btnMode = view.GetChild("btnMode").asComboBox;
        cHighLight = btnMode.GetController("cHighLight");
        btnMode.dropdown.SetScale(scale.x, scale.y);
        btnMode.dropdown.onAddedToStage.Add(OnAddedToStage);
        btnMode.onChanged.Add(OnBtnModeChange);
        // Starts with nothing selected; UpdataBtnMode selects the hero's real mode once a hero
        // agent exists.
        btnMode.selectedIndex = -1;
        // The vertical correction in OnPositionChanged is only hooked when the popup direction is
        // Auto.
        if (btnMode.popupDirection == PopupDirection.Auto)
        {
            btnMode.dropdown.onPositionChanged.Add(OnPositionChanged);
        }
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.TeamDataChange, OnTeamDataChange);
        AddListener(UIEventType.MainAutoFight, OnUpdateAutoFight);
        AddListener(UIEventType.OnFunOpenChange, OnFunOpenChange);
        AddListener(UIEventType.OnSceneChangeFinish, OnSceneChangeFinish);
        AddListener(UIEventType.HideMainAddPoint, OnHideAddPoint);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_BattleAreaType, OnBattleAreaChange);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_ReduceBattleAreaType, OnBattleAreaChange);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_Level, OnLevelUpdata);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_Ob_DuplicationId, OnUpdateObserve);
        
        Singleton<EventCenter>.Instance.AddListener(EventEnum.CameraDefaultAngle, OnCameraDefaultAngle);
    }

    /// <summary>
    /// Must mirror OnAddUIListener handler for handler, or the singletons keep calling into this
    /// view after it is torn down.
    /// </summary>
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.TeamDataChange, OnTeamDataChange);
        RemoveListener(UIEventType.MainAutoFight, OnUpdateAutoFight);
        RemoveListener(UIEventType.OnFunOpenChange, OnFunOpenChange);
        RemoveListener(UIEventType.OnSceneChangeFinish, OnSceneChangeFinish);
        RemoveListener(UIEventType.HideMainAddPoint, OnHideAddPoint);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_BattleAreaType,OnBattleAreaChange);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_ReduceBattleAreaType,OnBattleAreaChange);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_Level, OnLevelUpdata);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_Ob_DuplicationId, OnUpdateObserve);
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.CameraDefaultAngle, OnCameraDefaultAngle);
    }

    /// <summary>
    /// In observer mode this sets 1 on a challenger map with at most one life left, 2 in a
    /// championship battle map, and otherwise 0. Outside observer mode it always sets 0. The
    /// parameter is ignored, so OnSceneChangeFinish can call it without one.
    /// </summary>
    private void OnUpdateObserve(PropertyData.Property property = null)
    {
        if (Singleton<HeroModel>.Instance.IsObMod())
        {
            if (Singleton<MapModel>.Instance.IsChallengerMap() && Singleton<ChallengerModel>.Instance.LifeCount <= 1)
            {
                cObMod.selectedIndex = 1;
            }
            else if (Singleton<ChampionshipsModel>.Instance.IsInChampionBattleMap())
            {
                cObMod.selectedIndex = 2;
            }
            else
            {
                cObMod.selectedIndex = 0;
            }
        }
        else
        {
            cObMod.selectedIndex = 0;
        }
    }
    
    private void OnTeamDataChange(object obj)
    {
        btnNear.visible = !Singleton<TeamModel>.Instance.HasTeam();
    }
    
    public void OnSceneChangeFinish(object obj)
    {
        // Both refreshes run after every scene load, since the map decides the battle area and the
        // observer layout.
        OnEnterOrLeavePvpScene();
        OnUpdateObserve();
    }

    public void OnEnterOrLeavePvpScene()
    {
        // Passing null resyncs the combo box without the area tip, which only fires for a real
        // Attr_BattleAreaType change.
        OnBattleAreaChange(null);
    }

    private void OnFunOpenChange(object obj)
    {
        
    }

    private void UpdataBtnAutoVisible(object obj = null)
    {
    }
    
    /// <summary>
    /// Used for both battle-area properties and for scene changes. The combo box is made visible
    /// before the hero check, so it shows even when no hero agent exists yet, but the mode is only
    /// resynced with a live hero.
    /// </summary>
    private void OnBattleAreaChange(PropertyData.Property property = null)
    {
        btnMode.visible = true;
        Entity heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        if (heroAgent == null || heroAgent.isDestroy)
        {
            return;
        }
        UpdataBtnMode();
        // Only a change of Attr_BattleAreaType shows the area tip. Attr_ReduceBattleAreaType and
        // null calls just resync the button.
        if (property != null && property.propCode == PropCode.Attr_BattleAreaType)
        {
            var battleType = (EnumPVPRange)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_BattleAreaType);
            if (battleType == EnumPVPRange.PVP)
            {
                battleType = EnumPVPRange.PVP;
            }
            else if (Singleton<MapModel>.Instance.IsSafeMap() || battleType == EnumPVPRange.Safe)
            {
                battleType = EnumPVPRange.Safe;
            }
            else
            {
                battleType = (EnumPVPRange)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_BattleAreaType);
                // Common is displayed as Freedom.
                if (battleType == EnumPVPRange.Common)
                {
                    battleType = EnumPVPRange.Freedom;
                }
            }

            string titleColor = "EAE6D0";
            if (battleType == EnumPVPRange.PVP)
            {
                titleColor = "E24535";
            }
            else if (battleType == EnumPVPRange.Safe)
            {
                titleColor = "3DEE34";
            }

            // Entering a Freedom area with PK experience above AutoChangeTime forces Peace mode,
            // unless the hero is already in Kill mode.
            if (battleType == EnumPVPRange.Freedom && Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PkExp) > Singleton<CharModel>.Instance.AutoChangeTime && (AttackMode)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_AttackMode) != AttackMode.Kill)
            {
                Singleton<GameModule>.Instance.SendSetAttackMode(AttackMode.Peace);
            }
            // The localized area name is looked up by the enum's integer value appended to
            // PVP_Area_.
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("MainView_4", titleColor, LanguageManager.Get($"PVP_Area_{(int)battleType}")));
        }
    }
    
    private void OnLevelUpdata(PropertyData.Property property)
    {
        // The button is only touched once the QAddPoint function is open; before that its
        // visibility is left as it is. It is shown while Attr_StatusPoint is above zero.
        if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.QAddPoint, false))
        {
            btnAddPoint.visible = Singleton<HeroModel>.Instance.heroData.GetIntValue(PropCode.Attr_StatusPoint) > 0;
        }
    }

    private void OnHideAddPoint(object obj)
    {
        btnAddPoint.visible = false;
    }
    
    public override void OnShow(object obj = null)
    {
        // handel is resumed here and paused in OnHide. The calls that follow redo the refreshes
        // whose events may have been missed while the view was hidden.
        handel?.Continue();
        OnCameraDefaultAngle();
        OnSceneChangeFinish(null);
        btnNear.visible = !Singleton<TeamModel>.Instance.HasTeam();
    }

    private void OnClickBtnNear(EventContext context)
    {
        Entity heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        // A missing or dead hero gets a tip instead of the nearby-team panel.
        if (heroAgent == null || heroAgent.GetComponent<ComHero>().IsDeadOrDeadState())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("QuickTrans_12"));
            return;
        }
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamNearView);
    }
    
    private void OnClick3D(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ViewPointView);
    }

    private void OnClickBtnAuto(EventContext context)
    {
        // The choice is made from _isAuto rather than the button's own selected state. The button
        // and _isAuto are brought back in line by OnUpdateAutoFight when the AI manager reports.
        if (!_isAuto)
        {
            if (Singleton<HeroModel>.Instance.IsBattleFlying())
            {
                // The click has already toggled the button, so it is deselected again when
                // auto-fight cannot start while battle-flying.
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("AutoComBat_05");
                btnAuto.selected = false;
                return;
            }
            MonoSingleton<AIManager>.Instance.StartAutoFight();
        }
        else
        {
            MonoSingleton<AIManager>.Instance.StopAutoFight();
        }
    }
    
    private void OnClickBtnAddPoint(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SkillAddAttrView, 0, false, "Suggest");
    }
    
    private void OnUpdateAutoFight(object obj)
    {
        _isAuto = MonoSingleton<AIManager>.Instance.IsAutoFighting();
        btnAuto.selected = _isAuto;
    }

    private void OnBtnModeChange(EventContext context)
    {
        // btnMode.value must be an integer string from the value list, because int.Parse throws
        // otherwise. Picking the current mode does nothing.
        var mode = int.Parse(btnMode.value);
        if (Singleton<HeroModel>.Instance.heroData.GetIntValue(PropCode.Attr_AttackMode) == mode)
        {
            return;
        }
        // The combo box snaps back to the server's mode first, so the new choice only shows once
        // it is confirmed and sent.
        UpdataBtnMode();
        
        if (mode == (int)AttackMode.Guild)
        {
            // Guild mode needs confirmation. If the dialog is dismissed, the box keeps showing the
            // old mode.
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("PVP_12"), delegate
            {
                btnMode.selectedIndex = btnMode.valueList.IndexOf(mode.ToString());
                Singleton<AutoAttackModel>.Instance.SetPVPInterest((AttackMode)mode);
                Singleton<GameModule>.Instance.SendSetAttackMode((AttackMode)mode);
            });
        }
        else
        {
            btnMode.selectedIndex = btnMode.valueList.IndexOf(mode.ToString());
            Singleton<AutoAttackModel>.Instance.SetPVPInterest((AttackMode)mode);
            Singleton<GameModule>.Instance.SendSetAttackMode((AttackMode)mode);
        }
    }

    /// <summary>
    /// Team mode is shown with a fixed title and icon and no list selection. Every other mode
    /// selects the entry whose value is the mode's integer, e.g. mode 2 selects the item valued
    /// "2"; IndexOf gives -1 if there is none.
    /// </summary>
    private void UpdataBtnMode()
    {
        var mode = Singleton<HeroModel>.Instance.heroData.GetAttackMode();
        _isInPVPMap = Singleton<HeroModel>.Instance.heroData.IsCantOptAttackMode();
        cHighLight.selectedIndex = mode == AttackMode.Guide ? 1 : 0;
        if (mode == AttackMode.Team)
        {
            btnMode.selectedIndex = -1;
            btnMode.title = LanguageManager.Get("PVP_15");
            btnMode.icon = "ui://Main/dz";
        }
        else
        {
            btnMode.selectedIndex = btnMode.valueList.IndexOf(((int)mode).ToString());
        }
    }

    /// <summary>
    /// Runs each time the dropdown opens. It closes the dropdown again on a map where the mode
    /// cannot be changed, when AttackModel is not open, or while PK experience exceeds
    /// AutoChangeTime.
    /// </summary>
    private void OnAddedToStage(EventContext context)
    {
        if (_isInPVPMap)
        {
            GRoot.inst.HidePopup();
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PVP_01"));
        }
        else if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.AttackModel, true))
        {
            GRoot.inst.HidePopup();
        }
        else if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PkExp) > Singleton<CharModel>.Instance.AutoChangeTime)
        {
            GRoot.inst.HidePopup();
            Singleton<ToolManager>.Instance.ShowLineTip(Singleton<CharModel>.Instance.ChangeTimeTips);
        }
        // Moving the popup to the origin makes OnPositionChanged clear its timestamp, so the next
        // real placement is corrected again.
        btnMode.dropdown.SetPosition(0,0,0);
    }

    private void OnPositionChanged(EventContext context)
    {
        // The dropdown's data holds the server time of the last correction, and a zero position
        // clears it. Any other move is shifted down by size.y * (1 - scale.y), e.g. a height of
        // 300 at scale 0.8 moves it 60 down. Because SetPosition fires this handler again, moves
        // within 0.1 s of the last correction are ignored, which stops a repeated shift.
        var time = Singleton<TimeManager>.Instance.ServerTimeSecDouble;
        if (btnMode.dropdown.position == Vector3.zero)
        {
            btnMode.dropdown.data = null;
        }
        else if (btnMode.dropdown.data == null || time - (double) btnMode.dropdown.data > 0.1f)
        {
            btnMode.dropdown.data = time;
            var pos = btnMode.dropdown.position;
            var y = (1-btnMode.dropdown.scale.y);
            btnMode.dropdown.SetPosition(pos.x,pos.y+btnMode.dropdown.size.y*y ,pos.z);
        }
    }

    private void OnCameraDefaultAngle(object obj = null)
    {
        // Any follow type other than the three listed leaves the label unchanged.
        var type = Singleton<GlobalModel>.Instance.GetCameraFollowType();
        if (type == EnumCameraFollowType.D3)
        {
            btn3D.text = "3D";
        }
        else if (type == EnumCameraFollowType.D2p5)
        {
            btn3D.text = "2.5D";
        }
        else if (type == EnumCameraFollowType.D3Auto)
        {
            btn3D.text = LanguageManager.Get("MainView_103");
        }
    }
    
    public override void OnHide()
    {
        base.OnHide();
        handel?.Pause();
    }
}
