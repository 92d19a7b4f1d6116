/*
 * Action popup for another player, opened from chat. OnShow fills in the name and head, asks
 * CharModule for the player's role info and builds a first button list that holds only
 * RemoveFriend, and only for a best friend. When ON_GET_ROLEINFO arrives, OnGetRoleInfo stores the
 * detail info, fills in family, level, score and job icon, and rebuilds the buttons from friend,
 * team, guild and blacklist state. Each row carries its BtnType in data, and OnClickItem acts on
 * it and then hides the popup. Several actions read _playerDetailInfo, which only OnGetRoleInfo
 * sets.
 */
using FairyGUI;
using System.Collections.Generic;
using Module.Info;
public class ChatTipPlayerView : UIPanelBase {
	private MidChatTipPlayerView _uiMid;
	private CommonPlayerHeadCom _comPlayerHead;

	/// <summary>
	/// Order of the buttons in the list; OnItemRender reads it by row index.
	/// </summary>
	private List<BtnType> _curBtns = new List<BtnType>();
	private PlayerInfo _playerInfo;
	/// <summary>
	/// Stays null until the role-info reply has arrived.
	/// </summary>
	private PlayerDetailInfo _playerDetailInfo;
	
	public override void OnInitUIMid() {
		_uiMid = new MidChatTipPlayerView(view);
		this._comPlayerHead = _uiMid.objPlayer as CommonPlayerHeadCom;
	}

	public override void OnCreate(object obj = null) {
		this.InitAlphaMaskLayer();
		this.InitBtnClose(this._uiMid.btnClose);
		_uiMid.listBtns.itemRenderer = OnItemRender;
		_uiMid.listBtns.onClickItem.Set(OnClickItem);
	}
	
	public override void OnClickMask() {
		Hide();
	}

	public override void OnShow(object obj = null) {
		_playerInfo = (PlayerInfo)obj;
		_uiMid.txtName.text = _playerInfo.playerName;
		this._comPlayerHead.SetData(_playerInfo.job, _playerInfo.sex, false, "", 0, false, "", false);
		// The reply comes back through the ON_GET_ROLEINFO listener added in OnAddUIListener.
		Singleton<CharModule>.Instance.RequestRoleInfo(_playerInfo.playerName, Singleton<HeroModel>.Instance.GetPlayerId(), 0, 0, _playerInfo.playerId);
		ShowPopup(null, PopupDirection.Auto);
		
		this._curBtns.Clear();
		if (Singleton<FriendModel>.Instance.IsBestFriendById(_playerInfo.playerId)) {
			this._curBtns.Add(BtnType.RemoveFriend);
		}
		
		this._uiMid.listBtns.numItems = _curBtns.Count;
		// Two buttons per row and 88 per row, with integer division rounding the row count up. For
		// example, 5 buttons give (5+1)/2 = 3 rows, so the height is 264.
		this._uiMid.listBtns.height = (this._uiMid.listBtns.numItems + 1) / 2 * 88;
		this._uiMid.imgListBg.visible = _curBtns.Count > 0;
	}

	private void OnClickItem(EventContext context) {
		var obj = context.data as GButton;
		var type = (BtnType)obj.data;
		switch (type) {
		case BtnType.Detail:
			// Returns before Hide, so the popup stays open when sex or job is 0.
			if (this._playerDetailInfo.playerData.GetSex() == 0 || _playerDetailInfo.playerData.GetJob(true) == 0) {
				return;
			}
			MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.BagOtherPlayerInfoView, 0, false, _playerDetailInfo, true, false, null);
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.CheckPlayerInfo, _playerDetailInfo);
			break;
				
		case BtnType.PrivateChat:
			Singleton<ToolManager>.Instance.ShowFriendChat(0L, this._playerInfo.playerName, this._playerInfo.level, 0, this._playerInfo .sendTitleId, "", this._playerInfo.job, this._playerInfo.sex, this._playerInfo.hairId);
			break;
				
