/*
 * Holds the arguments for opening an equipment tip: the item id, optional property data, where the
 * tip was opened from, whether to compare, an optional custom button label and action, and a
 * strengthening level to preview.
 */
using FairyGUI;
using HotUpdate;
using UnityEngine;
using GameFramework;
using System;

public class ParamTipsEquipView
{
    public int itemId;
    public ItemPropertyData itemData;
    public ItemEquipTipSource tipSource;
    public bool compare;
    public string customBtnText;
    public Action<int, ItemPropertyData> customFunc;
    public int previewStrengthLv;


    /// <summary>
    /// Only the tip source and item id are required; the rest default to no data, comparison on, an
    /// empty label, no action and preview level 0.
    /// </summary>
    public ParamTipsEquipView(ItemEquipTipSource _tipSource, int _itemId, ItemPropertyData _itemData = null, bool _compare = true, string _customBtnText = "", Action<int, ItemPropertyData> _customFunc = null, int _previewStrengthLv = 0)
    {
        itemId = _itemId;
        itemData = _itemData;
        tipSource = _tipSource;
        compare = _compare;
        customBtnText = _customBtnText;
        customFunc = _customFunc;
        previewStrengthLv = _previewStrengthLv;
    }
}
