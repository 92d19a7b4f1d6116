/*
 * Shows a pet's level, battle power, experience and food bars and two attribute lists, and sends
 * level-up and feeding requests. ConstructFromXML binds the child widgets and handlers, and
 * SetData must then run before any click, because the click handlers read the stored pet. SetData
 * copies each attribute dictionary's keys into a list and puts the dictionary itself on the list's
 * data. The renderers then take the code by index and the value through the item's parent list.
 * Each attribute list has a striped background list with half as many rows, and scrolling the
 * background moves the attribute list's content with it.
 */
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

public class PetGrowUpPropCom : GComponent
{
    public const string URL = "ui://Pet/PetGrowUpPropCom";

    private List<int> _baseProp;
    private List<int> _formationProp;

    private PetPropertyData _pet;


    private GTextField _level;
    private GTextField _scoring;
    private GProgressBar _expBar;
    private GProgressBar _foodBar;
    private GButton _lvUp;
    private GButton _lvUps;
    private GButton _btnFood;
    private GList _baseAttrList;
    private GList _baseBg;
    private GList _formationAttrList;
    private GList _formationBg;

    private GButton _btnProp;

    public override void ConstructFromXML(XML xml)
    {
        this._level = (this.GetChild("level") as GTextField);
        this._scoring = (this.GetChild("scoring") as GTextField);
        this._expBar = (this.GetChild("expBar") as GProgressBar);
        this._foodBar = (this.GetChild("foodBar") as GProgressBar);
        this._lvUp = (this.GetChild("lvUp") as GButton);
        this._lvUps = (this.GetChild("lvUps") as GButton);
        this._btnFood = (this.GetChild("btnFood") as GButton);
        this._baseAttrList = (this.GetChild("baseAttrList") as GList);
        this._baseBg = (this.GetChild("baseBg") as GList);
        this._formationAttrList = (this.GetChild("formationAttrList") as GList);
        this._formationBg = (this.GetChild("formationBg") as GList);

        // The data holds the level count sent on click, 1 or 5. Both buttons share OnClickLvUp.
        _lvUp.data = 1;
        _lvUps.data = 5;

        _lvUp.onClick.Add(this.OnClickLvUp);
        _lvUps.onClick.Add(this.OnClickLvUp);
        _btnFood.onClick.Add(this.OnClickAddFood);


        _baseAttrList.itemRenderer = OnBaseAttrRenderer;
        _formationAttrList.itemRenderer = OnFormationAttrRenderer;

        _baseBg.itemRenderer = OnBaseBgItemRenderer;
        _baseBg.scrollPane.onScroll.Add(OnBaseScroll);

        _formationBg.itemRenderer = OnFormationBgItemRenderer;
        _formationBg.scrollPane.onScroll.Add(OnFormationScroll);
    }

    public void InitAddButton(GButton btnProp)
    {
        _btnProp = btnProp;
    }

