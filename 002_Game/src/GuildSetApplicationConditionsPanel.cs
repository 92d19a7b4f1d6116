/*
 * Edits the guild's join conditions: a checkbox for first-come auto join and a minimum combat
 * value with plus and minus buttons. OnShow loads the current combatreq and autojoin values from
 * the guild base data. OK sends both through SendSetApplicationConditionsReq and then hides the
 * panel. Every read of the number goes through FuncCheckInputText, which resets unusable text to
 * 0.
 */
using NetCmd;

public class GuildSetApplicationConditionsPanel : UIPanelBase
{
    private MidGuildSetApplicationConditionsPanel _midGuildSetApplicationConditionsPanel;
    
    private FairyGUI.GTextField _checkBoxtitle;
    private FairyGUI.Controller _checkBoxSelectedIndex;
    
    private FairyGUI.GTextField _inputText;
    private FairyGUI.GButton _btnAdd;
    private FairyGUI.GButton _btnSub;

    private const int MaxNum = int.MaxValue; 

    public override void OnInitUIMid()
    {
        _midGuildSetApplicationConditionsPanel = new MidGuildSetApplicationConditionsPanel(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _midGuildSetApplicationConditionsPanel.btnNo.onClick.Set(OnBtnNo);
        _midGuildSetApplicationConditionsPanel.btnOk.onClick.Set(OnBtnOk);
        _midGuildSetApplicationConditionsPanel.lab1.text=LanguageManager.Get("GuildSetConditions_2");

        _checkBoxtitle =_midGuildSetApplicationConditionsPanel.checkBox.GetChild("title").asTextField;
        _checkBoxtitle.text=LanguageManager.Get("GuildSetConditions_3");
        _checkBoxSelectedIndex = _midGuildSetApplicationConditionsPanel.checkBox.GetController("button");


        _inputText = _midGuildSetApplicationConditionsPanel.proadd.GetChild("txtNum").asTextField;
        _inputText.text = "0";
        _btnAdd = _midGuildSetApplicationConditionsPanel.proadd.GetChild("btnAdd").asButton;
        _btnAdd.onClick.Set(OnBtnAdd);
        _btnSub = _midGuildSetApplicationConditionsPanel.proadd.GetChild("btnSub").asButton;
        _btnSub.onClick.Set(OnBtnSub);
    }

    private void OnBtnNo()
    {
        Hide();
    }

    private void OnBtnOk()
    {
        // Controller index 1 is the checked state; it is sent as the auto-join flag.
        bool selectTofirstCome= _checkBoxSelectedIndex.selectedIndex==1;
        int needCombat = FuncCheckInputText();

        Singleton<GuildModule>.Instance.SendSetApplicationConditionsReq(selectTofirstCome, needCombat);
        Hide();

    }

    private void OnBtnAdd()
    {
        int input = FuncCheckInputText();
        // Example: the text abc reads as 0 and becomes 1. In OnBtnSub, 0 becomes -1 and the second
        // CheckNum clamps it back to 0, so the buttons never go below zero.
        input = CheckNum(input) + 1;
        input = CheckNum(input);
        _inputText.text = input.ToString();
    }

    private void OnBtnSub()
    {
        int input = FuncCheckInputText();
        input =CheckNum(input ) - 1;
        input = CheckNum(input);
        _inputText.text = input.ToString();
    }

    /// <summary>
    /// 检查输入框的合法性
    /// </summary>
    /// <returns></returns>
    private int FuncCheckInputText()
    {
        // Empty text becomes 0, which then parses to 0 below.
        if (string.IsNullOrEmpty(_inputText.text))
        {
            _inputText.text = "0";
        }

        int needCombat ;
        // Text that cannot be parsed or is out of int range is rewritten to 0 and read as 0;
        // negative numbers pass through here and only CheckNum clamps them.
        if (int.TryParse(_inputText.text, out needCombat) == false)
        {
            _inputText.text = "0";
            return 0;
        }

        return needCombat;
    }

    /// <summary>
    /// 检查数字合法性
    /// </summary>
    /// <returns></returns>
    public static int CheckNum(int?  num)
    {
        // Null maps to 0 and negatives are clamped to 0; other values pass unchanged.
        if (!num.HasValue)
        {
            return 0;
        }

        num = num < 0 ? 0 : num;
        return (int)num;
    }


    public override void OnShow(int pageIdx, object obj = null) {

        var guildBaseData = Singleton<GuildModel>.Instance.GetBaseData();

        if (guildBaseData !=null)
        {
            // Missing keys default to 0 for both fields; with no base data, the fields keep their
            // previous values.
            _inputText.text = guildBaseData.Property.ContainsKey("combatreq")? guildBaseData.Property["combatreq"].ToString():"0";
            _checkBoxSelectedIndex.selectedIndex = guildBaseData.Property.ContainsKey("autojoin") ? (int)guildBaseData.Property["autojoin"] : 0;

        }

    }
}
