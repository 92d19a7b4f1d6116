/*
 * Builds the basic settings tab. It shows the hero's portrait, name, level, server and UID, runs
 * account actions from a left button list, and mirrors a set of toggles and one combo box into
 * SettingModel. OnInitUIMid must run first, because it resolves the toggle and combo controls that
 * OnCreate then wires to handlers. OnShow calls UpdateUI, which reloads every control from
 * SettingModel or HeroModel and decides whether the character belongs to a merged server. That
 * decision is kept in _isMergeServer and later picks the text format used by OnClickCopy.
 */
using System.Collections.Generic;
using FairyGUI;
using LGame;
using SDK;
using UnityEngine;
using HotUpdate.Scripts.Modules;

// 基础设置
public class SettingBaseSubView : UISubViewBase
{
    /// <summary>
    /// Generated binding to the tab's layout; every control below is reached through it.
    /// </summary>
    MidSettingBaseSubView _uiMid;

    GButton _btnLock;             // 操作锁定
    GButton _btnStuck;            // 人物脱离卡死还原
    GButton _btnNotice;           // 公告
    GButton _btnCode;             // 兑换激活码
    GButton _btnChangePlayer;     // 更换角色
    GButton _btnRelaod;           // 重新加载
    GButton _btnLogoff;           // 注销

    GButton _btnLockJoystick;     // 锁定摇杆
    GButton _btnAutoRide;         // 自动骑乘
    GButton _btnDgPrepare;        // 副本准备
    GButton _btnTeamCalled;       // 组队相关提示
    GButton _btnOpenShake;        // 震动
    GButton _btnAutoAcceptTeamInvit;      // 自动接受组队邀请
    GComboBox _comboBoxSwitchTarget;      // 优先选择目标       
    GButton _btnShowHelm;         // 显示头盔
    GButton _btnEquipTipsPoup;    // 关闭提示框
    GButton _btnShowTitle;        // 显示称号

    /// <summary>
    /// Set only by UpdateUI and read by OnClickCopy, so the copy format follows the state from the
    /// last time the tab was shown.
    /// </summary>
    private bool _isMergeServer = false;

    /// <summary>
    /// Each setting row is a label container whose child named "btnToggle" (or "comboBox" for the
    /// target row) is the real control. These fields are filled here so that OnCreate can attach
    /// handlers to them.
    /// </summary>
    public override void OnInitUIMid()
    {
        _uiMid = new MidSettingBaseSubView(view);
        _btnLockJoystick = _uiMid.labLockJoystick.GetChild("btnToggle").asButton;
        _btnAutoRide = _uiMid.labAutoRide.GetChild("btnToggle").asButton;
        _btnDgPrepare = _uiMid.labDgPrepare.GetChild("btnToggle").asButton;
        _btnTeamCalled = _uiMid.labTeamCalled.GetChild("btnToggle").asButton;
        _btnOpenShake = _uiMid.labOpenShake.GetChild("btnToggle").asButton;
        _btnAutoAcceptTeamInvit = _uiMid.labAutoAcceptTeamInvit.GetChild("btnToggle").asButton;
        _comboBoxSwitchTarget = _uiMid.labSwitchTarget.GetChild("comboBox").asComboBox;
        _btnShowHelm = _uiMid.labShowHelm.GetChild("btnToggle").asButton;
        _btnEquipTipsPoup = _uiMid.labEquipTipsPoup.GetChild("btnToggle").asButton;
        _btnShowTitle = _uiMid.labShowTitle.GetChild("btnToggle").asButton;
    }

