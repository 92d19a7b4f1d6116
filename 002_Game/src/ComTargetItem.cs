/*
 * Row for ComSelectTarget's target list, exposing its head icon, HP bar, name, score text and
 * selection controller as public fields for the list renderer.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

public class ComTargetItem : GButton
{
    public const string URL = "ui://Main/ComTargetItem";

    public CommonPlayerHeadCom objPlayerIcon;
    public GProgressBar hpBar;
    public GTextField playerName;
    public GTextField score;
    public Controller cSel;

    /// <summary>
    /// Children are looked up by name once, at construction.
    /// </summary>
    public override void ConstructFromXML(XML xml)
    {
        objPlayerIcon = GetChild("objPlayerIcon") as CommonPlayerHeadCom;
        hpBar = GetChild("hpBar") as GProgressBar;
        playerName = GetChild("playerName") as GTextField;
        score = GetChild("score") as GTextField;
        cSel = GetController("cSel");
    }
}
