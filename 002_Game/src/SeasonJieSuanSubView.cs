/*
 * Drives a season settlement tab with three ranking boards, selected by ctRankType: index 0 is the
 * guild board (rank id 20103, guild list), index 1 is PVP (20102) and index 2 is PVE (20101), and
 * both of those use the personal list. OnShow loads the current SeasonMeta, can preselect a tab
 * and requests that tab's ranking. The RankOnrankAck reply reaches UpdateRank, which caches the
 * items per rank id and refreshes the board only if that tab is still selected. UpdateTime runs a
 * per-second countdown to the next settlement stage, and OnHide clears the caches and stops the
 * timer.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

public class SeasonJieSuanSubView : UISubViewBase
{
	private MidSeasonJieSuanSubView _uiMid;
	private GTextField _txtMyRank;
	private GButton _btnDetail;
	private GButton _btnGetWay;
	private Controller _ctIsGuild;
	private GTextField _txtRankInGuild;
	/// <summary>
	/// Cached ranking rows, replaced by each UpdateRank reply; the list renderers and click
	/// handlers index into them by row.
	/// </summary>
	private List<RankDataInfo> _guildData = new List<RankDataInfo>();
	private List<RankDataInfo> _pvpData = new List<RankDataInfo>();
	private List<RankDataInfo> _pveData = new List<RankDataInfo>();
	private CommonTitleCom _titleCom;
	private Timer _timer;
	private SeasonMeta _curSeasonMeta;
	/// <summary>
	/// Tab index that was last requested; -1 lets the first tab change always send a request.
	/// </summary>
	private int _lastShowType = -1;
	/// <summary>
	/// True when the nearest settlement stage is the season's last one; picks which countdown text
	/// OnTimer shows.
	/// </summary>
	private bool _isFinalJiesaun;

	public override void OnInitUIMid()
	{
		_uiMid = new MidSeasonJieSuanSubView(this.view);
	}

	public override void OnCreate(object obj = null)
	{
		_uiMid.ctRankType.onChanged.Set(OnRankTypeChange);
		_uiMid.guildRankList.itemRenderer = OnGuildItemRender;
		_uiMid.personalRankList.itemRenderer = OnPersonalItemRender;
		_uiMid.guildRankList.onClickItem.Set(OnClickGuildItem);
		_uiMid.personalRankList.onClickItem.Set(OnClickPersonal);
		_txtMyRank = _uiMid.labCurRank.GetChild("txtRank").asTextField;
		_btnDetail = _uiMid.labCurRank.GetChild("btnDetail").asButton;
		_btnGetWay = _uiMid.labCurRank.GetChild("btnGetWay").asButton;
		_ctIsGuild = _uiMid.labCurRank.GetController("ctIsGuild");
		_txtRankInGuild = _uiMid.labCurRank.GetChild("txtRankInGuild").asTextField;
		_uiMid.btnPreview.onClick.Set(OnClickPreview);
		_btnDetail.onClick.Set(OnClickDetail);
		_btnGetWay.onClick.Set(OnClickGetWay);
		// The title component is used by UpDateTitle, which needs _curSeasonMeta, set in OnShow.
		_titleCom = (_uiMid.comTitle as CommonTitleCom);
	}

	private void OnClickPersonal(EventContext context)
	{
		// The row index comes from the label's data, written by OnPersonalItemRender.
		int rowIndex = (int)(context.data as GLabel).data;
		// Any tab other than 1 reads PVE data; this handler only fires for the personal list, used
		// by tabs 1 and 2.
		RankDataInfo rankDataInfo = (_uiMid.ctRankType.selectedIndex != 1) ? _pveData[rowIndex] : _pvpData[rowIndex];
		// Clicks on the player's own row do nothing.
		if (rankDataInfo.uid == Singleton<HeroModel>.Instance.GetPlayerId())
		{
			return;
		}
		int serverId = Singleton<HeroModel>.Instance.ServerId;
		// Outside a KF map, a player from another server gets only a tip. A serverId of 0 counts
		// as local.
		if (!Singleton<MapModel>.Instance.IsKFMap() && rankDataInfo.serverId != serverId && rankDataInfo.serverId != 0)
		{
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Season_83");
		}
		else
		{
			Singleton<ToolManager>.Instance.ShowPlayerTips((EnumJob)rankDataInfo.job, (EnumSex)rankDataInfo.sex, rankDataInfo.name, rankDataInfo.level, rankDataInfo.uid);
		}
	}

	private void OnClickGuildItem(EventContext context)
	{
		// The whole click is ignored while the guild alliance feature is not open.
		if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.GuildAlliance))
		{
			int index = (int)(context.data as GLabel).data;
			RankDataInfo data = _guildData[index];
			if (!Singleton<GuildModel>.Instance.CheckIsCanAddGuildFriend((int)data.serverId))
			{
				Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Ui_47");
			}
			else
			{
				// Asks for confirmation first. The callback checks again whether the player has a
				// guild, because that can change while the dialog is open.
				Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("Guild_Ui_48"), delegate
				{
					if (!Singleton<GuildModel>.Instance.HasGuild())
					{
						Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Fun_Open_Tip1");
					}
					else
					{
						// The clicked guild's uid goes to the system clipboard before the members
						// panel opens with argument 4.
						GUIUtility.systemCopyBuffer = data.uid;
						MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildMembersManagedPanel, 4, true);
					}
				});
			}
		}
	}

	private void OnClickGetWay()
	{
		// Default tip item for tab 0; tabs 1 and 2 switch it to 11 and 12.
		int tipItemId = 10;
		switch (_uiMid.ctRankType.selectedIndex)
		{
		case 1:
			tipItemId = 11;
			break;
		case 2:
			tipItemId = 12;
			break;
		}
		Singleton<ToolManager>.Instance.ShowItemTip(tipItemId);
	}

	private void OnPersonalItemRender(int index, GObject item)
	{
		RankDataInfo rankDataInfo = (_uiMid.ctRankType.selectedIndex != 1) ? _pveData[index] : _pvpData[index];
		(item as GLabel).data = index;
		GComponent gComponent = item as GLabel;
		GTextField txtRank = gComponent.GetChild("txtRank").asTextField;
		GTextField txtPlayerName = gComponent.GetChild("txtPlayerName").asTextField;
		GTextField txtCapacity = gComponent.GetChild("txtCapacity").asTextField;
		GTextField txtLv = gComponent.GetChild("txtLv").asTextField;
		GTextField txtGuild = gComponent.GetChild("txtGuild").asTextField;
		GTextField txtScore = gComponent.GetChild("txtScore").asTextField;
		Controller controller = gComponent.GetController("ctNo");
		// Ranks 1 to 3 select controller pages 0 to 2, and any higher rank shares page 3. For
		// example, no=2 gives page 1 and no=57 gives page 3.
		if (rankDataInfo.no <= 3)
		{
			controller.selectedIndex = rankDataInfo.no - 1;
		}
		else
		{
			controller.selectedIndex = 3;
		}
		txtRank.text = rankDataInfo.no.ToString();
		txtPlayerName.text = rankDataInfo.name;
		txtCapacity.text = rankDataInfo.scoring;
		txtLv.text = rankDataInfo.level.ToString();
		// A player without a guild shows a placeholder text instead of an empty field.
		if (string.IsNullOrEmpty(rankDataInfo.guild_name))
		{
			txtGuild.text = LanguageManager.Get("Season_23");
		}
		else
		{
			txtGuild.text = rankDataInfo.guild_name;
		}
		txtScore.text = rankDataInfo.k1;
	}

	private void OnClickDetail()
	{
		if (!Singleton<GuildModel>.Instance.HasGuild())
		{
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Ui_22");
		}
		else
		{
			MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildMembersManagedPanel, 1, false);
		}
	}

	private void OnClickPreview(EventContext context)
	{
		if (_uiMid.ctRankType.selectedIndex == 0)
		{
			MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SeasonRankRewardView, 0, false, RankType.SeasonGuild);
		}
		else if (_uiMid.ctRankType.selectedIndex == 1)
		{
			MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SeasonRankRewardView, 0, false, RankType.SeasonPVP);
		}
		else
		{
			MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SeasonRankRewardView, 0, false, RankType.SeasonPVE);
		}
	}

	private void OnGuildItemRender(int index, GObject item)
	{
		RankDataInfo rankDataInfo = _guildData[index];
		GLabel gLabel = item as GLabel;
		GTextField txtRank = gLabel.GetChild("txtRank").asTextField;
		GTextField txtGuildName = gLabel.GetChild("txtGuildName").asTextField;
		GTextField txtCapacity = gLabel.GetChild("txtCapacity").asTextField;
		GTextField txtMembersNum = gLabel.GetChild("txtMembersNum").asTextField;
		GTextField txtSeasonScore = gLabel.GetChild("txtSeasonScore").asTextField;
		Controller controller = gLabel.GetController("ctNo");
		Controller ctCamp = gLabel.GetController("ctCamp");
		// Same rank-to-page mapping as the personal list: 1 to 3 give pages 0 to 2, and anything
		// above 3 gives page 3.
		if (rankDataInfo.no <= 3)
		{
			controller.selectedIndex = rankDataInfo.no - 1;
		}
		else
		{
			controller.selectedIndex = 3;
		}
		gLabel.data = index;
		txtRank.text = rankDataInfo.no.ToString();
		txtGuildName.text = rankDataInfo.name;
		txtCapacity.text = rankDataInfo.scoring.ToString();
		txtMembersNum.text = rankDataInfo.guild_mem_num.ToString();
		txtSeasonScore.text = rankDataInfo.k1;
		// uid must hold an unsigned integer string, or uint.Parse throws. The checks run in order:
		// an existing friend guild gives page 2, a closed alliance feature gives 3, a guild that
		// cannot be added gives 0, and otherwise 1.
		if (Singleton<GuildModel>.Instance.IsMyGuildFriend(uint.Parse(rankDataInfo.uid)))
		{
			ctCamp.selectedIndex = 2;
		}
		else if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.GuildAlliance))
		{
			ctCamp.selectedIndex = 3;
		}
		else if (!Singleton<GuildModel>.Instance.CheckIsCanAddGuildFriend((int)rankDataInfo.serverId))
		{
			ctCamp.selectedIndex = 0;
		}
		else
		{
			ctCamp.selectedIndex = 1;
		}
	}

	private void OnRankTypeChange(EventContext context)
	{
		// Reselecting the same tab sends no request and leaves the title unchanged.
		if (_lastShowType != _uiMid.ctRankType.selectedIndex)
		{
			if (_uiMid.ctRankType.selectedIndex == 0)
			{
				// Requests ranks 1 to 100 through the defaults of ReqRankData(int,int,int).
				ReqRankData(20103);
			}
			else if (_uiMid.ctRankType.selectedIndex == 1)
			{
				ReqRankData(20102);
			}
			else if (_uiMid.ctRankType.selectedIndex == 2)
			{
				ReqRankData(20101);
			}
			_lastShowType = _uiMid.ctRankType.selectedIndex;
			UpDateTitle();
		}
	}

	private void ReqRankData(int rankType, int start = 1, int end = 100)
	{
		Singleton<RankingModule>.Instance.SendGetCommonRankingReq(rankType, start, end, 0);
	}

	/// <summary>
	/// Only the PVP and PVE tabs change the title. For the guild tab, the title keeps whatever was
	/// shown last.
	/// </summary>
	private void UpDateTitle()
	{
		if (_uiMid.ctRankType.selectedIndex == 1)
		{
			// Reads the title's scale from TitleDB and applies it to both axes before setting the
			// title id.
			TitleMeta titleMeta = Singleton<DaoManager>.Instance.Query(DBName.TitleDB, _curSeasonMeta.PvpTitle) as TitleMeta;
			_titleCom.scale = new Vector2(titleMeta.Scale1, titleMeta.Scale1);
			_titleCom.SetData(_curSeasonMeta.PvpTitle);
		}
		else if (_uiMid.ctRankType.selectedIndex == 2)
		{
			TitleMeta titleMeta = Singleton<DaoManager>.Instance.Query(DBName.TitleDB, _curSeasonMeta.PveTitle) as TitleMeta;
			_titleCom.scale = new Vector2(titleMeta.Scale1, titleMeta.Scale1);
			_titleCom.SetData(_curSeasonMeta.PveTitle);
		}
	}

	private void UpdateRankGuild(GeneralRankListInfo rankInfo)
	{
		// A reply that arrives after the user has moved to another tab only updates the cache.
		if (_uiMid.ctRankType.selectedIndex != 0)
		{
			return;
		}
		// ctHasData page 1 shows the list and page 0 shows the empty state.
		if (_guildData.Count > 0)
		{
			_uiMid.ctHasData.selectedIndex = 1;
		}
		else
		{
			_uiMid.ctHasData.selectedIndex = 0;
		}
		_uiMid.guildRankList.numItems = _guildData.Count;
		if (_guildData.Count > 0)
		{
			_uiMid.guildRankList.ScrollToView(0);
		}
		_uiMid.labCurRank.title = LanguageManager.Get("Season_16");
		if (rankInfo.my_no > 0)
		{
			_txtMyRank.text = rankInfo.my_no.ToString();
		}
		else
		{
			_txtMyRank.text = LanguageManager.Get("Season_18");
			_uiMid.rewardList.numItems = 0;
		}
		int seasonRankInGuild = Singleton<GuildModel>.Instance.GetSeasonRankInGuild();
		// Starts with two-way autosize to measure the natural width of the text. Past 580 the
		// width is fixed and the text wraps by height. The text is set again so it lays out under
		// the new autosize mode.
		_txtRankInGuild.autoSize = AutoSizeType.Both;
		if (seasonRankInGuild == 0)
		{
			_txtRankInGuild.text = LanguageManager.GetFormat("Season_49", LanguageManager.Get("Season_19"));
			if (_txtRankInGuild.width > 580f)
			{
				_txtRankInGuild.width = 580f;
				_txtRankInGuild.autoSize = AutoSizeType.Height;
			}
			_txtRankInGuild.text = LanguageManager.GetFormat("Season_49", LanguageManager.Get("Season_19"));
		}
		else
		{
			_txtRankInGuild.text = LanguageManager.GetFormat("Season_49", seasonRankInGuild);
			if (_txtRankInGuild.width > 580f)
			{
				_txtRankInGuild.width = 580f;
				_txtRankInGuild.autoSize = AutoSizeType.Height;
			}
			_txtRankInGuild.text = LanguageManager.GetFormat("Season_49", seasonRankInGuild);
		}
		// _ctIsGuild page 0 when the guild is ranked, page 1 when it is not. The PVP and PVE tabs
		// always use page 1.
		_ctIsGuild.selectedIndex = ((rankInfo.my_no > 0) ? 0 : 1);
		SeasonStageMeta nearestJiesuanStage = Singleton<SeasonModel>.Instance.GetNearestJiesuanStage();
		// Without a coming settlement stage, the reward list and the system-guild visibility
		// toggles are left unchanged.
		if (nearestJiesuanStage == null)
		{
			return;
		}
		GameData gameData = new GameData();
		gameData["rewardId"] = nearestJiesuanStage.RewardId;
		gameData["rankType"] = 20103;
		// Looks up the rank-1 reward row of the guild board for the nearest stage, then follows
		// its ContributionrewardID into ContributionRewardDB.
		gameData["rank"] = 1;
		SeasonRewardMeta seasonRewardMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonRewardDB, gameData) as SeasonRewardMeta;
		gameData["rewardId"] = seasonRewardMeta.ContributionrewardID;
		ContributionRewardMeta contributionRewardMeta = Singleton<DaoManager>.Instance.Query(DBName.ContributionRewardDB, gameData) as ContributionRewardMeta;
		List<ItemInfo> rewardList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(contributionRewardMeta.Reward, ";", ":");
		// Only the first ';' segment of the season reward is used. That segment is split on '|',
		// and its second part is read as a ',' separated item:count list. For example, "x|1:5,2:3"
		// gives "1:5,2:3".
		string[] rewardParts = seasonRewardMeta.Reward.Split(';')[0].Split("|");
		List<ItemInfo> itemList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(rewardParts[1], ",", ":");
		// Season items and contribution items are merged into one displayed list.
		List<ItemInfo> rewards = Singleton<ToolManager>.Instance.MergeItemRewards(itemList, rewardList);
		Singleton<UIHelper>.Instance.SetItemList(_uiMid.rewardList, rewards);
		// Members of a system guild see labSysGuild in place of the rank label.
		_uiMid.labCurRank.visible = !Singleton<GuildModel>.Instance.IsSystemGuild();
		_uiMid.labSysGuild.visible = Singleton<GuildModel>.Instance.IsSystemGuild();
	}

	private void UpdateRankPVP(GeneralRankListInfo rankInfo)
	{
		if (_uiMid.ctRankType.selectedIndex != 1)
		{
			return;
		}
		if (_pvpData.Count > 0)
		{
			_uiMid.ctHasData.selectedIndex = 1;
		}
		else
		{
			_uiMid.ctHasData.selectedIndex = 0;
		}
		_uiMid.personalRankList.numItems = _pvpData.Count;
		if (_pvpData.Count > 0)
		{
			_uiMid.personalRankList.ScrollToView(0);
		}
		_uiMid.labCurRank.title = LanguageManager.Get("Season_17");
		if (rankInfo.my_no > 0)
		{
			_txtMyRank.text = rankInfo.my_no.ToString();
		}
		else
		{
			_txtMyRank.text = LanguageManager.Get("Season_19");
			_uiMid.rewardList.numItems = 0;
		}
		// The personal boards have no rank-in-guild line, so they always use page 1.
		_ctIsGuild.selectedIndex = 1;
		SeasonStageMeta nearestJiesuanStage = Singleton<SeasonModel>.Instance.GetNearestJiesuanStage();
		if (nearestJiesuanStage == null)
		{
			return;
		}
		GameData gameData = new GameData();
		gameData["rewardId"] = nearestJiesuanStage.RewardId;
		gameData["rankType"] = 20102;
		// Shows the rank-1 PVP reward row for the nearest settlement stage, with ';' between items
		// and ':' inside each one.
		gameData["rank"] = 1;
		SeasonRewardMeta seasonRewardMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonRewardDB, gameData) as SeasonRewardMeta;
		List<ItemInfo> rewardList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(seasonRewardMeta.Reward, ";", ":");
		Singleton<UIHelper>.Instance.SetItemList(_uiMid.rewardList, rewardList);
	}

	private void UpdateRankPVE(GeneralRankListInfo rankInfo)
	{
		if (_uiMid.ctRankType.selectedIndex != 2)
		{
			return;
		}
		if (_pveData.Count > 0)
		{
			_uiMid.ctHasData.selectedIndex = 1;
		}
		else
		{
			_uiMid.ctHasData.selectedIndex = 0;
		}
		_uiMid.personalRankList.numItems = _pveData.Count;
		if (_pveData.Count > 0)
		{
			_uiMid.personalRankList.ScrollToView(0);
		}
		_uiMid.labCurRank.title = LanguageManager.Get("Season_17");
		if (rankInfo.my_no > 0)
		{
			_txtMyRank.text = rankInfo.my_no.ToString();
		}
		else
		{
			_txtMyRank.text = LanguageManager.Get("Season_19");
			_uiMid.rewardList.numItems = 0;
		}
		_ctIsGuild.selectedIndex = 1;
		SeasonStageMeta nearestJiesuanStage = Singleton<SeasonModel>.Instance.GetNearestJiesuanStage();
		if (nearestJiesuanStage == null)
		{
			return;
		}
		GameData gameData = new GameData();
		gameData["rewardId"] = nearestJiesuanStage.RewardId;
		gameData["rankType"] = 20101;
		// Same lookup as the PVP tab, keyed by the PVE rank id.
		gameData["rank"] = 1;
		SeasonRewardMeta seasonRewardMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonRewardDB, gameData) as SeasonRewardMeta;
		List<ItemInfo> rewardList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(seasonRewardMeta.Reward, ";", ":");
		Singleton<UIHelper>.Instance.SetItemList(_uiMid.rewardList, rewardList);
	}

	public override void OnShow(object obj = null)
	{
		_curSeasonMeta = (Singleton<DaoManager>.Instance.Query(DBName.SeasonDB, Singleton<SeasonModel>.Instance.GetCurSeason()) as SeasonMeta);
		if (obj != null)
		{
			GameData gameData = (GameData)obj;
			// The caller may pass cRankType to open on a specific tab. The value is parsed from
			// its string form.
			if (gameData.HaveKey("cRankType"))
			{
				int selectedIndex = int.Parse(gameData["cRankType"].ToString());
				_uiMid.ctRankType.selectedIndex = selectedIndex;
			}
		}
		// Requests the selected tab directly; _lastShowType is not updated here.
		ReqRankData();
		UpdateTime();
		_uiMid.labRewardTitle.title = LanguageManager.Get("Season_86");
	}

	/// <summary>
	/// Same tab-to-rank-id mapping as OnRankTypeChange. It passes only the start rank and leaves
	/// the other arguments to SendGetCommonRankingReq's defaults.
	/// </summary>
	private void ReqRankData()
	{
		int rankType;
		if (_uiMid.ctRankType.selectedIndex == 0)
		{
			rankType = 20103;
		}
		else if (_uiMid.ctRankType.selectedIndex == 1)
		{
			rankType = 20102;
		}
		else
		{
			rankType = 20101;
		}
		Singleton<RankingModule>.Instance.SendGetCommonRankingReq(rankType, 1);
	}

	private void UpdateRank(object obj)
	{
		if (obj != null)
		{
			GeneralRankListInfo rankInfo = (GeneralRankListInfo)obj;
			// The reply's rank_id decides which cache it fills. An unknown id is ignored.
			if (rankInfo.rank_id == 20103)
			{
				_guildData = rankInfo.items;
				UpdateRankGuild(rankInfo);
			}
			else if (rankInfo.rank_id == 20102)
			{
				_pvpData = rankInfo.items;
				UpdateRankPVP(rankInfo);
			}
			else if (rankInfo.rank_id == 20101)
			{
				_pveData = rankInfo.items;
				UpdateRankPVE(rankInfo);
			}
		}
	}

	private void UpdateTime()
	{
		// Settlement time = season begin + 86400 × (day − 1) + seconds of the clock time − 18000,
		// from RewardTime written as "day,time". For example, day 3 with a time worth 36000 gives
		// begin + 172800 + 36000 − 18000 = begin + 190800.
		int jiesuanTime = (int)Singleton<SeasonModel>.Instance.GetSeaonBeginTime();
		SeasonStageMeta nearestJiesuanStage = Singleton<SeasonModel>.Instance.GetNearestJiesuanStage(allowNull: true);
		if (nearestJiesuanStage == null)
		{
			_uiMid.txtNextTime.text = LanguageManager.Get("Season_30");
		}
		else
		{
			_isFinalJiesaun = Singleton<SeasonModel>.Instance.GetIsLastJiesuanStage(nearestJiesuanStage.SeasonstageId);
			string[] rewardTimeParts = nearestJiesuanStage.RewardTime.Split(',');
			jiesuanTime += 86400 * (int.Parse(rewardTimeParts[0]) - 1) + Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(rewardTimeParts[1]) - 18000;
			// If the nearest stage's moment has already passed, the following stage (justNext) is
			// used and its time is computed the same way.
			if (jiesuanTime <= Singleton<TimeManager>.Instance.ServerTimeSecInt)
			{
				nearestJiesuanStage = Singleton<SeasonModel>.Instance.GetNearestJiesuanStage(allowNull: true, justNext: true);
				if (nearestJiesuanStage != null)
				{
					rewardTimeParts = nearestJiesuanStage.RewardTime.Split(',');
					jiesuanTime = (int)Singleton<SeasonModel>.Instance.GetSeaonBeginTime() + 86400 * (int.Parse(rewardTimeParts[0]) - 1) + Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(rewardTimeParts[1]) - 18000;
				}
			}
			if (nearestJiesuanStage != null)
			{
				StopTimer();
				// Any previous timer is stopped first so that only one countdown drives
				// txtNextTime. The timer runs for the seconds left and ticks every second.
				_timer = Singleton<TimeManager>.Instance.StartTimer(jiesuanTime - Singleton<TimeManager>.Instance.ServerTimeSecInt, 1f, OnTimer);
				// The merge-server tip appears only when this is not the final settlement and a
				// merge is required.
				if (!_isFinalJiesaun && Singleton<SeasonModel>.Instance.CheckIsNeedMergeServer())
				{
					_uiMid.txtMergeTip.text = LanguageManager.Get("Season_75");
				}
				else
				{
					_uiMid.txtMergeTip.text = "";
				}
			}
			else
			{
				_uiMid.txtNextTime.text = LanguageManager.Get("Season_30");
				_uiMid.txtMergeTip.text = "";
			}
		}
	}

	private void OnTimer(float leftTime, bool isEnd)
	{
		// Once no time is left, the label falls back to the same text shown when there is no
		// stage.
		if (leftTime > 0f)
		{
			if (_isFinalJiesaun)
			{
				_uiMid.txtNextTime.text = LanguageManager.GetFormat("Season_74", Singleton<TimeManager>.Instance.GetCountdownTime2((int)leftTime));
			}
			else
			{
				_uiMid.txtNextTime.text = LanguageManager.GetFormat("Season_29", Singleton<TimeManager>.Instance.GetCountdownTime2((int)leftTime));
			}
		}
		else
		{
			_uiMid.txtNextTime.text = LanguageManager.Get("Season_30");
		}
	}

	private void StopTimer()
	{
		if (_timer != null)
		{
			_timer.Stop();
			_timer = null;
		}
	}

	public override void OnHide()
	{
		// Clearing the caches, the season meta and the timer leaves nothing from a previous
		// showing; OnShow loads them again.
		_guildData.Clear();
		_pveData.Clear();
		_pvpData.Clear();
		_curSeasonMeta = null;
		StopTimer();
	}

	public override void OnDayReset()
	{
		// A day reset can move the nearest stage, so the countdown is computed again.
		UpdateTime();
	}

	public override void OnAddUIListener()
	{
		// Must stay paired with OnRemoveUIListener so that replies stop reaching a removed view.
		AddListener(UIEventType.RankOnrankAck, UpdateRank);
	}

	public override void OnRemoveUIListener()
	{
		RemoveListener(UIEventType.RankOnrankAck, UpdateRank);
	}
}
