/*
 * Shows the list of challenger equipment that the strength, refine and awaken pages pick from, and
 * tracks which item is selected. Two controllers drive it: _function picks the mode (0 strength, 1
 * refine, 2 awaken), and _equipPos picks the source (0 equipped slots, 1 filtered and sorted bag
 * items). SetData or a change of source leads to UpdataUI, which rebuilds the backing list, sets
 * numItems so FairyGUI runs the per-mode renderer, restores or defaults the selection and
 * broadcasts the selected id. A click updates _selIndex and _selObjId and broadcasts only the
 * active mode's event.
 */
using FairyGUI;
using System.Collections.Generic;
using System;

public class ChallengerEquipListCom : GComponent
{
    public const string URL = "ui://ChallengerEquipFeed/ChallengerEquipListCom";

    /// <summary>
    /// int.MinValue marks that no row is chosen; UpdataUI falls back to row 0 only when both this
    /// and _selObjId are unset.
    /// </summary>
    private int _selIndex = int.MinValue;// 选中的装备index

    /// <summary>
    /// 0 means no item, and it is also the id an empty slot carries, so a selected empty slot keeps
    /// id 0 together with a real _selIndex.
    /// </summary>
    private uint _selObjId = 0;         //选中装备的id

    public uint SelObjId
    {
        get { return _selObjId; }
    }

    public int SelIndex
    {
        get { return _selIndex; }
    }

    private GList _equiplist;
    private GButton _btnSuit;
    /// <summary>
    /// Bag items the hero's job can wear, rebuilt and re-sorted on each UpdataUI while the source
    /// is the bag.
    /// </summary>
    private List<ItemPropertyData> _bagItemList = new List<ItemPropertyData>();          //背包装备列表
    /// <summary>
    /// Equipped items without empty slots, used by the refine and awaken modes when the source is
    /// 0.
    /// </summary>
    private List<ItemPropertyData> _equipItemList = new List<ItemPropertyData>();       //装备列表

    private Controller _function;
    private Controller _equipPos;

    /// <summary>
    /// Wrappers are cached per list cell object, so recycled cells reuse their child lookups.
    /// </summary>
    private Dictionary<GObject, ChallengerEquipItemCom> _challengerEquipItemComMap =
        new Dictionary<GObject, ChallengerEquipItemCom>();
    /// <summary>
    /// Runs once FairyGUI has built the children from the package, so the child and controller
    /// lookups are valid here; the handlers added here are how clicks, source changes and row
    /// rendering reach this class.
    /// </summary>
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        _equiplist = this.GetChild("equiplist").asList;
        _btnSuit = this.GetChild("btnSuit").asButton;
        _function = this.GetController("Function");
        _equipPos = this.GetController("EquipPos");

