/*
 * Displays and edits the skill progression for one weapon type: up to four posture slot buttons, a
 * list of passive slots, and a detail panel. The detail panel shows the current and next level
 * text, the unlock requirements, the upgrade costs, and the upgrade, switch and reset buttons.
 * UpdataUI rebuilds everything from PostureModel for _curWeaponType and resets the selection.
 * UpdatePosturePart, the passive list renderer and UpdateDetail then read the shared selection
 * fields, which the click handlers rewrite before calling UpdateDetail. Model events and a delayed
 * property listener rerun the refresh through OnUpdate without touching the selection. Showing a
 * weapon type other than the equipped one counts as a preview, and OnPreView refuses posture
 * actions during it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FairyGUI;

////技能子界面
public class SkillPostureSubView : UISubViewBase
{
    private MidSkillPostureSubView _uiMid;
    /// <summary>
    /// Posture slot buttons in slot order: index i holds slot i + 1. UpdataUI and
    /// OnClickComPostureSkill rely on this when they match a button to a dictPostureSkillData key.
    /// </summary>
    private List<GButton> _listBtnPostureSkill;

    /// <summary>
    /// Weapon type being displayed. It is set to the equipped type on every show, and
    /// OnClickLoaderWeaponIcon may switch it to the other weapon of the hero's job, so it can
    /// differ from SkillModule.EquipWeaponType.
    /// </summary>
    private EnumWeaponType _curWeaponType;
    private WeaponPostureData _curWeaponPostureData;
    /// <summary>
    /// Passive skills keyed by slot number. They come from PostureModel rather than from the
    /// weapon's data, so the same entries appear whichever weapon type is displayed.
    /// </summary>
    private Dictionary<int, PassiveSkillData> _curDictPassiveSkillData;

    /// <summary>
    /// Highest passive slot number, found by InitPassivePart. It is used as the passive list
    /// length, so list index + 1 equals the slot number even when some slot numbers are absent.
    /// </summary>
    private int _maxPassiveSkillSlot;

    /// <summary>
    /// Decides which selection drives the detail panel and the upgrade and reset actions.
    /// PassiveSkill uses _selectedPassiveSkillData, PostureSkill uses _selectedPostureSkillData,
    /// and None hides the detail group.
    /// </summary>
    private EnumPostureType _selectedPostureType;
    private PassiveSkillData _selectedPassiveSkillData;
    private PostureSkillData _selectedPostureSkillData;
    /// <summary>
    /// Costs of the next level last shown by UpdateDetail. They back the cost list renderer and the
    /// affordability check in OnClickBtnUpgrade.
    /// </summary>
    private List<ItemInfo> _listItemCostInfo;
    /// <summary>
    /// Handle of a pending delayed refresh. It is non-null while one is scheduled, which lets
    /// repeated property notifications collapse into a single refresh.
    /// </summary>
    private Timer handler;


    /// <summary>
    /// Runs before OnCreate wires the handlers. It wraps the view and fixes the posture button
    /// order, and it feeds the text of the tips field to the scrolling text component at tips1.
    /// </summary>
    public override void OnInitUIMid()
    {
        _uiMid = new MidSkillPostureSubView(view);
        _listBtnPostureSkill =
            new List<GButton>() { _uiMid.comPostureSkill1, _uiMid.comPostureSkill2, _uiMid.comPostureSkill3, _uiMid.comPostureSkill4 };
        ((object)_uiMid.tips1 as CommonScrollingTextCom).SetData(_uiMid.tips.text);
    }

    /// <summary>
    /// Hooks up the list renderers and click handlers. The upgrade, switch and reset buttons use
    /// Set, so each keeps only the handler given here; the weapon icon and the tips button add
    /// theirs.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        _uiMid.listPassive.itemRenderer = OnRenderListPassiveItem;
        _uiMid.listPassive.onClickItem.Add(OnClickListPassiveItem);

        _uiMid.listItemCost.itemRenderer = OnRenderListItemCostItem;
        _uiMid.btnUpgrade.onClick.Set(OnClickBtnUpgrade);
        _uiMid.btnSwitch.onClick.Set(OnClickBtnSwitch);
        _uiMid.btnReset.onClick.Set(OnClickBtnReset);

        _uiMid.loaderWeaponIcon.onClick.Add(OnClickLoaderWeaponIcon);
        _uiMid.btnTips.onClick.Add(OnClickTips);
    }

    /// <summary>
    /// Shows the Skill_Tips1 global text as a description popup anchored to the tips button.
    /// </summary>
    private void OnClickTips(EventContext context)
    {
        var tipsMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "Skill_Tips1") as GlobalTextMeta;
        Singleton<ToolManager>.Instance.ShowDescription(LanguageManager.Get("ToolManager_11"), tipsMeta.TalkShow,
            _uiMid.btnTips);
    }

    /// <summary>
    /// Each show resets the displayed weapon to the equipped type, so a preview chosen on an
    /// earlier visit does not carry over, and then rebuilds the whole page.
    /// </summary>
    public override void OnShow(int pageType, object obj)
    {
        // The season line passes the current season from SeasonModel as the Skill_31 format
        // argument.
        _uiMid.season.text = LanguageManager.GetFormat("Skill_31", Singleton<SeasonModel>.Instance.GetCurSeason());
        _curWeaponType = Singleton<SkillModule>.Instance.EquipWeaponType;
        UpdataUI();
    }

    /// <summary>
    /// Full rebuild for _curWeaponType that also resets the selection. The passive list is
    /// deselected and the active posture slot becomes the selected skill, so the detail panel opens
    /// on the skill in use. The order matters because UpdateDetail reads the selection fields set
    /// just before it.
    /// </summary>
    public void UpdataUI()
    {
        // Weapon type values are grouped by job in tens (see OnClickLoaderWeaponIcon). A value
        // ending in 0, such as 30 for job 3, shows only txtTipsNoWeapon and hides the passive,
        // posture and detail groups.
        if ((int)_curWeaponType % 10 == 0)
        {
            _uiMid.txtTipsNoWeapon.visible = true;
            _uiMid.groupPassive.visible = false;
            _uiMid.groupPosture.visible = false;
            _uiMid.groupDetail.visible = false;
        }
        else
        {
            _uiMid.txtTipsNoWeapon.visible = false;
            _uiMid.groupPassive.visible = true;
            _uiMid.groupPosture.visible = true;
            // Icon and name resources are keyed by the numeric weapon type; for example, type 31
            // gives weaponIcon_31 and WeaponTypeName_31.
            _uiMid.loaderWeaponIcon.url = string.Format("ui://Skill/weaponIcon_{0}", (int)_curWeaponType);
            _uiMid.txtWeaponName.text = LanguageManager.Get(string.Format("WeaponTypeName_{0}", (int)_curWeaponType));
            // The posture tip is visible only while the displayed weapon type is not the equipped
            // one.
            _uiMid.txtPostureTips.visible = _curWeaponType != Singleton<SkillModule>.Instance.EquipWeaponType;

            _curWeaponPostureData = Singleton<PostureModel>.Instance.GetWeaponPostureData(_curWeaponType);
            _curDictPassiveSkillData = Singleton<PostureModel>.Instance.DictPassiveSkillData;

            // InitPassivePart must run before UpdatePassivePart, which sizes the list from the
            // slot count it computes.
            InitPassivePart();
            UpdatePassivePart();
            // Clears the passive selection so the detail panel starts from the posture slot chosen
            // below.
            _uiMid.listPassive.selectedIndex = -1;
            _selectedPassiveSkillData = null;

            // UpdatePosturePart calls CheckBtnSwitch with whatever selection was left from before.
            // The switch button is hidden explicitly below once the new selection is in place.
            UpdatePosturePart();
            _selectedPostureType = EnumPostureType.PostureSkill;
            // Requires the active slot to be a key in dictPostureSkillData. The loop then
            // highlights the button whose i + 1 equals that slot.
            _selectedPostureSkillData =
                _curWeaponPostureData.dictPostureSkillData[_curWeaponPostureData.activePostureSkillSlot];
            for (int i = 0; i < _listBtnPostureSkill.Count; i++)
            {
                _listBtnPostureSkill[i].selected = (i + 1 == _curWeaponPostureData.activePostureSkillSlot);
            }

            _uiMid.btnSwitch.visible = false;
            UpdateDetail();
        }
    }

    /// <summary>
    /// Cancels any pending delayed refresh so it cannot fire while the view is hidden.
    /// </summary>
    public override void OnHide()
    {
        base.OnHide();
        ClearDelayUpdate();
    }


    /// <summary>
    /// Finds the largest passive slot number; for example, slots 1, 2 and 4 give 4. With no posture
    /// data for the weapon, the count stays 0 and the passive list is emptied.
    /// </summary>
    private void InitPassivePart()
    {
        _maxPassiveSkillSlot = 0;

        if (_curWeaponPostureData != null)
        {
            foreach (var item in _curDictPassiveSkillData.Values)
            {
                if (item.slotPostureMeta.Slot > _maxPassiveSkillSlot)
                {
                    _maxPassiveSkillSlot = item.slotPostureMeta.Slot;
                }
            }
        }
    }

    /// <summary>
    /// Setting numItems makes the list call OnRenderListPassiveItem for every index, which redraws
    /// each passive slot.
    /// </summary>
    private void UpdatePassivePart()
    {
        _uiMid.listPassive.numItems = _maxPassiveSkillSlot;
    }


    /// <summary>
    /// Builds a resource path from an icon name; for example, icon abc gives
    /// UI/Icon/Posture/abc.png.
    /// </summary>
    private string GetPostureIconPath(string icon)
    {
        return string.Format("UI/Icon/Posture/{0}.png", icon);
    }

    /// <summary>
    /// Refreshes the four posture buttons from dictPostureSkillData. Slots absent from the data are
    /// hidden along with their line group. Present slots get their name, icon, level, lock and
    /// active markers, a click handler and a red point. Nothing happens when the weapon has no
    /// posture data.
    /// </summary>
    private void UpdatePosturePart()
    {
        if (_curWeaponPostureData != null)
        {
            for (int i = 1; i <= _listBtnPostureSkill.Count; i++)
            {
                GComponent com = _listBtnPostureSkill[i - 1];
                // groupLine2 to groupLine4 belong to slots 2 to 4; slot 1 has no line group.
                if (!_curWeaponPostureData.dictPostureSkillData.ContainsKey(i))
                {
                    com.visible = false;
                    if (i == 2)
                    {
                        _uiMid.groupLine2.visible = false;
                    }
                    else if (i == 3)
                    {
                        _uiMid.groupLine3.visible = false;
                    }
                    else if (i == 4)
                    {
                        _uiMid.groupLine4.visible = false;
                    }

                    continue;
                }

                com.visible = true;
                var skillInfo = _curWeaponPostureData.dictPostureSkillData[i];
                if (i == 1)
                {
                    _uiMid.txtPostureSkillName1.text = skillInfo.slotPostureMeta.Name;
                }
                else if (i == 2)
                {
                    _uiMid.txtPostureSkillName2.text = skillInfo.slotPostureMeta.Name;
                }
                else if (i == 3)
                {
                    _uiMid.txtPostureSkillName3.text = skillInfo.slotPostureMeta.Name;
                }
                else if (i == 4)
                {
                    _uiMid.txtPostureSkillName4.text = skillInfo.slotPostureMeta.Name;
                }

                com.GetChild("loaderIcon").asLoader.url = GetPostureIconPath(skillInfo.slotPostureMeta.Icon);
                com.GetChild("txtLevel").asTextField.text = skillInfo.level.ToString();
                // A slot's line group shows only once that slot is unlocked, that is, at a level
                // above 0.
                if (i == 2)
                {
                    _uiMid.groupLine2.visible = skillInfo.level > 0;
                }
                else if (i == 3)
                {
                    _uiMid.groupLine3.visible = skillInfo.level > 0;
                }
                else if (i == 4)
                {
                    _uiMid.groupLine4.visible = skillInfo.level > 0;
                }

                com.GetChild("groupLock").asGroup.visible = skillInfo.level <= 0;
                // The active marker is hidden while previewing. OnPreView(false) tests without
                // showing a tip, and its result depends on _selectedPostureType at this moment.
                com.GetChild("groupActive").asGroup.visible = skillInfo.slotPostureMeta.Slot == _curWeaponPostureData.activePostureSkillSlot && !OnPreView(false);
                // Set replaces any earlier handler, so repeated refreshes do not stack click
                // callbacks.
                com.onClick.Set(OnClickComPostureSkill);

                // Looks up the meta for level + 1. The red point is cleared when no such row
                // exists (the full-level case in UpdateDetail) or when the hero level is below its
                // OpenLevel.
                int id = PostureDao.ConvertId(EnumPostureType.PostureSkill, (int)_curWeaponType, i, skillInfo.level + 1);
                PostureMeta nextLevelMeta =
                    Singleton<DaoManager>.Instance.Query(DBName.PostureDB, id) as PostureMeta;
                if (nextLevelMeta == null || Singleton<HeroModel>.Instance.GetLevel() < nextLevelMeta.OpenLevel)
                {
                    Singleton<RedManager>.Instance.SetBtnRedPointState(com, false);
                }
                else
                {
                    // Unlike passive slots, a posture slot's red point looks only at the
                    // PassiveSkillExp cost. It lights when that one item is affordable, whatever
                    // the other consume entries are.
                    if (string.IsNullOrEmpty(nextLevelMeta.Precondition))
                    {
                        Singleton<RedManager>.Instance.SetBtnRedPointState(com, false);
                        for (int j = 0; j < nextLevelMeta.UpgradeConsume.Count; j++)
                        {
                            ItemInfo itemInfo = nextLevelMeta.UpgradeConsume[j];
                            if (itemInfo.itemId == Constant.MoneyType.PassiveSkillExp.ItemId && Singleton<ItemModel>.Instance.CheckItemCount(itemInfo.itemId, itemInfo.itemCount, false))
                            {
                                Singleton<RedManager>.Instance.SetBtnRedPointState(com, true, 30, 15);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Precondition has the form slot:level. For example, 1:3 needs posture
                        // slot 1 at level 3 or higher before the red point can light, and a slot
                        // missing from the data counts as unmet.
                        string[] precondition = nextLevelMeta.Precondition.Split(':');
                        if (_curWeaponPostureData.dictPostureSkillData.TryGetValue(int.Parse(precondition[0]), out var preSlotData) && preSlotData.level >= int.Parse(precondition[1]))
                        {
                            Singleton<RedManager>.Instance.SetBtnRedPointState(com, false);
                            for (int j = 0; j < nextLevelMeta.UpgradeConsume.Count; j++)
                            {
                                ItemInfo itemInfo = nextLevelMeta.UpgradeConsume[j];
                                if (itemInfo.itemId == Constant.MoneyType.PassiveSkillExp.ItemId && Singleton<ItemModel>.Instance.CheckItemCount(itemInfo.itemId, itemInfo.itemCount, false))
                                {
                                    Singleton<RedManager>.Instance.SetBtnRedPointState(com, true, 30, 15);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            Singleton<RedManager>.Instance.SetBtnRedPointState(com, false);
                        }
                    }
                }
            }

            // Re-evaluated here so the switch button follows the refreshed active slot after an
            // update.
            CheckBtnSwitch();
        }
    }

    /// <summary>
    /// Switch is offered only for a selected posture skill that is unlocked and not already the
    /// active slot. Passive selections, locked slots and the active slot all hide it.
    /// </summary>
    private void CheckBtnSwitch()
    {
        if (_selectedPostureType != EnumPostureType.PostureSkill)
        {
            _uiMid.btnSwitch.visible = false;
            return;
        }

        if (_selectedPostureSkillData.level <= 0)
        {
            _uiMid.btnSwitch.visible = false;
            return;
        }

        if (_curWeaponPostureData.activePostureSkillSlot == _selectedPostureSkillData.slotPostureMeta.Slot)
        {
            _uiMid.btnSwitch.visible = false;
            return;
        }

        _uiMid.btnSwitch.visible = true;
    }


    /// <summary>
    /// Finds the clicked button's slot from its position (index i - 1 is slot i), selects that
    /// posture skill and deselects the other buttons. The detail panel is refreshed inside the loop
    /// when the match is found, before the passive list selection is cleared.
    /// </summary>
    private void OnClickComPostureSkill(EventContext eventContext)
    {
        GButton clickBtn = eventContext.sender as GButton;
        for (int i = 1; i <= _listBtnPostureSkill.Count; i++)
        {
            if (_listBtnPostureSkill[i - 1] != clickBtn)
            {
                _listBtnPostureSkill[i - 1].selected = false;
            }
            else
            {
                _selectedPostureType = EnumPostureType.PostureSkill;
                _selectedPostureSkillData = _curWeaponPostureData.dictPostureSkillData[i];
                UpdateDetail();
            }
        }

        CheckBtnSwitch();

        _selectedPassiveSkillData = null;
        _uiMid.listPassive.selectedIndex = -1;
    }

    /// <summary>
    /// Both posture events go straight to OnUpdate, while property 1402 goes through the delayed
    /// path.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.Posture_Update, OnUpdate);
        AddListener(UIEventType.PostureUpdata, OnUpdate);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(1402, DelayUpdate);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.Posture_Update, OnUpdate);
        RemoveListener(UIEventType.PostureUpdata, OnUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(1402, DelayUpdate);
    }

    /// <summary>
    /// Schedules OnDelayUpdate after a 2f delay when none is pending. Calls during the wait are
    /// ignored, so a burst of notifications produces one refresh.
    /// </summary>
    private void DelayUpdate(object obj = null)
    {
        if (handler == null)
        {
            handler = Singleton<TimeManager>.Instance.DelayDoByTime(2f, OnDelayUpdate);
        }
    }

    /// <summary>
    /// Clears the handle before refreshing so a later notification can schedule a new refresh.
    /// </summary>
    private void OnDelayUpdate()
    {
        ClearDelayUpdate();
        OnUpdate();
    }

    /// <summary>
    /// Stops the timer and drops the handle; this is safe to call when nothing is pending.
    /// </summary>
    private void ClearDelayUpdate()
    {
        if (handler != null)
        {
            handler.Stop();
            handler = null;
        }
    }

    /// <summary>
    /// Light refresh that keeps the current weapon and selection. A non-null param is a weapon
    /// type, and the refresh runs only when it matches the displayed one; for example, an event for
    /// 32 is ignored while 31 is shown. A null param always refreshes.
    /// </summary>
    private void OnUpdate(object param = null)
    {
        if (param != null)
        {
            EnumWeaponType weaponType = (EnumWeaponType)param;
            if (_curWeaponType != weaponType)
            {
                return;
            }
        }

        UpdatePassivePart();
        UpdatePosturePart();
        UpdateDetail();
    }


    /// <summary>
    /// Renders list index as slot index + 1. Absent slots keep their list item but are hidden,
    /// which keeps list indexes aligned with slot numbers for OnClickListPassiveItem.
    /// </summary>
    private void OnRenderListPassiveItem(int index, GObject obj)
    {
        GComponent com = obj.asCom;
        var skillSlot = index + 1;
        if (!_curDictPassiveSkillData.ContainsKey(skillSlot))
        {
            com.visible = false;
            return;
        }

        com.visible = true;
        var skillInfo = _curDictPassiveSkillData[skillSlot];

        com.GetChild("loaderIcon").asLoader.url = GetPostureIconPath(skillInfo.slotPostureMeta.Icon);

        GGroup groupStep = com.GetChild("groupStep").asGroup;
        // Shows the step badge only for a positive Step, and builds the badge url from the step
        // number.
        if (skillInfo.slotPostureMeta.Step > 0)
        {
            groupStep.visible = true;
            com.GetChild("loaderStep").asLoader.url = string.Format("ui://Common/mw_szn{0}", skillInfo.slotPostureMeta.Step);
        }
        else
        {
            groupStep.visible = false;
        }

        com.GetChild("txtLevel").asTextField.text = skillInfo.level.ToString();
        com.GetChild("groupLock").asGroup.visible = skillInfo.level <= 0;
        // The arrow shows when the skill points to a following slot through nextSlot;
        // OnClickBtnReset uses the same field to choose its warning.
        com.GetChild("imgArrow").asImage.visible = skillInfo.nextSlot > 0;

        // Passive meta ids are built from the hero's job rather than the weapon type, matching the
        // passive data that is shared across weapons.
        int id = PostureDao.ConvertId(EnumPostureType.PassiveSkill, (int)Singleton<HeroModel>.Instance.GetJob(), skillSlot, skillInfo.level + 1);
        PostureMeta nextLevelMeta =
            Singleton<DaoManager>.Instance.Query(DBName.PostureDB, id) as PostureMeta;
        if (nextLevelMeta == null || Singleton<HeroModel>.Instance.GetLevel() < nextLevelMeta.OpenLevel)
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(com, false);
            return;
        }

        // With no precondition, the red point follows whether the whole consume list is
        // affordable. With a slot:level precondition, such as 2:5, passive slot 2 must also reach
        // level 5, and a missing slot clears the red point.
        if (string.IsNullOrEmpty(nextLevelMeta.Precondition))
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(com, Singleton<ItemModel>.Instance.CheckItemCount(nextLevelMeta.UpgradeConsume), 30, 15);
            return;
        }

        string[] precondition = nextLevelMeta.Precondition.Split(':');
        if (_curDictPassiveSkillData.TryGetValue(int.Parse(precondition[0]), out var preSlotData) && preSlotData.level >= int.Parse(precondition[1]))
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(com, Singleton<ItemModel>.Instance.CheckItemCount(nextLevelMeta.UpgradeConsume), 30, 15);
        }
        else
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(com, false);
        }
    }

    /// <summary>
    /// The slot is the clicked item's child index + 1, which holds because the list has one item
    /// per slot number up to the maximum. Picking a passive skill clears the posture selection and
    /// hides the switch button, since switching applies only to posture skills.
    /// </summary>
    private void OnClickListPassiveItem(EventContext eventContext)
    {
        GObject clickBtn = eventContext.data as GObject;
        var slot = _uiMid.listPassive.GetChildIndex(clickBtn) + 1;
        _selectedPostureType = EnumPostureType.PassiveSkill;
        _selectedPassiveSkillData = _curDictPassiveSkillData[slot];
        UpdateDetail();

        // Cleared after UpdateDetail, which by then reads only the passive selection.
        _selectedPostureSkillData = null;
        for (int i = 0; i < _listBtnPostureSkill.Count; i++)
        {
            _listBtnPostureSkill[i].selected = false;
        }

        _uiMid.btnSwitch.visible = false;
    }


    /// <summary>
    /// Fills the detail panel for the current selection. The text shows the current level's
    /// description, or Global_Lock at level 0, followed by the next level's description, or
    /// Global_FullLevel when no next-level row exists. Upgrading needs the hero level to reach
    /// OpenLevel and, if a slot:level precondition is set, the named slot of the same kind to reach
    /// that level. Each requirement line is coloured red when unmet and green when met using UBB
    /// colour tags, and only when both hold are the costs and the upgrade button shown.
    /// </summary>
    private void UpdateDetail()
    {
        if (_selectedPostureType == EnumPostureType.PassiveSkill)
        {
            // An empty selection falls back to None and hides the panel.
            if (_selectedPassiveSkillData == null)
            {
                _selectedPostureType = EnumPostureType.None;
                _uiMid.groupDetail.visible = false;
            }
            else
            {
                _uiMid.groupDetail.visible = true;
                _uiMid.loaderDetailIcon.url = GetPostureIconPath(_selectedPassiveSkillData.slotPostureMeta.Icon);
                _uiMid.txtDetailName.text = string.Format("{0}  {1}",
                    _selectedPassiveSkillData.slotPostureMeta.Name,
                    LanguageManager.GetFormat("CommonLvShow", _selectedPassiveSkillData.level));
                // The next-level id combines kind, job, slot and level + 1; for example, a level 2
                // skill looks up level 3.
                var curLevel = _selectedPassiveSkillData.level;
                var nextLevel = curLevel + 1;
                int id = PostureDao.ConvertId(EnumPostureType.PassiveSkill, (int)Singleton<HeroModel>.Instance.GetJob(),
                    _selectedPassiveSkillData.slotPostureMeta.Slot,
                    nextLevel);
                PostureMeta nextLevelMeta =
                    Singleton<DaoManager>.Instance.Query(DBName.PostureDB, id) as PostureMeta;
                if (_selectedPassiveSkillData.level > 0)
                {
                    _uiMid.txtUnlock.visible = false;
                    // With no next-level row the skill is at full level, so the costs and the
                    // upgrade button are hidden and the button's red point is cleared.
                    if (nextLevelMeta == null)
                    {
                        var sb = new StringBuilder();
                        sb.Append(LanguageManager.GetFormat("Skill_18", curLevel)).Append("\n")
                            .Append(_selectedPassiveSkillData.curPostureMeta.Desc).Append("\n\n")
                            .Append(LanguageManager.Get("Global_FullLevel"));
                        _uiMid.txtDesc.text = sb.ToString();
                        _uiMid.listItemCost.visible = false;
                        _uiMid.btnUpgrade.visible = false;
                        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnUpgrade, false);
                    }
                    else
                    {
                        var sb = new StringBuilder();
                        sb.Append(LanguageManager.GetFormat("Skill_18", curLevel)).Append("\n")
                            .Append(_selectedPassiveSkillData.curPostureMeta.Desc).Append("\n\n")
                            .Append(LanguageManager.GetFormat("Skill_19", nextLevel)).Append("\n")
                            .Append(nextLevelMeta.Desc);
                        _uiMid.txtDesc.text = sb.ToString();

                        // canUpgrade starts true and each unmet requirement sets it false. sb is
                        // reused to collect the requirement lines for txtUnlock.
                        bool canUpgrade = true;

                        sb.Clear();
                        if (Singleton<HeroModel>.Instance.GetLevel() < nextLevelMeta.OpenLevel)
                        {
                            canUpgrade = false;
                            sb.Append(string.Format("[color=#ff0000]{0}[/color]",
                                LanguageManager.GetFormat("Posture_1", nextLevelMeta.OpenLevel))).Append("\n");
                        }
                        else
                        {
                            sb.Append(string.Format("[color=#529049]{0}[/color]",
                                LanguageManager.GetFormat("Posture_1", nextLevelMeta.OpenLevel))).Append("\n");
                        }

                        // Without a precondition, txtUnlock is only assigned below when canUpgrade
                        // is false; otherwise it stays hidden.
                        if (!string.IsNullOrEmpty(nextLevelMeta.Precondition))
                        {
                            // A precondition such as 3:2 names passive slot 3 and a required level
                            // of 2, and that slot is looked up in _curDictPassiveSkillData.
                            string[] precondition = nextLevelMeta.Precondition.Split(":");
                            var preSlot = int.Parse(precondition[0]);
                            var preSlotLevel = int.Parse(precondition[1]);
                            var preSlotData = _curDictPassiveSkillData[preSlot];
                            if (preSlotData.level < preSlotLevel)
                            {
                                canUpgrade = false;
                                sb.Append(string.Format("[color=#ff0000]{0}[/color]",
                                    LanguageManager.GetFormat("Posture_2", preSlotData.slotPostureMeta.Name, preSlotLevel)));
                            }
                            else
                            {
                                sb.Append(string.Format("[color=#529049]{0}[/color]",
                                    LanguageManager.GetFormat("Posture_2", preSlotData.slotPostureMeta.Name, preSlotLevel)));
                            }

                            _uiMid.txtUnlock.text = sb.ToString();
                        }

                        // The cost list and upgrade button show only when every requirement holds,
                        // and the button's red point then tracks whether all costs are affordable.
                        // Otherwise the collected requirement lines appear in txtUnlock.
                        if (canUpgrade)
                        {
                            _uiMid.listItemCost.visible = true;
                            _listItemCostInfo = nextLevelMeta.UpgradeConsume;
                            _uiMid.listItemCost.numItems = _listItemCostInfo.Count;
                            _uiMid.btnUpgrade.visible = true;
                            Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnUpgrade,
                                                           Singleton<ItemModel>.Instance.CheckItemCount(nextLevelMeta.UpgradeConsume), 15);
                        }
                        else
                        {
                            _uiMid.listItemCost.visible = false;
                            _uiMid.btnUpgrade.visible = false;
                            Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnUpgrade, false);
                            _uiMid.txtUnlock.visible = true;
                            _uiMid.txtUnlock.text = sb.ToString();
                        }
                    }

                    // This sits inside the level > 0 branch, so reset is shown for any unlocked
                    // passive skill.
                    _uiMid.btnReset.visible = _selectedPassiveSkillData.level > 0;
                }
                else
                {
                    // Locked passive skill: the same requirement check runs, but txtUnlock and the
                    // cost list take their visibility straight from canUpgrade. Reset stays hidden
                    // because there is nothing to reset.
                    _uiMid.txtUnlock.visible = true;
                    var sb = new StringBuilder();
                    sb.Append(LanguageManager.GetFormat("Skill_18", curLevel)).Append("\n")
                        .Append(LanguageManager.Get("Global_Lock")).Append("\n\n")
                        .Append(LanguageManager.GetFormat("Skill_19", nextLevel)).Append("\n")
                        .Append(nextLevelMeta.Desc);
                    _uiMid.txtDesc.text = sb.ToString();

                    bool canUpgrade = true;

                    sb.Clear();
                    if (Singleton<HeroModel>.Instance.GetLevel() < nextLevelMeta.OpenLevel)
                    {
                        canUpgrade = false;
                        sb.Append(string.Format("[color=#ff0000]{0}[/color]",
                            LanguageManager.GetFormat("Posture_1", nextLevelMeta.OpenLevel))).Append("\n");
                    }
                    else
                    {
                        sb.Append(string.Format("[color=#529049]{0}[/color]",
                            LanguageManager.GetFormat("Posture_1", nextLevelMeta.OpenLevel))).Append("\n");
                    }

                    if (!string.IsNullOrEmpty(nextLevelMeta.Precondition))
                    {
                        string[] precondition = nextLevelMeta.Precondition.Split(":");
                        var preSlot = int.Parse(precondition[0]);
                        var preSlotLevel = int.Parse(precondition[1]);
                        var preSlotData = _curDictPassiveSkillData[preSlot];
                        if (preSlotData.level < preSlotLevel)
                        {
                            canUpgrade = false;
                            sb.Append(string.Format("[color=#ff0000]{0}[/color]",
                                LanguageManager.GetFormat("Posture_2", preSlotData.slotPostureMeta.Name, preSlotLevel)));
                        }
                        else
                        {
                            sb.Append(string.Format("[color=#529049]{0}[/color]",
                                LanguageManager.GetFormat("Posture_2", preSlotData.slotPostureMeta.Name, preSlotLevel)));
                        }
                    }

                    _uiMid.txtUnlock.text = sb.ToString();
                    _uiMid.txtUnlock.visible = !canUpgrade;

                    _uiMid.listItemCost.visible = canUpgrade;
                    _uiMid.btnUpgrade.visible = canUpgrade;
                    Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnUpgrade,
                                                    canUpgrade && Singleton<ItemModel>.Instance.CheckItemCount(nextLevelMeta.UpgradeConsume), 15);
                    // The cost list is filled whatever canUpgrade is; only its visibility depends
                    // on it.
                    _listItemCostInfo = nextLevelMeta.UpgradeConsume;
                    _uiMid.listItemCost.numItems = _listItemCostInfo.Count;
                    _uiMid.btnReset.visible = false;
                }
            }
        }
        else if (_selectedPostureType == EnumPostureType.PostureSkill)
        {
            // Mirrors the passive branch, except that ids are built from _curWeaponType and
            // preconditions resolve against this weapon's posture slots.
            if (_selectedPostureSkillData == null)
            {
                _selectedPostureType = EnumPostureType.None;
                _uiMid.groupDetail.visible = false;
            }
            else
            {
                _uiMid.groupDetail.visible = true;
                _uiMid.loaderDetailIcon.url = GetPostureIconPath(_selectedPostureSkillData.slotPostureMeta.Icon);
                _uiMid.txtDetailName.text = string.Format("{0}  {1}",
                    _selectedPostureSkillData.slotPostureMeta.Name,
                    LanguageManager.GetFormat("CommonLvShow", _selectedPostureSkillData.level));
                var curLevel = _selectedPostureSkillData.level;
                var nextLevel = curLevel + 1;
                int id = PostureDao.ConvertId(EnumPostureType.PostureSkill, (int)_curWeaponType,
                    _selectedPostureSkillData.slotPostureMeta.Slot,
                    _selectedPostureSkillData.level + 1);
                PostureMeta nextLevelMeta =
                    Singleton<DaoManager>.Instance.Query(DBName.PostureDB, id) as PostureMeta;
                if (_selectedPostureSkillData.level > 0)
                {
                    _uiMid.txtUnlock.visible = false;
                    if (nextLevelMeta == null)
                    {
                        var sb = new StringBuilder();
                        sb.Append(LanguageManager.GetFormat("Skill_18", curLevel)).Append("\n")
                            .Append(_selectedPostureSkillData.curPostureMeta.Desc).Append("\n\n")
                            .Append(LanguageManager.Get("Global_FullLevel"));
                        _uiMid.txtDesc.text = sb.ToString();
                        _uiMid.listItemCost.visible = false;
                        _uiMid.btnUpgrade.visible = false;
                        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnUpgrade, false);
                    }
                    else
                    {
                        var sb = new StringBuilder();
                        sb.Append(LanguageManager.GetFormat("Skill_18", curLevel)).Append("\n")
                            .Append(_selectedPostureSkillData.curPostureMeta.Desc).Append("\n\n")
                            .Append(LanguageManager.GetFormat("Skill_19", nextLevel)).Append("\n")
                            .Append(nextLevelMeta.Desc);
                        _uiMid.txtDesc.text = sb.ToString();

                        bool canUpgrade = true;

                        sb.Clear();
                        if (Singleton<HeroModel>.Instance.GetLevel() < nextLevelMeta.OpenLevel)
                        {
                            canUpgrade = false;
                            sb.Append(string.Format("[color=#ff0000]{0}[/color]",
                                LanguageManager.GetFormat("Posture_1", nextLevelMeta.OpenLevel))).Append("\n");
                        }
                        else
                        {
                            sb.Append(string.Format("[color=#529049]{0}[/color]",
                                LanguageManager.GetFormat("Posture_1", nextLevelMeta.OpenLevel))).Append("\n");
                        }

                        if (!string.IsNullOrEmpty(nextLevelMeta.Precondition))
                        {
                            string[] precondition = nextLevelMeta.Precondition.Split(":");
                            var preSlot = int.Parse(precondition[0]);
                            var preSlotLevel = int.Parse(precondition[1]);
                            // The precondition slot is read by key, so the slot it names must
                            // exist in dictPostureSkillData.
                            var preSlotData = _curWeaponPostureData.dictPostureSkillData[preSlot];
                            if (preSlotData.level < preSlotLevel)
                            {
                                canUpgrade = false;
                                sb.Append(string.Format("[color=#ff0000]{0}[/color]",
                                    LanguageManager.GetFormat("Posture_2", preSlotData.slotPostureMeta.Name, preSlotLevel)));
                            }
                            else
                            {
                                sb.Append(string.Format("[color=#529049]{0}[/color]",
                                    LanguageManager.GetFormat("Posture_2", preSlotData.slotPostureMeta.Name, preSlotLevel)));
                            }

                            _uiMid.txtUnlock.text = sb.ToString();
                        }

                        if (canUpgrade)
                        {
                            _uiMid.listItemCost.visible = true;
                            _listItemCostInfo = nextLevelMeta.UpgradeConsume;
                            _uiMid.listItemCost.numItems = _listItemCostInfo.Count;
                            _uiMid.btnUpgrade.visible = true;
                            Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnUpgrade,
                                                           Singleton<ItemModel>.Instance.CheckItemCount(nextLevelMeta.UpgradeConsume), 15);
                        }
                        else
                        {
                            _uiMid.listItemCost.visible = false;
                            _uiMid.btnUpgrade.visible = false;
                            Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnUpgrade, false);
                            _uiMid.txtUnlock.visible = true;
                            _uiMid.txtUnlock.text = sb.ToString();
                        }
                    }

                    // Slot 1 can be reset only above level 1, other slots above level 0. For
                    // example, slot 1 at level 1 hides reset, while slot 2 at level 1 shows it.
                    int slot = _selectedPostureSkillData.slotPostureMeta.Slot;
                    int level = _selectedPostureSkillData.level;
                    _uiMid.btnReset.visible = (slot == 1 && level > 1) || (slot != 1 && level > 0);
                }
                else
                {
                    // Locked posture slot: handled like the locked passive case, with reset
                    // hidden.
                    _uiMid.txtUnlock.visible = true;
                    var sb = new StringBuilder();
                    sb.Append(LanguageManager.GetFormat("Skill_18", curLevel)).Append("\n")
                        .Append(LanguageManager.Get("Global_Lock")).Append("\n\n")
                        .Append(LanguageManager.GetFormat("Skill_19", nextLevel)).Append("\n")
                        .Append(nextLevelMeta.Desc);
                    _uiMid.txtDesc.text = sb.ToString();

                    bool canUpgrade = true;

                    sb.Clear();
                    if (Singleton<HeroModel>.Instance.GetLevel() < nextLevelMeta.OpenLevel)
                    {
                        canUpgrade = false;
                        sb.Append(string.Format("[color=#ff0000]{0}[/color]",
                            LanguageManager.GetFormat("Posture_1", nextLevelMeta.OpenLevel))).Append("\n");
                    }
                    else
                    {
                        sb.Append(string.Format("[color=#529049]{0}[/color]",
                            LanguageManager.GetFormat("Posture_1", nextLevelMeta.OpenLevel))).Append("\n");
                    }

                    if (!string.IsNullOrEmpty(nextLevelMeta.Precondition))
                    {
                        string[] precondition = nextLevelMeta.Precondition.Split(":");
                        var preSlot = int.Parse(precondition[0]);
                        var preSlotLevel = int.Parse(precondition[1]);
                        var preSlotData = _curWeaponPostureData.dictPostureSkillData[preSlot];
                        if (preSlotData.level < preSlotLevel)
                        {
                            canUpgrade = false;
                            sb.Append(string.Format("[color=#ff0000]{0}[/color]",
                                LanguageManager.GetFormat("Posture_2", preSlotData.slotPostureMeta.Name, preSlotLevel)));
                        }
                        else
                        {
                            sb.Append(string.Format("[color=#529049]{0}[/color]",
                                LanguageManager.GetFormat("Posture_2", preSlotData.slotPostureMeta.Name, preSlotLevel)));
                        }
                    }

                    _uiMid.txtUnlock.text = sb.ToString();
                    _uiMid.txtUnlock.visible = !canUpgrade;

                    _uiMid.listItemCost.visible = canUpgrade;
                    _uiMid.btnUpgrade.visible = canUpgrade;
                    Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnUpgrade,
                                                      canUpgrade && Singleton<ItemModel>.Instance.CheckItemCount(nextLevelMeta.UpgradeConsume), 15);
                    _listItemCostInfo = nextLevelMeta.UpgradeConsume;
                    _uiMid.listItemCost.numItems = _listItemCostInfo.Count;
                    _uiMid.btnReset.visible = false;
                }
            }
        }
        else
        {
            // Selection None hides the detail panel.
            _uiMid.groupDetail.visible = false;
        }
    }

    /// <summary>
    /// Draws cost entry index from _listItemCostInfo, which UpdateDetail sets before changing
    /// numItems.
    /// </summary>
    private void OnRenderListItemCostItem(int index, GObject obj)
    {
        CommonItemCostCom _item = obj.asCom as CommonItemCostCom;
        ItemInfo itemInfo = _listItemCostInfo[index];
        _item.SetData(itemInfo.itemId, itemInfo.itemCount);
    }

    /// <summary>
    /// Refused while previewing. Each cost in _listItemCostInfo is checked with CheckItemCount, and
    /// the first unaffordable item stops the request. Otherwise an upgrade is requested for the
    /// selected slot of the selected kind; this method does not redraw the view itself.
    /// </summary>
    private void OnClickBtnUpgrade(EventContext context)
    {
        if (OnPreView())
        {
            return;
        }
        for (int i = 0; i < _listItemCostInfo.Count; i++)
        {
            if (!Singleton<ItemModel>.Instance.CheckItemCount(_listItemCostInfo[i].itemId, _listItemCostInfo[i].itemCount))
            {
                return;
            }
        }

        if (_selectedPostureType == EnumPostureType.PassiveSkill)
        {
            Singleton<PostureModule>.Instance.ReqPostureUpgrade(_selectedPostureType, _selectedPassiveSkillData.slotPostureMeta.Slot);
        }
        else if (_selectedPostureType == EnumPostureType.PostureSkill)
        {
            Singleton<PostureModule>.Instance.ReqPostureUpgrade(_selectedPostureType, _selectedPostureSkillData.slotPostureMeta.Slot);
        }
    }

    /// <summary>
    /// Refused while previewing, when the hero agent is missing or destroyed, or when
    /// IsTransChangeToDragon is true (tip Skill_08).
    /// </summary>
    private void OnClickBtnSwitch(EventContext context)
    {
        if (OnPreView())
        {
            return;
        }
        var entity = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        if (entity == null || entity.isDestroy) return;
        if (entity.GetComponent<ComChar>().IsTransChangeToDragon())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Skill_08"));
            return;
        }
        // Picking the already active slot shows Posture_5 instead of sending a switch request.
        if (_selectedPostureSkillData.slotPostureMeta.Slot == _curWeaponPostureData.activePostureSkillSlot)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Posture_5"));
        }
        else
        {
            Singleton<PostureModule>.Instance.ReqPostureSwitchSkill(_selectedPostureSkillData.slotPostureMeta.Slot);
        }
    }

    /// <summary>
    /// Refused while previewing; otherwise reset always goes through a confirmation first.
    /// Posture_4 is used when a dependent slot holds more than level 1, otherwise Posture_3. Both
    /// confirmations send the same reset request for the selected slot.
    /// </summary>
    private void OnClickBtnReset(EventContext context)
    {
        if (OnPreView())
        {
            return;
        }
        if (_selectedPostureType == EnumPostureType.PassiveSkill)
        {
            // A passive skill's dependent is its nextSlot; for example, nextSlot 3 with slot 3 at
            // level 2 picks Posture_4.
            if (_selectedPassiveSkillData.nextSlot > 0
                &&_curDictPassiveSkillData[_selectedPassiveSkillData.nextSlot].level > 1)
            {
                Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("Posture_4"), () =>
                {
                    Singleton<PostureModule>.Instance.ReqPostureReset(_selectedPostureType, _selectedPassiveSkillData.slotPostureMeta.Slot);
                });
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("Posture_3"), () =>
                {
                    Singleton<PostureModule>.Instance.ReqPostureReset(_selectedPostureType, _selectedPassiveSkillData.slotPostureMeta.Slot);
                });
            }
        }
        else if (_selectedPostureType == EnumPostureType.PostureSkill)
        {
            int slot = _selectedPostureSkillData.slotPostureMeta.Slot;
            // Posture slot 1 treats slots 2, 3 and 4 as dependents and reads all three by key, so
            // they must exist in the data. Any other posture slot uses Posture_3.
            if (slot == 1)
            {
                if (_curWeaponPostureData.dictPostureSkillData[2].level > 1
                    || _curWeaponPostureData.dictPostureSkillData[3].level > 1
                    || _curWeaponPostureData.dictPostureSkillData[4].level > 1)
                {
                    Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("Posture_4"), () =>
                    {
                        Singleton<PostureModule>.Instance.ReqPostureReset(_selectedPostureType, _selectedPostureSkillData.slotPostureMeta.Slot);
                    });
                }
                else
                {
                    Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("Posture_3"), () =>
                    {
                        Singleton<PostureModule>.Instance.ReqPostureReset(_selectedPostureType, _selectedPostureSkillData.slotPostureMeta.Slot);
                    });
                }
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("Posture_3"), () =>
                {
                    Singleton<PostureModule>.Instance.ReqPostureReset(_selectedPostureType, _selectedPostureSkillData.slotPostureMeta.Slot);
                });
            }
        }
    }


    /// <summary>
    /// Toggles the displayed weapon between job*10 + 1 and job*10 + 2. For job 3, 31 becomes 32 and
    /// any other value becomes 31. Nothing happens when the equipped type equals job*10, and
    /// otherwise UpdataUI rebuilds the page and resets the selection.
    /// </summary>
    private void OnClickLoaderWeaponIcon()
    {
        int baseTypeId = (int)Singleton<HeroModel>.Instance.GetJob() * 10;
        if (baseTypeId == (int)Singleton<SkillModule>.Instance.EquipWeaponType)
        {

            return;
        }

        if (baseTypeId + 1 == (int)_curWeaponType)
        {
            _curWeaponType = (EnumWeaponType)(baseTypeId + 2);
        }
        else
        {
            _curWeaponType = (EnumWeaponType)(baseTypeId + 1);
        }

        UpdataUI();
    }

    /// <summary>
    /// A preview is a selected posture skill on a weapon type that is not equipped, so a passive
    /// selection is never a preview. Passing false tests silently; otherwise tip Skill_33 is shown.
    /// </summary>
    private bool OnPreView(bool showTips = true)
    {
        var isPreviewing = _curWeaponType != Singleton<SkillModule>.Instance.EquipWeaponType && _selectedPostureType == EnumPostureType.PostureSkill;
        if (isPreviewing && showTips)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Skill_33"));
        }
        return isPreviewing;
    }

}