		case BtnType.AddFriend:
			Singleton<FriendModel>.Instance.SendAddBestFriend(_playerInfo.playerName);
			break;
				
		case BtnType.ApplyTeam:
			if (Singleton<TeamModel>.Instance.CheckTeamOptAllow(true)) {
				var teamId = (int)_playerDetailInfo.playerData.GetTeamId();
				// Only requests team info for the target's team id.
				Singleton<TeamModule>.Instance.SendGetTeamInfo(teamId);
			}
			break;

		case BtnType.ApplyGuild:
			long cdEndTime = Singleton<GuildModel>.Instance.GetQuitGuildCDEndTime();
			// Still inside the quit-guild cooldown: shows the time left and sends no request.
			if (Singleton<TimeManager>.Instance.ServerTimeSecInt < cdEndTime) {
				string countdown = Singleton<TimeManager>.Instance.GetCountdownTime((int)cdEndTime, false, false);
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Guild_Tishi_46", countdown, null, null, null, null));
			} else {
				// On maps where IsKFMap is true, applying is refused; the return also skips Hide.
				if (Singleton<MapModel>.Instance.IsKFMap()) {
					Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("FunOpenUnlock_Close_KuaFu");
					return;
				}
				var guildId = _playerDetailInfo.playerData.GetGuildId();
				Singleton<GuildModule>.Instance.SendApplyJoin(guildId, _playerInfo.playerName);
			}
			break;
				
		case BtnType.BlackList:
			Singleton<FriendModel>.Instance.SendAddBlack(_playerInfo.playerName, _playerDetailInfo.playerId, _playerInfo.job, _playerInfo.sex);
			break;
			
		case BtnType.RemoveFriend:
			Singleton<FriendModel>.Instance.SendRemoveBestFriend(_playerInfo.playerName);
			break;
			
		case BtnType.RemoveBlackList:
			Singleton<FriendModel>.Instance.SendRemoveBlack(_playerInfo.playerName, _playerDetailInfo.playerId);
			break;
			
		case BtnType.IntiveGuild:
			Singleton<GuildModule>.Instance.SendInviteReq(_playerInfo.playerName, _playerDetailInfo.playerId);
			break;
				
		case BtnType.IntiveCreateTeam:
			if (Singleton<TeamModel>.Instance.CheckTeamOptAllow(true)) {
				// The invite is sent from the callback, after the new team has been created.
				Singleton<TeamModule>.Instance.SendCreateTeam(1, 1, true, false, "", false, delegate {
					Singleton<TeamModule>.Instance.SendInviteTeamByName(_playerInfo.playerName, _playerDetailInfo.playerId);	
				});
			}
			break;
				
		case BtnType.IntiveTeam:
			if (Singleton<TeamModel>.Instance.CheckTeamOptAllow(true)) {
				Singleton<TeamModule>.Instance.SendInviteTeamByName(_playerInfo.playerName, _playerDetailInfo.playerId);	
			}
			break;
			
		case BtnType.KickOut:
			Singleton<TeamModel>.Instance.SendKickTeam(_playerDetailInfo.playerId, _playerInfo.playerName);
			break;
				
		case BtnType.TransLeader:
			Singleton<TeamModel>.Instance.SendTransferCaptain(_playerInfo.playerName, _playerDetailInfo.playerId);
			break;
				
