/*
 * Sub-view that only wraps its view in a MidClothingMagic at init. Its create, show and listener
 * hooks return at once, so it registers no events and shows no data.
 */
using FairyGUI;
using Game;
using UnityEngine;

public class ClothingMagicView : UISubViewBase
{
    MidClothingMagic _uiMid;

    public override void OnInitUIMid()
    {
        _uiMid = new MidClothingMagic(view);
    }

    public override void OnCreate(object obj = null)
    {
        return;
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        return;
    }

    public override void OnAddUIListener()
    {
        return;
    }

    public override void OnRemoveUIListener()
    {
        return;
    }
}
