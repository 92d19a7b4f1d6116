/*
 * Refreshes the chat list from ChatModule whenever the channel page, the window page or a relevant
 * message changes. The list always shows the current snapshot of the selected channel. The channel
 * is never stored. CurChatType reads it from cChannel's selected page through Channels, so
 * cChannel's pages and the Channels array must stay in the same order. Outside UI events drive the
 * window through OnChatSwitch and OnChatMsg. The send button runs a chain of checks before handing
 * text to ChatModule.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 主聊天窗口：随主界面一起显示，cShow 页 0 展开、页 1 收起。点主界面的聊天条（OnChatSwitch）展开或收起，
/// 带 GameData {"chatType","txtChat"} 时切到那个频道并填好输入框。cChannel 的页按 Channels 的顺序选频道（频道页签在包里关联它）；
/// 皮肤、设置、过滤按钮打开 ChatSkinView、ChatSettingView、ChatFilterView。
/// </summary>
public class ChatView : UIPanelBase
{
    /// <summary>
    /// cChannel 各页对应的频道
    /// </summary>
    private static readonly ChatType[] Channels = { ChatType.World, ChatType.Near, ChatType.Family, ChatType.Team, ChatType.System };

    /// <summary>
    /// Null until OnInitUIMid runs, and every other member dereferences it, so OnInitUIMid must
    /// come before OnCreate and OnShow.
    /// </summary>
    private MidChatView _uiMid;
    /// <summary>
    /// The list's provider and renderer index into this list, so numItems must be reset from its
    /// Count each time the list is replaced, as OnUpdateChat does.
    /// </summary>
    private List<ChatInfoClass> _chatInfos = new List<ChatInfoClass>();

    private ChatType CurChatType
    {
        // The selected page must be 0 to 4; for example page 3 gives ChatType.Team and page 0
        // gives ChatType.World.
        get { return Channels[_uiMid.cChannel.selectedIndex]; }
    }

    public override void OnInitUIMid()
    {
        _uiMid = new MidChatView(view);
    }

    public override void OnCreate(object obj = null)
    {
        // Set replaces any handler already attached rather than adding another, so running
        // OnCreate again does not make a click fire twice.
        _uiMid.btnSend.onClick.Set(OnClickSend);
        _uiMid.btnFace.onClick.Set(OnClickFace);
        _uiMid.btnClose.onClick.Set(OnChatHide);
        _uiMid.btnSkin.onClick.Set(() => MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChatSkinView));
        _uiMid.btnSetting.onClick.Set(() => MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChatSettingView));
        _uiMid.btnFilter.onClick.Set(() => MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChatFilterView));
        _uiMid.inputChat.onFocusOut.Set(OnInputFocusOut);
        // Switching a channel tab re-reads the list for the newly selected channel.
        _uiMid.cChannel.onChanged.Set(() => OnUpdateChat());
        // The list is made virtual before numItems is first assigned in OnShow; only visible rows
        // get components, and those are recycled as the list scrolls.
        _uiMid.listChat.SetVirtual();
        // With an item provider, each row can use a different resource, so rows for the player's
        // own messages and for other players' messages can look different.
        _uiMid.listChat.itemProvider = OnChatProvider;
        _uiMid.listChat.itemRenderer = OnChatRender;
    }

    /// <summary>
    /// pageIdx 选 cShow 的页：主界面每次显示时传 1，聊天窗口收起
    /// </summary>
    public override void OnShow(int pageIdx, object obj = null)
    {
        // The base class runs first, then the page is applied, and the list is re-read each time
        // the panel is shown.
        base.OnShow(pageIdx, obj);
        _uiMid.cShow.selectedIndex = pageIdx;
        OnUpdateChat();
    }

    /// <summary>
    /// 收起聊天窗口
    /// </summary>
    public void OnChatHide()
    {
        // Page 1 is the collapsed state; the channel and the input text are left as they are.
        _uiMid.cShow.selectedIndex = 1;
    }

    private void OnChatSwitch(object obj = null)
    {
        // If there is no payload or it is not GameData, the else branch toggles the window instead
        // of opening a channel.
        GameData data = obj as GameData;
        if (data != null)
        {
            // chatType is unboxed as int, so the payload must store a boxed int. A ChatType.Family
            // value gives page 2; a type missing from Channels gives -1 and leaves the current
            // tab.
            int channel = System.Array.IndexOf(Channels, (ChatType)(int)data["chatType"]);
            if (channel >= 0)
            {
                _uiMid.cChannel.selectedIndex = channel;
            }
            // The input is overwritten even when the channel was not found.
            _uiMid.inputChat.text = (string)data["txtChat"];
            // A payload always expands the window, whatever its current page.
            _uiMid.cShow.selectedIndex = 0;
        }
        else
        {
            // Without a payload the window flips between expanded (0) and collapsed (1).
            _uiMid.cShow.selectedIndex = _uiMid.cShow.selectedIndex == 0 ? 1 : 0;
        }
        // Both branches refresh, because the channel may have changed in the first branch.
        OnUpdateChat();
    }

    private void OnChatMsg(object obj = null)
    {
        var info = obj as ChatInfoClass;
        // The list refreshes on any non-message payload, on every message while World is selected,
        // and otherwise only when the message type matches the tab. For example, a Family message
        // while viewing Team is ignored.
        if (info == null || CurChatType == ChatType.World || info.ChatType == (int)CurChatType)
        {
            OnUpdateChat();
        }
    }

    /// <summary>
    /// 重新读当前频道的聊天记录，滚到最新一条
    /// </summary>
    private void OnUpdateChat()
    {
        // The list is replaced rather than edited, so any index the list held into the old
        // snapshot is stale until numItems is set again.
        _chatInfos = Singleton<ChatModule>.Instance.GetChatsByType((int)CurChatType, null);
        // Setting numItems makes the virtual list re-render its visible rows from the new
        // snapshot.
        _uiMid.listChat.numItems = _chatInfos.Count;
        if (_chatInfos.Count > 0)
        {
            // Jumps to the newest entry without animation; the guard avoids index -1 on an empty
            // channel.
            _uiMid.listChat.ScrollToView(_chatInfos.Count - 1, false);
        }
    }

    private void OnInputFocusOut(EventContext context)
    {
        // On focus loss the text goes through GetTrimedString, so a later send sees the processed
        // text.
        _uiMid.inputChat.text = Singleton<ToolManager>.Instance.GetTrimedString(_uiMid.inputChat.text);
    }

    /// <summary>
    /// 跨服地图不能发；不允许发送时清空输入，含敏感词时保留输入
    /// </summary>
    private void OnClickSend(EventContext context)
    {
        // This check runs before the text is read, so on a cross-server map even an empty send
        // shows the tip and skips UpdateCache.
        if (Singleton<MapModel>.Instance.IsKFMap())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("FunOpenUnlock_Close_KuaFu");
            return;
        }
        var text = _uiMid.inputChat.text;
        // Empty input skips all checks and the send, but still reaches UpdateCache below.
        if (!string.IsNullOrEmpty(text))
        {
            // If sending is refused, the input is discarded and UpdateCache is not called.
            if (!Singleton<ChatModule>.Instance.IsCanSendChat(true, CurChatType))
            {
                _uiMid.inputChat.text = "";
                return;
            }
            // When a sensitive word is found, the text is kept so the player can edit it;
            // UpdateCache is skipped here too.
            if (Singleton<ToolManager>.Instance.IsContainsSensitiveWord(text, true))
            {
                return;
            }
            Singleton<ChatModule>.Instance.SendChatMsg(CurChatType, text);
            // The input is cleared only after SendChatMsg has been called.
            _uiMid.inputChat.text = "";
        }
        // Reached after a successful send and on empty input, never after the early returns above.
        Singleton<ChatModule>.Instance.UpdateCache("");
    }

    private void OnClickFace(EventContext context)
    {
        ParamChatEmojiShow par = new ParamChatEmojiShow();
        par.size = 56;
        // The emoji panel calls this back with the chosen emoji text.
        par.callBack = OnInsertEmoji;
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChatEmojiView, 0, false, par, true);
    }

    private void OnInsertEmoji(string txt)
    {
        // The emoji text is appended at the end of the input, not at the caret.
        _uiMid.inputChat.text += txt;
    }

    /// <summary>
    /// 自己的消息用 objChatMine，别人的用 objChatOther
    /// </summary>
    private string OnChatProvider(int index)
    {
        // The resource URL is chosen per row from IsMine; the virtual list recycles components per
        // URL, so the two row styles stay separate.
        return _chatInfos[index].IsMine ? "ui://Chat/objChatMine" : "ui://Chat/objChatOther";
    }

    private void OnChatRender(int index, GObject item)
    {
        GComponent compon = item as GComponent;
        // Rows that are not components are left unrendered.
        if (compon == null)
        {
            return;
        }
        ChatInfoClass chatInfo = _chatInfos[index];
        // Only BubbleId modulo 1000 selects the ctBubble page; for example BubbleId 2005 gives
        // page 5.
        compon.GetChild("bubbleCom").asCom.GetController("ctBubble").selectedIndex = chatInfo.ParseInfo.BubbleId % 1000;
        compon.GetChild("txtName").text = chatInfo.SendMan;
        (compon.GetChild("objPlayer").asCom as CommonPlayerHeadCom).SetData(chatInfo.ParseInfo.Job, chatInfo.ParseInfo.Sex, true, chatInfo.SendMan, chatInfo.SendLevel, false, chatInfo.ParseInfo.SendPlayerId);
        GRichTextField txtChat = compon.GetChild("txtChat").asRichTextField;
        // The text is assigned before the bubble is sized, because the size below reads the
        // measured text.
        txtChat.text = chatInfo.ParseInfo.ChatShow;
        compon.GetChild("txtLevel").asTextField.text = LanguageManager.GetFormat("CommonLvShow", chatInfo.SendLevel);
        var chatBg = compon.GetChild("bubbleCom");
        // The bubble grows with the text; for example, text measuring 200 by 40 gives a bubble of
        // 262 by 64.
        chatBg.width = txtChat.textWidth + 62;
        chatBg.height = txtChat.textHeight + 24;
    }

    public override void OnAddUIListener()
    {
        // Each handler added here must be removed in OnRemoveUIListener with the same delegate, or
        // events keep reaching a closed panel.
        AddListener(UIEventType.OnChatSwitch, OnChatSwitch);
        AddListener(UIEventType.ChatViewOnChatMsg, OnChatMsg);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnChatSwitch, OnChatSwitch);
        RemoveListener(UIEventType.ChatViewOnChatMsg, OnChatMsg);
    }
}
