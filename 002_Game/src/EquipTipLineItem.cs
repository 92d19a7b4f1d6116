/*
 * Wraps one row of an equipment tip: the constructor binds the row's named child widgets and
 * controllers, and SetData fills them. SetData writes the title and value into the name field as
 * one colour-tagged string, then picks an icon layout, an arrow state and the visibility of the
 * two "new" markers.
 */
using FairyGUI;
using GameFramework;
using UnityEngine;

internal class EquipTipLineItem
{
    public GTextField name;
    public GTextField value;
    public GTextField isNew;
    public GTextField textForIcon;
    public GLoader icon;
    public GLoader icon2;
    public Controller cIcon;
    public Controller cArrow;
    private Color _color;
    public GTextField isNewFeed;

    public EquipTipLineItem(GComponent com, Color color)
    {
        name = com.GetChild("name").asTextField;
        value = com.GetChild("value").asTextField;
        isNew = com.GetChild("isNew").asTextField;
        textForIcon = com.GetChild("textForIcon").asTextField;
        icon = com.GetChild("icon").asLoader;
        icon2 = com.GetChild("icon2").asLoader;
        cIcon = com.GetController("cIcon");
        cArrow = com.GetController("cArrow");
        _color = color;
        // This field is bound to the child named "isNewTitle", not "isNewFeed", and SetData drives
        // it from the isNewTitle flag.
        isNewFeed = com.GetChild("isNewTitle").asTextField;
    }

    public void SetData(zstring title, zstring val, zstring iconStr = null, zstring valColor = null, bool isNewAttr = false, cArrowType arrowType = cArrowType.None, bool isNewTitle = false, cIconType iconType = cIconType.Left, EventCallback0 onClickIcon = null,string strFroIcon = "")
    {
        // With no value colour, the value is wrapped in the fixed default tag #EAE6D0. Otherwise
        // the caller's colour string goes straight into the FairyGUI [color=...] tag.
        if (zstring.IsNullOrEmpty(valColor))
        {
            name.text = title.Intern() + "[color=#EAE6D0]" +
                          val.Intern() + "[/color]";
        }
        else
        {
            name.text = string.Format("{0}[color={1}]{2}[/color]", title.Intern(), valColor, val.Intern());
        }
        // A null or empty icon string forces controller page 0, and neither loader is touched.
        // Otherwise the enum value picks the page.
        if (zstring.IsNullOrEmpty(iconStr)) cIcon.selectedIndex = 0;
        else
        {
            cIcon.selectedIndex = (int)iconType;
            if (iconType == cIconType.Left)
            {
                icon.url = (string)iconStr;
                // onClick.Set replaces any handler left from an earlier SetData, so a reused row
                // never fires a stale callback.
                icon.onClick.Set(onClickIcon);
                textForIcon.text = strFroIcon;
            }
            else
            {
                icon2.url = (string)iconStr;
                icon2.onClick.Set(onClickIcon);
            }
        }
        isNew.visible = isNewAttr;
        cArrow.selectedIndex = (int)arrowType;
        isNewFeed.visible = isNewTitle;
    }
}
