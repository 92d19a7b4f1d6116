/*
 * Lists gold equipment in a FairyGUI list, showing either worn pieces (EquipPos controller page 0)
 * or job-usable bag items (any other page), and lays each row out for the function picked by the
 * Function controller: 0 strength, 1 refine, 2 awaken. UpdataUI rebuilds the backing list for the
 * current pair of pages, sets numItems so the list renders each row through
 * OnEquipListItemRenderer, then restores or picks a selection and broadcasts the selected object
 * id. The selection state (_selObjId, _selIndex) is shared by SetData, the row click handlers and
 * UpdataUI, and is cleared by OnHide and by page changes of EquipPos. GoldEquipItemCom caches each
 * row's child lookups.
 */
using System.Collections.Generic;
using FairyGUI;

public class GoldEquipListCom : GComponent
{
    public const string URL = "ui://GoldEquipFeed/GoldEquipListCom";
    /// <summary>
    /// Object id of the selected item; 0 means nothing is selected, and SetData only overwrites it
    /// with a nonzero id.
    /// </summary>
    private uint _selObjId;
    /// <summary>
    /// int.MinValue marks "no row chosen"; together with a zero id it makes UpdataUI fall back to
    /// the first row.
    /// </summary>
    private int _selIndex = int.MinValue;
    /// <summary>
    /// Bag items usable by the hero's job, sorted by the comparator of the current function; rows
    /// read it whenever EquipPos is not on page 0.
    /// </summary>
    private List<ItemPropertyData> _bagItemList = new List<ItemPropertyData>();
    /// <summary>
    /// Worn items flattened from the model for the refine and awaken rows; strength rows on the
    /// worn page read the model by slot index instead.
    /// </summary>
    private List<ItemPropertyData> _equipItemList = new List<ItemPropertyData>();
    public uint SelObjId => _selObjId;
    private GList _equiplist;
    private GButton _btnSuit;
    private Controller _function;
    private Controller _equipPos;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        _equiplist = GetChild("equiplist").asList;
        _btnSuit = GetChild("btnSuit").asButton;
        _function = GetController("Function");
        _equipPos = GetController("EquipPos");

        // The renderer must be attached before UpdataUI assigns numItems, because that assignment
        // is what renders the rows.
        _btnSuit.onClick.Add(OnClickSuit);
        _equiplist.itemRenderer = OnEquipListItemRenderer;
        _equiplist.onClickItem.Add(OnClickEquip);
        _equipPos.onChanged.Add(OnEquipPosChanged);

