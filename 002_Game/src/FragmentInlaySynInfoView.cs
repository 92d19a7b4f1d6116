/*
 * Shows a popup that lists the items a fragment composite can yield, each with its percentage
 * chance, plus a text line built from the composite's FailRetPro value. OnShow takes the
 * FragmentCompositeMeta, InitView parses its CompItem weights into _listItemProData, and the
 * FairyGUI list then draws one row per entry through OnListItemRenderer. The list's renderer is
 * set in OnInitUIMid, so OnShow must come after it.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using Game;

public class FragmentInlaySynInfoView : UIPanelBase
{
    struct ItemProData
    {
        public int itemID;
        public ItemMeta itemMeta;
        public int itemPro;
        public string strPro;
    }
    MidFragmentInlaySynInfoView _uiMid;
    FragmentCompositeMeta _curFragmentCompositeMeta;
    List<ItemProData> _listItemProData;
    #region 实现/覆盖父类方法
    public override void OnInitUIMid()
    {
        _uiMid = new MidFragmentInlaySynInfoView(view);
        InitAlphaMaskLayer();
        InitMaskOnClickClose();
        _uiMid.listItem.itemRenderer = OnListItemRenderer;
    }
    public override void OnAddUIListener()
    {

    }
    public override void OnRemoveUIListener()
    {

    }
    /// <summary>
    /// Any argument that is not a FragmentCompositeMeta closes the panel at once. Otherwise the
    /// view stays hidden for one frame, then is shown and placed left or right of the finger
    /// position.
    /// </summary>
    public override void OnShow(object obj = null)
    {
        _curFragmentCompositeMeta = null;
        if (obj is FragmentCompositeMeta)
            _curFragmentCompositeMeta = obj as FragmentCompositeMeta;
        if(_curFragmentCompositeMeta == null)
        {
            Hide();
            return;
        }
        view.visible = false;
        InitView();
        TimeManager.Instance.DelayDoByFrame(1, () =>
        {
            view.visible = true;
            UIHelper.Instance.SetUItoFingerPos(view, UIHelper.PopupPosTyp.LeftRight);
        });
    }
    public override void OnEnable()
    {

    }
    public override void OnHide()
    {

    }
    public override void OnDisable()
    {

    }
    #endregion
    #region 内部实现函数
    void InitView()
    {
        int failRetPro = _curFragmentCompositeMeta.FailRetPro;
        // Integer division drops the remainder, so a FailRetPro of 2550 gives 25.
        _uiMid.textDes.text = LanguageManager.GetFormat("FragmentInlayText_39", failRetPro / 100);
        //计算组成列表
        _listItemProData = new List<ItemProData>();
        // CompItem holds "itemID:weight" pairs separated by commas. This first pass only sums the
        // weights, and a zero sum leaves the list empty so the percentages below never divide by
        // zero.
        string[] itemIDPros = _curFragmentCompositeMeta.CompItem.Split(",");
        int sumValue = 0;
        for(int i = 0; i < itemIDPros.Length; i++)
        {
            string[] kvStr = itemIDPros[i].Split(":");
            int itemID = int.Parse(kvStr[0]);
            int itemPro = int.Parse(kvStr[1]);
            sumValue += itemPro;
        }
        if (sumValue == 0)
        {
            _uiMid.listItem.numItems = 0;
            return;
        }
        decimal digSum = 0;
        for (int i = 0; i < itemIDPros.Length; i++)
        {
            string[] kvStr = itemIDPros[i].Split(":");
            int itemID = int.Parse(kvStr[0]);
            int itemPro = int.Parse(kvStr[1]);
            
            ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemID) as ItemMeta;
            // Each share is truncated, not rounded, to two decimals. With weights 1 and 2 the sum
            // is 3, and 1/3 × 10000 = 3333.33 truncates to 3333, shown as "33.33%". The shown
            // shares can therefore add up to slightly less than 100.
            decimal protDig = Math.Truncate(itemPro / (decimal)sumValue * 100 * 100) / 100;
            digSum += protDig;
            ItemProData itemProData = new ItemProData()
            {
                itemID = itemID,
                itemMeta = itemMeta,
                itemPro = itemPro,
                strPro = $"{protDig}%"
            };
            _listItemProData.Add(itemProData);

            
        }
        // Sorts by ascending weight, with item ID breaking ties, so rarer items come first.
        _listItemProData.Sort((a, b) =>
        {
            if (a.itemPro != b.itemPro)
                return a.itemPro.CompareTo(b.itemPro);
            else
                return a.itemID.CompareTo(b.itemID);
        });
        if (_listItemProData.Count > 0)
        {
            _uiMid.listItem.numItems = _listItemProData.Count;
            _uiMid.listItem.ScrollToView(0);
        }
        else
        {
            _uiMid.listItem.numItems = 0;
        }

    }
    /// <summary>
    /// The index maps to the sorted _listItemProData that InitView filled.
    /// </summary>
    void OnListItemRenderer(int index, GObject item)
    {
        var item_com = item.asCom;
        CommonItemCom commonItemCom = item_com.GetChild("itemCom") as CommonItemCom;
        GTextField textName = item_com.GetChild("textName").asTextField;
        GTextField textPro = item_com.GetChild("textPro").asTextField;
        ItemProData itemProData = _listItemProData[index];
        commonItemCom.SetData(itemProData.itemMeta);
        commonItemCom.AddClickShowTip();
        textName.text = itemProData.itemMeta.Name;
        textPro.text = itemProData.strPro;
    }
    #endregion
}
