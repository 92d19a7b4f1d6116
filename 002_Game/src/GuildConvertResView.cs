/*
 * Lets a member with act authority convert guild radiance into Okla score. OnShow caps the number
 * control at the current radiance and reads the conversion rate from global config. The
 * typed-input popup writes its result back into the same control. Confirming sends the count
 * multiplied by the rate and hides the panel.
 */
using FairyGUI;
using Game;

/// <summary>
/// 军团资源兑换UI
/// </summary>
public class GuildConvertResView : UIPanelBase
{
    private MidGuildConvertResView _uiMid;
    private CommmonBgCom3 _comBg;
    private CommonNumberControlCom _numCtrl;
    private int _convertRate; //兑换比

    public override void OnInitUIMid()
    {
        // OnCreate reads _uiMid, so this must run first.
        _uiMid = new MidGuildConvertResView(view);
    }

    public override void OnCreate(object obj = null)     //UI初始化
    {
        InitMaskLayer();
        view.Center();
        _comBg = _uiMid.comBg as CommmonBgCom3;
        _comBg.Init(this);

        _numCtrl = new CommonNumberControlCom(_uiMid.comNumCtrl);
        _uiMid.btnConfirm.onClick.Set(OnClickConfirm);
        _uiMid.btnInput.onClick.Set(OnClickInput);
    }

    private void OnClickInput(EventContext context)
    {
        if (!Singleton<GuildModel>.Instance.IsHaveActAuthority())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_50");  //权限不足
            return;
        }

        // The input popup is capped at the radiance held at click time.
        var availableNum = (int)Singleton<GuildModel>.Instance.GetGuildRadiance();   //可兑换的个数
        Singleton<ToolManager>.Instance.ShowNumInput(OnInputNum, availableNum);
    }

    private void OnClickConfirm(EventContext context)
    {
        if (!Singleton<GuildModel>.Instance.IsHaveActAuthority())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_50");  //权限不足
            return;
        }
        if ((int)Singleton<GuildModel>.Instance.GetGuildRadiance() == 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_78");    //没有可兑换的悠克拉光辉
            return;
        }
        // E.g. 3 chosen at rate 10 sends 30; the rate is only set in OnShow.
        Singleton<GuildModule>.Instance.SendBuyGuildOklaScore((uint)(_numCtrl.value * _convertRate));
        Hide();
    }

    private void OnInputNum(int num)
    {
        _numCtrl.value = num;
    }

    public override void OnShow(object obj = null)
    {
        int availableNum = (int)Singleton<GuildModel>.Instance.GetGuildRadiance();   //可兑换的个数
        // The upper bound is read once per show and is not refreshed while the panel stays open.
        _numCtrl.SetRange(availableNum, 1, 1, true);

        _convertRate = GlobalDao.GetGlobal().KingGoldToOklaScoreCount;
        _uiMid.txtContent.text = LanguageManager.GetFormat("Guild_Tishi_77", _convertRate);
    }
}