		case BtnType.ApplyLeader:
			// Sends this player's own id, which is parsed from a string; ulong.Parse throws if it
			// is not numeric.
			Singleton<TeamModel>.Instance.SendApplyCaptain(ulong.Parse(Singleton<HeroModel>.Instance.GetPlayerId()), Singleton<HeroModel>.Instance.GetHeroName());
			break;
		default:
			break;
		}
		// Reached by every case except the early returns above.
		Hide();
	}
	
	private void OnItemRender(int index, GObject item) {
		BtnType type = _curBtns[index];
		var mybtn = (GButton)item;
		mybtn.data = type;
		// The label key comes from the enum's numeric value, such as TipPlayerBtn_ followed by
		// that number.
		mybtn.title = LanguageManager.Get(string.Format("TipPlayerBtn_{0}", (int)type));
	}

	private void OnGetRoleInfo(object obj) {
		var playerInfo = (PlayerDetailInfo)obj;
		_playerDetailInfo = playerInfo;
		var str = playerInfo.playerData.GetGuildName();
		if (string.IsNullOrEmpty(str)) {
			str = LanguageManager.Get("Guild_Ui_22");
		}
		
		this._uiMid.txtFamily.text = LanguageManager.GetFormat("TipPlayer_1", str, null, null, null, null);
		this._uiMid.txtLevel.text = LanguageManager.GetFormat("CommonLvShow", this._playerDetailInfo.playerData.GetLevel(), null, null, null, null);
		this._uiMid.txtScore.text = LanguageManager.GetFormat("TipPlayer_2", this._playerDetailInfo.playerData.GetCombat(), null, null, null, null);
		this._uiMid.iconJob.url = Singleton<ToolManager>.Instance.GetJobIconUrl(this._playerDetailInfo.playerData.GetJob(true));
		
		this._curBtns.Clear();
		this._curBtns.Add(BtnType.Detail);
		this._curBtns.Add(BtnType.PrivateChat);
		if (!Singleton<FriendModel>.Instance.IsBestFriendById(playerInfo.playerId)) {
			this._curBtns.Add(BtnType.AddFriend);
		} else {
			this._curBtns.Add(BtnType.RemoveFriend);
		}
		if (!Singleton<TeamModel>.Instance.GetHasTeamById(playerInfo.playerId, playerInfo.playerData)) {
			if (Singleton<TeamModel>.Instance.HasTeam() && !Singleton<TeamModel>.Instance.IsMyTeamMeb(playerInfo.playerId)) {
				this._curBtns.Add(BtnType.IntiveTeam);
			} else if (!Singleton<TeamModel>.Instance.HasTeam() && playerInfo.playerData.GetTeamId() == 0) {
				this._curBtns.Add(BtnType.IntiveCreateTeam);
			}
		} else if (!Singleton<TeamModel>.Instance.HasTeam()) {
			this._curBtns.Add(BtnType.ApplyTeam);
		}
		if (Singleton<TeamModel>.Instance.IsMyTeamMeb(playerInfo.playerId)) {
			if (Singleton<TeamModel>.Instance.IsTeamLeader()) {
				this._curBtns.Add(BtnType.KickOut);
				this._curBtns.Add(BtnType.TransLeader);
			}
			else if (playerInfo.playerId == Singleton<TeamModel>.Instance.GetTeamLeaderId()) {
				this._curBtns.Add(BtnType.ApplyLeader);
			}
		}
		if (Singleton<GuildModel>.Instance.HasGuild()) {
			this._curBtns.Add(BtnType.IntiveGuild);
		} else {
			this._curBtns.Add(BtnType.ApplyGuild);
		}
		
		// Offers whichever of blacklist or remove-from-blacklist fits the target's current state.
		if (!Singleton<FriendModel>.Instance.IsBlack(playerInfo.playerId)) {
			this._curBtns.Add(BtnType.BlackList);
		} else {
			this._curBtns.Add(BtnType.RemoveBlackList);
		}
		
		this._uiMid.listBtns.numItems = this._curBtns.Count;
		this._uiMid.listBtns.height = (this._uiMid.listBtns.numItems + 1) / 2 * 88;
		this._uiMid.imgListBg.visible = this._curBtns.Count > 0;
	}

	/// <summary>
	/// Paired with the removal in OnRemoveUIListener so that the reply handler is attached only
	/// while the listener is registered.
	/// </summary>
	public override void OnAddUIListener() {
		AddListener(UIEventType.ON_GET_ROLEINFO, OnGetRoleInfo);
	}

	public override void OnRemoveUIListener() {
		RemoveListener(UIEventType.ON_GET_ROLEINFO, OnGetRoleInfo);
	}
}