        _btnSuit.onClick.Add(OnClickSuit);
        _equiplist.itemRenderer = OnEquipListItemRenderer;
        _equiplist.onClickItem.Add(OnClickEquip);
        _equipPos.onChanged.Add(OnEquipPosChanged);
        // The suit button's red point is offset 10 horizontally and is unbound again in Dispose.
        Singleton<RedManager>.Instance.AddObjectBind(_btnSuit, (int)RedPointFunctionType.ChallengerEquipmentSuit, 10f, 0f);
    }

    public override void Dispose()
    {
        Singleton<RedManager>.Instance.RemoveObjectBind(_btnSuit, null);
        base.Dispose();
    }

    public void OnHide()
    {
        // Resets the selection to the unset state, so the next UpdataUI picks the first row.
        _selIndex = int.MinValue;
        _selObjId = 0;
    }

    /// <summary>
    /// A selObjId of 0 leaves the previous selection in place. When the selected item is found, the
    /// source tab follows it: a non-zero GetEquipPos selects tab 0 and zero selects tab 1.
    /// SetSelectedIndex is used so that OnEquipPosChanged does not fire and wipe the selection
    /// before UpdataUI runs.
    /// </summary>
    public void SetData(int funIndex, uint selObjId)
    {
        if(selObjId != 0)
        {
            _selObjId = selObjId;
        }
        _function.selectedIndex = funIndex;
        

        if(_selObjId != 0)
        {
            ItemPropertyData itemData = Singleton<ChallengerEquipModel>.Instance.GetEquipDataByObjId(_selObjId);
            if (itemData != null)
            {
                _equipPos.SetSelectedIndex(itemData.GetEquipPos() != 0 ? 0 : 1);
            }
        }
        
        UpdataUI();
    }


    /// <summary>
    /// Rebuilds the rows for the current source and mode, then resolves the selection and
    /// broadcasts it; numItems is set only after the backing list is ready, because setting it runs
    /// renderers that index into those lists.
    /// </summary>
    public void UpdataUI()
    {
        if(_equipPos.selectedIndex == 0)
        {
            if(_function.selectedIndex == 0)
            {
                // Strength mode on tab 0 shows one row per fixed slot in ShowEquipPos, empty slots
                // included; the loop only finds the row holding the selected id.
                _equiplist.numItems = ChallengerEquipModel.ShowEquipPos.Count;

                for (int i = 0; i < ChallengerEquipModel.ShowEquipPos.Count; i++)
                {
                    var itemData = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipData(i);
                    if (itemData != null && itemData.ObjId == _selObjId)
                    {
                        _selIndex = i;
                        _equiplist.selectedIndex = i;
                    }
                }
            }
            else
            {
                // Other modes list only real equipped items, in the model's dictionary order; the
                // selected row index is the list count at the moment that item is added.
                _equipItemList.Clear();
                foreach(var equip in Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipDatas())
                {
                    if (equip.Value.ObjId == _selObjId)
                    {
                        _selIndex = _equipItemList.Count;
                    }

                    _equipItemList.Add(equip.Value);
                }
                _equiplist.numItems = _equipItemList.Count;
            }
        }
        else
        {
            _bagItemList.Clear();
            // Bag rows are limited to items the hero's job can wear and then sorted for the mode;
            // any mode other than 0 to 2 keeps the bag order.
            List<ItemPropertyData> bagDataList = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.CHALLENGER_EQUIP);
            for (int i = 0; i < bagDataList.Count; i++)
            {
                //筛选当前职业能穿的装备
                if (bagDataList[i].GetEquipMeta().CheckJobAvailable(Singleton<HeroModel>.Instance.GetJob()))
                {
                    _bagItemList.Add(bagDataList[i]);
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

            // If the selected id is not in the rebuilt list, _selIndex keeps its previous value.
            for (int i = 0; i < _bagItemList.Count; i++)
            {
                var itemData = _bagItemList[i];
                if (itemData != null && itemData.ObjId == _selObjId)
                {
                    _selIndex =  i;
                }
            }
            _equiplist.numItems = _bagItemList.Count;
        }

        // The default selection applies only when both id and row are unset, as after OnHide or a
        // change of source. Example: on the bag tab with three items and nothing selected, row 0
        // is selected and _selObjId becomes the first sorted item's id; with an empty bag the id
        // stays 0.
        if(_selObjId == 0 && _selIndex == int.MinValue)
        {
            _equiplist.selectedIndex = 0;
            _selIndex = 0;
            if(_equipPos.selectedIndex == 0)
            {
                if(_function.selectedIndex == 0)
                {
                    var itemData = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipData(0);
                    _selObjId = itemData == null?0:itemData.ObjId;
                }
                else if(_equipItemList.Count > 0 )
                {
                    _selObjId = _equipItemList[0].ObjId;
                }
               
            }
            else
            {
                _selObjId = _bagItemList.Count == 0 ? 0 : _bagItemList[0].ObjId;
            }
        }
         
        // Skipped for an empty list. The scroll target is clamped into range: _selIndex 7 with 5
        // rows scrolls to row 4, and int.MinValue scrolls to row 0.
        if(_equiplist.numItems >0)
        {
            _equiplist.ScrollToView(Math.Clamp(_selIndex, 0, _equiplist.numItems - 1));
            _equiplist.selectedIndex = _selIndex;
        }
        
        // All three selection events go out with the same id, even when it is 0, so whichever page
        // is showing receives the current item.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickChallengerEquipItem, _selObjId);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickChallengerEquipRefineItem, _selObjId);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickChallengerEquipAwakenItem, _selObjId);
    }
    
    //点击一键激活
    private void OnClickSuit(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChallengerEquipChangeView, 0, false, null, true, false, null);
    }
    /// <summary>
    /// Switching between equipped and bag clears the selection, so UpdataUI selects the first row
    /// of the new source.
    /// </summary>
    private void OnEquipPosChanged(EventContext context)
    {
        _selIndex = int.MinValue;// 选中的装备index
        _selObjId = 0;
        UpdataUI();
    }

    /// <summary>
    /// Clicks are routed by mode; a mode of 3 or higher has no handler, so a click then changes
    /// nothing.
    /// </summary>
    private void OnClickEquip(EventContext context)
    {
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
        // The row data is the id the renderer stored, a boxed uint, so the unboxing cast matches;
        // an empty slot yields 0. Only the strength event is sent here, whereas UpdataUI sends all
        // three.
        GButton btn = context.data as GButton;
        _selObjId = (uint) btn.data;
        _selIndex = _equiplist.GetChildIndex(btn);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickChallengerEquipItem, _selObjId);
    }

    private void OnClickEquipByRefine(EventContext context)
    {
        // Same steps as the strength handler, but only the refine selection event is broadcast.
        GButton btn = context.data as GButton;
        _selObjId = (uint) btn.data;
        _selIndex = _equiplist.GetChildIndex(btn);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickChallengerEquipRefineItem, _selObjId);
    }

    private void OnClickEquipByAwaken(EventContext context)
    {
        // Same steps as the strength handler, but only the awaken selection event is broadcast.
        GButton btn = context.data as GButton;
        _selObjId = (uint) btn.data;
        _selIndex = _equiplist.GetChildIndex(btn);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickChallengerEquipAwakenItem, _selObjId);
    }

    /// <summary>
    /// FairyGUI calls this for each row it renders; in mode 3 or higher rows are left as they are.
    /// </summary>
    private void OnEquipListItemRenderer(int selIndex, GObject obj)
    {
        if (_function.selectedIndex == 0)
        {
            OnStrengthItemRenderer(selIndex,obj);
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
    
    private void OnStrengthItemRenderer(int index, GObject obj)
    {
        ChallengerEquipItemCom tierEquipItemCom;
        // Reuses the cached wrapper for this cell, or creates and caches one on first use.
        if (!_challengerEquipItemComMap.TryGetValue(obj, out tierEquipItemCom))
        {
            tierEquipItemCom = new ChallengerEquipItemCom(obj);
            _challengerEquipItemComMap.Add(obj, tierEquipItemCom);
        }
        
        // showPos starts at 0 and is a slot position only on tab 0; for a real item it is replaced
        // below by the item's own EquipPos.
        int showPos = 0;
        tierEquipItemCom.com.GetController("cStar").selectedIndex = 0;

        ItemPropertyData itemData;
        
        if (_equipPos.selectedIndex == 0)
        {
            showPos = ChallengerEquipModel.ShowEquipPos[index];
            // Here index is the slot index, the same one used for ShowEquipPos.
            itemData = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipData(index);
        }
        else
        {
            itemData = _bagItemList[index];
        }
        // Empty slots store 0, so clicking one clears the selected id.
        tierEquipItemCom.com.data = itemData == null ? 0 : itemData.ObjId;
        //装备
        tierEquipItemCom.ItemCom.SetData(itemData, ItemEquipTipSource.Preview, true);
        
        // For an empty slot the item view is cleared and the slot's position background, slot name
        // and the empty label are shown instead.
        if (itemData == null)
        {
            tierEquipItemCom.ItemCom.Clear();
            tierEquipItemCom.ItemCom.ShowBG2(false);
            //显示位置
            tierEquipItemCom.ItemCom.SetPosBg(showPos);
            tierEquipItemCom.ItemCom.SetEquipName(showPos);
            tierEquipItemCom.EquipName.text = LanguageManager.Get("ChallengerEquipUI_3");
            tierEquipItemCom.StrLevel.text = "";
        }
        else
        {
            tierEquipItemCom.EquipName.text = itemData.GetItemMeta().Name;
            int grade = itemData.GetEquipMeta().Grade;
            showPos = (int)itemData.GetEquipMeta().EquipPos;
            // Strength level belongs to the slot, looked up by position and grade, and the text is
            // blank at level 0.
            if(Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(showPos, grade) > 0)
            {
                tierEquipItemCom.StrLevel.text = String.Format(LanguageManager.Get("ChallengerEquipUI_2"), Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(showPos, grade));
            }
            else 
            {
                tierEquipItemCom.StrLevel.text = "";
            }
        }
        // IsHaveStrengthRed takes a slot index, so red points are computed only on tab 0, and bag
        // rows are given none.
        if(_equipPos.selectedIndex == 0)
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(tierEquipItemCom.com, IsHaveStrengthRed(index), 25, 0);
        }
        else
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(tierEquipItemCom.com, false, 0, 0);
        }
    }

    private void OnRefineItemRenderer(int index, GObject obj)
    {
        ChallengerEquipItemCom tierEquipItemCom;
        if (!_challengerEquipItemComMap.TryGetValue(obj, out tierEquipItemCom))
        {
            tierEquipItemCom = new ChallengerEquipItemCom(obj);
            _challengerEquipItemComMap.Add(obj, tierEquipItemCom);
        }
        
        //进阶装备
        ItemPropertyData itemData;
        // Tab 0 rows come from _equipItemList, which is filled before numItems is set; the item is
        // used without a null check.
        if (_equipPos.selectedIndex == 0)
        {
            itemData = _equipItemList[index];
        }
        else
        {
            itemData = _bagItemList[index];
        }
        
        ItemMeta itemMeta = itemData.GetItemMeta();
        tierEquipItemCom.ItemCom.SetData(itemData,ItemEquipTipSource.Preview, true);
        tierEquipItemCom.com.data = itemData.ObjId;
        // The name is colored by item quality and the text shows the refine star count; cStar
        // index 0 matches strength mode, while awaken uses 1.
        tierEquipItemCom.EquipName.text = Singleton<UIHelper>.Instance.GetItemColorNameByQuality(itemMeta.Name, itemMeta.Quality);
        int starLv = itemData.GetChallengerEquipRefineOldStarNum();
        tierEquipItemCom.StrLevel.text = LanguageManager.GetFormat("ChallengerEquipUI_16", starLv);
        tierEquipItemCom.com.GetController("cStar").selectedIndex = 0;
        if(_equipPos.selectedIndex == 0)
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(tierEquipItemCom.com, IsHaveRefineRed(index), 25);
        }
        else
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(tierEquipItemCom.com, false, 25);
        }
    }

    private void OnAwakenItemRenderer(int index, GObject obj)
    {
        ChallengerEquipItemCom tierEquipItemCom;
        if (!_challengerEquipItemComMap.TryGetValue(obj, out tierEquipItemCom))
        {
            tierEquipItemCom = new ChallengerEquipItemCom(obj);
            _challengerEquipItemComMap.Add(obj, tierEquipItemCom);
        }
        
        //进阶装备
        ItemPropertyData itemData = null;
        
        if (_equipPos.selectedIndex == 0)
        {
            itemData = _equipItemList[index];
        }
        else
        {
            itemData = _bagItemList[index];
        }
        
        ItemMeta itemMeta = itemData.GetItemMeta();
        tierEquipItemCom.ItemCom.SetData(itemData,ItemEquipTipSource.Preview, true);
        tierEquipItemCom.com.data = itemData.ObjId;
        tierEquipItemCom.EquipName.text = Singleton<UIHelper>.Instance.GetItemColorNameByQuality(itemMeta.Name, itemMeta.Quality);
        // Awaken rows show the awaken star count and switch cStar to 1.
        int oldStarNum = itemData.GetChallengerAwakenStar();
        tierEquipItemCom.StrLevel.text = LanguageManager.GetFormat("ChallengerEquipUI_4", oldStarNum);
        tierEquipItemCom.com.GetController("cStar").selectedIndex = 1;
        if(_equipPos.selectedIndex == 0)
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(tierEquipItemCom.com, IsHaveAwakenRed(index), 25);
        }
        else
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(tierEquipItemCom.com, false, 25);
        }
    }

    /// <summary>
    /// 装备背包装备劣列排序-强化
    /// </summary>
    private int SortEquipListInBagByStrength(ItemPropertyData a, ItemPropertyData b)
    {
        // Bag order: grade descending; then, if positions differ, the slot's strength level
        // descending; if positions match, ObjId ascending. Example: grades 5 and 3 put the grade 5
        // item first whatever its level. Different positions with equal levels compare as 0,
        // leaving their order to List.Sort, which is not stable.
        ItemEquipMeta itemEquipMeta_a = a.GetEquipMeta();
        ItemEquipMeta itemEquipMeta_b = b.GetEquipMeta();

        int equipPos_a = (int)itemEquipMeta_a.EquipPos;
        int equipPos_b = (int)itemEquipMeta_b.EquipPos;
        
        if (itemEquipMeta_a.Grade != itemEquipMeta_b.Grade)
        {
            return -itemEquipMeta_a.Grade.CompareTo(itemEquipMeta_b.Grade);
        }
        //阶数一样   等级高的排第一
        if (equipPos_b != equipPos_a)
        {
            return -Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(equipPos_a ,itemEquipMeta_a.Grade).CompareTo(Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(equipPos_b ,itemEquipMeta_b.Grade));
        }
        
        return a.ObjId.CompareTo(b.ObjId);
    }

    /// <summary>
    ///装备背包装备劣列排序-洗练
    /// </summary>
    private int SortEquipListInBagByRefine(ItemPropertyData a, ItemPropertyData b)
    {
        // Refine order: grade descending, then refine attribute power descending, then position
        // descending, then ObjId ascending as the final tie-break.
        ItemEquipMeta itemEquipMeta_a = a.GetEquipMeta();
        ItemEquipMeta itemEquipMeta_b = b.GetEquipMeta();

        int equipPos_a = (int)itemEquipMeta_a.EquipPos;
        int equipPos_b = (int)itemEquipMeta_b.EquipPos;
        
        if (itemEquipMeta_a.Grade != itemEquipMeta_b.Grade)
        {
            return -itemEquipMeta_a.Grade.CompareTo(itemEquipMeta_b.Grade);
        }

        if (a.GetChallengerEquipRefineOldAttrPower() != b.GetChallengerEquipRefineOldAttrPower())
        {
            return -a.GetChallengerEquipRefineOldAttrPower().CompareTo(b.GetChallengerEquipRefineOldAttrPower());
        }
        
        //阶数一样   属性高的排第一
        if (equipPos_a != equipPos_b)
        {
            return -equipPos_a.CompareTo(equipPos_b);
        }
        
        return a.ObjId.CompareTo(b.ObjId);
    }

    /// <summary>
    ///装备背包装备劣列排序-觉醒
    /// </summary>
    private int SortEquipListInBagByAwaken(ItemPropertyData a, ItemPropertyData b)
    {
        // Awaken order: grade descending, then awaken stars descending, then position descending,
        // then ObjId ascending as the final tie-break.
        ItemEquipMeta itemEquipMeta_a = a.GetEquipMeta();
        ItemEquipMeta itemEquipMeta_b = b.GetEquipMeta();

        int equipPos_a = (int)itemEquipMeta_a.EquipPos;
        int equipPos_b = (int)itemEquipMeta_b.EquipPos;
        
        if (itemEquipMeta_a.Grade != itemEquipMeta_b.Grade)
        {
            return -itemEquipMeta_a.Grade.CompareTo(itemEquipMeta_b.Grade);
        }

        if (a.GetChallengerAwakenStar() != b.GetChallengerAwakenStar())
        {
            return -a.GetChallengerAwakenStar().CompareTo(b.GetChallengerAwakenStar());
        }
        
        //阶数一样   属性高的排第一
        if (equipPos_a != equipPos_b)
        {
            return -equipPos_a.CompareTo(equipPos_b);
        }
        
        return a.ObjId.CompareTo(b.ObjId);
    }

    /// <summary>
    ///强化红点（需要 强化道具足够，强化金币足够，强化等级小于强化上限）
    /// </summary>
    private bool IsHaveStrengthRed(int index)
    {
        // The slot at index gets a red point only when all three checks pass for its next strength
        // level; an empty slot gives false.
        var result = true;
        ItemPropertyData itemData = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipData(index);

        if (itemData == null)
        {
            result = false;
        }
        else
        {
            int showPos = (int)itemData.GetEquipMeta().EquipPos;
            int job = (int)Singleton<HeroModel>.Instance.GetJob();
            int grade = itemData.GetEquipMeta().Grade;
            // The next level is the current level plus one, kept within 1 to 15: level 0 looks up
            // row 1, and level 15 looks up row 15 again.
            int strengthLv = Math.Clamp(Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(showPos, grade) + 1, 1, 15);
            // The row id combines job, grade, level and position; the row must exist, because its
            // fields are read directly.
            int strengthenId = ChallengerEquipStrengthenDao.ConvertId(job, grade, strengthLv, showPos);
            ChallengerEquipStrengthenMeta strengthenMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipStrengthenDB, strengthenId, true) as ChallengerEquipStrengthenMeta;
            //消耗道具数量
            int itemID = Int32.Parse(strengthenMeta.ExpendMat.Split(Constants.Colon)[0]);
            int itemNum = Int32.Parse(strengthenMeta.ExpendMat.Split(Constants.Colon)[1]);
            //道具是否足够
            if (!Singleton<ItemModel>.Instance.CheckItemCount(itemID, itemNum, false))
            {
                result = false;
            }
            //银币是否足够
            else if(!Singleton<ItemModel>.Instance.CheckItemCount((int)EnumItemType.Sliver, strengthenMeta.ExpendMoney, false))
            {
                result = false;
            }
            //是否达到强化上限
            else if (Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(showPos, grade) >= strengthenMeta.Max)
            {
                result = false;
            }
        }
        return result;
    }

    /// <summary>
    ///洗练（开启 档位未开，档位是0时不开启，有一个属性开启）
    /// </summary>
    private bool IsHaveRefineRed(int index)
    {
        //开启控制
        if (!Singleton<ChallengerEquipModel>.Instance.GetRefineRedDotState())
        {
            return false;
        }

        ItemPropertyData itemData;

        // The row index is read from the list that matches the current source, as the renderer
        // does.
        if (_equipPos.selectedIndex == 0)
        {
            itemData = _equipItemList[index];
        }
        else
        {
            itemData = _bagItemList[index];
        }
        
        return Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipRefineRedDot(itemData);
    }

    /// <summary>
    ///觉醒（激活条件 觉醒道具足够  觉醒金币足够）
    /// </summary>
    private bool IsHaveAwakenRed(int index)
    {
        // A red point needs the next awaken star to be below the grade's MaxStar, enough silver
        // and every listed material in stock.
        var result = true;
        ItemPropertyData itemData;
        
        if (_equipPos.selectedIndex == 0)
        {
            itemData = _equipItemList[index];
        }   
        else
        {
            itemData = _bagItemList[index];
        }    
        
        
        if (itemData == null)
        {
            result = false;
        }
        else
        {
            ItemEquipMeta itemEquipMeta = itemData.GetEquipMeta();
            int showPos = (int)itemEquipMeta.EquipPos;
            int oldStarNum = itemData.GetChallengerAwakenStar();
            EnumJob job = Singleton<HeroModel>.Instance.GetJob();
            int grade = itemEquipMeta.Grade;
            int curAwakenId = ChallengerEquipAwakenDao.ConvertId((int)job, oldStarNum == 0 ? 1 : oldStarNum,
                showPos);
            Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAwakenDB,curAwakenId, true);
            var gradeMeta = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipGradeMeta(grade);
            // The next star is the current star plus one, within 1 to MaxStar: with MaxStar 5,
            // star 2 looks up star 3, and star 5 stays at 5, which the check below rejects.
            int refineStarLv = Math.Clamp(itemData.GetChallengerAwakenStar() + 1, 1, gradeMeta.MaxStar);
            int awakenId = ChallengerEquipAwakenDao.ConvertId((int)job, refineStarLv,
                showPos);
            ChallengerEquipAwakenMeta meta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAwakenDB,awakenId, true) as ChallengerEquipAwakenMeta;
            if (oldStarNum >= gradeMeta.MaxStar)
            {
                result = false;
            }
            //银币是否足够
            else if(!Singleton<ItemModel>.Instance.CheckItemCount((int)EnumItemType.Sliver, meta.ExpendMoney, false))
            {
                result = false;
            }
            else
            {
                // ExpendMat is a comma-separated list of itemId:count entries; empty entries, such
                // as one left by a trailing comma, are skipped, and the first shortfall ends the
                // check.
                string[] materialStr = meta.ExpendMat.Split(Constants.COMMA);
                for (int i = 0; i < materialStr.Length; i++)
                {
                    if (string.IsNullOrEmpty(materialStr[i]))
                    {
                        continue;
                    }

                    int itemId = int.Parse(materialStr[i].Split(Constants.Colon)[0]);
                    int itemNum = int.Parse(materialStr[i].Split(Constants.Colon)[1]);
                    if (!Singleton<ItemModel>.Instance.CheckItemCount(itemId, itemNum, false))
                    {
                        result = false;
                        break;
                    }
                }
            }
        }
        return result;
    }
}
