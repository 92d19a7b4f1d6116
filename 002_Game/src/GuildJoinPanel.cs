/*
 * Hosts the guild join view on page 0 and the create view on page 1 under one page controller,
 * with shared background, close button and mask. While the quit cooldown is running, a one-second
 * timer updates a countdown label and stops itself once the time has passed. Hiding the panel
 * stops the timer. When the player's guild info changes, the panel closes after a short delay and
 * opens the guild members panel.
 */
using FairyGUI;
using LitJson;
using UnityEngine;
using Callback = FairyGUI.EventCallback0;
using DG.Tweening;


/// <summary>
/// 工会创建/加入 页面（一套Ui 2个面板） 加入Index：0，创建玩家Index：1
/// </summary>
public class GuildJoinPanel : UIPanelBase
{
    private MidGuildJoinPanel _midGuildJoinPanel;
    private int _pageType;
    private Timer _timer;

    public override void OnInitUIMid()
    {
        _midGuildJoinPanel = new MidGuildJoinPanel(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitBackImg(_midGuildJoinPanel.viewBg.GetChild("imgBg").asLoader, "UI/AABigPic/common_bg.png");
        InitPageController(_midGuildJoinPanel.cUi);
        InitBtnClose(_midGuildJoinPanel.viewBg.GetChild("btnClose").asButton);
        InitMaskLayer();

        // The dictionary keys match the page controller indices, and Awake binds each view to its
        // tab button and container.
        dictPage.Add(1, new GuildCreateView());
        dictPage.Add(0, new GuildJoinView());
        dictPage[0].Awake(0, _midGuildJoinPanel.btnTab1, _midGuildJoinPanel.viewJoin);
        dictPage[1].Awake(1, _midGuildJoinPanel.btnTab2, _midGuildJoinPanel.viewCreate);
    }

    private void ChangePage(EventContext context = null)
    {
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
        CheckTime();
    }

    public override void OnHide()
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
        StopTimer();
    }

    #region 监听服务器返回
    private void HideWhenEnterGuild(object obj = null)
    {
        // Closes after a 0.1 s DOTween delay instead of during the event callback.
        DOVirtual.DelayedCall(0.1f, DoHide);
    }

    private void DoHide()
    {
        Hide();
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildMembersManagedPanel);
    }
    #endregion

    #region 退会CD

    private void CheckTime()
    {
        // The remaining cooldown in seconds is the end timestamp minus the current server time.
        var time = GuildModel.Instance.GetQuitGuildCDEndTime() - TimeManager.Instance.ServerTimeSecInt;
        if (time > 0)
        {
            // Stopping any existing timer first prevents a second one from running when the panel
            // is shown again.
            StopTimer();
            _timer = TimeManager.Instance.StartTimer(0, 1, OnTimer);
        }
        else
        {
            _midGuildJoinPanel.txtTime.text = "";
        }
    }

    private void OnTimer(float arg1, bool arg2)
    {
        // Recomputes the remaining time on each tick. At zero or below it clears the text and
        // stops its own timer.
        var time = GuildModel.Instance.GetQuitGuildCDEndTime() - TimeManager.Instance.ServerTimeSecInt;
        if (time > 0)
        {
            _midGuildJoinPanel.txtTime.text = LanguageManager.GetFormat("Guild_Ui_34", TimeManager.Instance.GetCountdownTime2((int)GuildModel.Instance.GetQuitGuildCDEndTime(), false));//退会收不了工会之类
        }
        else
        {
            _midGuildJoinPanel.txtTime.text = "";
            StopTimer();
        }
    }

    private void StopTimer()
    {
        // Nulling the field lets CheckTime and OnHide call this safely whether or not a timer is
        // running.
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }
    #endregion

    public override void OnAddUIListener()
    {
        // A change to the player's guild info is treated as having joined or created a guild,
        // which closes this panel.
        AddListener(UIEventType.GuildMyGuildInfoChange, HideWhenEnterGuild);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.GuildMyGuildInfoChange, HideWhenEnterGuild);
    }
}
