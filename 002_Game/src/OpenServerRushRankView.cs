/*
 * Shows ranking categories from the OpenRankingDB table, with tabs, reward rows for ranks 1 to
 * 100, jump buttons, display rewards and a countdown. On show, IinitMetas loads the metas grouped
 * by category type and selects the first category whose time window contains the server time, or
 * the first row if none does. OnSelectRankType then redraws the category's display and requests
 * its ranking from RankingModule. Replies arrive through two UIMgr events to RefreshRank, which
 * caches the entries and fills in the player's own rank and reward. A timer counts down to the
 * selected category's end, and OnHide stops it and clears the models.
 */
using Google.Protobuf.Collections;
using NetCmd;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;


	public class OpenServerRushRankView : UIPanelBase
	{
		private MidOpenServerRushRankView _uiMid;


		/// <summary>
		/// Server time, in seconds, at which the selected category closes; OnTimer reads it on each
		/// tick.
		/// </summary>
		private int _endTime;
		/// <summary>
		/// Row of the last accepted selection, restored when the user clicks a category that has
		/// not started yet.
		/// </summary>
		private int _selectedIndex;
		/// <summary>
		/// Key into _rankMetas, also compared with the rank_id of incoming lists.
		/// </summary>
		private int _curRankType;
		/// <summary>
		/// Points of the last meta in the selected category's list; an own score at or above it
		/// shows the own reward instead of the condition text.
		/// </summary>
		private int _minRewardPoints;

		private Timer _timer;

		/// <summary>
		/// Metas grouped by category type. Element 0 of each list supplies the time window, jump
		/// buttons and display items, and GetRankMeta searches the whole list by rank. Lists are
		/// indexed at [0] with no check.
		/// </summary>
		private Dictionary<int, List<OpenRankingMeta>> _rankMetas;
		private CommonModelCom _comModel;
		private CommonModelCom _comPetModel;
		private CommonTitleCom _titleCom;
		private CommonItemCom _rewardItem;

		/// <summary>
		/// Entries of the latest accepted list, keyed by rank number (item.no); rows with no entry
		/// show the points requirement instead.
		/// </summary>
		private Dictionary<int, RankDataInfo> _curRankInfo = new Dictionary<int, RankDataInfo>();

		public override void OnInitUIMid()
		{
			_uiMid = new MidOpenServerRushRankView(view);
		}

		public override void OnCreate(object obj = null)
		{
			InitMaskLayer();
			InitBtnClose(_uiMid.btnClose);

			// A virtual list creates only the rows that are visible and calls RankItemRender for
			// each row as it scrolls into view.
			_uiMid.rankList.SetVirtual();
			_uiMid.rankList.itemRenderer = RankItemRender;

			_uiMid.listRankType.itemRenderer = RankTypeRender;
			_uiMid.listRankType.onClickItem.Set(OnClickRankType);

			_uiMid.btnGo1.onClick.Set(OnClickBtnGo);
			_uiMid.btnGo2.onClick.Set(OnClickBtnGo);

			InitBackImg(_uiMid.imgBg, "UI/AABigPic/bg_OpenServerRushRank.png");
			_uiMid.banner.url = "UI/AABigPic/banner_OpenServerRushRank.png";
			_uiMid.btnHelp.onClick.Set(OnBtnHelp);

			_comModel = _uiMid.model as CommonModelCom;
			_comPetModel = _uiMid.displayPet as CommonModelCom;
			_rewardItem = _uiMid.rewardItem as CommonItemCom;
			_titleCom = _uiMid.displayTile as CommonTitleCom;

		}

		private void OnClickRankType(FairyGUI.EventContext context)
		{
			// The tab's data holds the category type set by RankTypeRender, not the row index.
			int type = (int)(context.data as FairyGUI.GButton).data;
			OnSelectRankType(type);

		}

		private void OnSelectRankType(int type)
		{
			int start = 0;
			int end = 0;

			GetActTime(type, out start, out end);

			// A category that has not started shows a tip with a countdown to its start and moves
			// the highlight back to the previous row, so no state changes. Categories that are
			// open or finished can still be selected.
			if (Singleton<TimeManager>.Instance.ServerTimeSecInt < start)
			{
#pragma warning disable
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("OpenRank_3", Singleton<TimeManager>.Instance.GetCountdownTime(start, false), null, null, null, null));
#pragma warning restore  
				_uiMid.listRankType.selectedIndex = _selectedIndex;
				return;
			}
			_selectedIndex = _uiMid.listRankType.selectedIndex;
			_endTime = end;
			_curRankType = type;
			_uiMid.txtScoreTitle.text = LanguageManager.Get($"OpenRankScore_{_curRankType}");
			// One timer serves every category because it reads _endTime on each tick; switching
			// category only replaces _endTime. Once the timer has stopped at an end time, _timer
			// is null, so a later selection starts it again.
			if (_timer == null)
			{
				StartTimer();
			}
			RefreshDisplay();

			// The reply reaches RefreshRank through a UIMgr event, and only a reply whose rank_id
			// still matches _curRankType redraws the list.
			Singleton<RankingModule>.Instance.SendGetCommonRankingReq(type, 1, 100);

		}

		private void RefreshDisplay()
		{
			// Everything here comes from element 0, except the minimum points, which come from the
			// last element.
			List<OpenRankingMeta> categoryMetas = _rankMetas[_curRankType];

			OpenRankingMeta meta = categoryMetas[0];
			// A jump id of 0 hides the button. Otherwise the button's data holds the id that
			// OnClickBtnGo reads, and the label text comes from the FunctionInterfaceLinkDB row
			// for that id.
			if (meta.Jump1 == 0)
			{
				_uiMid.btnGo1.visible = false;
			}
			else
			{
				_uiMid.btnGo1.visible = true;
				_uiMid.btnGo1.icon = Singleton<FunOpenModule>.Instance.GetIconImg(meta.JumpIcon1);
				_uiMid.btnGo1.title = meta.JumpText1;
				_uiMid.btnGo1.data = meta.Jump1;
				FairyGUI.GTextField txtWay = _uiMid.btnGo1.GetChild("txtWay").asTextField;
				FunctionInterfaceLinkMeta daoMeta = Singleton<DaoManager>.Instance.Query(DBName.FunctionInterfaceLinkDB, meta.Jump1) as FunctionInterfaceLinkMeta;
				txtWay.text = daoMeta.TargetName;
			}

			if (meta.Jump2 == 0)
			{
				_uiMid.btnGo2.visible = false;
			}
			else
			{
				_uiMid.btnGo2.visible = true;
				_uiMid.btnGo2.icon = Singleton<FunOpenModule>.Instance.GetIconImg(meta.JumpIcon2);
				_uiMid.btnGo2.title = meta.JumpText2;
				_uiMid.btnGo2.data = meta.Jump2;
				FairyGUI.GTextField txtWay = _uiMid.btnGo2.GetChild("txtWay").asTextField;
				FunctionInterfaceLinkMeta daoMeta = Singleton<DaoManager>.Instance.Query(DBName.FunctionInterfaceLinkDB, meta.Jump2) as FunctionInterfaceLinkMeta;
				txtWay.text = daoMeta.TargetName;
			}
			_minRewardPoints = categoryMetas.Last().Points;
#pragma warning disable
			_uiMid.condition.text = LanguageManager.GetFormat("OpenRank_4", _minRewardPoints, null, null, null, null);
#pragma warning restore  
			if (meta.IconDisplay != 0)
			{
				_rewardItem.visible = true;
				_rewardItem.SetData(meta.IconDisplay);
				_rewardItem.AddClickShowTip();
			}
			else
			{
				_rewardItem.visible = false;
			}

			if (meta.TitleDisplay != 0)
			{
				_titleCom.visible = true;
				_titleCom.SetData(meta.TitleDisplay);
			}
			else
			{
				_titleCom.visible = false;
			}

			if (meta.PetDisplay != 0)
			{
				_uiMid.displayPet.visible = true;
				// Builds a temporary pet property set with a fresh id and only the pet id
				// attribute, which is what ShowModel receives.
				PetPropertyData petData = new PetPropertyData(new RepeatedField<PerProperty>(), MonoSingleton<CharManager>.Instance.GetNewId());
				petData.SetIntValue(PropCode.Attr_Pet_Id, meta.PetDisplay);
				_comPetModel.ShowModel(ObjType.Pet, petData,false);


			}
			else
			{
				_uiMid.displayPet.visible = false;
			}

		}

		private void RankTypeRender(int index, FairyGUI.GObject item)
		{
			// ElementAt(index) uses the dictionary's enumeration order, the same order IinitMetas
			// uses to compute the selected row.
			OpenRankingMeta meta = _rankMetas.ElementAt(index).Value[0];
			FairyGUI.GButton typeItem = item as FairyGUI.GButton;
			FairyGUI.Controller btnState = typeItem.GetController("btnState");
			FairyGUI.GTextField title2 = typeItem.GetChild("title2").asTextField;
			typeItem.data = meta.Type;
			int start = 0;
			int end = 0;

			GetActTime(meta.Type, out start, out end);

			// There are three states. A category that has not started gets a generic title, is
			// grayed and leaves title2 unchanged. An open category is normal. A finished category
			// is grayed but named and still selectable.
			if (start > Singleton<TimeManager>.Instance.ServerTimeSecInt)
			{
				typeItem.title = LanguageManager.Get("OpenRank_1");
				typeItem.grayed = true;
			}
			else
			{
				if (start <= Singleton<TimeManager>.Instance.ServerTimeSecInt && end > Singleton<TimeManager>.Instance.ServerTimeSecInt)
				{
					typeItem.grayed = false;
					typeItem.title = LanguageManager.Get($"OpenRankType_{meta.Type}");
					title2.text = LanguageManager.Get($"OpenRankType_{meta.Type}");
				}
				else
				{
					typeItem.grayed = true;
					typeItem.title = LanguageManager.Get($"OpenRankType_{meta.Type}");
					title2.text = LanguageManager.Get($"OpenRankType_{meta.Type}");
				}

			}

		}

		private void GetActTime(int type, out int start, out int end)
		{
			OpenRankingMeta meta = _rankMetas[type][0];
			// ConvertActivityOpenTime fills start and end by ref from timetype and timevalue; they
			// are zeroed first because ref arguments must be assigned.
			start = end = 0;
			Singleton<TimeManager>.Instance.ConvertActivityOpenTime(meta.timetype, meta.timevalue, ref start, ref end);
		}

		private void IinitMetas()
		{
			OpenRankingDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.OpenRankingDB) as OpenRankingDao;
			_rankMetas = dao.QueryAllTypes();
			int index = 0;
			int type = 0;
			// Finds the first category open now. index counts the rows skipped, so after a break
			// it equals that category's row, and if no category is open it equals Count.
			foreach (var data in _rankMetas)
			{
				int start = 0;
				int end = 0;
				GetActTime(data.Value[0].Type, out start, out end);
				if (start <= Singleton<TimeManager>.Instance.ServerTimeSecInt && end > Singleton<TimeManager>.Instance.ServerTimeSecInt)
				{
					type = data.Value[0].Type;
					break;
				}
				index++;
				continue;
			}
			// With no open category, the first row is selected.
			if (index == _rankMetas.Count && _rankMetas.Count > 0)
			{
				index = 0;
				type = _rankMetas.First().Value[0].Type;
			}
			// numItems is set before selectedIndex so that the selected row exists when it is
			// chosen.
			_uiMid.listRankType.numItems = _rankMetas.Count;
			_uiMid.listRankType.selectedIndex = index;
			OnSelectRankType(type);
		}

		private void OnBtnHelp(FairyGUI.EventContext context)
		{
			Singleton<ToolManager>.Instance.ShowInterfaceHelpById("OpenRanking_tips");
		}

		private void OnClickBtnGo(FairyGUI.EventContext context)
		{
			// sender is the clicked jump button; its data holds the jump id stored by
			// RefreshDisplay.
			int id = (int)(context.sender as FairyGUI.GButton).data;
			Singleton<InterfaceJumpManager>.Instance.JumpInterface(id);
		}



		private void RankItemRender(int index, FairyGUI.GObject item)
		{

			FairyGUI.GComponent com = item as FairyGUI.GComponent;
			FairyGUI.Controller rankState = com.GetController("rankState");
			FairyGUI.Controller ctRank = com.GetController("ctRank");
			FairyGUI.GLoader iconJob = com.GetChild("iconJob").asLoader;

			FairyGUI.GTextField labRank = com.GetChild("txtRank").asTextField;
			FairyGUI.GTextField labScore = com.GetChild("txtsCore").asTextField;
			FairyGUI.GTextField labCondition = com.GetChild("txtsCondition").asTextField;
			FairyGUI.GTextField labRoleName = com.GetChild("labRoleName").asTextField;
			FairyGUI.GList rewardList = com.GetChild("rewardList").asList;
			FairyGUI.GButton btnRole = com.GetChild("btnRole").asButton;

			// Ranks 1 to 3 use controller pages 0 to 2; every other rank uses page 3 plus a
			// number, for example index 7 shows "8".
			if (index < 3)
			{
				ctRank.selectedIndex = index;
			}
			else
			{
				ctRank.selectedIndex = 3;
				labRank.text = (index + 1).ToString();
			}

			// The reward row is looked up by 1-based rank, for example index 4 becomes rank 5,
			// matched by the meta whose InRange(5) holds.
			OpenRankingMeta meta = GetRankMeta(index + 1);
			List<ItemInfo> rewards = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(meta.Reward);
			Singleton<UIHelper>.Instance.SetItemList(rewardList, rewards);

			RankDataInfo rank;
			_curRankInfo.TryGetValue(index + 1, out rank);
			// With no entry for this rank, state 1 shows the points requirement; type 132 uses its
			// own text key.
			if (rank == null)
			{
				rankState.selectedIndex = 1;
				if (meta.Type == 132)
				{
#pragma warning disable
					labCondition.text = LanguageManager.GetFormat("OpenRank_8", meta.Points, null, null, null, null);
#pragma warning restore
				}
				else
				{
#pragma warning disable
				labCondition.text = LanguageManager.GetFormat("OpenRank_7", meta.Points, null, null, null, null);
#pragma warning restore
				}
				
				return;
			}
			rankState.selectedIndex = 0;

			iconJob.url = Singleton<ToolManager>.Instance.GetJobIconUrl((EnumJob)rank.job);
			labScore.text = rank.k1;
			labRoleName.text = rank.name;
			// Set replaces any earlier handler, so recycled rows do not stack handlers; the lambda
			// captures this row's entry.
			btnRole.onClick.Set(() =>
			{
				Singleton<ToolManager>.Instance.ShowPlayerTips((EnumJob)rank.job, (EnumSex)rank.sex, rank.name, rank.level);
			});
		}

		private OpenRankingMeta GetRankMeta(int rank)
		{
			List<OpenRankingMeta> categoryMetas = _rankMetas[_curRankType];
			// Returns the first meta in list order whose range contains the rank, or null when
			// none matches.
			for (int i = 0; i < categoryMetas.Count; i++)
			{
				if (categoryMetas[i].InRange(rank))
				{
					return categoryMetas[i];
				}
			}
			return null;
		}

		public override void OnShow(object obj = null)
		{
			IinitMetas();
			InitModelShow();
		}

		private void InitModelShow()
		{
			_comModel.ShowModel(ObjType.Player,Singleton<HeroModel>.Instance.heroData);
		}


		private void RefreshRank(object obj)
		{
			// The cache is rebuilt only for rank ids 130, 131 and 132, and a duplicate rank number
			// makes Add throw. Lists for other ids leave the cache unchanged.
			if (obj == null)
			{
				return;
			}
			GeneralRankListInfo info = (GeneralRankListInfo)obj;
			if (info.rank_id == 130 || info.rank_id == 131|| info.rank_id == 132)
			{
				_curRankInfo.Clear();
				for (int i = 0; i < info.items.Count; i++)
				{
					RankDataInfo item = info.items[i];
					_curRankInfo.Add(item.no, item);
				}
			}
			
			// A list for a category that is no longer selected is still cached but does not
			// redraw.
			if (info.rank_id != _curRankType)
			{
				return;
			}
			// There are always 100 rows, whatever the item count; rows without entries show their
			// requirement.
			_uiMid.rankList.numItems = 100;
			_uiMid.rankList.scrollPane.ScrollTop();
			// my_value is parsed as an int. An own my_no of 0 means unranked and is looked up as
			// rank 101; for example, a score of 500 against a minimum of 300 with my_no 0 uses
			// GetRankMeta(101).
			if (!string.IsNullOrEmpty(info.my_value) && int.Parse(info.my_value) >= _minRewardPoints)
			{
				int rank = info.my_no;
				if (rank == 0)
				{
					rank = 101;
				}
				OpenRankingMeta meta = GetRankMeta(rank);
				List<ItemInfo> rewards = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(meta.Reward);
				Singleton<UIHelper>.Instance.SetItemList(_uiMid.myReward, rewards);
				_uiMid.myReward.visible = true;
				_uiMid.condition.visible = false;
			}
			else
			{
				_uiMid.myReward.visible = false;
				_uiMid.condition.visible = true;
			}
			// Own ranks 1 to 3 map to pages 0 to 2 (my_no 2 gives page 1). Other ranks use page 3
			// with the number, and unranked uses page 3 with the Season_22 text.
			if (info.my_no > 0)
			{
				if (info.my_no < 4)
				{
					_uiMid.ctMyRank.selectedIndex = info.my_no-1;
				}
				else
				{
					_uiMid.ctMyRank.selectedIndex = 3;
					_uiMid.myRank.text = info.my_no.ToString();
				}
			}
			else
			{
				_uiMid.ctMyRank.selectedIndex = 3;
				_uiMid.myRank.text = LanguageManager.Get("Season_22");
			}
			_uiMid.txtMyScore.text = info.my_value.ToString();
			_uiMid.txtMyName.text = Singleton<HeroModel>.Instance.GetHeroName();
			_uiMid.iconMyJob.url = Singleton<ToolManager>.Instance.GetJobIconUrl(Singleton<HeroModel>.Instance.GetJob());
		}


		private void StopTimer()
		{
			if (_timer != null)
			{
				_timer.Stop();
				_timer = null;
			}
		}

		private void StartTimer()
		{
			_timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);
		}

		private void OnTimer(float arg1, bool arg2)
		{
			// While _endTime lies ahead, shows the remaining time. Once it is reached, shows the
			// ended text and stops the timer.
			if (_endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
			{
#pragma warning disable
				_uiMid.timeLable.text = LanguageManager.GetFormat("OpenRank_6", Singleton<TimeManager>.Instance.GetCountdownTime(_endTime, false), null, null, null, null);
#pragma warning restore 
			}
			else
			{
				_uiMid.timeLable.text = LanguageManager.Get("OpenRank_5");
				StopTimer();
			}
		}

		public override void OnHide()
		{
			// Releases the timer and display models; listeners are removed separately in
			// OnRemoveUIListener.
			StopTimer();
			_comModel.ClearModel();
			_titleCom.Clear();
			_comPetModel.ClearModel();
		}

		private void OnTouchModelBegin(FairyGUI.EventContext eventContext)
		{
			_comModel.OnTouchBeginCall(eventContext);
		}

		private void OnTouchModelMove(FairyGUI.EventContext eventContext)
		{
			_comModel.OnTouchMoveCall(eventContext);
		}

		private void OnTouchModelEnd(FairyGUI.EventContext eventContext)
		{
			_comModel.OnTouchEndCall(eventContext);
		}

		public override void OnAddUIListener()
		{
			// Touch events on the overlay are forwarded to the player model component.
			_uiMid.modelTouch.onTouchBegin.Add(OnTouchModelBegin);
			_uiMid.modelTouch.onTouchMove.Add(OnTouchModelMove);
			_uiMid.modelTouch.onTouchEnd.Add(OnTouchModelEnd);

			// Both events route to RefreshRank, which filters by rank_id.
			MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.RankOnrankAck, RefreshRank);
			MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OpenServerRushRank, RefreshRank);
		}

		public override void OnRemoveUIListener()
		{
			_uiMid.modelTouch.onTouchBegin.Remove(OnTouchModelBegin);
			_uiMid.modelTouch.onTouchMove.Remove(OnTouchModelMove);
			_uiMid.modelTouch.onTouchEnd.Remove(OnTouchModelEnd);

			MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.RankOnrankAck, RefreshRank);
			MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OpenServerRushRank, RefreshRank);
		}
	}
