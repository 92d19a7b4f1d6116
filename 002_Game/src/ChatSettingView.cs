/*
 * Edits the chat channel settings. Each checkbox maps to a ChatSetting key, and the level setting
 * pairs a checkbox with a number control. OnShow loads the saved values into the buttons and the
 * control. OnHide saves them all back, so changes are kept only when the panel hides: 0 for
 * unchecked, 1 for checked, and the chosen level for a checked level box.
 */
using FairyGUI;
using System.Collections.Generic;

public class ChatSettingView : UIPanelBase
{
    private MidChatSettingView _uiMid;

    /// <summary>
    /// One button per setting. OnHide and ReadSetting both loop over every entry here, including
    /// the hidden buttons.
    /// </summary>
    private Dictionary<ChatSetting, FairyGUI.GButton> _btns = new Dictionary<ChatSetting, GButton>();

    private int _curLevel = 1;

    private CommonNumberControlCom _comNumControl;

    public override void OnInitUIMid()
    {
        _uiMid = new MidChatSettingView(view);
    }

    public override void OnCreate(object obj = null)
    {
        base.OnCreate(obj);
        InitBtnClose(_uiMid.btnClose);
        this.InitAlphaMaskLayer();

        _btns[ChatSetting.World] = _uiMid.listBtns.GetChild("checkWorld").asButton;
        _btns[ChatSetting.Near] = _uiMid.listBtns.GetChild("checkNear").asButton;
        _btns[ChatSetting.Private] = _uiMid.listBtns.GetChild("checkPrivate").asButton;
        _btns[ChatSetting.System] = _uiMid.listBtns.GetChild("checkSystem").asButton;
        _btns[ChatSetting.Family] = _uiMid.listBtns.GetChild("checkFamily").asButton;
        _btns[ChatSetting.Team] = _uiMid.listBtns.GetChild("checkTeam").asButton;
        _btns[ChatSetting.Level] = _uiMid.checkLevel;
        _btns[ChatSetting.Recruit] = _uiMid.listBtns.GetChild("checkRecruit").asButton;
        _btns[ChatSetting.Shake] = _uiMid.listBtns.GetChild("checkShake").asButton;

        InitCheckList();

        _comNumControl = new CommonNumberControlCom(_uiMid.numControl, OnNumChange);
        _comNumControl.SetRange(999, _curLevel);
    }

    private void OnNumChange(int count)
    {
        // _curLevel follows the number control, and OnHide saves it as the level value.
        _curLevel = count;
    }

    private void InitCheckList()
    {
        // Hidden buttons stay in _btns, so their values are still read and saved.
        _btns[ChatSetting.Private].visible = false;
        _btns[ChatSetting.Recruit].visible = false;
        _btns[ChatSetting.Shake].visible = false;
    }

    public override void OnHide()
    {
        foreach (var p in _btns)
        {
            int value = 0;
            if (p.Value.selected)
            {
                value = 1;
                if (p.Key == ChatSetting.Level)
                {
                    // A checked level box saves the chosen level rather than 1. For example, level
                    // 30 is saved as 30, and an unchecked box saves 0.
                    value = _curLevel;
                }
            }

            Singleton<ChatModel>.Instance.SaveSetting(p.Key, value);
        }
    }

    public override void OnClickMask()
    {
        Hide();
    }

    public void ReadSetting()
    {
        Dictionary<ChatSetting, int> chatSetting = Singleton<ChatModel>.Instance.GetChatSetting();

        foreach (var p in _btns)
        {
            // Any stored value above 0 counts as checked, so a saved level of 30 checks the level
            // box.
            p.Value.selected = chatSetting[p.Key] > 0 ? true : false;
        }

        // The saved level goes into the control; a value of 0 means the level filter was off.
        _comNumControl.value = chatSetting[ChatSetting.Level];
    }

    public override void OnShow(object obj = null)
    {
        this.ReadSetting();
        // The range is applied again with the current _curLevel once the saved settings are
        // loaded.
        _comNumControl.SetRange(999, _curLevel);
    }
}
