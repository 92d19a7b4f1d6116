/*
 * A panel where the player picks how many normal and small energy items to use to refill energy
 * toward the cap. The selection lives in _useNormalNum and _useSmallNum. The Add, Sub, Min and Max
 * buttons change these counts, and each change goes through UpdateProg to redraw the bar and
 * labels. OnShow clears the selection, reads owned counts and the energy each item gives in
 * UpdateUI, then preselects through OnClickMax, so UpdateUI must run before any count arithmetic.
 * OK spends the selected items and hides the panel.
 */
using FairyGUI;
using NetCmd;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ComposeAddEnergyView : UIPanelBase
{
    MidComposeAddEnergyView _uiMid;
    /// <summary>
    /// Owned item counts, refreshed in UpdateUI; they are shown as the denominators in the item
    /// labels.
    /// </summary>
    int _haveSmallNum = 0;
    int _haveNormalNum = 0;
    /// <summary>
    /// Selected counts. Every handler recomputes the added energy as use × per value instead of
    /// storing it.
    /// </summary>
    int _useSmallNum = 0;
    int _useNormalNum = 0;

    /// <summary>
    /// Energy cap, set in OnCreate; UpdateUI divides by it and OnClickMax measures the need against
    /// it.
    /// </summary>
    int _maxLimit = 0;
    int _perSmallValue = 0;
    int _perNormalValue = 0;
    public override void OnInitUIMid()
    {
        _uiMid = new MidComposeAddEnergyView(view);

    }


    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _maxLimit = GlobalDao.GetGlobal().TiliLimit;
        _uiMid.progEnergy.max = _maxLimit;
        _uiMid.btnMin.onClick.Set(OnClickMin);
        _uiMid.btnSub.onClick.Set(OnClickSub);
        _uiMid.btnAdd.onClick.Set(OnClickAdd);
        _uiMid.btnMax.onClick.Set(OnClickMax);
        _uiMid.btnOk.onClick.Set(OnClickOk);
        _uiMid.btnCancel.onClick.Set(OnClickCancel);
        _uiMid.labItem1.icon = Singleton <ToolManager>.Instance.GetItemIconById(Constant.ItemId.EnergyNoraml);
        _uiMid.labItem2.icon = Singleton<ToolManager>.Instance.GetItemIconById(Constant.ItemId.EnergySmall);
        _uiMid.labItem1.onClick.Set(()=> {
            Singleton<ToolManager>.Instance.ShowItemTip(Constant.ItemId.EnergyNoraml);
        });
        _uiMid.labItem2.onClick.Set(() => {
            Singleton<ToolManager>.Instance.ShowItemTip(Constant.ItemId.EnergySmall);
        });
    } 

    private void OnClickCancel(EventContext context)
    {
        Hide();
    }

    /// <summary>
    /// Normal items are spent with the selected count as is. The small count is capped by the count
    /// of the bag object found for that id, so a selection of 4 against an object holding 3 spends
    /// 3.
    /// </summary>
    private void OnClickOk(EventContext context)
    {
        if(_useSmallNum == 0 && _useNormalNum == 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeView_11");  
        }
        else
        {
            if (_useNormalNum > 0)
            {
                uint itemObjId = Singleton<ItemModel>.Instance.GetItemObjId(Constant.ItemId.EnergyNoraml);
                Singleton<ItemModel>.Instance.UseItem(itemObjId, _useNormalNum);
            }
            if (_useSmallNum > 0)
            {
                uint itemObjId = Singleton<ItemModel>.Instance.GetItemObjId(Constant.ItemId.EnergySmall);
                int count = Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(itemObjId).GetItemCount();
                Singleton<ItemModel>.Instance.UseItem(itemObjId, Math.Min(_useSmallNum,count));
            }
            Hide();
        }
    }

    /// <summary>
    /// Fills normals first without overshooting the need, then tops up with smalls. Example: cap
    /// 100, energy 40, need 60, normals give 25 each (3 owned, 75 total), smalls give 10 each (5
    /// owned): normals become 60/25 = 2, the remaining 10 takes 1 small, and the total is 60.
    /// </summary>
    private void OnClickMax(EventContext context)
    {
        int curNum = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Energy);
        int needNum = _maxLimit  - curNum;
        int beforeNum = _useNormalNum * _perNormalValue + _useSmallNum * _perSmallValue;
        // If the current selection already covers the need, or energy is full so the need is ≤ 0,
        // only the tip is shown and the selection stays.
        if(beforeNum >= needNum)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeView_9");  
        }
        else
        {
            int normalTotal = GetMaxAddNormalEngery();
            if (normalTotal > 0)
            {

                // When the owned total exceeds the need, integer division takes as many whole
                // items as fit. Otherwise every owned item is taken.
                if (normalTotal > needNum)
                {
                    _useNormalNum = needNum / _perNormalValue;
                }
                else
                {
                    _useNormalNum = normalTotal / _perNormalValue;
                }
            }
            else
            {
                _useNormalNum = 0;
            }
            int smallTotal = GetMaxAddSmallEngery();
            int remainNeed = needNum - _useNormalNum * _perNormalValue;
            if (smallTotal > 0 && remainNeed > 0)
            {

                if (smallTotal > remainNeed)
                {
                    _useSmallNum = remainNeed / _perSmallValue;
                }
                else
                {
                    _useSmallNum = smallTotal / _perSmallValue;
                }
            }
            else
            {
                _useSmallNum = 0;
            }
            int newNum = _useNormalNum * _perNormalValue + _useSmallNum * _perSmallValue;
            // These flags are true when some owned energy of that kind is still unselected.
            bool normal = _useNormalNum * _perNormalValue < normalTotal;
            bool small = _useSmallNum * _perSmallValue < smallTotal;
            // Nothing changed, nothing is left to add and the need is still unmet: tip
            // ComposeView_10.
            if (newNum == beforeNum && !normal && !small && newNum < needNum)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeView_10");  
            }
            else if(newNum == beforeNum && ((normal||small)&&(newNum < needNum)))
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeView_9");  
                return;
            }
            UpdateProg();
        }
    }

    private void OnClickMin(EventContext context)
    {
        _useNormalNum = 0;
        _useSmallNum = 0;
        UpdateProg();
    }

    /// <summary>
    /// Adds one item per click, preferring a normal one. A small item is considered only when no
    /// normal was added and energy is still needed. If both kinds are exhausted or absent, the
    /// selection is unchanged and the bar is just redrawn.
    /// </summary>
    private void OnClickAdd(EventContext context)
    {
        int curNum = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Energy);
        int needNum = _maxLimit - curNum;
        int normalTotal = GetMaxAddNormalEngery();
        int smallTotal = GetMaxAddSmallEngery();
        bool addedNormal = false;
        bool allUsed = false;
        int inputResult = _useNormalNum * _perNormalValue + _useSmallNum * _perSmallValue;
        bool wouldExceed = false;
        if (normalTotal > 0)
        {
            int usedNormal = _useNormalNum * _perNormalValue;
            if (normalTotal- usedNormal > 0)
            {
                // One more normal would pass the need, so it is not added and the overshoot tip is
                // queued.
                if(inputResult+ _perNormalValue > needNum)
                {
                    wouldExceed = true;
                }
                else
                {
                    _useNormalNum++;addedNormal = true;
                }
              
            }
            else
            {
                // Every owned normal is already selected.
                allUsed = true;
            }
        }
        inputResult = _useNormalNum * _perNormalValue + _useSmallNum * _perSmallValue;
        // The total is recomputed because the normal step may have raised _useNormalNum.
        if ((needNum - inputResult >0)&&!addedNormal)
        {
            if (smallTotal > 0)
            {
                int usedSmall = _useSmallNum * _perSmallValue;
                if (smallTotal - usedSmall > 0)
                {
                    // Small items remain, so exhausted normals must not trigger the "all used"
                    // tip.
                    allUsed = false;
                    if (inputResult + _perSmallValue > needNum)
                    {
                        wouldExceed = true;
                    }
                    else
                    {
                        // wouldExceed is cleared here, so a large item that would overshoot does not
                        // block a small one that fits.
                        _useSmallNum++; wouldExceed = false;
                    }

                }
                else
                {
                    allUsed = true;
                }
            }
        }
        else if(!addedNormal && (smallTotal - _useSmallNum * _perSmallValue> 0))
        {
            allUsed = false;
            wouldExceed = true;
        }

        // The overshoot tip takes priority over the all-used tip.
        if (wouldExceed)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeView_9");
        }
        else
        {
            if (allUsed)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeView_10");
            }
            else
            {
                UpdateProg();
            }
        }       
    }

    /// <summary>
    /// Removes small items before normal ones, one per click, and never drops below zero.
    /// </summary>
    private void OnClickSub(EventContext context)
    {

        if (_useSmallNum > 0)
        {
            _useSmallNum--;
            UpdateProg();
        }
        else if(_useNormalNum > 0)
        {
            _useNormalNum--;
            UpdateProg();
        }
    }

    public override void OnShow(object obj = null)
    {
        _useNormalNum = 0;
        _useSmallNum = 0;
        UpdateUI();
        // Passing null is allowed because OnClickMax ignores its context.
        OnClickMax(null);
    }

    void UpdateUI()
    {
        _haveSmallNum = (int)Singleton<ItemModel>.Instance.GetItemCount(Constant.ItemId.EnergySmall);
        _haveNormalNum = (int)Singleton<ItemModel>.Instance.GetItemCount(Constant.ItemId.EnergyNoraml);

        ItemMeta meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, Constant.ItemId.EnergySmall, true) as ItemMeta;
        // Energy per item is the integer in the second colon-separated field of the item's
        // TypeValue.
        _perSmallValue = int.Parse(meta.TypeValue.Split(":")[1]);
        ItemMeta normalMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, Constant.ItemId.EnergyNoraml, true) as ItemMeta;
        _perNormalValue = int.Parse(normalMeta.TypeValue.Split(":")[1]);

        float curValue = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Energy);
        // curValue is a float, so this is a real ratio; energy 40 of 100 gives 0.4.
        _uiMid.imgCurValue.fillAmount = curValue / _maxLimit;
        UpdateProg();
    }

    /// <summary>
    /// The bar shows current plus selected energy. The text shows current, added and cap through
    /// language key ComposeView_8.
    /// </summary>
    void UpdateProg()
    {
        int curNum = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Energy);
        int newNum = _useNormalNum * _perNormalValue + _useSmallNum * _perSmallValue;
        _uiMid.progEnergy.value = curNum + newNum;
        _uiMid.txtValue.text = LanguageManager.GetFormat("ComposeView_8", curNum, newNum, _maxLimit);
        UpdateLabItem();
    }

    void UpdateLabItem()
    {
        // Each label reads selected/owned, for example "：2/3".
        _uiMid.labItem1.title = $"：{_useNormalNum}/{_haveNormalNum}";
        _uiMid.labItem2.title = $"：{_useSmallNum}/{_haveSmallNum}";
    }

    //总共可使用小电池最大值
    int GetMaxAddSmallEngery()
    {
        // Total energy all owned small items can give; 0 when none are owned.
        if (_haveSmallNum == 0)
            return 0;
        else
        {
            return _perSmallValue * _haveSmallNum;
        }
    }
    //总共可使用大电池最大值
    int GetMaxAddNormalEngery()
    {
        // Total energy all owned normal items can give. OnClickMax and OnClickAdd compare it with
        // the energy already selected.
        if (_haveNormalNum == 0)
            return 0;
        else
        {
            return _perNormalValue * _haveNormalNum;
        }
    }
}
