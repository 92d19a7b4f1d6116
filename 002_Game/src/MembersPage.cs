/*
 * Drives the guild members tab of a FairyGUI view: a virtual list shows a sorted copy of the guild
 * model's member list, and five column buttons cycle that list's sort order. Each column cycles
 * none, descending, ascending. Row buttons kick the selected member, leave the guild, schedule or
 * cancel dissolution, and open the guild list panel. OnCreate must run first, because it binds
 * every child and builds the comparer table. After that, OnShow and the two UI events (member
 * change and dissolve ack) refresh the list, the role-dependent controller and the dissolve and
 * quit texts. The handlers share the current sort mode, the sorted copy, the row-index item map
 * and the selected index.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using LitJson;

public class MembersPage : UISubViewBase
{
	/// <summary>
	/// The active sort; its integer value also indexes _sortFunc in RefreshListSort, and the
	/// sort-button handlers read it to decide which state comes next.
	/// </summary>
	private NowSortModType _nowSortMod;
	/// <summary>
	/// Row index to the MemberListItem last created for that row by OnListRenderer; the click and
	/// kick handlers look members up here by the list's selected index.
	/// </summary>
	private Dictionary<int, MemberListItem> _itemList;

	private GTextField _textDissovet;

	private GList _playerList;

	private GComponent _playerListItem;

	private GButton _btnSort1;
	private GButton _btnSort2;
	private GButton _btnSort3;
	private GButton _btnSort4;
	private GButton _btnSort5;
	private Controller _btnSortController1;
	private Controller _btnSortController2;
	private Controller _btnSortController3;
	private Controller _btnSortController4;
	private Controller _btnSortController5;
	/// <summary>
	/// Gathers the five sort controllers so SetBtnsController can reset every column header at
	/// once.
	/// </summary>
	private List<Controller> _btnSortList;

	private GButton _btnKick;
	
	private GButton _btnExitGuild;

	private GButton _btnDismiss;

	private GButton _btnGuildList;

	/// <summary>
	/// Set in OnShow: 1 for the president, 2 for a member passing authority check 4, 0 otherwise.
	/// </summary>
	private Controller _isLeader;

	private GTextField _onlineCountText;

	private GTextField _txtQuitTip;
	
	/// <summary>
	/// Comparers picked by (int)NowSortModType in RefreshListSort, so this list's order must match
	/// the enum's value order. Entry 0 is the composite default; the later entries come in pairs
	/// over one Property key.
	/// </summary>
	private List<Func<GuildMemberData, GuildMemberData, int>> _sortFunc;

	/// <summary>
	/// -1 means no row is selected; RefreshListSort sets it back to -1 whenever it rebuilds the
	/// copy, and OnClickKick refuses to act while it is negative.
	/// </summary>
	private int _nowSelectPlayerIndex = -1; //当前选择的玩家；

	/// <summary>
	/// Rows, clicks and the player-tips jump all index into this list by row, so it must be rebuilt
	/// before the list's row count changes.
	/// </summary>
	private List<GuildMemberData> _newCopyList; // 这个是为了排序单独拷贝的数据;

	private CommonScrollingTextCom _title1;
	private CommonScrollingTextCom _title2;
	private CommonScrollingTextCom _title3;
	private CommonScrollingTextCom _title4;
	private CommonScrollingTextCom _title5;

	/// <summary>
	/// Binds every child and controller, hooks click handlers, and builds the comparer table; the
	/// other methods depend on these fields being set.
	/// </summary>
	public override void OnCreate(object obj = null)
	{
		_itemList = new Dictionary<int, MemberListItem>();
		
		_textDissovet = view.GetChild("TextDismissTime").asTextField;
		
		_playerList = view.GetChild("PlayerList").asList;
		
		_playerList.itemRenderer = OnListRenderer;
		
		// Virtual mode means only visible rows are rendered, which is why OnListRenderer runs
		// again on each refresh and scroll.
		_playerList.SetVirtual();
		
		_playerList.onClickItem.Set(OnPlayerListItemClick);


		_btnSort1 = view.GetChild("btnSort1").asButton;
		_btnSort2 = view.GetChild("btnSort2").asButton;
		_btnSort3 = view.GetChild("btnSort3").asButton;
		_btnSort4 = view.GetChild("btnSort4").asButton;
		_btnSort5 = view.GetChild("btnSort5").asButton;
		_btnSort1.onClick.Set(OnSortBtn1Click);
		_btnSort2.onClick.Set(OnSortBtn2Click);
		_btnSort3.onClick.Set(OnSortBtn3Click);
		_btnSort4.onClick.Set(OnSortBtn4Click);
		_btnSort5.onClick.Set(OnSortBtn5Click);
		
		//初始化标题;
		 _title1 = _btnSort1.GetChild("title").asCom as CommonScrollingTextCom;
		 _title2 = _btnSort2.GetChild("title").asCom as CommonScrollingTextCom;
		 _title3 = _btnSort3.GetChild("title").asCom as CommonScrollingTextCom;
		 _title4 = _btnSort4.GetChild("title").asCom as CommonScrollingTextCom;
		 _title5 = _btnSort5.GetChild("title").asCom as CommonScrollingTextCom;
		
		_btnSortController1 = _btnSort1.GetController("sortType");
		_btnSortController2 = _btnSort2.GetController("sortType");
		_btnSortController3 = _btnSort3.GetController("sortType");
		_btnSortController4 = _btnSort4.GetController("sortType");
		_btnSortController5 = _btnSort5.GetController("sortType");

		_btnSortList = new List<Controller>
		{
			_btnSortController1,
			_btnSortController2,
			_btnSortController3,
			_btnSortController4,
			_btnSortController5,
		};

		_btnKick = view.GetChild("btnKick").asButton;
		_btnKick.onClick.Set(OnClickKick);

		_btnExitGuild = view.GetChild("btnExitGuild").asButton;
		_btnExitGuild.onClick.Set(OnClickExitGuild);

		_btnDismiss = view.GetChild("btnDismiss").asButton;
		_btnDismiss.onClick.Set(OnBtnDismissClick);

		_btnGuildList = view.GetChild("btnGuildList").asButton;
		_btnGuildList.onClick.Set(OnBtnGuildListClick);

		_isLeader = view.GetController("isLeader");

		_onlineCountText = view.GetChild("OnlineCountText").asTextField;

		_txtQuitTip = view.GetChild("txtQuitTip").asTextField;
		
		
		//排序;
		_sortFunc = new List<Func<GuildMemberData, GuildMemberData, int>>
		{
			(a, b) =>
			{
				// Members whose Offt is 0 or below sort ahead of those above 0. Within one group,
				// a larger Offt comes first. On an equal Offt, the comparer sorts by Duty
				// ascending, then Combat descending, then SeasonScore descending. Example: Offt
				// values 5, 0, 3 sort as 0, 5, 3.
				if (a == null || b == null) return -1;
				if (a.Offt <= 0 && b.Offt > 0) return -1;
				if (a.Offt > 0 && b.Offt <= 0) return 1;
				if (a.Offt == b.Offt)
				{
					if (a.Duty != b.Duty) return a.Duty.CompareTo(b.Duty);
					if (a.Combat != b.Combat) return b.Combat.CompareTo(a.Combat);
					return b.SeasonScore.CompareTo(a.SeasonScore);
				}
				return b.Offt.CompareTo(a.Offt);
			},
			(a, b) =>
			{
				// Each pair reads one key from Property, treating a missing key as 0. The first of
				// a pair puts the smaller value first (aValue < bValue gives -1), and the second
				// flips the result to put the larger first.
				if (a == null || b == null) return -1;
				var aValue = a.Property.ContainsKey("combat") ? (int)a.Property["combat"] : 0;
				var bValue = b.Property.ContainsKey("combat") ? (int)b.Property["combat"] : 0;
				if (aValue == bValue) return 0;
				return aValue < bValue ? -1 : 1;
			},
			(a, b) =>
			{
				if (a == null || b == null) return -1;
				var aValue = a.Property.ContainsKey("combat") ? (int)a.Property["combat"] : 0;
				var bValue = b.Property.ContainsKey("combat") ? (int)b.Property["combat"] : 0;
				if (aValue == bValue) return 0;
				return aValue < bValue ? 1 : -1;
			},
			(a, b) =>
			{
				if (a == null || b == null) return -1;
				var aValue = a.Property.ContainsKey("weeklyctb") ? (int)a.Property["weeklyctb"] : 0;
				var bValue = b.Property.ContainsKey("weeklyctb") ? (int)b.Property["weeklyctb"] : 0;
				if (aValue == bValue) return 0;
				return aValue < bValue ? -1 : 1;
			},
			(a, b) =>
			{
				if (a == null || b == null) return -1;
				var aValue = a.Property.ContainsKey("weeklyctb") ? (int)a.Property["weeklyctb"] : 0;
				var bValue = b.Property.ContainsKey("weeklyctb") ? (int)b.Property["weeklyctb"] : 0;
				if (aValue == bValue) return 0;
				return aValue < bValue ? 1 : -1;
			},
			(a, b) =>
			{
				if (a == null || b == null) return -1;
				var aValue = a.Property.ContainsKey("wfund") ? (int)a.Property["wfund"] : 0;
				var bValue = b.Property.ContainsKey("wfund") ? (int)b.Property["wfund"] : 0;
				if (aValue == bValue) return 0;
				return aValue < bValue ? -1 : 1;
			},
			(a, b) =>
			{
				if (a == null || b == null) return -1;
				var aValue = a.Property.ContainsKey("wfund") ? (int)a.Property["wfund"] : 0;
				var bValue = b.Property.ContainsKey("wfund") ? (int)b.Property["wfund"] : 0;
				if (aValue == bValue) return 0;
				return aValue < bValue ? 1 : -1;
			},
			(a, b) =>
			{
				if (a == null || b == null) return -1;
				var aValue = a.Property.ContainsKey("seasonscore") ? (int)a.Property["seasonscore"] : 0;
				var bValue = b.Property.ContainsKey("seasonscore") ? (int)b.Property["seasonscore"] : 0;
				if (aValue == bValue) return 0;
				return aValue < bValue ? -1 : 1;
			},
			(a, b) =>
			{
				if (a == null || b == null) return -1;
				var aValue = a.Property.ContainsKey("seasonscore") ? (int)a.Property["seasonscore"] : 0;
				var bValue = b.Property.ContainsKey("seasonscore") ? (int)b.Property["seasonscore"] : 0;
				if (aValue == bValue) return 0;
				return aValue < bValue ? 1 : -1;
			},
			(a, b) =>
			{
				// Unlike the other pairs, the duty pair lists its larger-first comparer before its
				// smaller-first one.
				if (a == null || b == null) return -1;
				var aValue = a.Property.ContainsKey("duty") ? (int)a.Property["duty"] : 0;
				var bValue = b.Property.ContainsKey("duty") ? (int)b.Property["duty"] : 0;
				if (aValue == bValue) return 0;
				return aValue < bValue ? 1 : -1;
			},
			(a, b) =>
			{
				if (a == null || b == null) return -1;
				var aValue = a.Property.ContainsKey("duty") ? (int)a.Property["duty"] : 0;
				var bValue = b.Property.ContainsKey("duty") ? (int)b.Property["duty"] : 0;
				if (aValue == bValue) return 0;
				return aValue < bValue ? -1 : 1;
			},
			(a, b) =>
			{
				if (a == null || b == null) return -1;
				var aValue = a.Property.ContainsKey("seasonpvpscore") ? (int)a.Property["seasonpvpscore"] : 0;
				var bValue = b.Property.ContainsKey("seasonpvpscore") ? (int)b.Property["seasonpvpscore"] : 0;
				if (aValue == bValue) return 0;
				return aValue < bValue ? -1 : 1;
			},
			(a, b) =>
			{
				if (a == null || b == null) return -1;
				var aValue = a.Property.ContainsKey("seasonpvpscore") ? (int)a.Property["seasonpvpscore"] : 0;
				var bValue = b.Property.ContainsKey("seasonpvpscore") ? (int)b.Property["seasonpvpscore"] : 0;
				if (aValue == bValue) return 0;
				return aValue < bValue ? 1 : -1;
			}
		};
	}

	/// <summary>
	/// Builds a fresh MemberListItem for each rendered row and records it under that row index,
	/// replacing any earlier item for the same index.
	/// </summary>
	private void OnListRenderer(int index, GObject item)
	{
        if (item is GComponent rowCom)
        {
            if (_newCopyList == null)
            {
	            RefreshListSort(null);
            }
            
            var memberItem = new MemberListItem();
            memberItem.Awake(rowCom);
            _itemList[index] = memberItem;
			
            GameData data = new GameData();

            // A row index past the end of the copy returns before SetData, so that row gets no
            // member data.
            if (index > _newCopyList.Count - 1)
            {
	            return;
            }
            
            // The row receives the member's name and its whole Property object plus the current
            // sort mode. The row index is stored in item.data so the click handler can find the
            // same copy entry.
            data["Name"] = _newCopyList[index].Property["name"].ToString();
            data["Property"] = _newCopyList[index].Property;
            memberItem.SetData(index, data, false, _nowSortMod);
            memberItem.Show();
            
            //添加item上的数据记录;
            item.data = index;
        }
	}

	/// <summary>
	/// Selecting a row updates the kick button and, for anyone other than the local player, opens
	/// that player's tips.
	/// </summary>
	private void OnPlayerListItemClick(EventContext context)
	{
		_nowSelectPlayerIndex = _playerList.selectedIndex;
            
		//设置一下item的踢人状态;
		int authority = Singleton<GuildModel>.Instance.GetMyAuthority();
		string memId = _itemList[_nowSelectPlayerIndex]?.PlayerId;
		// Kick is enabled only when the local player passes authority check 4 and the selected row
		// is not the local player.
		_btnKick.enabled = Singleton<GuildModel>.Instance.IsHaveAuthorityByIndex(authority, 4) && memId != Singleton<HeroModel>.Instance.GetPlayerId();

		//给跳转添加数据;
		if (memId != Singleton<HeroModel>.Instance.GetPlayerId())
		{
			// Reads the row index stored by OnListRenderer on the clicked component, then takes
			// job, sex, name, lvl and id from the copy at that index.
			int index = (int)((GComponent)context.data).data;
			var jsonData = _newCopyList[index].Property;
			Singleton<ToolManager>.Instance.ShowPlayerTips((EnumJob)(int)jsonData["job"], (EnumSex)(int)jsonData["sex"], (string)jsonData["name"], (int)jsonData["lvl"], (string)jsonData["id"]);
		}
	}

	/// <summary>
	/// Cycles this column through Descend (controller 2), Ascend (1) and back to None (0). Example:
	/// starting at None, three clicks give CombatPointDescend, CombatPointAscend, None.
	/// </summary>
	private void OnSortBtn1Click(EventContext context)
	{
		switch (_nowSortMod)
		{
			case NowSortModType.None:
				_nowSortMod = NowSortModType.CombatPointDescend;
				_btnSortController1.selectedIndex = 2;
				RefreshListSort(NowSortModType.CombatPointDescend);
				break;

			case NowSortModType.CombatPointDescend:
				_nowSortMod = NowSortModType.CombatPointAscend;
				_btnSortController1.selectedIndex = 1;
				RefreshListSort(NowSortModType.CombatPointAscend);
				break;

			case NowSortModType.CombatPointAscend:
				_nowSortMod = NowSortModType.None;
				_btnSortController1.selectedIndex = 0;
				RefreshListSort(NowSortModType.None);
				break;

			// Another column's mode is active, so every header is reset to 0 before this column
			// starts at Descend. Example: from CombatPointAscend, clicking button 2 gives
			// WeekContributeDescend.
			default:
				_nowSortMod = NowSortModType.CombatPointDescend;
				SetBtnsController(0);
				_btnSortController1.selectedIndex = 2;
				RefreshListSort(NowSortModType.CombatPointDescend);
				break;
		}

		// Redraws the rows from the re-sorted copy and clears any highlighted row, since row
		// indices now point at different members.
		_playerList.RefreshVirtualList();
		//取消选择;
		_playerList.ClearSelection();
	}

	private void OnSortBtn2Click(EventContext context)
	{
		switch (_nowSortMod)
		{
			case NowSortModType.None:
				_nowSortMod = NowSortModType.WeekContributeDescend;
				_btnSortController2.selectedIndex = 2;
				RefreshListSort(NowSortModType.WeekContributeDescend);
				break;

			case NowSortModType.WeekContributeDescend:
				_nowSortMod = NowSortModType.WeekContributeAscend;
				_btnSortController2.selectedIndex = 1;
				RefreshListSort(NowSortModType.WeekContributeAscend);
				break;

			case NowSortModType.WeekContributeAscend:
				_nowSortMod = NowSortModType.None;
				_btnSortController2.selectedIndex = 0;
				RefreshListSort(NowSortModType.None);
				break;

			default:
				_nowSortMod = NowSortModType.WeekContributeDescend;
				SetBtnsController(0);
				_btnSortController2.selectedIndex = 2;
				RefreshListSort(NowSortModType.WeekContributeDescend);
				break;
		}


		_playerList.RefreshVirtualList();
		//取消选择;
		_playerList.ClearSelection();
	}

	private void OnSortBtn3Click(EventContext context)
	{
		switch (_nowSortMod)
		{
			case NowSortModType.None:
				_nowSortMod = NowSortModType.HistoricalContributionDescend;
				_btnSortController3.selectedIndex = 2;
				RefreshListSort(NowSortModType.HistoricalContributionDescend);
				break;

			case NowSortModType.HistoricalContributionDescend:
				_nowSortMod = NowSortModType.HistoricalContributionAscend;
				_btnSortController3.selectedIndex = 1;
				RefreshListSort(NowSortModType.HistoricalContributionAscend);
				break;

			case NowSortModType.HistoricalContributionAscend:
				_nowSortMod = NowSortModType.None;
				_btnSortController3.selectedIndex = 0;
				RefreshListSort(NowSortModType.None);
				break;

			default:
				_nowSortMod = NowSortModType.HistoricalContributionDescend;
				SetBtnsController(0);
				_btnSortController3.selectedIndex = 2;
				RefreshListSort(NowSortModType.HistoricalContributionDescend);
				break;
		}

		_playerList.RefreshVirtualList();
		//取消选择;
		_playerList.ClearSelection();
	}

	private void OnSortBtn4Click(EventContext context)
	{
		switch (_nowSortMod)
		{
			case NowSortModType.None:
				_nowSortMod = NowSortModType.DutyDescend;
				_btnSortController4.selectedIndex = 2;
				RefreshListSort(NowSortModType.DutyDescend);
				break;

			case NowSortModType.DutyDescend:
				_nowSortMod = NowSortModType.DutyAscend;
				_btnSortController4.selectedIndex = 1;
				RefreshListSort(NowSortModType.DutyAscend);
				break;

			case NowSortModType.DutyAscend:
				_nowSortMod = NowSortModType.None;
				_btnSortController4.selectedIndex = 0;
				RefreshListSort(NowSortModType.None);
				break;

			default:
				_nowSortMod = NowSortModType.DutyDescend;
				SetBtnsController(0);
				_btnSortController4.selectedIndex = 2;
				RefreshListSort(NowSortModType.DutyDescend);
				break;
		}

		_playerList.RefreshVirtualList();
		//取消选择;
		_playerList.ClearSelection();
	}
	
	private void OnSortBtn5Click(EventContext context)
	{
		switch (_nowSortMod)
		{
			case NowSortModType.None:
				_nowSortMod = NowSortModType.MilitaryDescend;
				_btnSortController5.selectedIndex = 2;
				RefreshListSort(NowSortModType.MilitaryDescend);
				break;

			case NowSortModType.MilitaryDescend:
				_nowSortMod = NowSortModType.MilitaryAscend;
				_btnSortController5.selectedIndex = 1;
				RefreshListSort(NowSortModType.MilitaryAscend);
				break;

			case NowSortModType.MilitaryAscend:
				_nowSortMod = NowSortModType.None;
				_btnSortController5.selectedIndex = 0;
				RefreshListSort(NowSortModType.None);
				break;

			default:
				_nowSortMod = NowSortModType.MilitaryDescend;
				SetBtnsController(0);
				_btnSortController5.selectedIndex = 2;
				RefreshListSort(NowSortModType.MilitaryDescend);
				break;
		}

		_playerList.RefreshVirtualList();
		//取消选择;
		_playerList.ClearSelection();
	}


	/// <summary>
	/// The confirm dialog shows the selected member's name, combat and military. The member is
	/// captured when the dialog opens, so the kick targets that member even if rows are re-rendered
	/// before confirmation.
	/// </summary>
	private void OnClickKick(EventContext context)
	{
		if (_nowSelectPlayerIndex < 0) return;
		var item = _itemList[_nowSelectPlayerIndex];
                
		Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
			LanguageManager.GetFormat("Guild_Tishi_40",
				item.Name,
				item.Combat,
				item.Military,
				null,
				null),
			() =>
			{
				string kickTmid = item?.PlayerId;
				Singleton<GuildModel>.Instance.SendKick(kickTmid);
			});
	}
	
	//点击退出;
	private void OnClickExitGuild(EventContext context)
	{
		// Asks for confirmation; on OK it sends the leave request and broadcasts
		// GuildMyGuildChiefChange.
		Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
													LanguageManager.Get("Guild_Tishi_41"),
													() =>
													{
														Singleton<GuildModel>.Instance.SendLeave();
														MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildMyGuildChiefChange);
													},
													null,
													UIParamTipCheck.CtType.OkAndCancel,
													LanguageManager.Get("Global_OKCD"),
													"",
													5,
													UIParamTipCheck.KeepType.OKHold);
	}

	//重置界面;
	private void ResetPage()
	{
		SetBtnsController(0);
		_nowSortMod = NowSortModType.None;
		_nowSelectPlayerIndex = 0;
	}

	/// <summary>
	/// Applies one header state to all five sort controllers; only 0, 1 and 2 are accepted, and any
	/// other value is ignored.
	/// </summary>
	private void SetBtnsController(int index)
	{
		if (index >= 0 && index <= 2)
		{
			foreach (var controller in _btnSortList)
			{
				controller.selectedIndex = index;		
			}
		}
	}

	/// <summary>
	/// Non-presidents get a tip and nothing is sent.
	/// </summary>
	private void OnBtnDismissClick(EventContext context)
	{
		if (Singleton<GuildModel>.Instance.IsGuildPresident() == false)
		{
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_14");
			return;
		}
		// A dissolve time of 0 means no dissolution is pending. In that case, dissolving is
		// refused while more than one member remains; otherwise the dissolve request is sent after
		// confirmation.
		if (Singleton<GuildModel>.Instance.GetDissovetTime() == 0)
		{
			if (Singleton<GuildModel>.Instance.GetMebs().Count > 1)
			{
				Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_59");
				return;
			}
			Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
													LanguageManager.Get("Guild_Tishi_42"),
													() =>
													{
														Singleton<GuildModel>.Instance.SendDissoveGuild();
													});
		}
		else
		{
			// A dissolution is already pending, so this click cancels it at once without a confirm
			// dialog.
			Singleton<GuildModel>.Instance.SendCancelDissoveGuild();
		}
		

	}
	
	/// <summary>
	/// Opens the guild list panel; it takes no event argument.
	/// </summary>
	private void OnBtnGuildListClick()
	{
		MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildListView);
	}

	/// <summary>
	/// 刷新解散时间的显示;
	/// </summary>
	private void RefreshDissovetText(object obj = null)
	{
		// Listener for GuildDissolveAck. A time of 0 clears the countdown text and shows the
		// dismiss label; any other value shows the formatted time and the cancel label.
		var dissvoetTime = Singleton<GuildModel>.Instance.GetDissovetTime();
		if (dissvoetTime == 0)
		{
			_textDissovet.text = "";
			_btnDismiss.text = LanguageManager.Get("Guild_Tishi_25");
		}
		else
		{
			_textDissovet.text = LanguageManager.GetFormat("Guild_Tishi_24",
				Singleton<TimeManager>.Instance.ConvertToDateTimeStr(dissvoetTime, "yyyy-MM-dd HH:mm:ss"));
			_btnDismiss.text = LanguageManager.Get("Guild_Tishi_26");
		}
	}

	//刷新一下列表的排序;
	private void RefreshListSort(NowSortModType? sortModType)
	{
		// Reads the model's current member list each time, so the copy reflects the latest data
		// the model holds.
		List<GuildMemberData> members = Singleton<GuildModel>.Instance.GetMebs();
        
		// With a null mode or no member list, the previous copy and selection are kept and only
		// the list is redrawn.
		if (members != null && sortModType != null)
		{
			_newCopyList = new List<GuildMemberData>();
			_nowSelectPlayerIndex = -1;
			_btnKick.enabled = false;
			foreach (var item in members) //复制一份排序用的数据,不要操作old的进行排序;
			{
				GuildMemberData copyObj = new GuildMemberData();
				copyObj.PlayerId = item.PlayerId;
				// Round-trips each Property through JSON so sorting works on separate objects
				// rather than the model's own; the copy only carries PlayerId and Property.
				copyObj.Property = JsonMapper.ToObject(item.Property.ToJson());
				_newCopyList.Add(copyObj);
			}
			// The comparer is chosen by the enum's integer value.
			_newCopyList?.Sort((a, b) => _sortFunc[(int) sortModType].Invoke(a, b));
		}
		
		_playerList.RefreshVirtualList();
		// After a redraw, a non-empty list scrolls back to its first row.
		if (_playerList.numItems > 0)
		{
			_playerList.ScrollToView(0);
		}
	}

	/// <summary>
	/// Redraws the list and titles from current data, then asks the server for the member list. The
	/// result does not feed straight back into this method.
	/// </summary>
	public override void OnShow(int pageIdx, object obj = null)
	{

		RefreshList();
		InitTitle();
		Singleton<GuildModel>.Instance.SendGetGuildMeb();
		// The president check is tested before authority check 4, so a president always gets state
		// 1.
		if (Singleton<GuildModel>.Instance.IsGuildPresident())
		{
			_isLeader.selectedIndex = 1;
		}
		else if (Singleton<GuildModel>.Instance.IsSelfHaveAuthorityByIndex(4))
		{
			_isLeader.selectedIndex = 2;
		}
		else
		{
			_isLeader.selectedIndex = 0;
		}
		
		// Same dissolve-time display rule as RefreshDissovetText.
		var dissvoetTime = Singleton<GuildModel>.Instance.GetDissovetTime();
		if (dissvoetTime == 0)
		{
			_textDissovet.text = "";
			_btnDismiss.text = LanguageManager.Get("Guild_Tishi_25");
		}
		else
		{
			_btnDismiss.text = LanguageManager.Get("Guild_Tishi_26");
			_textDissovet.text  = string.Format(LanguageManager.Get("Guild_Tishi_24"), Singleton<TimeManager>.Instance.ConvertToDateTimeStr(dissvoetTime, "yyyy-MM-dd HH:mm:ss"));
		}
		//获取退出数据;
	
		var isSystemGuild = Singleton<GuildModel>.Instance.IsSystemGuild();
		// Comma-separated entries, each split on ':' into min level, max level and a third field.
		var cdConfig = GlobalDao.GetGlobal().LeaveGuildCdTime;
		var yourLevel = Singleton<HeroModel>.Instance.GetLevel();
		
		// Entries with only one field are skipped. Example: "1:50:120,51:100:240" at level 60
		// picks "240".
		var cdEntries = cdConfig.Split(',');
		var tminutes = "";
		for (var i = 0; i < cdEntries.Length; i ++)
		{
			var entryFields = cdEntries[i].Split(":");
			if (entryFields.Length > 1)
			{
				// In a system guild the level range is not checked, so the first entry with more
				// than one field supplies the third field.
				if (isSystemGuild)
				{
					tminutes = entryFields[2];
					break;
				}
				else
				{
					// Outside a system guild, the first entry whose inclusive min..max range
					// contains the hero's level wins.
					var min = int.Parse(entryFields[0]);
					var max = int.Parse(entryFields[1]);
					if (min <= yourLevel && max >= yourLevel)
					{
						tminutes = entryFields[2];
						break;	
					}
				}
				
			}
		}
		
		// The selected third field is shown divided by 60 with integer division, so "240" displays
		// as 4 and "150" as 2.
		_txtQuitTip.text = LanguageManager.GetFormat("Guild_Ui_38", int.Parse(tminutes) / 60);
	}

	//初始化标题;
	private void InitTitle()
	{
		// Fills the five scrolling titles that OnCreate took from the sort buttons.
		_title1.SetData(LanguageManager.Get("Guild_Ui_Title_1"));
		_title2.SetData(LanguageManager.Get("Guild_Ui_Title_2"));
		_title3.SetData(LanguageManager.Get("Guild_Ui_Title_3"));
		_title4.SetData(LanguageManager.Get("Guild_Ui_Title_4"));
		_title5.SetData(LanguageManager.Get("Guild_Ui_Title_5"));
	}

	/// <summary>
	/// Runs from OnShow and on GuildMyGuildMebChange. It clears the selection and disables kick,
	/// since row indices may now map to other members, then re-sorts, resets the row count and
	/// refreshes the online and total counts.
	/// </summary>
	private void RefreshList(object obj = null)
	{
		_playerList.ClearSelection();
		_btnKick.enabled = false;
		
		SetEventListItemCountAndRefresh(null);
		var (onlineCount, memCount) = Singleton<GuildModel>.Instance.GetNowOnlineCount();
		_onlineCountText.SetVar("onlineCount", onlineCount.ToString()).SetVar("Count", memCount.ToString()).FlushVars();
	}

	/// <summary>
	/// maxRows caps the row count. Null shows every member, and a missing member list gives 0 rows.
	/// </summary>
	private void SetEventListItemCountAndRefresh(int? maxRows)
	{
		//曝露一个总行数,用于限制行数,不传 则为当前总行数;
		RefreshListSort(_nowSortMod);
		// The copy is re-sorted first, so rows rendered for the new count read the fresh copy.
		var members = Singleton<GuildModel>.Instance.GetMebs();
		
		if (maxRows != null && members != null)
		{
			// The row count is the smaller of the member count and maxRows; for example, 30
			// members with maxRows 20 gives 20 rows.
			_playerList.numItems = members.Count > maxRows ? (int) maxRows : members.Count;
		}
		else
		{
			_playerList.numItems = members?.Count ?? 0;
		}
	}

	/// <summary>
	/// Member changes rebuild the whole list, while dissolve acks only touch the dissolve text and
	/// button.
	/// </summary>
	public override void OnAddUIListener()
	{
		AddListener(UIEventType.GuildMyGuildMebChange, RefreshList);
		
		AddListener(UIEventType.GuildDissolveAck, RefreshDissovetText);
	}

	/// <summary>
	/// Removes the same two handlers that OnAddUIListener registered.
	/// </summary>
	public override void OnRemoveUIListener()
	{
		RemoveListener(UIEventType.GuildMyGuildMebChange, RefreshList);
		
		RemoveListener(UIEventType.GuildDissolveAck, RefreshDissovetText);
	}

}