        // Attaches a red point to the suit button at offset (10, 0); Dispose detaches it before
        // the component is destroyed.
        RedManager.Instance.AddObjectBind(_btnSuit, 64, 10f, 0f);
    }

    public int SelIndex => _selIndex;

    public override void Dispose()
    {
        RedManager.Instance.RemoveObjectBind(_btnSuit, null);
        base.Dispose();
    }

    public void OnHide()
    {
        // With both values reset, the next UpdataUI selects the first row unless SetData passes a
        // nonzero id.
        _selIndex = int.MinValue;
        _selObjId = 0;
    }

    private void OnClickSuit(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GoldEquipChangeView, 0);
    }

    private void OnEquipPosChanged(EventContext context)
    {
        // The old index and id refer to the other page's list, so both are dropped and UpdataUI
        // reselects row 0 of the new list.
        this._selIndex = int.MinValue;
        this._selObjId = 0;
        UpdataUI();
    }
    private void OnClickEquip(EventContext context)
    {
        // Routes the click by function page; clicks on any other page do nothing.
        if (_function.selectedIndex == 0)
        {
            OnClickEquipByStrength(context);
        }
        else if (_function.selectedIndex == 1)
        {
            OnClickEquipByRefine(context);
        }
        else if (_function.selectedIndex == 2)
        {
            OnClickEquipByAwaken(context);
        }

    }

    private void OnClickEquipByStrength(EventContext context)
    {
        // The row's data holds the ObjId written by the renderer, which is 0u for an empty worn
        // slot, so such a click broadcasts id 0.
        var row = context.data as GButton;
        this._selObjId = (uint)row.data;
        this._selIndex = _equiplist.GetChildIndex(row);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickGoldEquipItem, this._selObjId);
    }
    private void OnClickEquipByRefine(EventContext context)
    {
        var row = context.data as GButton;
        this._selObjId = (uint)row.data;
        this._selIndex = _equiplist.GetChildIndex(row);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickGoldEquipRefineItem, this._selObjId);
    }
    private void OnClickEquipByAwaken(EventContext context)
    {
        var row = context.data as GButton;
        this._selObjId = (uint)row.data;
        this._selIndex = _equiplist.GetChildIndex(row);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickGoldEquipAwakenItem, this._selObjId);
    }

    /// <summary>
    /// Keyed by row object, so a reused row keeps its wrapper and its children are looked up only
    /// once; entries are never removed here.
    /// </summary>
    private Dictionary<GObject, GoldEquipItemCom> _goldEquipItemComMap = new Dictionary<GObject, GoldEquipItemCom>();
    /// <summary>
    /// The first argument is the item index of the row being drawn.
    /// </summary>
    private void OnEquipListItemRenderer(int selIndex, GObject obj)
    {
        if (_function.selectedIndex == 0)
        {
            OnStrengthItemRenderer(selIndex, obj);
        }
        else if (_function.selectedIndex == 1)
        {
            OnRefineItemRenderer(selIndex, obj);
        }
        else if (_function.selectedIndex == 2)
        {
            OnAwakenItemRenderer(selIndex, obj);
        }
    }
    /// <summary>
    /// On the worn page, index is a position in GoldEquipModel.ShowEquipPos and the slot may be
    /// empty, giving null data; on the bag page the index reads _bagItemList.
    /// </summary>
    private void OnStrengthItemRenderer(int index, GObject obj)
    {
        GoldEquipItemCom goldEquipItemCom;
        if (!_goldEquipItemComMap.TryGetValue(obj, out goldEquipItemCom))
        {
            goldEquipItemCom = new GoldEquipItemCom(obj);
            _goldEquipItemComMap.Add(obj, goldEquipItemCom);
        }
        // pos stays 0 on the bag page; it feeds only the empty-slot background and name.
        var pos = 0;
        goldEquipItemCom.com.GetController("cStar").selectedIndex = 0;
        ItemPropertyData data;
        if (_equipPos.selectedIndex == 0)
        {
            pos = GoldEquipModel.ShowEquipPos[index];
            data = Singleton<GoldEquipModel>.Instance.GetGoldEquipData(index);
        }
        else
        {
            data = _bagItemList[index];
        }

        // Storing 0u for an empty slot keeps the click handlers' uint cast valid.
        goldEquipItemCom.com.data = data == null ? 0u : data.ObjId;
        goldEquipItemCom.ItemCom.SetData(data, ItemEquipTipSource.Preview, true);
        if (data == null)
        {
            goldEquipItemCom.ItemCom.Clear();
            goldEquipItemCom.ItemCom.ShowBG2(false);
            goldEquipItemCom.ItemCom.SetPosBg(pos);
            goldEquipItemCom.ItemCom.SetEquipName(pos);
            goldEquipItemCom.EquipName.text = LanguageManager.Get("GoldEquipUI_3");
            goldEquipItemCom.StrLevel.text = "";
        }
        else
        {
            goldEquipItemCom.EquipName.text = data.GetItemMeta().Name;
            var grade = data.GetEquipMeta().Grade;
            // Strength level belongs to the (position, grade) grid rather than to the item, so the
            // item's own position replaces the slot position for the lookup.
            pos = (int)data.GetEquipMeta().EquipPos;
            if (Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(pos, grade) > 0)
            {
                goldEquipItemCom.StrLevel.text = string.Format(LanguageManager.Get("GoldEquipUI_2"), Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(pos, grade));
            }
            else
            {
                goldEquipItemCom.StrLevel.text = "";
            }
        }

        // Red points appear only on the worn page; bag rows always clear theirs.
        if (_equipPos.selectedIndex == 0)
        {
            RedManager.Instance.SetBtnRedPointState(goldEquipItemCom.com, IsHaveStrengthRed(index), 25f, 0f);
        }
        else
        {
            RedManager.Instance.SetBtnRedPointState(goldEquipItemCom.com, false, 0f, 0f);
        }
    }
    /// <summary>
    /// Unlike the strength renderer, this expects a non-null item at index in the chosen list.
    /// </summary>
    private void OnRefineItemRenderer(int index, GObject obj)
    {
        GoldEquipItemCom goldEquipItemCom;
        if (!_goldEquipItemComMap.TryGetValue(obj, out goldEquipItemCom))
        {
            goldEquipItemCom = new GoldEquipItemCom(obj);
            _goldEquipItemComMap.Add(obj, goldEquipItemCom);
        }
        var data = _equipPos.selectedIndex == 0 ? _equipItemList[index] : _bagItemList[index];
        var itemMeta = data.GetItemMeta();
        goldEquipItemCom.ItemCom.SetData(data, ItemEquipTipSource.Preview, true);
        goldEquipItemCom.com.data = data.ObjId;
        goldEquipItemCom.EquipName.text = Singleton<UIHelper>.Instance.GetItemColorNameByQuality(itemMeta.Name, itemMeta.Quality);
        var currAttpower = data.GetGoldEquipRefineOldAttrPower();
        goldEquipItemCom.StrLevel.text = LanguageManager.GetFormat("GoldEquipUI_16", currAttpower, null, null, null, null);
        // cStar page 0 is used by strength and refine rows, page 1 by awaken rows.
        goldEquipItemCom.com.GetController("cStar").selectedIndex = 0;

        if (_equipPos.selectedIndex == 0)
        {
            RedManager.Instance.SetBtnRedPointState(goldEquipItemCom.com, IsHaveRefineRed(index), 25f, 0f);
        }
        else
        {
            RedManager.Instance.SetBtnRedPointState(goldEquipItemCom.com, false, 25f, 0f);
        }
    }
    private void OnAwakenItemRenderer(int index, GObject obj)
    {
        GoldEquipItemCom goldEquipItemCom;
        if (!_goldEquipItemComMap.TryGetValue(obj, out goldEquipItemCom))
        {
            goldEquipItemCom = new GoldEquipItemCom(obj);
            _goldEquipItemComMap.Add(obj, goldEquipItemCom);
        }
        var data = _equipPos.selectedIndex == 0 ? _equipItemList[index] : _bagItemList[index];
        var itemMeta = data.GetItemMeta();
        goldEquipItemCom.ItemCom.SetData(data, ItemEquipTipSource.Preview, true);
        goldEquipItemCom.com.data = data.ObjId;
        goldEquipItemCom.EquipName.text = Singleton<UIHelper>.Instance.GetItemColorNameByQuality(itemMeta.Name, itemMeta.Quality);
        var star = data.GetAwakenStar();
        goldEquipItemCom.StrLevel.text = LanguageManager.GetFormat("GoldEquipUI_4", star, null, null, null, null);
        goldEquipItemCom.com.GetController("cStar").selectedIndex = 1;

        if (_equipPos.selectedIndex == 0)
        {
            RedManager.Instance.SetBtnRedPointState(goldEquipItemCom.com, IsHaveAwakenRed(index), 25f, 0f);
        }
        else
        {
            RedManager.Instance.SetBtnRedPointState(goldEquipItemCom.com, false, 25f, 0f);
        }
    }

    /// <summary>
    /// A nonzero selObjId replaces the stored selection; 0 keeps the previous one. If the id
    /// resolves to equipment data, EquipPos moves to page 0 when GetEquipPos is nonzero and to page
    /// 1 otherwise. SetSelectedIndex changes the page without raising onChanged, so
    /// OnEquipPosChanged does not wipe the id just stored.
    /// </summary>
    public void SetData(int funIndex, uint selObjId)
    {
        if (selObjId != 0)
        {
            _selObjId = selObjId;
        }

        _function.selectedIndex = funIndex;

        if (_selObjId != 0)
        {
            var equipData = Singleton<GoldEquipModel>.Instance.GetEquipDataByObjId(_selObjId);
            if (equipData != null)
            {
                _equipPos.SetSelectedIndex(equipData.GetEquipPos() != 0 ? 0 : 1);
            }
        }
        UpdataUI();
    }

    public void UpdataUI()
    {
        ItemPropertyData data;
        if (_equipPos.selectedIndex == 0)
        {
            if (_function.selectedIndex == 0)
            {
                // Strength on the worn page has one row per shown slot; the loop finds the slot
                // whose item matches the selected id.
                _equiplist.numItems = GoldEquipModel.ShowEquipPos.Count;
                for (int i = 0; i < GoldEquipModel.ShowEquipPos.Count; i++)
                {
                    data = Singleton<GoldEquipModel>.Instance.GetGoldEquipData(i);
                    if (data != null && data.ObjId == _selObjId)
                    {
                        _selIndex = i;
                        _equiplist.selectedIndex = i;
                    }
                }
            }
            else
            {
                // Refine and awaken on the worn page flatten the model's dictionary in its
                // enumeration order, and _selIndex becomes the position at which the matching item
                // is appended.
                _equipItemList.Clear();
                foreach (KeyValuePair<int, ItemPropertyData> item in Singleton<GoldEquipModel>.Instance.GetGoldEquipDatas())
                {
                    if (item.Value.ObjId == _selObjId)
                    {
                        _selIndex = _equipItemList.Count;
                    }
                    _equipItemList.Add(item.Value);
                }
                _equiplist.numItems = _equipItemList.Count;
            }
        }
        else
        {
            _bagItemList.Clear();
            // Bag items are kept only when their equip meta accepts the hero's current job.
            var bagList = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.GOLD_EQUIP);
            for (int i = 0; i < bagList.Count; i++)
            {
                if (bagList[i].GetEquipMeta().CheckJobAvailable(Singleton<HeroModel>.Instance.GetJob(true)))
                {
                    _bagItemList.Add(bagList[i]);
                }
            }

            if (_function.selectedIndex == 0)
            {
                _bagItemList.Sort(SortEquipListInBagByStrength);
            }
            else if (_function.selectedIndex == 1)
            {
                _bagItemList.Sort(SortEquipListInBagByRefine);
            }
            else if (_function.selectedIndex == 2)
            {
                _bagItemList.Sort(SortEquipListInBagByAwaken);
            }

            // Searches after sorting so _selIndex matches the displayed order; if the id is not
            // found, _selIndex keeps its earlier value.
            for (int i = 0; i < _bagItemList.Count; i++)
            {
                data = _bagItemList[i];
                if (data != null && data.ObjId == _selObjId)
                {
                    _selIndex = i;
                }
            }
            _equiplist.numItems = _bagItemList.Count;
        }

        // Runs only when nothing is selected. Example: after OnHide, SetData(1, 0) on the worn
        // page with three items sets _selIndex 0 and takes the id of _equipItemList[0].
        if (_selObjId == 0 && _selIndex == int.MinValue)
        {
            _equiplist.selectedIndex = 0;
            _selIndex = 0;
            if (_equipPos.selectedIndex == 0)
            {
                if (_function.selectedIndex == 0)
                {
                    data = Singleton<GoldEquipModel>.Instance.GetGoldEquipData(0);
                    _selObjId = data == null ? 0 : data.ObjId;
                }
                else
                {
                    if (_equipItemList.Count > 0)
                    {
                        _selObjId = _equipItemList[0].ObjId;
                    }
                }
            }
            else
            {
                _selObjId = _bagItemList.Count == 0 ? 0 : _bagItemList[0].ObjId;
            }
        }

        if (_equiplist.numItems > 0)
        {
            // Only the scroll target is clamped into 0..numItems-1; with _selIndex 5 and 3 rows it
            // scrolls to row 2.
            _equiplist.ScrollToView(System.Math.Clamp(_selIndex, 0, _equiplist.numItems - 1));
            _equiplist.selectedIndex = _selIndex;
        }
        // All three events carry the same id, 0 included, so whichever function's listener is
        // active receives the current selection.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickGoldEquipItem, this._selObjId);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickGoldEquipRefineItem, this._selObjId);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickGoldEquipAwakenItem, this._selObjId);
    }

    /// <summary>
    /// Higher grade first; within a grade, different positions are ordered by higher grid strength
    /// level, so two positions with equal levels compare as equal; same position falls back to
    /// ascending ObjId.
    /// </summary>
    private int SortEquipListInBagByStrength(ItemPropertyData a, ItemPropertyData b)
    {
        var equipMetaA = a.GetEquipMeta();
        var equipMetaB = b.GetEquipMeta();
        var posA = (int)equipMetaA.EquipPos;
        var posB = (int)equipMetaB.EquipPos;
        var result = equipMetaA.Grade != equipMetaB.Grade ? -equipMetaA.Grade.CompareTo(equipMetaB.Grade)
            : posA != posB ? -Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(posA, equipMetaA.Grade).CompareTo(Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(posB, equipMetaB.Grade)) : a.ObjId.CompareTo(b.ObjId);

        return result;
    }

    /// <summary>
    /// Higher grade first, then higher refine attribute power, then higher position number, then
    /// ascending ObjId. Example: same grade, powers 120 and 80, so the 120 item comes first.
    /// </summary>
    private int SortEquipListInBagByRefine(ItemPropertyData a, ItemPropertyData b)
    {
        var equipMetaA = a.GetEquipMeta();
        var equipMetaB = b.GetEquipMeta();
        var posA = (int)equipMetaA.EquipPos;
        var posB = (int)equipMetaB.EquipPos;
        var result = equipMetaA.Grade != equipMetaB.Grade ? -equipMetaA.Grade.CompareTo(equipMetaB.Grade)
            : a.GetGoldEquipRefineOldAttrPower() != b.GetGoldEquipRefineOldAttrPower() ? -a.GetGoldEquipRefineOldAttrPower().CompareTo(b.GetGoldEquipRefineOldAttrPower())
            : posA != posB ? -posA.CompareTo(posB) : a.ObjId.CompareTo(b.ObjId);

        return result;
    }

    /// <summary>
    /// Higher grade first, then more awaken stars, then higher position number, then ascending
    /// ObjId.
    /// </summary>
    private int SortEquipListInBagByAwaken(ItemPropertyData a, ItemPropertyData b)
    {
        var equipMetaA = a.GetEquipMeta();
        var equipMetaB = b.GetEquipMeta();
        var posA = (int)equipMetaA.EquipPos;
        var posB = (int)equipMetaB.EquipPos;
        var result = equipMetaA.Grade != equipMetaB.Grade ? -equipMetaA.Grade.CompareTo(equipMetaB.Grade)
            : a.GetAwakenStar() != b.GetAwakenStar() ? -a.GetAwakenStar().CompareTo(b.GetAwakenStar())
            : posA != posB ? -posA.CompareTo(posB) : a.ObjId.CompareTo(b.ObjId);

        return result;
    }

    /// <summary>
    /// Reads the worn item at slot index and looks up the meta for the next strength level, clamped
    /// to 1..15, so at level 15 it queries level 15 again. ExpendMat is parsed as "id:count". The
    /// point shows only if material and gold coin are both sufficient and the grid level is below
    /// the meta's Max.
    /// </summary>
    private bool IsHaveStrengthRed(int index)
    {
        bool isShow = true;
        var data = Singleton<GoldEquipModel>.Instance.GetGoldEquipData(index);
        if (data == null)
        {
            isShow = false;
        }
        else
        {
            var pos = (int)data.GetEquipMeta().EquipPos;
            var job =(int)Singleton<HeroModel>.Instance.GetJob(true);
            var grade = data.GetEquipMeta().Grade;
            var curStrengthLv = Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(pos, grade);
            var nextStrengthLv = System.Math.Clamp(curStrengthLv + 1, 1, 15);
            var strengthenId = GoldEquipStrengthenDao.ConvertId(job, grade, nextStrengthLv, pos);
            var strengthenMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipStrengthenDB, strengthenId, true) as GoldEquipStrengthenMeta;
            var matId = int.Parse(strengthenMeta.ExpendMat.Split(":")[0]);
            var matCount = int.Parse(strengthenMeta.ExpendMat.Split(":")[1]);
            if (!Singleton<ItemModel>.Instance.CheckItemCount(matId, matCount, false))
            {
                isShow = false;
            }
            else if (!Singleton<ItemModel>.Instance.CheckItemCount(Constant.ItemId.GoldCoin, strengthenMeta.ExpendMoney, false))
            {
                isShow = false;
            }
            else
            {
                if (Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(pos, grade) >= strengthenMeta.Max)
                {
                    isShow = false;
                }
            }
        }
        return isShow;
    }

    /// <summary>
    /// Refine rows never show a red point.
    /// </summary>
    private bool IsHaveRefineRed(int index)
    {
        return false;
    }

    /// <summary>
    /// Star 0 is looked up as star 1 to get a meta whose MaxStar bounds the next star. Example: 3
    /// stars with MaxStar 5 queries star 4. The point hides when the current star reaches the next
    /// meta's MaxStar, when gold coin is short, or when any comma-separated "id:count" material is
    /// short; empty entries are skipped.
    /// </summary>
    private bool IsHaveAwakenRed(int index)
    {
        bool isShow = true;
        ItemPropertyData data = _equipPos.selectedIndex == 0 ? _equipItemList[index] : _bagItemList[index];

        if (data == null)
        {
            isShow = false;
        }
        else
        {
            var equipMeta = data.GetEquipMeta();
            var pos = (int)equipMeta.EquipPos;
            var curAwakenStar = data.GetAwakenStar();
            var job = Singleton<HeroModel>.Instance.GetJob(true);
            var grade = equipMeta.Grade;
            var curStarId = GoldEquipAwakenDao.ConvertId((int)job, grade, curAwakenStar == 0 ? 1 : curAwakenStar, pos);
            var awakenCurMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAwakenDB, curStarId, true) as GoldEquipAwakenMeta;

            var nextStarLv = System.Math.Clamp(data.GetAwakenStar() + 1, 1, awakenCurMeta.MaxStar);
            var nextStarId = GoldEquipAwakenDao.ConvertId((int)job, grade, nextStarLv, pos);
            var awakenNextMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAwakenDB, nextStarId, true) as GoldEquipAwakenMeta;
            if (curAwakenStar >= awakenNextMeta.MaxStar)
            {
                isShow = false;
            }
            else if (!Singleton<ItemModel>.Instance.CheckItemCount(Constant.ItemId.GoldCoin, awakenNextMeta.ExpendMoney, false))
            {
                isShow = false;
            }
            else
            {
                var mats = awakenNextMeta.ExpendMat.Split(",");
                for (int i = 0; i < mats.Length; i++)
                {
                    if (!string.IsNullOrEmpty(mats[i]))
                    {
                        var matId = int.Parse(mats[i].Split(":")[0]);
                        var matCount = int.Parse(mats[i].Split(":")[1]);
                        if (!Singleton<ItemModel>.Instance.CheckItemCount(matId, matCount, false))
                        {
                            isShow = false;
                            break;
                        }
                    }
                }

            }
        }
        return isShow;
    }
}

/// <summary>
/// Resolves a row's children once for the renderers; ItemCom is null if the "itemCom" child is not
/// a CommonEquipCom.
/// </summary>
internal class GoldEquipItemCom
{
    public GComponent com;
    public Controller CStar;
    public GTextField EquipName; //装备名
    public GTextField TierText; //tier等级
    public GTextField StrLevel; //+11
    public GTextField EquipLevel; //装备等级
    public CommonEquipCom ItemCom;
    public GoldEquipItemCom(GObject gObject)
    {
        com = gObject.asCom;
        CStar = com.GetController("cStar");
        EquipName = com.GetChild("equipName").asTextField;
        TierText = com.GetChild("tierText").asTextField;
        StrLevel = com.GetChild("strLevel").asTextField;
        EquipLevel = com.GetChild("equipLevel").asTextField;
        ItemCom = com.GetChild("itemCom") as CommonEquipCom;
    }
}
