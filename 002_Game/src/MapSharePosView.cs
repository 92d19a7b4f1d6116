/*
 * Lets the player post a clicked map position to a chat channel. OnShow takes the clicked world
 * position as a Vector3 and keeps it in _clickPos. Each of the four buttons wired in OnCreate
 * calls OnClickSharePos with its own channel. That method checks membership and closes this popup
 * and the map panel. It then builds a position payload and display text, caches the pair with
 * ChatModule and broadcasts OnChatSwitch with the channel and text.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 地图分享位置
/// </summary>
public class MapSharePosView : UIPanelBase
{
private GButton _btnWorld;
        private GButton _btnGuild;
        private GButton _btnTeam;
        private GButton _btnGuildFriend;
        private Vector3 _clickPos;
        private MidMapSharePosView _uiMid;

        public override void OnInitUIMid()
        {
            _uiMid = new MidMapSharePosView(view);
        }

        public override void OnCreate(object obj = null)
        {
            _btnWorld = _uiMid.btnList.GetChild("btnWorld").asButton;//世界
            _btnGuild = _uiMid.btnList.GetChild("btnGuild").asButton;//公会
            _btnTeam = _uiMid.btnList.GetChild("btnTeam").asButton;//队伍
            _btnGuildFriend = _uiMid.btnList.GetChild("btnGuildFriend").asButton;//盟友

            _btnWorld.onClick.Set(() => { OnClickSharePos(ChatType.World); });
            _btnGuild.onClick.Set(() => { OnClickSharePos(ChatType.Family); });
            _btnTeam.onClick.Set(() => { OnClickSharePos(ChatType.Team); });
            _btnGuildFriend.onClick.Set(() => { OnClickSharePos(ChatType.GuildFriend); });
        }

        public override void OnShow(object obj = null)
        {
            // Without a position there is nothing to share, so the popup closes at once.
            if (obj == null)
            {
                Hide();
                return;
            }

            _clickPos = (Vector3)obj;
            ShowPopup();

            // The allies button shows only when the guild friend list has at least one entry; the
            // other three buttons are left as they are.
            _btnGuildFriend.visible = Singleton<GuildModel>.Instance.GetGuildFriendList().Count > 0;
        }

        /// <summary>
        /// 分享位置
        /// </summary>
        private void OnClickSharePos(ChatType chatType)
        {
            // Only the guild and team channels require membership; world and allies go straight
            // through.
            if (chatType == ChatType.Family)
            {
                if (!Singleton<GuildModel>.Instance.HasGuild())
                {
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ChatTip_5");
                    return;
                }
            }
            else if (chatType == ChatType.Team)
            {
                if (!Singleton<TeamModel>.Instance.HasTeam())
                {
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ChatTip_6");
                    return;
                }
            }

            Hide();
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.MapView, false);
            // The payload starts as the map code and the raw float coordinates, for example
            // "12,10.5,0,-3.2", and the ChatView_4 format below wraps it.
            var pos = $"{Singleton<MapModel>.Instance.mapCode},{_clickPos.x},{_clickPos.y},{_clickPos.z}";

            var mapCode = Singleton<MapModel>.Instance.mapCode;
            var mapMeta = Singleton<DaoManager>.Instance.Query(DBName.MapDB, mapCode) as MapMeta; 
            // Casting to int truncates toward zero, so 10.5 shows as 10 and -3.2 as -3; y is left
            // out of the shown numbers but stays in the payload.
            pos = LanguageManager.GetFormat("ChatView_4", pos, mapMeta.MapName, (int)_clickPos.x, (int)_clickPos.z);
            var shareTxt = LanguageManager.GetFormat("ChatView_5", mapMeta.MapName, (int)_clickPos.x, (int)_clickPos.z);
            // The plain share text is cached together with its payload, so the text broadcast
            // below can be matched back to the position.
            Singleton<ChatModule>.Instance.AddCacheItemInfo(shareTxt, pos);
            GameData data = new GameData();
            data["chatType"] = (int)chatType;
            data["txtChat"] = shareTxt;
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnChatSwitch, data);
        }
    
}