    public override void OnCreate(object obj = null)
    {
        // The left list buttons are found by the names btn1 to btn7, so the layout decides which
        // action each one gets.
        _btnLock = _uiMid.leftBtnList.GetChild("btn1") as GButton;
        _btnLock.onClick.Set(OnClickLock);
        _btnStuck = _uiMid.leftBtnList.GetChild("btn2") as GButton;
        _btnStuck.onClick.Set(OnClickStuck);
        _btnNotice = _uiMid.leftBtnList.GetChild("btn3") as GButton;
        _btnNotice.onClick.Set(OnClickNotice);
        _btnCode = _uiMid.leftBtnList.GetChild("btn4") as GButton;
        _btnCode.onClick.Set(OnClickCode);
        // The redeem-code button is hidden when GlobalVar.isChannelBanshu is set or SDKManager
        // reports IsIOSAudit; its click handler is still attached.
        if (GlobalVar.isChannelBanshu || SDKManager.Instance.IsIOSAudit())
        {
            _btnCode.visible = false;
        }
        _btnChangePlayer = _uiMid.leftBtnList.GetChild("btn5") as GButton;
        _btnChangePlayer.onClick.Set(OnClickChangePlayer);
        _btnRelaod = _uiMid.leftBtnList.GetChild("btn6") as GButton;
        _btnRelaod.onClick.Set(OnClickRelaod);
        _btnLogoff = _uiMid.leftBtnList.GetChild("btn7") as GButton;
        // Logoff, user agreement and privacy policy are shown together only when
        // GlobalVar.isChannelStore is set. Otherwise all three are hidden, and the logoff and link
        // buttons get no handlers.
        if (GlobalVar.isChannelStore)
        {
            _btnLogoff.visible = true;
            _btnLogoff.onClick.Set(OnClickLogoff);
            _uiMid.btnUserAgreement.visible = true;
            _uiMid.btnUserAgreement.onClick.Set(OnClickBtnUserAgreement);
            _uiMid.btnPrivacyPolicy.visible = true;
            _uiMid.btnPrivacyPolicy.onClick.Set(OnClickBtnPrivacyPolicy);
        }
        else
        {
            _btnLogoff.visible = false;
            _uiMid.btnUserAgreement.visible = false;
            _uiMid.btnPrivacyPolicy.visible = false;
        }

        _btnLockJoystick.onClick.Set(OnClickLockJoystick);
        _btnAutoRide.onClick.Set(OnClickAutoRide);
        _btnDgPrepare.onClick.Set(OnClickDungeon);
        _btnTeamCalled.onClick.Set(OnClickTeamCalled);
        _btnOpenShake.onClick.Set(OnClickBtnOpenShake);
        _btnAutoAcceptTeamInvit.onClick.Set(OnClickBtnAutoAcceptTeamInvit);
        _comboBoxSwitchTarget.items = new string[] { LanguageManager.Get("Setting_13"), LanguageManager.Get("Setting_14"), LanguageManager.Get("Setting_15") };
        // These value strings are what OnComboBoxSwitchTargetChanged stores and what UpdateUI
        // reads back with GetValue, so they must stay in step with the three item labels.
        _comboBoxSwitchTarget.values = new string[] { "0", "1", "2" };
        _comboBoxSwitchTarget.onChanged.Set(OnComboBoxSwitchTargetChanged);
        _btnShowHelm.onClick.Set(OnClickBtnShowHelm);
        _btnEquipTipsPoup.onClick.Set(OnClickEquipTipsPoup);
        _btnShowTitle.onClick.Set(OnClickShowTitle);

        // 复制角色信息
        _uiMid.btnCopy.onClick.Set(OnClickCopy);
    }

    /// <summary>
    /// Puts the hero's name, the server display name and the player id on the system clipboard
    /// using a localized format. When _isMergeServer is true, the "Setting_23" format is used with
    /// a fourth argument, the name of the hero's own server looked up by its ServerId. A tip then
    /// confirms the copy.
    /// </summary>
    private void OnClickCopy(EventContext context)
    {
        string serverName = GlobalVar.serverInfo.showName;

        if (_isMergeServer)     // 角色归属服显示
        {
            // 合服服务器名字从配置中取
            string mergeServerName = LoginModel.Instance.GetServerNameById(HeroModel.Instance.ServerId);
            GUIUtility.systemCopyBuffer = LanguageManager.GetFormat("Setting_23", HeroModel.Instance.GetHeroName(), serverName, HeroModel.Instance.GetPlayerId(), mergeServerName); // 角色名字：玩家名称\n服务器：所在区服\nUID：1234567\n所属区服：所属区服
        }
        else
        {
            GUIUtility.systemCopyBuffer = LanguageManager.GetFormat("Setting_8", HeroModel.Instance.GetHeroName(), serverName, HeroModel.Instance.GetPlayerId()); // 角色名字：玩家名称\n服务器：所在区服\nUID：1234567
        }
        ToolManager.Instance.ShowTipLineByLanguageId("Setting_3");
    }

    public override void OnShow(object obj)
    {
        UpdateUI();
    }

    public override void OnHide()
    {
    }

