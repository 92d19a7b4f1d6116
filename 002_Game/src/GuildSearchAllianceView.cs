/*
 * Lets the player look up another guild by numeric id and invite it, with a 10-second server-time
 * cooldown between searches. OnClickFind checks the input and sends the search. The reply arrives
 * as OnSearchGuildFriendAck, and UpdateGuildShow switches ctResult to the not-found or found page
 * and stores the guild for the invite button. Showing the panel or pressing back returns to the
 * input page and forgets the last result.
 */
using System;
using GameCmd.Guild;

public class GuildSearchAllianceView : UIPanelBase {

    private MidGuildSearchAllianceView _uiMid;

    /// <summary>
    /// Server time in seconds of the last search sent; its starting value of 0 lets the first
    /// search through.
    /// </summary>
    private int _lastFindTime = 0;
    private GuildFriendData _findGuild = null;
    FairyGUI.GButton _btnInvite;
    CommmonBgCom2 _viewBg;
    public override void OnInitUIMid() {
        _uiMid = new MidGuildSearchAllianceView(view);
    }

    public override void OnCreate(object obj = null) {
        InitMaskLayer();
        _uiMid.btnFind.onClick.Set(OnClickFind);
        _btnInvite = _uiMid.guildItem.GetChild("btnInvite").asButton;
        _btnInvite.onClick.Set(OnClickInvite);
        _uiMid.btnBack.onClick.Set(OnClickBack);
        _viewBg = _uiMid.viewBg as CommmonBgCom2;
        _viewBg.Init(this, "");
    }

    private void OnClickBack(FairyGUI.EventContext context)
    {
        _findGuild = null;
        _uiMid.ctResult.selectedIndex = 0;
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        _findGuild = null;
        _uiMid.ctResult.selectedIndex = 0;
    }

    private void OnClickFind(FairyGUI.EventContext context) {
        if (string.IsNullOrEmpty(_uiMid.inputFindId.text))
        {
            return;
        }
        uint guildId;
        // Non-numeric, negative or out-of-range ids are ignored without a tip.
        if (uint.TryParse(_uiMid.inputFindId.text, out guildId) == false)
        {
            return;
        }

        // The already-friend and own-guild checks run before the cooldown check, so a rejected id
        // does not start the cooldown.
        if (Singleton<GuildModel>.Instance.IsMyGuildFriend(guildId))
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_68");
            return;
        }

        if (Singleton<GuildModel>.Instance.GetGuildId() == guildId)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_67");
            return;
        }

        // Example: last search at 1000 and now 1004 gives timeCd 6, so the tip reports 6; from
        // 1010 on the search goes through.
        int timeCd = _lastFindTime + 10 - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (timeCd > 0) {
            Singleton<ToolManager>.Instance.ShowLineTip(
                (LanguageManager.GetFormat("Guild_Tishi_65", timeCd)));
            return;
        }
        Singleton<GuildModule>.Instance.SendGuildFriendOpt(UInt32.Parse(_uiMid.inputFindId.text), EnumGuildFriendOptType.SearchGuild);
        // The cooldown starts only once a request is actually sent.
        _lastFindTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
    }

    private void UpdateGuildShow(object obj) {
        if (obj == null) {
            // A null payload means no guild matched and shows page 1 with no stored guild;
            // otherwise page 2 shows the guild's name and id.
            _uiMid.ctResult.selectedIndex = 1;
            _findGuild = null;
        }
        else
        {
            _uiMid.ctResult.selectedIndex = 2;
            _findGuild = obj as GuildFriendData;
            _uiMid.guildItem.title = LanguageManager.GetFormat("Guild_Ui_42", _findGuild.guildName, _findGuild.guildId);
        }
    }

    private void OnClickInvite(FairyGUI.EventContext context) {
        Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("Guild_Tishi_69"),
            () =>
            {
                // Runs only from the confirm action of the OK/Cancel dialog and uses the guild
                // stored by the last search result.
                Singleton<GuildModule>.Instance.SendGuildFriendOpt(_findGuild.guildId, EnumGuildFriendOptType.Invite, _findGuild.guildName);            
            }, null, UIParamTipCheck.CtType.OkAndCancel);
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnSearchGuildFriendAck, UpdateGuildShow);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnSearchGuildFriendAck, UpdateGuildShow);
    }
}
