/*
 * A popup showing a title and a description. obj is a (text, title, centre) tuple. The description
 * field is filled only to measure its height and then hidden. The text is actually shown through a
 * single-item list, whose height is capped at its designed height so longer text scrolls.
 */
using System;
using FairyGUI;
using UnityEngine;

public class CommonTipsView : UIPanelBase
{
    MidCommonTipsView _uiMid;
    float _baseListH;

    public override void OnInitUIMid()
    {
        _uiMid = new MidCommonTipsView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitAlphaMaskLayer();
        InitMaskOnClickClose();
        _uiMid.list.itemRenderer = OnDescRender;
        // Stores the list's designed height once and uses it as the cap.
        _baseListH = _uiMid.list.height;
    }

    public override void OnShow(object obj = null)
    {
        var info = (ValueTuple<string, string, bool>)obj;
        _uiMid.desc.text = info.Item1;
        var descH = _uiMid.desc.height;
        _uiMid.desc.visible = false;
        _uiMid.title.text = string.IsNullOrEmpty(info.Item2) ? LanguageManager.Get("ToolManager_1") : info.Item2;
        _uiMid.list.numItems = 1;
        // With a cap of 400, a 250-high description gives a 250-high list, and a 900-high one
        // gives 400.
        descH = descH > _baseListH ? _baseListH : descH;
        _uiMid.list.height = descH;
        // Item3 true centres the popup; false places it near the finger position.
        if (info.Item3)
        {
            view.SetXY(view.parent.width / 2f - view.width / 2f, view.parent.height / 2f - view.height / 2f);
        }
        else
        {
            UIHelper.Instance.SetUItoFingerPos(view, UIHelper.PopupPosTyp.UpDown);
        }
    }

    void OnDescRender(int index, GObject item)
    {
        item.asCom.GetChild("desc").asRichTextField.text = _uiMid.desc.text;
    }
}