    /// <summary>
    /// Runs on every show, so the tab picks up changes made elsewhere each time it opens. The
    /// toggles reflect SettingModel values, except the helmet toggle, which reads the hero data
    /// because its changes go out as a request.
    /// </summary>
    private void UpdateUI()
    {
        _uiMid.icon.url = ToolManager.Instance.GetRoleHead(HeroModel.Instance.GetJob(), HeroModel.Instance.GetSex());
        _uiMid.name.text = HeroModel.Instance.GetHeroName();
        _uiMid.level.text = HeroModel.Instance.GetLevel().ToString();
        _uiMid.server.text = PlayerPrefs.GetString("serverName");
        _uiMid.uid.text = HeroModel.Instance.GetPlayerId();
        _uiMid.jobIcon.url = ToolManager.Instance.GetJobIconUrl(HeroModel.Instance.GetJob());
        _btnLockJoystick.selected = SettingModel.Instance.GetBool(SystemType.LockJoystick);
        _btnAutoRide.selected = SettingModel.Instance.GetBool(SystemType.AutoRide);
        _btnDgPrepare.selected = SettingModel.Instance.GetBool(SystemType.DungeonPrepare);
        _btnTeamCalled.selected = SettingModel.Instance.GetBool(SystemType.IgnoreRecruitInvite);
        _btnOpenShake.selected = SettingModel.Instance.GetBool(SystemType.OpenShake);
        _btnAutoAcceptTeamInvit.selected = SettingModel.Instance.GetBool(SystemType.AutoAcceptTeamInvit);
        _comboBoxSwitchTarget.value = SettingModel.Instance.GetValue(SystemType.SwitchTarget);
        _btnShowHelm.selected = HeroModel.Instance.heroData.IsShowHelm();
        _btnEquipTipsPoup.selected = SettingModel.Instance.GetBool(SystemType.EquipTipsNoPopup);
        _btnShowTitle.selected = SettingModel.Instance.GetBool(SystemType.ShowTitle);

        // 合服处理
        if (HeroModel.Instance.ServerId > 0 && HeroModel.Instance.ServerId != GlobalVar.serverInfo.serverId)
        {
            // 合服服务器名字从配置中取
            string mergeServerName = LoginModel.Instance.GetServerNameById(HeroModel.Instance.ServerId);

            _uiMid.hfServer.text = mergeServerName;
            _uiMid.groupMergeServer.visible = true;
            _isMergeServer = true;
        }
        else
        {
            _uiMid.groupMergeServer.visible = false;
            _isMergeServer = false;
        }
    }

    /// <summary>
    /// Stores the button's current selected state as "1" or "0" under the given setting key; every
    /// plain toggle handler below goes through here.
    /// </summary>
    private void ChangeBtnSet(SystemType type, GButton btn)
    {
        if (btn.selected)
        {
            SettingModel.Instance.SetValue(type, "1");
        }
        else
        {
            SettingModel.Instance.SetValue(type, "0");
        }
    }

    // 操作锁定
    private void OnClickLock()
    {
        UIMgr.Instance.ShowPanel(UIDefine.SettingLockView);
    }

