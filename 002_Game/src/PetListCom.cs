/*
 * Element tabs drive a virtual pet list. Clicking a tab stores its ctProp page name as the filter
 * key and rebuilds the list. UpdatePetList fetches pets for that key from PetModel, sorts them,
 * resizes the list, then selects a target row by invoking its click handlers. That click records
 * _selPet and broadcasts the selection. _selPet persists across rebuilds, so a refresh with no
 * objId keeps the same pet focused.
 */
using System;
using System.Collections.Generic;
using FairyGUI;

public class PetListCom : GComponent
{
    public const string URL = "ui://Pet/PetListCom";

    private GList _propList;
    private GList _petList;
    private GTextField _bag;

    private List<PetPropertyData> _pets;

    /// <summary>
    /// Holds either AllKey or an EnumElementProperty member name, because non-All keys are parsed
    /// as enum names.
    /// </summary>
    private string _nowSelProp = string.Empty;

    private PetPropertyData _selPet;

    private const string AllKey = "All";

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        _propList = GetChild("propList").asList;
        _petList = GetChild("petList").asList;
        _bag = GetChild("bag").asTextField;

        // Click handlers go only to tab buttons present at construction.
        for (int i = 0; i < _propList.numItems; i++)
        {
            GButton button = _propList.GetChildAt(i).asButton;
            button.onClick.Add(OnClickPropItem);
        }

