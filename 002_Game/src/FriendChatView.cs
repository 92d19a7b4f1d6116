/*
 * Shows the private chat with whichever friend was last picked, as announced by the
 * FriendSelectPlayer broadcast. UpdateView stores that player, sets the header and buttons,
 * applies black-list state, and loads the conversation through OnUpdateChat. Incoming
 * ChatViewOnChatMsg events reload the list only when the message is to or from that player. The
 * chat list is virtual and uses two item templates, one for own messages and one for others,
 * chosen per index by OnChatProvider. Sending checks the map, the target's online state, the send
 * limit and sensitive words, in that order, before passing the text to ChatModule.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;
using LitJson;
using Game;
using Module.Relation;

public class FriendChatView : UIViewBase
{

    private MidFriendChatSubView _midFriendChatSubView;
    private ChatType             _curChatType;
    private List<ChatInfoClass>  _chatInfos;
    /// <summary>
    /// Cleared after every chat reload; none of the methods here fill it.
    /// </summary>
    private Dictionary<int, float> _chatIdxPosY;
    private RelationClassData _playerData;
    /// <summary>
    /// Furthest bottom edge scrolled to; OnChatScroll updates it only when the chat type is World.
    /// </summary>
    private float _maxPosY;
    public override void OnInitUIMid()
    {
        _midFriendChatSubView = new MidFriendChatSubView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _midFriendChatSubView.inputChat.onChanged.Set(OnInputChanged);
        _midFriendChatSubView.inputChat.onFocusIn.Set(OnInputFocusIn);
        _midFriendChatSubView.inputChat.onFocusOut.Set(OnInputFocusOut);
        _midFriendChatSubView.btnSend.onClick.Set(OnClickSend);
        _midFriendChatSubView.btnFace.onClick.Set(OnClickFace);
        _midFriendChatSubView.btnClear.onClick.Set(OnClickClear);
        _midFriendChatSubView.btnAdd.onClick.Set(OnClickAdd);
        _midFriendChatSubView.listChat.SetVirtual();
        // The provider must be set with the renderer so that the virtual list picks the mine/other
        // template before each row is rendered.
        _midFriendChatSubView.listChat.itemProvider = OnChatProvider;
        _midFriendChatSubView.listChat.itemRenderer = OnChatRender;
        _midFriendChatSubView.listChat.scrollPane.onScroll.Add(OnChatScroll);
        // Only OnCreate assigns the chat type here, so this view works on private chats, and
        // World-only branches stay idle.
        _curChatType = ChatType.Private;
        _chatInfos = new List<ChatInfoClass>();
        _chatIdxPosY = new Dictionary<int, float>();
        _maxPosY = 0;
    }

    private void OnChatMsg(object obj = null)
    {
        var info = obj as ChatInfoClass;
        // Messages of other chat types are ignored, and so is any message that arrives before a
        // player has been selected.
        if (info != null && info.ChatType == (int)_curChatType)
        {
            if (_playerData == null)
            {
                return;
            }
            if (_playerData.PlayerName == info.reciveMan || _playerData.PlayerName == info.SendMan)
            {
                OnUpdateChat(true, false);
            }
        }
    }

    private void OnUpdateChat(bool scrollToBot, bool rollAni)
    {
        if (_playerData == null)
        {
            return;
        }
        // Loading the conversation also marks it as read for that player.
        Singleton<FriendModel>.Instance.SetNoRead(_playerData.PlayerName, false);
        PrivateChatInfo chatInfo = Singleton<ChatModule>.Instance.GetPrivateChats(_playerData.PlayerName);
        if(chatInfo?.Chats != null)
        {
            _chatInfos = chatInfo.Chats;
            _midFriendChatSubView.listChat.numItems = _chatInfos.Count;
            // ctIsStranger is set only when chats exist: 0 for a best friend and 1 otherwise. With
            // no chats it keeps its previous state.
            bool isBestFriend = Singleton<FriendModel>.Instance.IsBestFriendById(_playerData.PlayerId);
            if (isBestFriend)
            {
                _midFriendChatSubView.ctIsStranger.selectedIndex = 0;
            }
            else
            {
                _midFriendChatSubView.ctIsStranger.selectedIndex = 1;
            }
        }
        else
            _midFriendChatSubView.listChat.numItems = 0;

        // Since _curChatType is Private, this condition holds whatever scrollToBot is, so a reload
        // always scrolls to the last message.
        if (_curChatType != ChatType.World || scrollToBot)
            _midFriendChatSubView.listChat.ScrollToView(_midFriendChatSubView.listChat.numItems - 1,rollAni);

        _chatIdxPosY.Clear();
    }

    private void OnInputChanged(EventContext context)
    {

    }

    private void OnInputFocusIn(EventContext context)
    {
       
    }

    private void OnInputFocusOut(EventContext context)
    {
        _midFriendChatSubView.inputChat.text = Singleton<ToolManager>.Instance.GetTrimedString(_midFriendChatSubView.inputChat.text);
    }

    private void OnClickSend(EventContext context)
    {
        // Sending is refused on a cross-server map and when the target's Online value is 0; both
        // cases show a tip and keep the typed text.
        if (Singleton<MapModel>.Instance.IsKFMap())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("FunOpenUnlock_Close_KuaFu");
            return;
        }

        if (_playerData.Online == 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Friend_Chat_Notice_1");
            return;
        }
        var text = _midFriendChatSubView.inputChat.text;
        if (!string.IsNullOrEmpty(text))
        {

            // When the send limit blocks a message the input is cleared, but a sensitive-word hit
            // returns with the text left in place so the player can edit it.
            if (!Singleton<ChatModule>.Instance.IsCanSendChat(true,_curChatType))
            {
                _midFriendChatSubView.inputChat.text = "";
                return;
            }
            if (Singleton<ToolManager>.Instance.IsContainsSensitiveWord(text,true))
            {
                return;
            }
            Singleton<ChatModule>.Instance.SendChatMsg(_curChatType, text, 0, _playerData.PlayerName);
   
            _midFriendChatSubView.inputChat.text = "";
        }
        // Runs for an empty input and after a send or a failed check, but not after the map or
        // online refusals above.
        Singleton<ChatModule>.Instance.UpdateCache("");
    }

    private void OnInsertEmoji(string txt)
    {
        _midFriendChatSubView.inputChat.text += txt;
    }

    private void OnClickFace(EventContext context)
    {
        ParamChatEmojiShow par = new ParamChatEmojiShow();
        // Passes the emoji size and a callback that appends the chosen emoji to the input text.
        par.size = 56;
        par.callBack = OnInsertEmoji;

        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChatEmojiView, 0, false, par,true);
    }

    private void OnClickClear(EventContext context)
    {
        Singleton<ChatModule>.Instance.ClearPrivateInfos(_playerData.PlayerName);
        OnUpdateChat(true, false);
    }

    private void OnClickAdd(EventContext context)
    {
        Singleton<FriendModel>.Instance.SendAddBestFriend(_playerData.PlayerName);
    }
    private string OnChatProvider(int index)
    {
        // Template is chosen by IsMine, so the renderer reads mine-only children only when IsMine
        // is set.
        if (_chatInfos[index].IsMine)
        {
            return "ui://Chat/objChatMine";
        }
        else
        {
            return "ui://Chat/objChatOther";
        }
    }

    private void OnChatRender(int index, GObject item)
    {
        GComponent compon = item as GComponent;
        if (compon != null)
        {
            ChatInfoClass chatInfo = _chatInfos[index];
            // Bubble style comes from the remainder of BubbleId after dividing by 1000; for
            // example, 1003 picks controller page 3.
            compon.GetChild("bubbleCom").asCom.GetController("ctBubble").selectedIndex = chatInfo.ParseInfo.BubbleId % 1000;
            compon.GetChild("txtName").text = chatInfo.SendMan;
            (compon.GetChild("objPlayer").asCom as CommonPlayerHeadCom).SetData(chatInfo.ParseInfo.Job, chatInfo.ParseInfo.Sex, true, chatInfo.SendMan, chatInfo.SendLevel,false, chatInfo.ParseInfo.SendPlayerId);
            GRichTextField txtChat = compon.GetChild("txtChat").asRichTextField;
            txtChat.text = chatInfo.ParseInfo.ChatShow;
            compon.GetChild("txtLevel").asTextField.text = LanguageManager.GetFormat("CommonLvShow", chatInfo.SendLevel);
            //避免自己的消息富文本显示缩放为零
            if (chatInfo.IsMine)
            {
                // Own short messages are right-aligned, while those taller than 60 are
                // left-aligned. The text is set again after the alignment change so that it lays
                // out under the new alignment.
                if (txtChat.height > 60)
                {
                    txtChat.align = AlignType.Left;
                }
                else
                {
                    txtChat.align = AlignType.Right;
                }
                txtChat.text = chatInfo.ParseInfo.ChatShow;
            }
            var chatBg = compon.GetChild("bubbleCom");
            // The bubble is sized from the laid-out text plus fixed padding: 62 wider and 24
            // taller, so 200x40 text gives a 262x64 bubble.
            chatBg.width = txtChat.asTextField.textWidth + 62;
            chatBg.height = txtChat.asTextField.textHeight + 24;
            if (!chatInfo.IsMine)
            {
                // For others' messages the translate button is hidden and the translation
                // controller is reset to 0 on every render, because rows are reused.
                GLabel translationInputLabel = compon.GetChild("labTrans").asLabel;
                GButton translationBtn = compon.GetChild("btn_trans").asButton;
                Controller translationController = compon.GetController("ctTrans");
                translationBtn.visible = false;
                translationController.selectedIndex = 0;
            }
        }
    }

    private void OnChatScroll(EventContext context)
    {
        if (_curChatType == ChatType.World)
        {
            // Samples the scroll position every tenth frame, and only for World chat, keeping the
            // largest bottom edge reached.
            if (Time.frameCount % 10 == 0)
            {
                _maxPosY = Mathf.Max(_maxPosY, _midFriendChatSubView.listChat.scrollPane.posY + _midFriendChatSubView.listChat.scrollPane.viewHeight);
            }
        }
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        
    }

    public override void OnHide()
    {
    }

    public override void OnEnable()
    {
        
    }

    public override void OnDisable()
    {
       
    }

    public void UpdateView(object obj)
    {
        var data = obj as RelationClassData;
        if (data != null)
        {
            // A non-null player shows the chat page (cUi 1). A null or non-relation payload
            // switches back to the empty page (cUi 0).
            _playerData = data;
            if (_playerData == null)
            {
                _midFriendChatSubView.cUi.selectedIndex = 0;
              
            }
            else
            {
                _midFriendChatSubView.cUi.selectedIndex = 1;
                _midFriendChatSubView.labName.text = _playerData.PlayerName;
                // Add is shown only when the player is neither a best friend nor blacklisted, and
                // Clear is hidden for blacklisted players.
                _midFriendChatSubView.btnAdd.visible = !Singleton<FriendModel>.Instance.IsBestFriendById(_playerData.PlayerId) && !Singleton<FriendModel>.Instance.IsBlack(_playerData.PlayerId);
                _midFriendChatSubView.btnClear.visible = !Singleton<FriendModel>.Instance.IsBlack(_playerData.PlayerId);
                // State is applied before the chat reload, because UpdateStateView also clears the
                // input text.
                UpdateStateView();
                OnUpdateChat(true, false);
            }
        }
        else
        {
            _midFriendChatSubView.cUi.selectedIndex = 0;
        }
    }

    private void UpdateStateView(object obj = null)
    {
        if (_playerData == null)
            return;
        // A blacklisted player gets a non-touchable input, send controller page 1 and a notice
        // prompt. Otherwise input is re-enabled and the prompt emptied; both paths clear typed
        // text.
        if (Singleton<FriendModel>.Instance.IsBlack(_playerData.PlayerId))
        {
            _midFriendChatSubView.inputChat.touchable = false;
            _midFriendChatSubView.cSend.selectedIndex = 1;
            _midFriendChatSubView.inputChat.text = "";
            _midFriendChatSubView.inputChat.promptText = LanguageManager.Get("Friend_Chat_Notice_2");
        }
        else
        {
            _midFriendChatSubView.inputChat.touchable = true;
            _midFriendChatSubView.cSend.selectedIndex = 0;
            _midFriendChatSubView.inputChat.text = "";
            _midFriendChatSubView.inputChat.promptText = "";
        }
    }
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.ChatViewOnChatMsg, OnChatMsg);
        AddListener(UIEventType.FriendSelectPlayer, UpdateView);
        AddListener(UIEventType.FriendBlackListChange, UpdateStateView);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.ChatViewOnChatMsg, OnChatMsg);
        RemoveListener(UIEventType.FriendSelectPlayer, UpdateView);
        RemoveListener(UIEventType.FriendBlackListChange, UpdateStateView);
    }
}