    // 人物脱离
    private void OnClickStuck()
    {
        // Asks for confirmation first; only the confirm callback checks the timer.
        ToolManager.Instance.ShowCheck(null,LanguageManager.Get("SystemTip_1"), delegate
        {
            // Attr_Back_To_Town_Time is compared with the server clock in seconds. The transfer
            // bar runs and SendBackToTown is sent only once server time is strictly past it;
            // otherwise a tip shows that value formatted by ConvertSecToTimeStr.
            long time = HeroModel.Instance.GetIntProp(PropCode.Attr_Back_To_Town_Time);
            bool cantransfer = TimeManager.Instance.ServerTimeSecInt > time;
            if (cantransfer)
            {
                ToolManager.Instance.ShowTransferProgramBar(delegate
             {
                 SettingModule.Instance.SendBackToTown();
             }, -1, "MainViewTihsi_3");
            }
            else
            {
                string str = TimeManager.Instance.ConvertSecToTimeStr((int)time, true);
                ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("SystemTip_4", str));
            }
        });
    }

    // 公告
    private void OnClickNotice()
    {
        // Titles and contents are built as parallel lists from the "name" and "msg" entries of
        // each notice, so index j in both lists belongs to the same notice.
        var titles = new List<string>();
        var contents = new List<string>();
        List<Dictionary<string, object>> notice = LoginModule.Instance.noticeGroup;
        for (int j = 0; j < notice.Count; j++)
        {
            Dictionary<string, object> noticeDic = notice[j];
            titles.Add(noticeDic["name"].ToString());
            contents.Add(noticeDic["msg"].ToString());
        }
        ToolManager.Instance.ShowNotice(true, "", titles, contents);
    }

    // 领取激活码
    private void OnClickCode()
    {
        UIMgr.Instance.ShowPanel(UIDefine.SettingCodeView);
    }

    // 更换角色
    private void OnClickChangePlayer()
    {
        // Shows the transfer progress bar and only then asks GameModule to switch characters.
        // OnClickRelaod uses the same bar and text key but calls QuitGame instead.
        ToolManager.Instance.ShowTransferProgramBar(() =>
       {
           GameModule.Instance.TryChangePlayer();
       }, -1, "MainViewTihsi_6");
    }

    // 重新加载
    private void OnClickRelaod()
    {
        ToolManager.Instance.ShowTransferProgramBar(() =>
       {
           GameModule.Instance.QuitGame();
       }, -1, "MainViewTihsi_6");
    }

    // 注销账号
    private void OnClickLogoff()
    {
        // Fixed help text is shown in the interface help dialog under its own title. Nothing is
        // sent from this handler.
        string content = "您对我们产品服务中的个人信息享有多种方式控制权，包括：您可以访问、更正/修改、删除您的个人信息，也可以撤回之前作出的对您个人信息的同意，同时您也可以注销账号。为便于您行使您的上述控制权，我们在产品的相关功能页面为您提供了操作指引和操作设置，您可以自行进行操作，如您在操作过程中有疑惑或困难的可以通过客服反馈，我们会及时为您处理。\r\n现为您介绍如何注销账号\r\n（一）如您是通过第三方合作平台下载游戏，您可以在登录后，点击界面左侧悬浮球，在【设置】→【个人中心】→【账户管理】 →【安全中心】，输入密码后，即可注销账号。\r\n（二）如您是在官方渠道下载游戏，您可以在登录后，点击界面左侧悬浮球，进入客服反馈并回复“注销账号”，我们将在3-5个工作日内进行处理。\r\n（三）如您仍有疑问\r\n您可以通过电话方式联系我们，请求删除您的个人信息。\r\n注意：如您选择注销账号，当前账号下的游戏角色将封禁，角色中的数据、资产都将无法使用。且因注销账号造成的角色封禁无法撤销和恢复，请您谨慎操作！";
        ToolManager.Instance.ShowInterfaceHelpById(null, null, content, "注销账号");
    }

    // 用户协议
    private void OnClickBtnUserAgreement()
    {
        // The link opens only when a URL is set; a null or empty value makes the button do
        // nothing. The privacy handler below works the same way.
        var url = GlobalVar.userAgreementUrl;
        if (!string.IsNullOrEmpty(url))
            SDKManager.Instance.OpenURL(url);
    }

    // 隐私协议
    private void OnClickBtnPrivacyPolicy()
    {
        var url = GlobalVar.privacyPolicyUrl;
        if (!string.IsNullOrEmpty(url))
            SDKManager.Instance.OpenURL(url);
    }

    // 锁定摇杆
    private void OnClickLockJoystick()
    {
        ChangeBtnSet(SystemType.LockJoystick, _btnLockJoystick);
    }

    // 自动骑乘
    private void OnClickAutoRide()
    {
        ChangeBtnSet(SystemType.AutoRide, _btnAutoRide);
    }

    // 副本提示
    private void OnClickDungeon()
    {
        ChangeBtnSet(SystemType.DungeonPrepare, _btnDgPrepare);
    }

    // 组队相关提示
    private void OnClickTeamCalled()
    {
        ChangeBtnSet(SystemType.IgnoreRecruitInvite, _btnTeamCalled);
    }

    // 震动
    private void OnClickBtnOpenShake()
    {
        ChangeBtnSet(SystemType.OpenShake, _btnOpenShake);
    }

    // 自动接受组队邀请
    private void OnClickBtnAutoAcceptTeamInvit()
    {
        ChangeBtnSet(SystemType.AutoAcceptTeamInvit, _btnAutoAcceptTeamInvit);
    }

    // 优先选择目标
    private void OnComboBoxSwitchTargetChanged()
    {
        // Stores the selected value string ("0", "1" or "2"), not the index or the label.
        SettingModel.Instance.SetValue(SystemType.SwitchTarget, _comboBoxSwitchTarget.value);
    }

    // 头盔
    private void OnClickBtnShowHelm()
    {
        // The helmet choice is sent as a request instead of being stored in SettingModel; UpdateUI
        // reads it back from hero data.
        CharModule.Instance.ReqShowHelmet(_btnShowHelm.selected);
    }

    // 关闭提示框
    private void OnClickEquipTipsPoup(EventContext context)
    {
        ChangeBtnSet(SystemType.EquipTipsNoPopup, _btnEquipTipsPoup);
    }

    // 称号
    private void OnClickShowTitle(EventContext context)
    {
        ChangeBtnSet(SystemType.ShowTitle, _btnShowTitle);
    }
}
