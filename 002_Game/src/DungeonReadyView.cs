/*
 * Shows the team ready-check panel for a dungeon: a 30-second countdown bar, one entry per team
 * member with an agreed state, and Ready and Cancel buttons. OnShow takes a (dungeon id, member
 * list) tuple, starts the tween and may auto-confirm depending on a setting. OnDungeonReady events
 * replace the member list and redraw it. When the countdown ends, the panel hides and sends a
 * cancel if the local player has not confirmed; Cancel sends a refusal and hides at once.
 */
using FairyGUI;
using System.Collections.Generic;
using NetCmd;
using Proto;
using UnityEngine;
using LGame;
using TALNEZOGame;
using Module.Team;

public class DungeonReadyView : UIPanelBase
{
    private MidDungeonReadyView _uiMid;
    private CommmonBgCom2 _commmonBgCom2;

    private uint _dungeonId;
    private List<TeamMemberInfo> _members;
    /// <summary>
    /// The countdown tween. KillTw must run before a new one starts, and again on disable, so that
    /// no old tween keeps updating the bar or firing a timeout.
    /// </summary>
    private GTweener _tw;

    public override void OnInitUIMid()
    {
        _uiMid = new MidDungeonReadyView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _commmonBgCom2 = _uiMid.bgview as CommmonBgCom2;
        _commmonBgCom2.Init(this);

        // The bar runs on a 0–10000 scale, and the tween drains it from that maximum to 0.
        _uiMid.barTime.max = 10000;
        _uiMid.btnReady.onClick.Add(OnClickReady);
        _uiMid.btnCancel.onClick.Add(OnClickCancel);
    }

    public override void OnShow(object obj = null)
    {
        // obj must be a (uint, List<TeamMemberInfo>) tuple; any other type fails this cast.
        var showArgs = ((uint, List<TeamMemberInfo>))obj;
        _dungeonId = showArgs.Item1;
        _members = showArgs.Item2;       

        KillTw();
        // GTween durations are in seconds, so the bar empties over 30 seconds and then
        // OnTwComplete runs.
        _tw=GTween.To((float)_uiMid.barTime.max, 0, 30);
        _tw.OnUpdate(OnTwUpdate);
        _tw.OnComplete(OnTwComplete);

        DuplicateMeta meta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, (int)_dungeonId) as DuplicateMeta;
        if (meta != null)
        {
            // Tower dungeons use a generic type name in the title instead of the dungeon's own
            // title.
            if (meta.Type == EnumDungeonType.Tower)
            {
                _uiMid.bgview.title = LanguageManager.GetFormat("DungeonReady_1", LanguageManager.Get("DungeonTypeName_203"));
            }
            else
            {
                _uiMid.bgview.title = LanguageManager.GetFormat("DungeonReady_1", meta.Title);
            }
        }
        UpdateUI();

        // With the auto-prepare setting on, the ready reply is sent at once and the button is
        // disabled.
        if (Singleton<SettingModel>.Instance.GetBool(SystemType.DungeonPrepare))
        {
            OnClickReady();
        }
    }

    /// <summary>
    /// Relies on listPlayer being a non-virtual list, so that after numItems is set, GetChildAt(i)
    /// exists for each member. The local player is matched by hero name. Ready stays enabled only
    /// while that member's IsAgreeDM is 0, and it is disabled if the local player is not in the
    /// list.
    /// </summary>
    public void UpdateUI()
    {
        _uiMid.listPlayer.numItems = _members.Count;
        bool isMyReady = false;
        string name = Singleton<HeroModel>.Instance.GetHeroName();

        for (int i = 0; i < _members.Count; i++)
        {
            TeamMemberInfo info = _members[i];
            GButton btn = _uiMid.listPlayer.GetChildAt(i).asButton;
            btn.selected = info.IsAgreeDM == 1;

            GTextField txtName = btn.GetChild("title").asTextField;
            txtName.text = info.PlayerName;

            CommonPlayerHeadCom head = btn.GetChild("head").asCom as CommonPlayerHeadCom;
            head.SetData(info.Job,info.Sex);

            if (info.PlayerName == name)
            {
                isMyReady = info.IsAgreeDM == 0;
            }
        }

        _uiMid.btnReady.enabled = isMyReady;
    }

    private void OnTwComplete()
    {
        OnTimeOut();
    }

    private void OnTwUpdate()
    {
        if (_tw == null)
        {
            return;
        }
        _uiMid.barTime.value = _tw.value.d;
    }

    /// <summary>
    /// The Ready button is still enabled only if the player never confirmed. Only then is a refusal
    /// sent when time runs out.
    /// </summary>
    private void OnTimeOut()
    {
        Hide();
        if (_uiMid.btnReady.enabled)
        {
            OnClickCancel();
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        KillTw();
    }

    private void KillTw()
    {
        if (_tw != null)
        {
            // Passing false stops the tween without jumping to its end, so OnTwComplete does not
            // run and no cancel is sent.
            _tw.Kill(false);
            _tw = null;
        }
    }

    private void OnClickCancel(EventContext context = null)
    {
        Singleton<DungeonModule>.Instance.SendDungeonReady(_dungeonId, false);
        Hide();
    }

    private void OnClickReady(EventContext context = null)
    {
        Singleton<DungeonModule>.Instance.SendDungeonReady(_dungeonId, true);
        // Disabling the button blocks a second send. The panel stays open until it times out or is
        // hidden.
        _uiMid.btnReady.enabled = false;
    }

    private void OnReadyChange(object obj)
    {
        // The event payload replaces the whole member list; it must be a List<TeamMemberInfo>.
        _members = (List<TeamMemberInfo>)obj;
        UpdateUI();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnDungeonReady, OnReadyChange);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnDungeonReady, OnReadyChange);
    }
}