        _petList.itemRenderer = OnPetListRenderer;
        // The list is virtual, so only visible rows exist as children and item index differs from
        // child index (see PetListSelTo).
        _petList.SetVirtual();
    }

    /// <summary>
    /// Resets the filter to All and the first tab, then builds the list, jumping to objId when it
    /// is nonzero.
    /// </summary>
    public void OnShow(uint objId = 0)
    {
        _nowSelProp = AllKey;
        _propList.AddSelection(0);
        UpdatePetList(AllKey, objId);
    }

    // 保持当前种类,刷新界面数据
    public void RefishList(bool keepPropType = false, uint objId = 0)
    {
        if (keepPropType) //同种类的刷新列表
        {
            // AllKey is checked first because Enum.Parse below needs an enum member name.
            if (_nowSelProp == AllKey) //全部种类刷新
            {
                UpdatePetList(_nowSelProp, objId);
                return;
            }
            else if (Singleton<PetModel>.Instance.GetPetPropertyDatasByProp((EnumElementProperty)Enum.Parse(typeof(EnumElementProperty), _nowSelProp)).Count > 0)
            {
                UpdatePetList(_nowSelProp, objId);
                return;//是存在的种类
            }
        }

        // 不存在原来的属性种类 
        _nowSelProp = AllKey;
        _propList.AddSelection(0);
        UpdatePetList(AllKey, objId);
    }

    /// <summary>
    /// Resizes the list to the existing _pets without refetching or resorting, so UpdatePetList
    /// must have filled _pets first.
    /// </summary>
    public void RefishListData()
    {
        _petList.numItems = _pets.Count;
    }

    /// <summary>
    /// Rebinds the visible rows only; the item count is unchanged.
    /// </summary>
    public void UpdatePetListMsg()
    {
        _petList.RefreshVirtualList();
    }

    public void UpdatePetList(string propKey, uint objId = 0)
    {
        var gMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0, true) as GlobalMeta;
        // Uses the same query as the All branch, so the count is the total owned whatever filter
        // is active.
        _bag.text = LanguageManager.GetFormat("PetUI_47", Singleton<PetModel>.Instance.GetPetPropertyDatasByProp(EnumElementProperty.Ele_1, true).Count, gMeta.PetMaxNum);
        // With no explicit target, the previously selected pet is kept in focus after the rebuild.
        if (objId == 0 && _selPet != null)
        {
            objId = _selPet.ObjId;
        }

        if (propKey == AllKey)
        {
            _pets = Singleton<PetModel>.Instance.GetPetPropertyDatasByProp(EnumElementProperty.Ele_1, true);
        }
        else if (Enum.TryParse(propKey, out EnumElementProperty element))
        {
            _pets = Singleton<PetModel>.Instance.GetPetPropertyDatasByProp(element);
        }
        else
        {
            UnityEngine.Debug.LogError("请求宠物列表展示一个不存在的属性" + propKey);
            return;
        }

        // Sort keys in order: formation pets first, then assist-formation pets, then higher grade,
        // then higher level (b compared to a, so true and larger values come first). Ties fall
        // back to ascending element, PetIdx and pet id. Example: two non-formation pets of equal
        // grade at levels 30 and 25 put the level-30 pet first.
        _pets.Sort((a, b) =>
        {
            var result = b.IsFormation().CompareTo(a.IsFormation());
            if (result != 0)
            {
                return result;
            }

            result = b.IsAssistFormation().CompareTo(a.IsAssistFormation());
            if (result != 0)
            {
                return result;
            }

            result = b.GetGrade().CompareTo(a.GetGrade());
            if (result != 0)
            {
                return result;
            }

            result = b.GetPetLevel().CompareTo(a.GetPetLevel());
            if (result != 0)
            {
                return result;
            }

            result = a.GetMeta().ElementProperty.CompareTo(b.GetMeta().ElementProperty);
            if (result != 0)
            {
                return result;
            }

            result = a.GetMeta().PetIdx.CompareTo(b.GetMeta().PetIdx);
            if (result != 0)
            {
                return result;
            }

            result = a.GetPetId().CompareTo(b.GetPetId());
            if (result != 0)
            {
                return result;
            }

            return result;
        });
        // Defaults to the old row index, so the position stays roughly the same when the target is
        // not found; -1 clamps to 0.
        var jumpIndex = _petList.selectedIndex;
        _petList.numItems = _pets.Count;
        if (_pets.Count > 0)
        {
            if (objId != 0)
            {
                for (var i = 0; i < _pets.Count; i++)
                {
                    if (_pets[i].ObjId == objId)
                    {
                        jumpIndex = i;
                        break;
                    }
                }
            }

            // The clamp keeps the index valid after the list shrinks; e.g. old index 9 with 4 pets
            // gives 3.
            PetListSelTo(Math.Clamp(jumpIndex, 0, _pets.Count - 1));
        }
    }

    /// <summary>
    /// Scrolling first makes the item exist as a child. Its child index is then selected without
    /// scrolling, and its click handlers fire so OnClickPetItem updates _selPet and broadcasts.
    /// </summary>
    public void PetListSelTo(int index)
    {
        _petList.ScrollToView(index);
        var childIndex = _petList.ItemIndexToChildIndex(index);
        _petList.AddSelection(childIndex, false);
        _petList.GetChildAt(childIndex).onClick.Call();
    }

    private void OnClickPropItem(EventContext context)
    {
        var card = context.sender as GButton;
        _nowSelProp = card.GetController("ctProp").selectedPage;
        UpdatePetList(_nowSelProp);
    }

    private void OnClickPetItem(EventContext context)
    {
        var card = context.sender as GButton;
        // Redraws the rows so each SetSel reflects the new selection.
        _petList.RefreshVirtualList();
        _selPet = card.data as PetPropertyData;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.PetListSelUpdata, card.data);
    }

    /// <summary>
    /// Runs for each visible row whenever it is bound; a row may be recycled from another index, so
    /// all its state is rewritten.
    /// </summary>
    private void OnPetListRenderer(int index, GObject item)
    {
        var card = item as GButton;
        var comPet = card.GetChild("petCom") as CommonPetCom;
        var pet = _pets[index];
        comPet.SetData(pet);
        comPet.SetSel(card.selected ? 1 : 0);
        // Storing the pet lets OnClickPetItem read it back from the sender.
        item.data = _pets[index];
        item.onClick.Add(OnClickPetItem);
        //宠物红点设置
        if (pet == null)
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(card, false);
        }
        else
        {
            // A red dot appears only for formation or assist pets that pass GetCanLevelUp.
            Singleton<RedManager>.Instance.SetBtnRedPointState(card, (pet.IsAssistFormation() || pet.IsFormation()) && pet.GetCanLevelUp(1, false, true), 15);
        }
    }
}
