/*
 * A button-style list entry for one map point. Setters fill names, icon and controller states and
 * store a world position; a click runs the optional OnClickCall, then pathfinds there.
 */
using System;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

public class MapMsgItemCom : GButton
{
    public const string URL = "ui://Map/MapMsgItemCom";

    Controller _ctType;
    Controller _button;
    Controller _ctBg;
    Controller _ctIcon;
    GTextField _name;
    GTextField _name2;
    CommonScrollingTextCom _dotName;
    GTextField _dotPos;
    GButton _head;
    Controller _cMonsterType;
    Vector3 _findPos = Vector3.zero;

    public Action OnClickCall;

    public enum IconType
    {
        Monster = 0,
        Npc = 1
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        _name = this.GetChild("name").asTextField;
        _name2 = this.GetChild("name2").asTextField;
        _dotName = this.GetChild("dotName") as CommonScrollingTextCom;
        _dotPos = this.GetChild("dotPos").asTextField;
        _head = this.GetChild("head").asButton;
        _ctType = GetController("ctType");
        _cMonsterType = GetController("cMonsterType");
        _ctBg = GetController("ctBg");
        // _ctIcon belongs to the head button, not to this item.
        _ctIcon = _head.GetController("ctIcon");
        _button = GetController("button");
        onClick.Add(OnClickFindPath);

    }

    /// <summary>
    /// The callback runs before auto fight and auto attack stop and pathfinding starts. The target
    /// stays at zero until SetFindPos is called.
    /// </summary>
    void OnClickFindPath(EventContext context)
    {
        if (OnClickCall != null) OnClickCall();

        MonoSingleton<AIManager>.Instance.StopAutoFight();
        MonoSingleton<AIManager>.Instance.StopAutoAttack();
        Singleton<AIFindPathModel>.Instance.StartFindPath(_findPos, 0f, null, false, false, true, true, true, 100f);
    }

    public void SetName(string name, string name2 = "")
    {
        _name.text = name;
        _name2.text = name2;
    }
    public void SetDotName(string name )
    {
        _dotName.SetData( name, 28, false );
    }
    public void SetDotPos(string pos)
    {
        _dotPos.text = pos;
    }
    /// <summary>
    /// Setting an icon also resets the monster type to 0, so SetCMonsterType must be called after
    /// SetIcon.
    /// </summary>
    public void SetIcon(string url)
    {
        _head.icon = url;
        SetCMonsterType(0);
    }
    public void SetCTType(int index)
    {
        _ctType.selectedIndex = index;
    }

    /// <summary>
    /// Arguments are x, height, then world z, stored in that order; SetFindPos(5, 2, 9) gives (5,
    /// 2, 9).
    /// </summary>
    public void SetFindPos(float x, float h, float y)
    {
        _findPos.Set(x, h, y);
    }

    public void SetButtonSel(bool isSel)
    {
        _button.selectedIndex = isSel ? 1 : 0;
    }
    /// <summary>
    /// The background alternates by parity: index 5 selects state 1, index 4 selects state 0.
    /// </summary>
    public void SetCtBg(int index)
    {
        _ctBg.selectedIndex = (index) % 2;
    }

    public void SetCTIcon(int type)
    {
        //0为怪物图标 1为NPC图标
        _ctIcon.selectedIndex = type;
    }

    public void SetCMonsterType(int type)
    {
        _cMonsterType.selectedIndex = type;
    }

    public MapMsgItemCom()
    {
    }
}
