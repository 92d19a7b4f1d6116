/*
 * Shows the evolution result for the ItemPropertyData passed to OnShow: up to three awakened affix
 * bars, the retained awaken star text, a tip naming the equipment, and an equipment preview. A
 * null argument logs a message and hides the panel.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using Game;

public class GoldEquipEvolveResultView : UIPanelBase
{
    MidGoldEquipEvolveResultView _uiMid;
    GButton _btnOk;
    GTextField _tips;
    GTextField _retainCaffixCount;
    CommonEquipCom _equipCom;
    Controller _caffixCount;
    /// <summary>
    /// Index i in both lists holds affixBar{i+1} and affix{i+1}.
    /// </summary>
    private List<GProgressBar> _affixBars = new List<GProgressBar>();
    private List<GTextField> _affixTxts = new List<GTextField>();

    public override void OnInitUIMid()
    {
        _uiMid = new MidGoldEquipEvolveResultView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _btnOk = _uiMid.resultCom.GetChild("btnOK").asButton;
        _tips = _uiMid.resultCom.GetChild("tips").asTextField;
        _retainCaffixCount = _uiMid.resultCom.GetChild("retainCaffixCount").asTextField;
        _equipCom = _uiMid.resultCom.GetChild("equipCom") as CommonEquipCom;
        _caffixCount = _uiMid.resultCom.GetController("caffixCount");
        _btnOk.onClick.Add(OnClickClose);
        for (int i = 1; i < 4; i++)
        {
            _affixBars.Add(_uiMid.resultCom.GetChild($"affixBar{i}").asProgress);
            _affixTxts.Add(_uiMid.resultCom.GetChild($"affix{i}").asTextField);
        }

    }

    public override void OnShow(object obj = null)
    {
        ItemPropertyData newEquip = (ItemPropertyData)obj;
        if (newEquip == null)
        {
            Hide();
            Logger.Log("没有找到黄金装备数据");
            return;
        }

        List<GoldEquipAwakePropData> prop = newEquip.GetGoldEquipAwakePropDataList();
        // The controller page equals the number of affixes, which sets how many rows are shown.
        _caffixCount.selectedIndex = prop.Count;
        for (int i = 0; i < prop.Count; i++)
        {
            GoldEquipAwakePropData awakePropData = prop[i];
            AttributeDisplayMeta attributeDisplayMeta =
                (AttributeDisplayMeta)Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB,
                    awakePropData.PropCode);
            // The bar value and maximum are the raw property values.
            _affixBars[i].value = awakePropData.PropNowVal;
            _affixBars[i].max = awakePropData.PropMaxVal;

            // Only percent-display attributes get a custom title: both values are divided by Rules
            // and rounded to two places. For example, 1500/3000 with Rules 100 gives "15/30%";
            // other attributes keep the bar's own title.
            if (attributeDisplayMeta.PercentDisplay != 0)
            {
                _affixBars[i].GetChild("title").asTextField.text =
                    $"{MathF.Round(awakePropData.PropNowVal / (float)attributeDisplayMeta.Rules, 2)}/{MathF.Round(awakePropData.PropMaxVal / (float)attributeDisplayMeta.Rules, 2)}%";
            }

            _affixTxts[i].text = awakePropData.PropName;
        }

        _retainCaffixCount.text = LanguageManager.GetFormat("GoldEquipUI_39", newEquip.GetAwakenStar());

        _tips.text =
            LanguageManager.GetFormat("GoldEquipUI_35", newEquip.GetEquipMeta().Name);
        _equipCom.SetData(newEquip, ItemEquipTipSource.Preview, true);
    }

    void OnClickClose(EventContext context)
    {
        Hide();
    }

   
}
