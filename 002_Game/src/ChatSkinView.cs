/*
 * Lets the player choose a chat icon, frame or bubble skin from the skin table, and saves the
 * choice when the panel closes. OnShow regroups the table rows by type with InitData, fetches the
 * current skin ids from ChatModel into _curSkin and opens the third tab. UpdateUI fills the
 * virtual list for the current type and preselects the equipped row. That preselection and every
 * later click write the chosen id into the matching _curSkin field. OnHide sends all three ids to
 * ChatModule, but only when ChatModel reports the bubble as owned.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
public class ChatSkinView : UIPanelBase {
	/// <summary>
	/// Skin rows keyed by their type value; InitData rebuilds it on every show.
	/// </summary>
	private Dictionary<int, List<SkinData>> _datas = new Dictionary<int, List<SkinData>>();
	
	private MidChatSkinView _uiMid;
	private CommmonBgCom2 _commmonBgCom2;
	
	/// <summary>
	/// Current tab as a SkinType value; OnTypeChange sets it to the tab index plus 1, so tab 0
	/// gives 1.
	/// </summary>
	private int _curType;
	/// <summary>
	/// Skin ids being edited; read from ChatModel in OnShow and submitted in OnHide.
	/// </summary>
	private ChatSkin _curSkin;
	private List<SkinData> _curDatas;
	/// <summary>
	/// Set by UpdateUI and, for bubbles, by SetIcon while rows render.
	/// </summary>
	private int _selectedIndex;
	
	public override void OnInitUIMid() {
		this._uiMid = new MidChatSkinView(this.view);
	}
	
	public override void OnCreate(object obj = null) {
		this.InitMaskLayer();
		this._commmonBgCom2 = this._uiMid.viewBg as CommmonBgCom2;
		this._commmonBgCom2.Init(this, "");
		this._uiMid.ctType.onChanged.Set(new EventCallback1(this.OnTypeChange));
		this._uiMid.listObjs.itemRenderer = new ListItemRenderer(this.OnItemRender);
		// Rows are virtual, so OnItemRender runs again as rows scroll into view and must reset
		// each button's data, title and greying every time.
		this._uiMid.listObjs.SetVirtual();
		this._uiMid.listObjs.onClickItem.Set(new EventCallback1(this.OnClickItem));
		this._curType = 2;
	}
	
	private void OnClickItem(EventContext context) {
		GButton button = context.data as GButton;
		int id = (int)button.data;
		// Passing imgCurrent_ext as objText makes SetIcon hide that loader instead of looking up
		// an icon_text child.
		this.SetIcon(this._uiMid.imgCurrent, (SkinType)_curType, id, 0, button, this._uiMid.imgCurrent_ext);
		switch ((SkinType)this._curType) {
		case SkinType.Icon:
			this._curSkin.iconId = id;
			break;
			
		case SkinType.Frame:
			this._curSkin.frameId = id;
			break;
			
		case SkinType.Bubble:
			this._curSkin.bubbleId = id;
			break;
		}
	}
	
	private void OnItemRender(int index, GObject item) {
		var data = this._curDatas[index];
		var obj = item as GButton;
		obj.data = data.id;
		obj.title = data.name;
		var loaderDecoration = obj.GetChild("decoration").asLoader;
		// Only bubbles are greyed, and only when not owned; icons and frames never are.
		obj.grayed = (SkinType)this._curType == SkinType.Bubble && !Singleton<ChatModel>.Instance.IsHaveBubble(data.id);
		this.SetIcon(obj, (SkinType)this._curType, data.id, index, null, null, loaderDecoration);
	}
	
	/// <summary>
	/// Hides the text loader and sets the icon URL: empty for icons and frames, ToolManager's
	/// bubble URL for bubbles. It fills the decoration loader when one is passed, and also the
	/// panel's decoration when obj is the preview image.
	/// </summary>
	private void SetIcon(GObject obj, SkinType skinType, int skinId, int cellIndex = 0, GButton myObj = null, GLoader objText = null, GLoader loaderDecoration = null) {
		if (objText != null) {
			objText.visible = false;
		} else {
			var tgLoader = obj.asButton.GetChild("icon_text").asLoader;
			tgLoader.visible = false;
		}
		
		string decorationUrl = "";
		switch (skinType) {
		case SkinType.Icon:
			obj.icon = "";
			break;
			
		case SkinType.Frame:
			obj.icon = "";
			break;
			
		case SkinType.Bubble:
			obj.icon = Singleton<ToolManager>.Instance.GetChatBubbleUrl(skinId);
			decorationUrl = Singleton<ToolManager>.Instance.GetChatBubbleDecorationUrl(skinId);
			// Tracks which rendered row holds the equipped bubble.
			if (this._curSkin.bubbleId == skinId) {
				this._selectedIndex = cellIndex;
			}
			break;
		}
		
		if (loaderDecoration != null) {
			loaderDecoration.url = decorationUrl;
		}
		
		if (obj == this._uiMid.imgCurrent) {
			this._uiMid.imgCurrent.icon = obj.icon;
			this._uiMid.decoration.url = decorationUrl;
		}
	}
	
	private void OnTypeChange(EventContext context) {
		this._curType = this._uiMid.ctType.selectedIndex + 1;
		this.UpdateUI();
	}
	
	private void InitData() {
		// Cleared first so that showing the panel again does not add duplicate rows.
		this._datas.Clear();
		foreach (SkinMeta skin in Singleton<DaoManager>.Instance.QueryAll(DBName.SkinDB)) {
			var data = new SkinData() {
				id = skin.SkinID,
				type = skin.Type,
				name = skin.Name
			};
			// The first row of a type creates that type's list.
			if (!this._datas.ContainsKey(data.type)) {
				this._datas.Add(data.type, new List<SkinData>(){ data });
			} else {
				this._datas[data.type].Add(data);
			}
		}
	}
	
	public override void OnShow(object obj = null) {
		this.InitData();
		this._curSkin = Singleton<ChatModel>.Instance.GetCurChatSkin();
		// Opens on the third tab.
		this._uiMid.ctType.selectedIndex = 2;
		this.UpdateUI();
	}
	
	private void UpdateUI() {
		// Throws KeyNotFoundException if the skin table has no rows of this type. OnSelectItem
		// then throws if the list is empty.
		_curDatas = this._datas[_curType];
		int curId = (SkinType)this._curType == SkinType.Icon ? this._curSkin.iconId : (SkinType)this._curType == SkinType.Frame ? this._curSkin.frameId : this._curSkin.bubbleId;
		// FindIndex returns -1 when the equipped id is not in the list, and Math.Max turns that
		// into 0. For example, an unknown frame id selects row 0, and OnSelectItem then writes row
		// 0's id into _curSkin.
		this._selectedIndex = Math.Max(0, this._curDatas.FindIndex(d => d.id == curId));
		this._uiMid.listObjs.numItems = this._curDatas.Count;
		this._uiMid.listObjs.selectedIndex = this._selectedIndex;
		OnSelectItem(this._selectedIndex);
	}
	
	public override void OnHide() {
		// If the bubble is not owned, nothing is saved, not even icon or frame changes.
		if (!Singleton<ChatModel>.Instance.IsHaveBubble(this._curSkin.bubbleId)) {
			return;
		}

		Singleton<ChatModule>.Instance.SetPlayerIconSkin(this._curSkin.iconId, this._curSkin.frameId, this._curSkin.bubbleId);
	}
	
	/// <summary>
	/// Previews the row at index and stores its id in the _curSkin field for the current type, just
	/// like a click.
	/// </summary>
	private void OnSelectItem(int index) {
		int skinId = this._curDatas[index].id;
		this.SetIcon(this._uiMid.imgCurrent, (SkinType)(this._curType), skinId, 0, null, this._uiMid.imgCurrent_ext);
		switch ((SkinType)this._curType) {
		case SkinType.Icon:
			this._curSkin.iconId = skinId;
			break;
			
		case SkinType.Frame:
			this._curSkin.frameId = skinId;
			break;
			
		case SkinType.Bubble:
			this._curSkin.bubbleId = skinId;
			break;
		}
	}
}
