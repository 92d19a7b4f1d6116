/*
 * Collects a text entry for a world position passed to OnShow and sends it together with that
 * position. The input is trimmed on focus-out, and text containing sensitive words is not sent.
 * The position is scaled to integers and sent in x, z, y order through one of two requests,
 * depending on whether a territory war is active.
 */
using FairyGUI;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public class GuildDungeonInputView : UIPanelBase
{
    private MidGuildDungeonInputView _uiMid;
    private Vector3 _clickPos;

    public override void OnInitUIMid()
    {
        _uiMid = new MidGuildDungeonInputView(view);
        _uiMid.btnConfirm.onClick.Set(OnClickConfirm);
        _uiMid.input.onFocusOut.Set(OnInputFinish);
    }

    private void OnInputFinish(EventContext context)
    {
        _uiMid.input.text = Singleton<ToolManager>.Instance.GetTrimedString(_uiMid.input.text);
    }

    private void OnClickConfirm(EventContext context)
    {
        if (Singleton<ToolManager>.Instance.IsContainsSensitiveWord(_uiMid.input.text))
        {
            return;
        }
        // Example: x = 1.23456 gives 12345.6, which Convert.ToInt32 rounds to 12346.
        float scale = 10000;//策划要求乘以10000
        if (Singleton<TerritoryModel>.Instance.IsInTerriWar())
        {
            Singleton<GuildDungeonModule>.Instance.SendAddDirectNew(_uiMid.input.text,
                System.Convert.ToInt32(_clickPos.x*scale),
                System.Convert.ToInt32(_clickPos.z*scale), System.Convert.ToInt32(_clickPos.y*scale));
        }
        else
        {
            Singleton<GuildDungeonModule>.Instance.SendAddDirect(_uiMid.input.text,
                System.Convert.ToInt32(_clickPos.x*scale),
                System.Convert.ToInt32(_clickPos.z*scale), System.Convert.ToInt32(_clickPos.y*scale));  
        }

        Hide();
    }

    public override void OnShow(object obj)
    {
        ShowPopup();
        // The popup is shown before this check, so a null argument hides it again at once; any
        // other argument must be a boxed Vector3.
        if (obj == null)
        {
            Hide();
            return;
        }

        _clickPos = (Vector3) obj;
    }
}
