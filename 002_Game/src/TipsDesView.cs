/*
 * Shows a tooltip with a title and rich-text description, placed near the finger position and
 * closed by tapping the mask. OnShow takes an object array holding the title at index 0, the text
 * at index 1 and the description width at index 3. Line spacing is reset to 0 and the width is
 * applied before positioning, so the popup is placed using the new text size.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
using HotUpdate;
using DG.Tweening;
using GameFramework;

public class TipsDesView : UIPanelBase
{

    private MidTipsDesView _uiMid;

    public override void OnInitUIMid()
    {
        _uiMid = new MidTipsDesView(view);
    }
    
    public override void OnCreate(object obj = null)
    {
        InitAlphaMaskLayer();

        _uiMid.txtDes.onClickLink.Set(OnClickUrlLink);
    }

    public override void OnShow(int pageType, object obj)
    {
        using (zstring.Block())
        {
            var objArr = obj as object[];
            var title = objArr[0] as string;
            var richtext = objArr[1] as string;
            // The value at index 3 must be a boxed int, or this unboxing cast throws.
            var width = (int)objArr[3];
            
            _uiMid.txtTitle.text = title;
            if (zstring.IsNullOrEmpty(title))
            {
                _uiMid.txtDes.text = richtext;
            }
            else
            {
                _uiMid.txtTitle.text = title;
                _uiMid.txtDes.text = richtext;
            }

            _uiMid.txtDes.textFormat.lineSpacing = 0;
            _uiMid.txtDes.width = width;

            // Runs after the text and width are set so that positioning uses the final size of the
            // tooltip.
            UIHelper.Instance.SetUItoFingerPos(view, UIHelper.PopupPosTyp.UpDown);
        }
    }

    /// <summary>
    /// 点击链接
    /// </summary>
    /// <param name="context"></param>
    public void OnClickUrlLink(EventContext context)
    {
        var url = context.data;
    }

    public override void OnClickMask()
    {
        Hide();
    }
}
