/*
 * Result panel for a challenger equipment evolution, fed the resulting equipment as its show
 * argument. OnCreate binds the result component's children and collects three bar and text pairs
 * in order. OnShow fills one pair per awaken property, sets the affix-count controller to match,
 * and writes the awaken star line, a tip with the equipment's name and its preview. With no
 * equipment the panel hides itself and logs. The OK button only hides the panel.
 */
using DG.Tweening;
using FairyGUI;
using System;
using System.Collections.Generic;
using Proto;
using UnityEngine;
public class ChallengerEquipEvolveResultView : UIPanelBase
{


    MidChallengerEquipEvolveResultView _uiMid;
    GButton _btnOk;
    GTextField _tips;
    GTextField _retainCaffixCount;
    CommonEquipCom _equipCom;
    Controller _caffixCount;
    List<GProgressBar> _affixBars = new List<GProgressBar>();
    List<GTextField> _affixTxts = new List<GTextField>();
    ItemPropertyData _newEquip;
    public override void OnInitUIMid()
    {
        _uiMid = new MidChallengerEquipEvolveResultView(view);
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
        // The child suffix i is stored at list index i-1, so OnShow's property 0 drives affixBar1
        // and affix1.
        for (int i = 1; i < 4; i++)
        {
            _affixBars.Add(_uiMid.resultCom.GetChild($"affixBar{i}").asProgress);
            _affixTxts.Add(_uiMid.resultCom.GetChild($"affix{i}").asTextField);
        }
    }


    public override void OnShow(object obj = null)
    {
        // A null argument passes this cast and is caught by the check below.
        var equip = (ItemPropertyData)obj;
        if (equip == null)
        {
            Hide();
            Logger.Log("没有找到黄金装备数据");
            return;
        }

        var awakenPropList = equip.GetChallengerEquipAwakePropDataList();
        // The controller page equals the number of awaken properties, and the loop writes one
        // prepared pair per property.
        _caffixCount.selectedIndex = awakenPropList.Count;
     
        for (int i = 0; i < awakenPropList.Count; i++)
        {
            var awakenProp = awakenPropList[i];

            var displayMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, awakenProp.PropCode) as AttributeDisplayMeta;
            _affixBars[i].value = awakenProp.PropNowVal;
            _affixBars[i].max = awakenProp.PropMaxVal;
            
            // Only percent attributes get their bar title rewritten, with both values divided by
            // Rules and rounded to two places: 1250 and 5000 with Rules 100 give "12.5/50%". Other
            // attributes keep the bar's own title.
            if (displayMeta.PercentDisplay != 0)
            {
                _affixBars[i].GetChild("title").asTextField.text =
                        $"{MathF.Round(awakenProp.PropNowVal/(float)displayMeta.Rules,2)}/{MathF.Round(awakenProp.PropMaxVal/(float)displayMeta.Rules,2)}%";
            }

            _affixTxts[i].text = awakenProp.PropName;
        }

        // The retained-awaken line is formatted from the equipment's awaken star count.
        _retainCaffixCount.text = LanguageManager.GetFormat("ChallengerEquipUI_39", equip.GetChallengerAwakenStar());
      
        _tips.text = LanguageManager.GetFormat("ChallengerEquipUI_35", equip.GetEquipMeta().Name);
        _equipCom.SetData(equip, ItemEquipTipSource.Preview);

    }

    void OnClickClose(EventContext context)
    {
        Hide();
    }

}