    public void SetData(PetPropertyData pet)
    {
        _pet = pet;

        var baseAttr = pet.GetBaseAttrs();
        var baseBattle = pet.GetBattleAttrs();

        // Clamping keeps the current values at zero or above and each max at least 1. A zero or
        // missing max then still gives the bar a usable range.
        var curEx = Mathf.Max(0, pet.GetCurExp());
        var maxEx = Mathf.Max(1, pet.GetMaxExp());
        var curFood = Mathf.Max(0, pet.GetCurFood());
        var maxFood = Mathf.Max(1, pet.GetMaxFood());

        // Red points show only for pets in a formation or assist formation, and are cleared for
        // any other pet.
        if (pet.IsAssistFormation() || pet.IsFormation())
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(_btnProp, pet.GetCanLevelUp(), 15);
            Singleton<RedManager>.Instance.SetBtnRedPointState(_lvUp, pet.GetCanLevelUp(), 15);
            Singleton<RedManager>.Instance.SetBtnRedPointState(_lvUps, pet.GetCanLevelUp(5), 15);
        }
        else
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(_btnProp, false);
            Singleton<RedManager>.Instance.SetBtnRedPointState(_lvUp, false);
            Singleton<RedManager>.Instance.SetBtnRedPointState(_lvUps, false);
        }

        _level.text = pet.GetPetLevel().ToString();
        _scoring.text = pet.GetBattlePower().ToString();
        _expBar.value = curEx;
        _expBar.max = maxEx;

        _foodBar.value = curFood;
        _foodBar.max = maxFood;
        // These key lists must be filled before numItems is set below, because setting numItems
        // runs the item renderers that index into them.
        _baseProp = baseAttr.Keys.ToList();
        _formationProp = baseBattle.Keys.ToList();

        _baseAttrList.data = baseAttr;
        _baseAttrList.numItems = baseAttr.Count;

        // One background row covers two attributes. For example, 5 attributes give Ceil(2.5) = 3
        // rows, and 0 attributes give 0 rows.
        _baseBg.numItems = (int)Mathf.Ceil(baseAttr.Count * 1f / 2);
        _baseBg.ScrollToView(0);
        
        _formationAttrList.data = baseBattle;
        _formationAttrList.numItems = baseBattle.Count;

        
        _formationBg.numItems = (int)Mathf.Ceil(baseBattle.Count * 1f / 2);
        _formationBg.ScrollToView(0);
    }

    private void OnClickLvUp(EventContext context)
    {
        int level = (int)(context.sender as GButton).data;
        // The check is made for one level for both buttons, while the request carries the button's
        // own count.
        if (_pet.GetCanLevelUp(1, true))
        {
            Singleton<PetModule>.Instance.SendPetUpgrade(_pet.ObjId, level);
        }
    }

    private void OnClickAddFood(EventContext context)
    {
        // A full food bar and a zero hunger value on the hero each show a tip and send nothing.
        if (_pet.GetCurFood() == _pet.GetMaxFood())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_43"));
            return;
        }

        if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PetHunger) == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_42"));
            return;
        }

        Singleton<PetModule>.Instance.SendPetFood(_pet.ObjId);
    }

    /// <summary>
    /// Caches one PropItem per rendered item object, so each "des" lookup runs once per object.
    /// Entries are never removed.
    /// </summary>
    private Dictionary<GObject, PropItem> _propItems = new Dictionary<GObject, PropItem>();
    private void OnBaseAttrRenderer(int index, GObject item)
    {
        this.SetAttr(index, item, _baseProp[index]);
    }

    private void OnFormationAttrRenderer(int index, GObject item)
    {
        this.SetAttr(index, item, _formationProp[index]);
    }

    private void SetAttr(int index, GObject item, int propCode)
    {
        // The value map comes from the parent list's data, set in SetData, so one method serves
        // both attribute lists.
        var map = (item.parent as GList).data as Dictionary<int, int>;


        AttributeDisplayMeta meta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, propCode) as AttributeDisplayMeta;
        if (!_propItems.TryGetValue(item, out PropItem propItem))
        {
            propItem = new PropItem(item);
            _propItems.Add(item, propItem);
        }

        // An attribute with no display entry gets blank text and no value.
        if (meta == null)
        {
            propItem.des.text = "";
            return;
        }

        var des = LanguageManager.GetFormat("PetUI_4", meta.Display);
        // The lookup cannot miss, because every propCode comes from the keys of this same
        // dictionary.
        var val = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)propCode, map[propCode]);


        propItem.des.text = des + val;
    }

    private void OnFormationBgItemRenderer(int index, GObject item)
    {
        // Alpha alternates between 1 and 0. Here row 0 is visible, while in the base list below
        // row 0 is hidden, so the two stripe patterns start on opposite rows.
        item.alpha = (index + 1) % 2;
    }

    private void OnBaseBgItemRenderer(int index, GObject item)
    {
        item.alpha = index % 2;
    }

    private void OnFormationScroll(EventContext context)
    {
        // Copies the background's scrolled y onto the attribute content, so the text stays aligned
        // with its stripes.
        _formationAttrList.container.y = _formationBg.container.y;
    }

    private void OnBaseScroll(EventContext context)
    {
        _baseAttrList.container.y = _baseBg.container.y;
    }

}

class PropItem
{
    public GTextField des;
    public PropItem(GObject item)
    {
        var com = item as GComponent;
        des = com.GetChild("des") as GTextField;
    }
}
