/*
 * Popup with one button that adds a player to the local blacklist or removes them from it. OnShow
 * takes a PlayerInfo and reads the player's current blacklist state from FriendModel into
 * _isBlack, which picks the button label. Pressing the button does the opposite action and closes
 * the popup.
 */
using FairyGUI;
public class ChatTipPlayerOptView : UIPanelBase {
	private MidChatTipPlayerOptView _uiMid;
	
	private PlayerInfo _playerInfo;
	/// <summary>
	/// Cached in UpdateUI; OnClickBlack acts on this value rather than asking FriendModel again.
	/// </summary>
	private bool _isBlack;
	
	public override void OnInitUIMid() {
		_uiMid = new MidChatTipPlayerOptView(view);
	}

	public override void OnCreate(object obj = null) {
		this.InitAlphaMaskLayer();
		this.InitBtnClose(this._uiMid.btnClose);
		_uiMid.btnBlack.onClick.Set(OnClickBlack);
	}
	
	private void OnClickBlack() {
		if (_isBlack) {
			Singleton<FriendModel>.Instance.RemoveLocalBlack(_playerInfo.playerId, _playerInfo.playerName);
		} else {
			Singleton<FriendModel>.Instance.AddLocalBlack(_playerInfo.playerId, (int)_playerInfo.job, (int)_playerInfo.sex, _playerInfo.playerName);
		}
		Hide();
	}
	
	public override void OnClickMask() {
		Hide();
	}

	public override void OnShow(object obj = null) {
		// obj must be a PlayerInfo; the cast throws for any other type.
		_playerInfo = (PlayerInfo)obj;
		UpdateUI();
		ShowPopup(null, PopupDirection.Auto);
	}
	
	private void UpdateUI() {
		_isBlack = Singleton<FriendModel>.Instance.IsBlack(_playerInfo.playerId);
		if (!_isBlack) {
			_uiMid.btnBlack.title = LanguageManager.Get("TipPlayerBtn_7");
		} else {
			_uiMid.btnBlack.title = LanguageManager.Get("TipPlayerBtn_10");
		}
	}
}
