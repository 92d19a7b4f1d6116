/*
 * Shows the wing-equipment resonance page: the current and next resonance level, their attribute
 * values, the four worn wing slots and a 3D preview of the player. UpdateUI reads WingModel and
 * the WingEquipResonanceDB table and fills the lists and texts. A pop-up panel lists resonance
 * effects the player can use, cancel or try on. Use and cancel send a request to the server, and
 * the page is refreshed when the OnWingChooseResonanceAck event comes back. The model preview
 * copies the hero's appearance properties into its own PlayerPropertyData (_showData); it is
 * rebuilt only when the chosen resonance changes or a preview level is asked for.
 */
using FairyGUI;
using NetCmd;
using System.Collections.Generic;
using UnityEngine;

//共鸣界面
public class WingPosResonanceSubView : UISubViewBase
{
    private MidWingPosResonanceSubView _uiMid;
    /// <summary>
    /// Bag wing items behind the virtual listItems list; each refresh replaces this list with the
    /// one WingModel returns.
    /// </summary>
    private List<ItemPropertyData> _itemDatas = new List<ItemPropertyData>();
    private List<AttrInfo> _curAttrs = new List<AttrInfo>();
    /// <summary>
    /// Attribute id to value for the current resonance level, used to fill in the current and added
    /// values on each next-level row.
    /// </summary>
    private Dictionary<int, int> _curAttrsDict = new Dictionary<int, int>();
    /// <summary>
    /// Rows shown in listAttr: the next level's attributes, or the current level's attributes once
    /// the top level is reached.
    /// </summary>
    private List<AttrInfo> _nextAttrs = new List<AttrInfo>();
    /// <summary>
    /// Entries shown in the effect selection pop-up, rebuilt each time the pop-up opens.
    /// </summary>
    private List<WingEquipResonanceMeta> _resonanceMetas = new List<WingEquipResonanceMeta>();
    /// <summary>
    /// Property set used only for the preview model; it is null until the first UpdateModel and is
    /// set back to null by ClearWingModel.
    /// </summary>
    private PlayerPropertyData _showData;
    private CommonModelCom _modelCom;
    private long _curSelectedLv; //当前翅膀穿戴的共鸣等级
    private GButton _btnClose;
    private GList _listItem;
    private GButton _mask;
    public override void OnInitUIMid()
    {
        _uiMid = new MidWingPosResonanceSubView(view);
    }

    public override void OnCreate(object obj=null)
    {
        // listItems is virtual, so rows are recycled and OnListItenRender fills whatever row is
        // scrolled into view.
        _uiMid.listItems.itemRenderer = OnListItenRender;
        _uiMid.listItems.SetVirtual();
        _uiMid.listAttr.itemRenderer = OnAttrItemRender;

        _uiMid.btnChange.onClick.Set(OnClickBtnChange);

        // The close button, item list and mask of the selection pop-up are found by child name, so
        // renaming them in the UI package breaks these lookups.
        _btnClose = _uiMid.comWingEffectSelect.GetChild("comBg").asLabel.GetChild("btnClose").asButton;
        _btnClose.onClick.Set(OnClickBtnClose);
        _listItem = _uiMid.comWingEffectSelect.GetChild("listItem").asList;
        _mask = _uiMid.comWingEffectSelect.GetChild("mask").asButton;
        _mask.onClick.Set(HideWingEffectSelect);
        _listItem.itemRenderer = OnListItemRender;
        _modelCom = _uiMid.com_model as CommonModelCom;
    }
    private void OnAttrItemRender(int index, GObject item)
    {
        // The row index points into _nextAttrs, so listAttr.numItems must be set from that list's
        // count after it is filled, as UpdateAttrs does.
        var attr = _nextAttrs[index];
        var com = item as GComponent;

        var textName = com.GetChild("textName").asTextField;
        var textCurValue = com.GetChild("textCurValue").asTextField;
        var textNextValue = com.GetChild("textNextValue").asTextField;
        var display = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, attr.id) as AttributeDisplayMeta;
        textName.text = display.Display;
        textCurValue.text = Singleton<ToolManager>.Instance.GetPropValueByMeta(display, GetCurValue(attr.id));
        var addValue = Singleton<ToolManager>.Instance.GetPropValueByMeta(display, GetAddValue(attr.id,attr.value));
        // The next-value text combines the next level's full value with the gain over the current
        // level, both formatted with this attribute's display settings.
        textNextValue.text = LanguageManager.GetFormat("WingText_9", Singleton<ToolManager>.Instance.GetPropValueByMeta(display, attr.value), addValue);
    }
    /// <summary>
    /// Value of an attribute at the current resonance level, or 0 when the current level has no row
    /// or does not list that attribute.
    /// </summary>
    private int GetCurValue(int id)
    {
        int value;
        if (_curAttrsDict.TryGetValue(id, out value))
        {
            return value;
        }
        return 0;
    }

    /// <summary>
    /// Gain from the current level to the next. For example, a current value of 100 and a next
    /// value of 150 gives 50; an attribute new at the next level gives its full next value.
    /// </summary>
    private int GetAddValue(int id,int nextValue)
    {
        int value;
        if (_curAttrsDict.TryGetValue(id, out value))
        {
            return nextValue - value;
        }
        return nextValue;
    }
    private void OnListItenRender(int index, GObject item)
    {
        var i= _itemDatas[index];
        var button = item.asButton;
        // The item id is kept on the button's data for later lookups by the row.
        button.data = i.GetItemId();
        (item as ComWingEquipItem).SetData(i, ItemEquipTipSource.Bag); //背包中的翅膀装备

    }
    public override void OnShow(object obj = null)
    {
        // UpdateUI must run before the other steps, because it loads the resonance level and
        // attributes they display.
        UpdateUI();
        UpdateBtnChange();

        UpdateModel();
    }
    private void UpdateUI(object obj=null)
    {
        _itemDatas.Clear();
        _itemDatas = Singleton<WingModel>.Instance.GetAllWingEquipItems();
        _uiMid.listItems.numItems = _itemDatas.Count;
        // Controller page 0 is the empty-bag state and page 1 is the list state.
        _uiMid.ctrlType.selectedIndex = _itemDatas.Count == 0 ? 0 : 1;

        UpdateSkillPoint();
        UpdateAttrs();
        UpdateLvBg();
        UpdatePosInfo();//穿戴栏信息
    }

    private void UpdateSkillPoint()
    {
        _uiMid.txtSkillPoint.text = LanguageManager.GetFormat("WingText_40", Singleton<WingModel>.Instance.AddSkillPoint);
    }

    private void UpdateAttrs()
    {
        //当前级别
        uint curLevel = Singleton<WingModel>.Instance.ResonanceLv;
        // Set when the table has no row for the next level, which makes the rows and both texts
        // show the top-level state.
        var isMaxLv = false;
        //下一级当前比较的属性值
        var nextWingResonanceMeta = Singleton<DaoManager>.Instance.Query(DBName.WingEquipResonanceDB, (int)curLevel + 1, false) as WingEquipResonanceMeta;
        var curWingResonanceMeta = Singleton<DaoManager>.Instance.Query(DBName.WingEquipResonanceDB, (int)curLevel, false) as WingEquipResonanceMeta;
        _curAttrs.Clear();
        _curAttrsDict.Clear();
        _nextAttrs.Clear();
        if (curWingResonanceMeta != null)
        {
            for (int i = 0; i < curWingResonanceMeta.AttrList.Count; i++)
            {
                var attr = curWingResonanceMeta.AttrList[i];
                _curAttrs.Add(attr);
                // Dictionary.Add throws if one level's AttrList lists the same attribute id twice.
                _curAttrsDict.Add(attr.id, attr.value);
            }
        }

        if (nextWingResonanceMeta != null)
        {
            for (int i = 0; i < nextWingResonanceMeta.AttrList.Count; i++)
            {
                var attr = nextWingResonanceMeta.AttrList[i];
                _nextAttrs.Add(attr);
            }
        }
        else if (nextWingResonanceMeta == null) //已经是满阶了
        {
            isMaxLv = true;
            // At the top level both fields refer to the current level's list, so each row shows
            // the current value with an added amount of 0.
            _nextAttrs = _curAttrs;
        }
        _uiMid.textCurLevel.text = curLevel.ToString();
        if (isMaxLv)
        {
            _uiMid.txtCondition.text = LanguageManager.Get("WingText_42");

            _uiMid.textNextLevel.text = LanguageManager.Get("WingText_42");
        }
        else
        {
            // Counts progress toward the next level's grade and star needs; the result goes into
            // the condition text next to the level, grade and star needs.
            var nextAchieveLv = Singleton<WingModel>.Instance.GetNextResonanceAchievedCount(nextWingResonanceMeta.NeedGrade, nextWingResonanceMeta.NeedStar);
         
            _uiMid.txtCondition.text = LanguageManager.GetFormat("WingText_41", nextWingResonanceMeta.ResonanceLevel, nextWingResonanceMeta.NeedGrade, nextWingResonanceMeta.NeedStar, nextAchieveLv, 4);

            _uiMid.textNextLevel.text = nextWingResonanceMeta.ResonanceLevel.ToString();
        }

        //属性
        _uiMid.listAttr.numItems = _nextAttrs.Count;
    }
    private void OnClickBtnChange(EventContext context)
    {
        ShowWingEffectSelect();

    }

    private void ShowWingEffectSelect()
    {
        _uiMid.comWingEffectSelect.visible = true;
        // The entries are rebuilt on every opening, so they follow the latest resonance level and
        // chosen effect.
        UpdateResonanceMetas();
    }

    private void HideWingEffectSelect()
    {
        _uiMid.comWingEffectSelect.visible = false;
    }

    private void OnListItemRender(int index, GObject item)
    {
        var meta = _resonanceMetas[index];
        var com = item.asCom;
        var ctBtn = com.GetController("ctBtn");
        var comItem = com.GetChild("comItem").asCom;
        var btnUse = com.GetChild("btnUse").asButton;
        var btnCancel = com.GetChild("btnCancel").asButton;
        var btnTry = com.GetChild("btnTry").asButton as GObject;

        (comItem as CommonItemCom).SetData(meta.ItemId);
        (comItem as CommonItemCom).AddClickShowTip();

        // Button state: page 1 when this level is the hero's chosen resonance, page 0 when the
        // level is already unlocked (at or below ResonanceLv), and page 2 for a level not yet
        // reached.
        if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WingEquipChooseResonance) == meta.ResonanceLevel) //已选
        {
            ctBtn.selectedIndex = 1;
        }
        else if (meta.ResonanceLevel <= Singleton<WingModel>.Instance.ResonanceLv)
        {
            ctBtn.selectedIndex = 0;
        }
        else
        {
            ctBtn.selectedIndex = 2;
        }
        // Each button carries its row's resonance level so one shared click handler can tell which
        // row was clicked.
        btnUse.data = meta.ResonanceLevel;
        btnCancel.data = meta.ResonanceLevel;
        btnTry.data = meta.ResonanceLevel;
        btnUse.onClick.Add(OnClickBtnUse);
        btnCancel.onClick.Add(OnClickBtnCncel);
        btnTry.onClick.Add(OnClickBtnTry);
    }

    private void OnClickBtnTry(EventContext context)
    {
        var btn = (context.sender as GButton);
        // Tries on an effect: the level goes to UpdateModel as a preview level, which skips the
        // early return and shows the model with that level without sending anything to the server,
        // then the pop-up closes.
        int value = (int)btn.data;
        UpdateModel(value);
        HideWingEffectSelect();
    }

    private void OnClickBtnUse(EventContext context)
    {
        var btn = context.sender as GButton;
        int value = (int)btn.data;
        // Asks the server to choose this level; the page is refreshed in
        // OnWingChooseResonanceChange when the ack event arrives.
        Singleton<WingModule>.Instance.SendWingEquipChooseResonance(value, true);
    }

    private void OnClickBtnCncel(EventContext context)
    {
        var btn = context.sender as GButton;
        int value =(int)btn.data;
        // Same request as Use but with false; the display also waits for the ack event.
        Singleton<WingModule>.Instance.SendWingEquipChooseResonance(value, false);
    }

    private void OnClickBtnClose(EventContext context)
    {
        HideWingEffectSelect();
    }

    /// <summary>
    /// 更新共鸣
    /// </summary>
    private void UpdateResonanceMetas()
    {
        // Walks the table rows in the order QueryAll returns them and keeps only rows with an
        // item. It stops right after the first kept row above the current level, so one locked
        // entry is shown as the next goal. Example: at level 2 with items on levels 1, 3 and 4,
        // levels 1 and 3 are listed and 4 is not.
        _resonanceMetas.Clear();
        var ls = Singleton<DaoManager>.Instance.QueryAll(DBName.WingEquipResonanceDB);
        var isHaveCanUpgrade = false;
        for (int i = 0; i < ls.Count; i++)
        {
            var meta = ls[i] as WingEquipResonanceMeta;
            if (meta.ResonanceLevel > Singleton<WingModel>.Instance.ResonanceLv && meta.ItemId>0)
            {
                isHaveCanUpgrade = true;
            }
            if (meta.ItemId > 0) //没有道具的无需显示
                _resonanceMetas.Add(meta);
            // The break comes after the Add, so the first locked row is itself in the list.
            if (isHaveCanUpgrade)
            {
                break;
            }
        }
        // Setting numItems renders the rows through OnListItemRender, which reads _resonanceMetas.
        _listItem.numItems = _resonanceMetas.Count;
    }

    private void UpdateLvBg()
    {
        var level = (int)Singleton<WingModel>.Instance.ResonanceLv;
        // Level 0 has no table row here, so below level 1 the background of level 1 is used.
        if (level <= 0) level = 1;
        var wingResonanceMeta = Singleton<DaoManager>.Instance.Query(DBName.WingEquipResonanceDB, level) as WingEquipResonanceMeta;
        _uiMid.imgLvBg.url = "UI/Wing/" + wingResonanceMeta.Picid + ".png";
    }

    private void UpdateBtnChange()
    {
        var comButton = _uiMid.btnChange.GetChild("comItem").asCom as CommonItemCom;
        // With no resonance level, or with no effect chosen, the button shows a fixed item id
        // instead of a table row's item.
        if (Singleton<WingModel>.Instance.ResonanceLv <= 0)
        {
            comButton.SetData(9999999);
            return;
        }
        var curChooseLv =(int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WingEquipChooseResonance);
        if (curChooseLv <= 0)
        {
            comButton.SetData(9999999);
            return;
        }
        // The chosen level is looked up in the resonance table, and that row's item becomes the
        // button's icon.
        var meta  = Singleton<DaoManager>.Instance.Query(DBName.WingEquipResonanceDB,curChooseLv) as WingEquipResonanceMeta;
        comButton.SetData(meta.ItemId);
    }

    private void OnWingChooseResonanceChange(object obj = null)
    {
        // Called on the choose-resonance ack: rebuilds the model with the new choice and updates
        // the change button.
        UpdateModel();
        UpdateBtnChange();
        // The pop-up is rebuilt only while it is open, because its buttons show which level is now
        // chosen.
        if (_uiMid.comWingEffectSelect.visible) //选择界面就更新
        {
            UpdateResonanceMetas();
        }
    }

    private void UpdatePosInfo()
    {
        // UI slots 1 to 4 map to equip positions through WingModel, so the on-screen order can
        // differ from the equip position numbers.
        UpdatePosInfo(1, _uiMid.wingPos1);
        UpdatePosInfo(2, _uiMid.wingPos2);
        UpdatePosInfo(3, _uiMid.wingPos3);
        UpdatePosInfo(4, _uiMid.wingPos4);
    }

    private void UpdatePosInfo(int uiPos, GButton obj)
    {
        var pos = Singleton<WingModel>.Instance.ConvertEquipUiPosToEquipPos(uiPos);
        var itemBtn = obj as ComWingEquipItem;
        var data = Singleton<WingModel>.Instance.GetWingEquipData(pos);
        // An empty slot shows a preview item with the slot's name in place of equipment data.
        if (data != null)
        {
            itemBtn.SetData(data, ItemEquipTipSource.Equip);
        }
        else
        {
            itemBtn.SetData(null, ItemEquipTipSource.Preview);
            itemBtn.SetEquipName(pos, uiPos);
        }
    }

    private void UpdateModel(int showLv = 0)
    {
        _curSelectedLv = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WingEquipChooseResonance);
        // Skips rebuilding when the preview already shows the hero's chosen resonance, a resonance
        // is chosen and no preview level was asked for. Trying a level always passes a non-zero
        // showLv, so it always rebuilds.
        if (_showData != null && _showData.GetIntValue(PropCode.Attr_WingEquipChooseResonance) == _curSelectedLv && _curSelectedLv > 0 && showLv == 0)
        {
            return;
        }
        // The first call creates the property set with a new object id from CharManager; later
        // calls clear and refill the existing one, keeping that id.
        if (_showData == null)
        {
            var objID = MonoSingleton<CharManager>.Instance.GetNewId();
            var props = new Google.Protobuf.Collections.RepeatedField<PerProperty>();
            var data = new ObjAppear();
            data.ObjID = objID;
            data.ObjType = 0;
            data.Rotation = 1;
            _showData = new PlayerPropertyData(props, objID);
        }
        else
            _showData.ClearProperties();
        // The old model is cleared before the properties are refilled and ShowModel draws the new
        // one.
        _modelCom.ClearModel();
        var heroData = Singleton<HeroModel>.Instance.heroData;
        // The block below copies job, sex, looks, equipment, strengthen levels and fashion ids
        // from the hero, so the preview looks like the player's own character.
        _showData.SetIntValue(PropCode.Attr_Job, heroData.GetIntValue(PropCode.Attr_Job), true);
        _showData.SetIntValue(PropCode.Attr_Sex, heroData.GetIntValue(PropCode.Attr_Sex), true);
        _showData.SetIntValue(PropCode.Attr_SpeedRate, 100, true);

        _showData.SetIntValue(PropCode.Attr_Appr_Hair, heroData.GetIntValue(PropCode.Attr_Appr_Hair), true);
        _showData.SetIntValue(PropCode.Attr_Appr_Face, heroData.GetIntValue(PropCode.Attr_Appr_Face), true);
        _showData.SetIntValue(PropCode.Attr_HelmItemID, _showData.IsShowHelm() ? heroData.GetIntValue(PropCode.Attr_HelmItemID) : 0,true);
        _showData.SetIntValue(PropCode.Attr_ShoulderItemID, heroData.GetIntValue(PropCode.Attr_ShoulderItemID), true);
        _showData.SetIntValue(PropCode.Attr_ShirtItemID, heroData.GetIntValue(PropCode.Attr_ShirtItemID), true);
        _showData.SetIntValue(PropCode.Attr_ChestItemID, heroData.GetIntValue(PropCode.Attr_ChestItemID), true);
        _showData.SetIntValue(PropCode.Attr_WeaponItemID, heroData.GetIntValue(PropCode.Attr_WeaponItemID), true);

        _showData.SetIntValue(PropCode.Attr_HandItemID, heroData.GetIntValue(PropCode.Attr_HandItemID), true);
        _showData.SetIntValue(PropCode.Attr_BeltItemID, heroData.GetIntValue(PropCode.Attr_BeltItemID), true);
        _showData.SetIntValue(PropCode.Attr_PantsItemID, heroData.GetIntValue(PropCode.Attr_PantsItemID), true);
        _showData.SetIntValue(PropCode.Attr_BootsItemID, heroData.GetIntValue(PropCode.Attr_BootsItemID), true);

        _showData.SetIntValue(PropCode.Attr_DragonClawID, heroData.GetIntValue(PropCode.Attr_DragonClawID), true);
        _showData.SetIntValue(PropCode.Attr_SpecialBItemID, heroData.GetIntValue(PropCode.Attr_SpecialBItemID), true);
        _showData.SetIntValue(PropCode.Attr_SpecialCItemID, heroData.GetIntValue(PropCode.Attr_SpecialCItemID), true);

        _showData.SetIntValue(PropCode.Attr_HelmStrengthenLevel, heroData.GetIntValue(PropCode.Attr_HelmStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_ChestStrengthenLevel, heroData.GetIntValue(PropCode.Attr_ChestStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_WeaponStrengthenLevel, heroData.GetIntValue(PropCode.Attr_WeaponStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_HandStrengthenLevel, heroData.GetIntValue(PropCode.Attr_HandStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_PantsStrengthenLevel, heroData.GetIntValue(PropCode.Attr_PantsStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_BootsStrengthenLevel, heroData.GetIntValue(PropCode.Attr_BootsStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_DragonClawStrengthenLevel, heroData.GetIntValue(PropCode.Attr_DragonClawStrengthenLevel), true);

        _showData.SetIntValue(PropCode.Attr_FashionTotalBodyID, heroData.GetIntValue(PropCode.Attr_FashionTotalBodyID), true);
        _showData.SetIntValue(PropCode.Attr_FashionHelmID, heroData.GetIntValue(PropCode.Attr_FashionHelmID), true);
        _showData.SetIntValue(PropCode.Attr_FashionChestID, heroData.GetIntValue(PropCode.Attr_FashionChestID), true);
        _showData.SetIntValue(PropCode.Attr_FashionHandID, heroData.GetIntValue(PropCode.Attr_FashionHandID), true);
        _showData.SetIntValue(PropCode.Attr_FashionPantsID, heroData.GetIntValue(PropCode.Attr_FashionPantsID), true);
        _showData.SetIntValue(PropCode.Attr_FashionBootsID, heroData.GetIntValue(PropCode.Attr_FashionBootsID), true);
        _showData.SetIntValue(PropCode.Attr_FashionWeaponID, heroData.GetIntValue(PropCode.Attr_FashionWeaponID), true);
        _showData.SetIntValue(PropCode.Attr_FashionEffectID, heroData.GetIntValue(PropCode.Attr_FashionEffectID), true);

        _showData.SetIntValue(PropCode.Attr_GoldEquipHelmetStrengthenLevel, heroData.GetIntValue(PropCode.Attr_GoldEquipHelmetStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_GoldEquipArmorStrengthenLevel, heroData.GetIntValue(PropCode.Attr_GoldEquipArmorStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_GoldEquipWeaponStrengthenLevel, heroData.GetIntValue(PropCode.Attr_GoldEquipWeaponStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_GoldEquipGlovesStrengthenLevel, heroData.GetIntValue(PropCode.Attr_GoldEquipGlovesStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_GoldEquipLeggingsStrengthenLevel, heroData.GetIntValue(PropCode.Attr_GoldEquipLeggingsStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_GoldEquipBootsStrengthenLevel, heroData.GetIntValue(PropCode.Attr_GoldEquipBootsStrengthenLevel), true);

        _showData.SetIntValue(PropCode.Attr_ChallengerEquipHelmetStrengthenLevel, heroData.GetIntValue(PropCode.Attr_ChallengerEquipHelmetStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_ChallengerEquipArmorStrengthenLevel, heroData.GetIntValue(PropCode.Attr_ChallengerEquipArmorStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_ChallengerEquipWeaponStrengthenLevel, heroData.GetIntValue(PropCode.Attr_ChallengerEquipWeaponStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_ChallengerEquipGlovesStrengthenLevel, heroData.GetIntValue(PropCode.Attr_ChallengerEquipGlovesStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_ChallengerEquipLeggingsStrengthenLevel, heroData.GetIntValue(PropCode.Attr_ChallengerEquipLeggingsStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_ChallengerEquipBootsStrengthenLevel, heroData.GetIntValue(PropCode.Attr_ChallengerEquipBootsStrengthenLevel), true);

        _showData.SetIntValue(PropCode.Attr_HelmStrengthenLevel, heroData.GetIntValue(PropCode.Attr_HelmStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_ChestStrengthenLevel, heroData.GetIntValue(PropCode.Attr_ChestStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_HandStrengthenLevel, heroData.GetIntValue(PropCode.Attr_HandStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_PantsStrengthenLevel, heroData.GetIntValue(PropCode.Attr_PantsStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_BootsStrengthenLevel, heroData.GetIntValue(PropCode.Attr_BootsStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_DragonClawStrengthenLevel, heroData.GetIntValue(PropCode.Attr_DragonClawStrengthenLevel), true);

        //预览
        _showData.SetIntValue(PropCode.Attr_WingEquipChooseResonance, heroData.GetIntValue(PropCode.Attr_WingEquipChooseResonance), true);
        _showData.SetIntValue(PropCode.Attr_WingID, heroData.GetIntValue(PropCode.Attr_WingID), true);
        // A preview level above 0 replaces the hero's chosen resonance on the model only; the
        // hero's data is not changed.
        var resonanceLv = showLv > 0 ? showLv : heroData.GetIntValue(PropCode.Attr_WingEquipChooseResonance);
        _showData.SetIntValue(PropCode.Attr_WingEquipChooseResonance, resonanceLv, true);

        _modelCom.ShowModel(ObjType.Player, _showData, false);
        // Touch events on modelTouch are passed to the model component, which handles dragging the
        // model; they are removed again in ClearWingModel.
        _uiMid.modelTouch.onTouchBegin.Add(OnTouchModelBegin);
        _uiMid.modelTouch.onTouchMove.Add(OnTouchModelMove);
        _uiMid.modelTouch.onTouchEnd.Add(OnTouchModelEnd);
    }



    private void OnTouchModelBegin(EventContext eventContext)
    {
        _modelCom.OnTouchBeginCall(eventContext);
    }

    private void OnTouchModelMove(EventContext eventContext)
    {
        _modelCom.OnTouchMoveCall(eventContext);
    }

    private void OnTouchModelEnd(EventContext eventContext)
    {
        _modelCom.OnTouchEndCall(eventContext);
    }

    public override void OnDisable()
    {
        // Clears the model and sets _showData to null, so the next UpdateModel after the page
        // comes back builds a new property set and model.
        ClearWingModel();
    }

    private void ClearWingModel()
    {
        _uiMid.modelTouch.onTouchBegin.Remove(OnTouchModelBegin);
        _uiMid.modelTouch.onTouchMove.Remove(OnTouchModelMove);
        _uiMid.modelTouch.onTouchEnd.Remove(OnTouchModelEnd);
        _modelCom.ClearModel();
        _showData = null;
    }
    public override void OnHide()
    {
        // Hiding the page also closes the selection pop-up, so it is shut when the page is shown
        // again.
        HideWingEffectSelect();
    }
    public override void OnAddUIListener()
    {
        // A choose-resonance ack updates the model, button and open pop-up; putting on a wing or
        // receiving the wing bag info reruns UpdateUI.
        AddListener(UIEventType.OnWingChooseResonanceAck, OnWingChooseResonanceChange);
        AddListener(UIEventType.OnWingEquipPutOnAckSuccess, UpdateUI);
        AddListener(UIEventType.OnWingEquipPackageInfo, UpdateUI);
    }
    public override void OnRemoveUIListener()
    {
        // Removes the same three handlers added in OnAddUIListener, so no refresh reaches this
        // page after its listeners are removed.
        RemoveListener(UIEventType.OnWingChooseResonanceAck, OnWingChooseResonanceChange);
        RemoveListener(UIEventType.OnWingEquipPutOnAckSuccess, UpdateUI);
        RemoveListener(UIEventType.OnWingEquipPackageInfo, UpdateUI);
    }
}
