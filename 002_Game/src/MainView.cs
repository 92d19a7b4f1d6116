/*
 * The in-game main HUD panel. It builds sub-views such as the joysticks, skill pad, minimap, chat,
 * role info, task bar, menus and progress bars on top of the FairyGUI objects exposed by _uiMid,
 * and keeps them in step with game state through UI event listeners, hero property observers, a
 * repeating one-second Timers callback (OnTimer) and a per-frame OnUpdate that does its heavy work
 * about once a second. OnInitUIMid must run before OnCreate, because every lookup goes through
 * _uiMid. Listener registration in OnAddUIListener is undone in OnRemoveUIListener, and OnEnable
 * and OnDisable add and remove OnTimer. Scene changes funnel into OnSceneChangeFinish, which first
 * picks the _cDungeonState page; OnTimer then reads that page to choose which countdown to show
 * and whether to leave, retry or advance a dungeon automatically.
 */
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using System;
using GameFramework;
using UnityEngine;
using HotUpdate;

/// <summary>
/// The panel class. It overrides the UIPanelBase lifecycle hooks (init, create, show, hide, enable,
/// disable, update, destroy, listener add and remove) and reacts to broadcast UI events between
/// them.
/// </summary>
public class MainView : UIPanelBase {
	#region 基本UI ---------------------------------------------------------
	/// <summary>
	/// Typed accessor for the panel's child objects. It is null until OnInitUIMid runs, and almost
	/// every other member dereferences it.
	/// </summary>
	MidMainView _uiMid;

	// 摇杆
	JoyStickView _comJoyStick = new JoyStickView();
	/// <summary>
	/// A second joystick, kept inactive from OnCreate onward; OnReliveUpdata shows it only while
	/// the hero is dead.
	/// </summary>
	JoyStickView _comJoyStick2 = new JoyStickView();
	// 技能面板
	SkillPadView _comSkillPad = new SkillPadView();
	// 小地图
	MiniMapView _comMiniMap = new MiniMapView();
	// 聊天栏
	MainChatView _comMainChat = new MainChatView();
	float _objChatY;
	GList _listChat;
	GButton _btnFriend;
	GButton _btnMail;
	// 角色状态栏
	RoleInfoView _comRoleInfo = new RoleInfoView();
	// 任务栏
	MainTaskView _comMainTask = new MainTaskView();
	// 右侧功能按钮
	TopRightMenuView _comTopRightMenu = new TopRightMenuView();
	// 右侧功能按钮
	RightMenuView _comRightMenu = new RightMenuView();
	// 进度条
	TransfornProgramBarView _comBar = new TransfornProgramBarView();
	// 气泡
	WingProgramBarView _flyBar = new WingProgramBarView();
	// 伤害排行
	MainHurtRankView _comHurtRank = new MainHurtRankView();

	// 世界首领入口
	GButton _btnWorldBoss;
	// 监狱DPS入口
	GButton _btnDps;
	/// <summary>
	/// Page 1 of this controller is used while the DPS button shows a countdown, and page 0 when
	/// the end time is zero.
	/// </summary>
	Controller _cDpsTitle;
	GButton _btnTeam;

	/// <summary>
	/// When true, OnClickChat swallows one click on the chat list and clears the flag instead of
	/// broadcasting OnChatSwitch.
	/// </summary>
	bool _stopChatPropagation = false;
	GButton _btnBeInvite;
	/// <summary>
	/// Set to 1 by OnTeamListChange when the hero leads a team that has pending applications,
	/// otherwise 0.
	/// </summary>
	Controller _cTeam;
	// 副本关卡状态
	Controller _cDungeonState;
	GLabel _objDungeonTip;

	GTextField _txtDate;
	GTextField _txtTime;
	GTextField _txtExp;
	/// <summary>
	/// Pages 0 to 3 are picked in OnUpdate from the GetWifiRssi level.
	/// </summary>
	Controller _ctWifi;

	public JoyStickView ComJoyStick { get { return _comJoyStick; } }

	// 限时活动入口
	GButton _btnLimitEvent;
	// 限时活动列表
	GList _limitEventList;
	/// <summary>
	/// Rebuilt every second by UpdateLimitEventsShow. Its indexes must match the items of
	/// _limitEventList, because OnLimitItemRender and the update loop both index it by list
	/// position.
	/// </summary>
	List<LimitEventData> _limitEvents = new List<LimitEventData>();
	// 采集收集和传送点传送
	public GButton BtnTaskGather { get { return _btnTaskGather; } }
	/// <summary>
	/// Shared by the gather-NPC flow and the task pick-event flow. Each use disables it for a fixed
	/// delay so that repeated taps cannot fire the action twice.
	/// </summary>
	GButton _btnTaskGather;
	// 限时活动菜单
	ComMenuView _comMenuLimitEvent;
	//右侧菜单
	MainRightItemCom _mainRightItemCom;
	//功能开启的特效父容器
	GGraph _flyEffectParent;
	//功能开启的特效
	GameObject _mFunOpenEffect;
	//是否加载了
	bool isLoadingEffect = false;
	GButton _btnFightSet;
	#endregion

	public override void OnInitUIMid() {
		// Must run before OnCreate, because OnCreate and every handler read children through
		// _uiMid.
		_uiMid = new MidMainView(view);
	}

	/// <summary>
	/// Wires each sub-view to its FairyGUI object and binds the click handlers. Views that call
	/// Show(0, null) here appear at once; those that only Awake stay hidden until a later event
	/// shows them.
	/// </summary>
	public override void OnCreate(object obj = null) {
		// 左下角摇杆
		_comJoyStick.Awake(_uiMid.objJoyStick, null, null);
		_comJoyStick.Show(0, null);
		_comJoyStick2.Awake(_uiMid.objJoyStick2, null, null);
		// 技能面板
		_comSkillPad.Awake(_uiMid.objSkillPad, null, null);
		_comSkillPad.Show(0, null);
		// 地图
		_comMiniMap.Awake(_uiMid.objMiniMap, null, null);
		_comMiniMap.Show(0, null);
		// 聊天栏
		_comMainChat.Awake(_uiMid.objChat, null, null);
		_comMainChat.Show(0, null);
		// 角色状态
		_comRoleInfo.Awake(_uiMid.objRoleInfo, null, null);
		_comRoleInfo.Show(0, null);
		// 任务栏
		_comMainTask.Awake(_uiMid.objTask, null, null);
		_comMainTask.Show(0, null);
		// Boss情报
		_comTopRightMenu.Awake(_uiMid.objTopRightMenu, null, null);
		_comTopRightMenu.Show(0, null);
		// 右侧功能菜单入口
		_comRightMenu.Awake(_uiMid.objRightMenu, null, null);
		_comRightMenu.Show(0, null);
		// 进度条
		_comBar.Awake(_uiMid.objTransformBar, null, null);
		_comBar.Show(0, null);
		// The transform bar is shown and then hidden straight away, so it is initialised but stays
		// invisible until OnShowBar displays it with real data.
		_comBar.Hide();
		// 气泡
		_flyBar.Awake(_uiMid.objFlyBar, null, null);
		// 伤害排行
		_comHurtRank.Awake(_uiMid.teamHurtInfo, null, null);
		// 轮回任务
		_comRoundTask.Awake(_uiMid.objRoundTask, null, null);
		//公会副本菜单入口
		_comGuildDupMenu.Awake(_uiMid.objGuildDupMenu, null, null);
		//领土站菜单入口
		_comTerriWarMenu.Awake(_uiMid.objTerriWarMenu, null, null);
		//要塞战信息
		_comChampionBattleInfo.Awake(_uiMid.objChampionInfo, null, null);
		// An "as" cast, so the field is null if the object is not a MainRightItemCom; OnEnable and
		// OnDisable dereference it without a check.
		_mainRightItemCom = _uiMid.objRightItem as MainRightItemCom;
		
		// 右侧列表
		var listMenu = _uiMid.objRightMenu.GetChild("listMenu").asList;
		// 聊天栏
		_objChatY = _uiMid.objChat.y;
		_listChat = _uiMid.objChat.GetChild("listChat").asList;
		// In a virtual list the renderer fills recycled items by index. OnChatRender reads
		// _chats[index], so numItems must always equal _chats.Count, which OnChatMsg keeps in
		// step.
		_listChat.itemRenderer = OnChatRender;
		_listChat.onClick.Set(OnClickChat);
		// Because items are recycled, OnChatRender rewrites both the text and the ctType page of
		// every item it renders.
		_listChat.SetVirtual();
		
		_btnFriend = _uiMid.objChat.GetChild("btnFriend").asButton;
		_btnFriend.onClick.Set(OnBtnFriendClick);
		// This only sets the starting state; UpdateBtnFriendAndEmail later sets the friend
		// button's visibility from the function-open check whatever the channel.
		if(GlobalVar.isChannelBanshu)
			_btnFriend.visible = false;
		_btnMail = _uiMid.objChat.GetChild("btnMail").asButton;
		_btnMail.onClick.Set(OnBtnMailClick);
		_uiMid.btnPhoto.onClick.Set(OnClickBtnPhoto);


		// The dungeon buttons component has its own page controller plus a tip label whose title
		// OnTimer rewrites every second.
		_cDungeonState = _uiMid.objDungeonBtns.GetController("cDungeonState");
		_objDungeonTip = _uiMid.objDungeonBtns.GetChild("objDungeonTip").asLabel;
		_uiMid.objDungeonBtns.GetChild("btnLeave").onClick.Set(OnClickDungeonBtnLeave);
		_uiMid.objDungeonBtns.GetChild("btnNext").onClick.Set(OnClickDungeonBtnNext);
		_uiMid.objDungeonBtns.GetChild("btnAgain").onClick.Set(OnClickDungeonBtnAgain);

		_uiMid.btnCallBoss.onClick.Set(OnClickCallBossBtn);
		// Hidden until UpdateSummon sees an Epic dungeon.
		_uiMid.btnCallBoss.visible = false;
		// Holder graph that ShowEffect and DestroyEffect load and clear the call-boss button's
		// highlight prefab into.
		effectGraph = _uiMid.btnCallBoss.GetChild("effect").asGraph;

		_uiMid.btnHurtRank.onClick.Set(OnClickBtnHurtRank);
		_uiMid.btnHurtRank.visible = false;
		_uiMid.btnMask.onClick.Set(OnClickBtnMask);
		_uiMid.btnRelive.onClick.Add(OnClickBtnRelive);
		_uiMid.btnStopAutoRelive.onClick.Add(OnClickBtnStopAutoRelive);

		// The second joystick starts inactive; the relive flow toggles it with Show and Hide.
		_comJoyStick2.ActiveJoystick(false);
		_uiMid.comCallBossTime.visible = false;
		// Text that OnBossTimer rewrites each second while the epic boss countdown runs.
		showBossTimeText = _uiMid.comCallBossTime.GetChild("time").asTextField;

		_btnWorldBoss = _uiMid.objChat.GetChild("btnWorldBoss").asButton;
		_btnWorldBoss.onClick.Add(OnClickBtnWorldBoss);
		
		_cTeam = _uiMid.objChat.GetController("cTeam");
		_btnDps = _uiMid.objChat.GetChild("btnDps").asButton;
		_btnDps.onClick.Add(OnClickBtnDps);
		_cDpsTitle = _btnDps.GetController("ctitle");
		_btnTeam = _uiMid.objChat.GetChild("btnTeam").asButton;
		_btnTeam.onClick.Add(OnClickBtnTeam);
		_btnBeInvite = _uiMid.objChat.GetChild("btnBeInvite").asButton;
		_btnBeInvite.onClick.Add(OnClickBtnInvite);

		// 可互动NPC
		_uiMid.listInteractiveNpc.itemRenderer = OnNpcInteractiveRender;
		// Item clicks go to OnClickInteractive, which reads the index that OnNpcInteractiveRender
		// stored in each button's data.
		_uiMid.listInteractiveNpc.onClickItem.Add(OnClickInteractive);

		_txtDate = _uiMid.labTime.GetChild("txtDate").asTextField;
		_txtTime = _uiMid.labTime.GetChild("txtTime").asTextField;
		_txtExp = _uiMid.labTime.GetChild("txtExp").asTextField;
		_ctWifi = _uiMid.labTime.GetController("ctWifi");

		_uiMid.eventList.visible = false;
		_limitEventList = _uiMid.eventList.GetChild("eventList").asList;
		_limitEventList.itemRenderer = OnLimitItemRender;
		
		// Looked up on the root view rather than through _uiMid, under the child name
		// "btnTaskDinner".
		_btnTaskGather = view.GetChild("btnTaskDinner").asButton;
		_btnTaskGather.onClick.Add(OnClickTaskGatherBtn);
		
		// Switching the skill menu to page 1 records the time, which OnUpdate uses to collapse the
		// menu after five idle seconds.
		_uiMid.ctSkillMenu.onChanged.Add(OnCtSkillMenuChange);


		// 功能开放中的气泡
		_flyEffectParent = view.GetChild("flyEffectParent").asGraph;
		
		//战斗设置
		_btnFightSet = _uiMid.textEff.GetChild("btnSet").asButton;
		_btnFightSet.onClick.Set(OnClickFightSet);
		//战斗设置的红点
		Singleton<RedManager>.Instance.AddObjectBind(_btnFightSet, 48);
		
		//要塞战的图标 顺便改了右边那个按钮的图标
		_uiMid.btnChallengerStage.icon = Singleton<FunOpenModule>.Instance.GetIconImg("zjm_gn_jx");
		_uiMid.btnChallengerSafe.icon = Singleton<FunOpenModule>.Instance.GetIconImg("zjm_gn_lmyz");
		_uiMid.btnChallengerRank.icon = Singleton<FunOpenModule>.Instance.GetIconImg("zjm_gn_zd");
		_uiMid.btnChallengerRank.GetChild("name").asTextField.text = LanguageManager.Get("MainView_107");
		// The title is cleared so only the "name" child, set on the line above, shows text on the
		// rank button.
		_uiMid.btnChallengerRank.title = "";
		_uiMid.btnChallengerStage.onClick.Add(() =>
		{
			Singleton<ToolManager>.Instance.ShowInterfaceHelpById("challenger_tips2");
		});

		_uiMid.btnChallengerRank.onClick.Add(() =>
		{
			Singleton<ChallengerModel>.Instance.ShowRankUI(3);
		});

		_uiMid.btnChampionStage.onClick.Add(() =>
		{
			Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Championship_tips1");
		});

		// The target selector is updated every frame by OnUpdate and hidden when the skill menu
		// opens or the panel hides. Its button is revealed by the DebugMainTarget event.
		_comSelectTarget = _uiMid.comSelectTarget as ComSelectTarget;
		_uiMid.btnTarget.onClick.Add(() =>
		{
			_comSelectTarget.Show();
		});
		#region 水印
		// The watermark is shown only when every condition holds: a server id at or above the
		// threshold, none of the three channel or region flags, developer mode off, and the
		// "HideWatermark" preference left at its default of 0.
		if (GlobalVar.serverInfo.serverId >= 254000 && 
		    !GlobalVar.isChannelIP && 
		    !GlobalVar.isChannelBanshu && 
		    !GlobalVar.isSH && 
		    !DeveloperMode.isEnable && 
		    PlayerPrefs.GetInt("HideWatermark", 0) == 0)
		{
			_uiMid.txtWatermark.visible = true;
		}
		#endregion
	}

	/// <summary> 让地图上在视角里不会动的效果显示在UI中 </summary>
	public void ShowEffectInUI(GGraph parent, string effPath, Vector3 pos, Vector3 scale)
	{
		// The first call starts an async load and, on success, wraps the loaded GameObject in a
		// GoWrapper set as the parent graph's native object. While a load is still pending, a
		// further call only makes _flyEffectParent visible instead of loading again.
		if (!isLoadingEffect)
		{
			isLoadingEffect = true;
			MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync(effPath,
				delegate(GameObject go, object info)
				{
					if (go != null)
					{
						go.SetActive(true);
						go.transform.localPosition = pos;
						go.transform.localScale = scale;
						GoWrapper goWrapper = new GoWrapper();
						// The wrapper takes the loaded object directly; clearing isLoadingEffect
						// only after this step lets the next call start a fresh load.
						goWrapper.SetWrapTarget(go, false);
						parent.SetNativeObject(goWrapper);
						_mFunOpenEffect = go;
						isLoadingEffect = false;
					}
				}, null, true);
		}
		else
		{
			_flyEffectParent.visible = true;
		}
	}

	/// <summary>
	/// Relive request: it does nothing without a live hero, shows a tip if the hero is not dead,
	/// and otherwise hands off to CharModel.OnDieUpdate.
	/// </summary>
	private void OnClickBtnRelive(EventContext context)
	{
		var mainChar = MonoSingleton<CharManager>.Instance.GetHeroAgent();
		if (mainChar == null || mainChar.isDestroy)
			return;
		var comChar = mainChar.GetComponent<ComChar>();
		if (!comChar.IsDeadState())
		{
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Relive_09");
			return;
		}
		Singleton<CharModel>.Instance.OnDieUpdate();
	}
	/// <summary>
	/// Turns automatic revival off, confirms with a tip and hides both stop-auto-relive controls;
	/// OnReliveUpdata or OnReliveViewChange show them again later.
	/// </summary>
	private void OnClickBtnStopAutoRelive()
	{
		Singleton<AutoAttackModel>.Instance.SetItemReviveData(AutoAttackReviveType.None);
		Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Relive_10"));
		_uiMid.btnStopAutoRelive.visible = false;
		_uiMid.imgStopAutoRelive.visible = false;
	}

	/// <summary>
	/// Order matters. The hero is dismounted first, then an in-range gather NPC takes precedence
	/// over the task pick event. Pathing, auto-fight and follow are stopped before gathering
	/// because GatherNpc's progress bar is set to be interrupted by movement.
	/// </summary>
	private void OnClickTaskGatherBtn(EventContext context) {
		if (IsRiding())
		{
			Singleton<RidingModule>.Instance.SendRidingUnRide(GetRidingId(), true);
		}
		if (_gatherNpc != null && !_gatherNpc.isDestroy)
		{
			Singleton<AIFindPathModel>.Instance.StopFindPath();
			MonoSingleton<AIManager>.Instance.StopAutoFight();
			MonoSingleton<AIManager>.Instance.StopFollow();
			GatherNpc();
			return;
		}
		PickEventInfo pickEventInfo = Singleton<TaskModule>.Instance.pickEventInfo;
		if (pickEventInfo != null && pickEventInfo.ClickFun != null)
		{
			// An angleY of 0 means no turn. Otherwise the hero is rotated and a TURN move is sent
			// with the same start and end position, so the server learns the new facing without
			// any displacement.
			if (pickEventInfo.angleY != 0)
			{
				Entity mainChar = MonoSingleton<CharManager>.Instance.GetHeroAgent();
				mainChar.SetAngleY(pickEventInfo.angleY);
				Singleton<CharModule>.Instance.SendMove(EnumMoveType.TURN, (int)mainChar.GetAngleY(), mainChar.GetPos(), mainChar.GetPos());
			}
			pickEventInfo.ClickFun.Invoke();
			// The button is disabled for 2.5 seconds after the pick action fires so that it cannot
			// run twice.
			_btnTaskGather.enabled = false;
			Singleton<TimeManager>.Instance.DelayDoByTime(2.5f, () =>
			{
				_btnTaskGather.enabled = true;
			});
		}
	}

	/// <summary>
	/// Builds the progress-bar data for the current gather NPC by its type. For territory-war types
	/// the server gets the same operation three times, with stage value 1 when the bar starts, 2
	/// from finishCb and 3 from interruptCb. The airdrop and championship buff types send only on
	/// finish.
	/// </summary>
	void GatherNpc()
	{
		ComNpc comNpc = _gatherNpc.GetComponent<ComNpc>();
		TransmitData data = new TransmitData();
		data.interruptType = (int)EnumProgramBarType.ET_MOVE;
		data.isPlayCollectAction = true;
		TerriWarInfo terriInfo = Singleton<TerritoryModel>.Instance.TerriWarInfo;
		uint objId = _gatherNpc.objId;
		if (comNpc.GetNpcType() == EnumNpcType.TerriWarDoorSwitch)
		{
			// The door switch is locked until startTime plus DelaySwitchDoor. For example, with
			// startTime 1000 and a delay of 60, any server time before 1060 shows the countdown
			// tip and returns before the bar starts.
			int currTime = (int) terriInfo.startTime + terriInfo.terriMeta.DelaySwitchDoor;
			if (currTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
			{
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("TerriTory_85", Singleton<TimeManager>.Instance.GetCountdownTime(currTime, false, true)));
				return;
			}
			data.time = 2;
			// isOpen is true when the door is currently closed, so the action opens it; otherwise
			// the action closes it. The title text follows the same choice.
			bool isOpen = terriInfo.doorState == (uint)EnumTerriWarDoorState.DoorClosed;
			EnumTerriWarOptType optType = isOpen ? EnumTerriWarOptType.Open : EnumTerriWarOptType.Close;
			data.title = isOpen ? LanguageManager.Get("Gather_1") : LanguageManager.Get("Gather_2");
			Singleton<TerritoryModule>.Instance.SendTerriWarOpt(optType, terriInfo.terriId, 1, objId);
			data.finishCb = delegate { Singleton<TerritoryModule>.Instance.SendTerriWarOpt(optType, terriInfo.terriId, 2, objId);};
			data.interruptCb = delegate { Singleton<TerritoryModule>.Instance.SendTerriWarOpt(optType, terriInfo.terriId, 3, objId);};
		}
		else if(comNpc.GetNpcType() == EnumNpcType.TerriWarBlessCrystal || comNpc.GetNpcType() == EnumNpcType.TerriWarRedBlessCrystal)
		{
			// Crystal gathering stops once collectedNum has reached CollectNumMax; the early
			// return leaves the button enabled.
			if (terriInfo.collectedNum >= terriInfo.terriMeta.CollectNumMax)
			{
				Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("GuildDungeon_Error_10147");
				return;
			}
			data.time = 5;
			data.title = LanguageManager.Get("MainViewTihsi_7");
			Singleton<TerritoryModule>.Instance.SendTerriWarOpt(EnumTerriWarOptType.GatherCrystal, terriInfo.terriId, 1, objId);
			data.finishCb = delegate { Singleton<TerritoryModule>.Instance.SendTerriWarOpt(EnumTerriWarOptType.GatherCrystal, terriInfo.terriId, 2, objId);};
			data.interruptCb = delegate { Singleton<TerritoryModule>.Instance.SendTerriWarOpt(EnumTerriWarOptType.GatherCrystal, terriInfo.terriId, 3, objId);};
		}
		else if (comNpc.GetNpcType() == EnumNpcType.AirdropCollection)
		{
			data.time = 1.5f;
			data.title = LanguageManager.Get("MainViewTihsi_4");
			data.finishCb = delegate { Singleton<ChallengerModule>.Instance.SendChallengerFortressCollect(objId);};
		}
		else if (comNpc.GetNpcType() == EnumNpcType.ChampionshipsBuff)
		{
			data.time = 1.5f;
			data.title = LanguageManager.Get("MainViewTihsi_4");
			data.finishCb = delegate { Singleton<ChampionshipsModule>.Instance.SendCollect(Singleton<DungeonModel>.Instance.curDungeonId, objId);};
		}
		// The button is disabled for as long as the bar runs (data.time seconds) and is re-enabled
		// by a delayed callback, whether the bar finishes or is interrupted.
		_btnTaskGather.enabled = false;
		Singleton<TimeManager>.Instance.DelayDoByTime(data.time, () =>
		{
			_btnTaskGather.enabled = true;
		});
		Singleton<ToolManager>.Instance.ShowMainViewProgramBar(data);
	}
	/// <summary>
	/// Decides whether the gather button is visible. An in-range gather NPC always shows it;
	/// otherwise it is hidden unless a task pick event on the current map lies within 3 units of
	/// the hero.
	/// </summary>
	void ShowGatherInfo(object obj = null)
	{
		if (_gatherNpc != null && !_gatherNpc.isDestroy)
		{
			_btnTaskGather.visible = true;
			return;
		}
		_btnTaskGather.visible = false;
		var pickEventInfo = Singleton<TaskModule>.Instance.pickEventInfo;
		// mapCode is parsed as an integer to compare it with pickEventInfo.mapId.
		if (pickEventInfo != null && int.Parse(Singleton<MapModel>.Instance.mapCode) == pickEventInfo.mapId && Singleton<HeroModel>.Instance.heroData != null)
		{
			Vector3 targetPos = pickEventInfo.pos;
			if (MonoSingleton<CharManager>.Instance.GetHeroAgent() != null)
			{
				Vector3 mainPos = MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos();
				var dis_x = targetPos.x - mainPos.x;
				var dis_y = targetPos.y - mainPos.y;
				var dis_z = targetPos.z - mainPos.z;
				// The squared distance is compared with 3*3, which avoids a square root. For
				// example, an offset of (2,0,2) gives 8, below 9, so the button is shown; (2,0,3)
				// gives 13, so it stays hidden.
				var dis = dis_x*dis_x + dis_y*dis_y + dis_z*dis_z;
				if (dis < 3*3)
				{
					_btnTaskGather.visible = true;
					// An empty pick text falls back to a default label.
					if (!string.IsNullOrEmpty(pickEventInfo.txt))
					{
						_btnTaskGather.text = pickEventInfo.txt;
					}
					else
					{
						_btnTaskGather.text = LanguageManager.Get("MainViewTihsi_5");
					}
				}
			}
		}
	}

	/// <summary>
	/// Call-boss button state. In an Epic dungeon it is visible, grayed while the score is below
	/// BossScores, and highlighted once the score reaches BossScores. In any other dungeon type the
	/// button and timer text are hidden and a running boss timer is stopped.
	/// </summary>
	void UpdateSummon() {
		if (Singleton<DungeonModel>.Instance.GetDungeonType() == (int)EnumDungeonType.Epic) {
			_uiMid.btnCallBoss.visible = true;
			int curScore = Singleton<DungeonModel>.Instance.GetEpicScore();
			EpicDuplicateMeta epicMeta = Singleton<DungeonModel>.Instance.GetCurEpicMeta();
			if (epicMeta != null) {
				int bossScores = epicMeta.BossScores;
				_uiMid.btnCallBoss.grayed = curScore < bossScores;
				if (curScore >= bossScores) {
					ShowEffect("Prefab/Effect/UI/fx_Button.prefab");
				} else {
					DestroyEffect();
				}
			}
		} else {
			_uiMid.btnCallBoss.visible = false;
			_uiMid.comCallBossTime.visible = false;
			if (_bossTimer != null) {
				_bossTimer.Stop();
				_bossTimer = null;
				showBossTimeText.text = "";
			}
		}
	}

	/// <summary>
	/// Checks are made in this order, each with its own tip: team leader, enough epic score, boss
	/// not already appeared (a positive appear time). Only then is the call sent.
	/// </summary>
	private void OnClickCallBossBtn(EventContext context)
	{
		if (!Singleton<TeamModel>.Instance.IsTeamLeader())
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("CallBossTips1"));
			return;
		}
		var curScore = Singleton<DungeonModel>.Instance.GetEpicScore();
		var needScore = Singleton<DungeonModel>.Instance.GetCurEpicMeta().BossScores;
		if (curScore < needScore) {
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("CallBossTips2"));
			return;
		}
		if (Singleton<DungeonModel>.Instance.GetEpicBossAppearTime() > 0)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("CallBossTips3"));
			return;
		}
		Singleton<DungeonModule>.Instance.SendCallBoss(Singleton<DungeonModel>.Instance.curDungeonId);
	}

	/// <summary>
	/// Guild dungeons and territory kaihuang open the shared rank panel. Everywhere else the inline
	/// rank view opens with a click-catching mask, which OnClickBtnMask uses to close it, and fresh
	/// hurt data is requested.
	/// </summary>
	private void OnClickBtnHurtRank(EventContext context)
	{
		if(Singleton<GuildDungeonModel>.Instance.IsInGuildDungeon())
		{
			MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.CommonRankView, 0, false, CommonRankPageType.GuildDungeon, true);
			return;
		}
		if(Singleton<TerritoryModel>.Instance.IsInTerriToryKaiHuang())
		{
			MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.CommonRankView, 0, false, CommonRankPageType.TerriKaiHuang, true);
			return;
		}
		_isShowHurt = true;
		_uiMid.btnMask.visible = true;
		_comHurtRank.Show();
		Singleton<DungeonModule>.Instance.SendReqHurtInfo();
	}
	private void OnClickBtnMask(EventContext context)
	{
		if (_isShowHurt)
			HideHurtInfoView();
	}
	private void HideHurtInfoView()
	{
		_comHurtRank.Hide();
		_uiMid.btnMask.visible = false;
		_isShowHurt = false;
	}

	/// <summary>
	/// With a team, a pending application list opens the apply panel; otherwise HasApplyCaptain is
	/// called. Without a team nothing happens.
	/// </summary>
	private void OnClickBtnTeam(EventContext context)
	{
		if (Singleton<TeamModel>.Instance.HasTeam())
		{
			if (Singleton<TeamModel>.Instance.HasApply())
				MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamApplyPanel);
			else
				Singleton<TeamModel>.Instance.HasApplyCaptain();
		}
	}

	private void OnClickBtnInvite()
	{
		MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamBeInvitePanel);
	}

	/// <summary>
	/// Full refresh after a scene load, also called from OnShow. OnDungeonStateChange runs first
	/// because the page it picks is read by OnTimer, which it calls, and by the later challenger
	/// and championship updates.
	/// </summary>
	public void OnSceneChangeFinish(object obj) {
		OnDungeonStateChange();
		OnUpdateObserve();

		_comMiniMap.Show();
		_comTopRightMenu.UpdateSwitch();
		OnStageChange();
		OnChallengerSafeRangeUpdata();
		CheckNpcInteractiveShow();
		OnDungeonUpdateInfo();
		UpdateSummon();
		ShowGatherInfo();
        // The hurt-rank button appears only in a dungeon (curDungeonId above 0) that is not the
        // championships map.
        _uiMid.btnHurtRank.visible = Singleton<DungeonModel>.Instance.curDungeonId > 0 && !Singleton<ChampionshipsModel>.Instance.IsInChampionshipsMap();
		// Any open inline rank view from the previous scene is closed.
		HideHurtInfoView();
		if (Singleton<GuildDungeonModel>.Instance.IsInGuildDungeon() || Singleton<TerritoryModel>.Instance.IsInTerriWar() 
		                                                            || Singleton<TerritoryModel>.Instance.IsInTerriToryKaiHuang() || Singleton<MapModel>.Instance.IsChallengerMap())
		{
			_comGuildDupMenu.Show();
		}
		else
		{
			_comGuildDupMenu.Hide();
		}
		if (Singleton<TerritoryModel>.Instance.IsInTerriWar())
		{
			_comTerriWarMenu.Show();
		}
		else
		{
			_comTerriWarMenu.Hide();
		}
		if (Singleton<ChampionshipsModel>.Instance.IsBattle() || Singleton<ChampionshipsModel>.Instance.IsInWatchMap())
		{
			_comChampionBattleInfo.Show();
		}
		else
		{
			_comChampionBattleInfo.Hide();
		}
		UpdateBtnFriendAndEmail();
		UpdateChampionshipsStageBtn();
	}

	/// <summary>
	/// Before the championship has left the idle stage the button uses the function icon; from then
	/// on it uses a fixed monster-type image.
	/// </summary>
	void UpdateChampionshipsStageBtn()
	{
		if (Singleton<ChampionshipsModel>.Instance.GetCurChampionshipStage() <= EnumChampionStage.Idle)
		{
			_uiMid.btnChampionStage.icon = Singleton<FunOpenModule>.Instance.GetIconImg("zjm_gn_jx");
		}
		else
		{
			_uiMid.btnChampionStage.icon = "ui://CommonHeadNpc/MonsterType6";
		}
	}

	void UpdateBtnFriendAndEmail()
	{
		// Both buttons follow the function-open checks, and this overrides the starting visibility
		// set in OnCreate.
		_btnFriend.visible = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Friend, false);
		_btnMail.visible = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Email, false);
	}

	/// <summary>
	/// Picks the dungeon button page from the dungeon state, then lets each map check overwrite it.
	/// Because the ifs run in sequence the last matching one wins; for example, a championship
	/// watch map ends on page 5 even if an earlier check chose another page.
	/// </summary>
	void OnDungeonStateChange() {
		EnumDungeonState state = Singleton<DungeonModel>.Instance.curDungeonState;
		// On entering battle from another page, the skill menu is collapsed to page 0.
		if (state == EnumDungeonState.Battle && _cDungeonState.selectedIndex != 1) {
			_uiMid.ctSkillMenu.selectedIndex = 0;
		}
		if (state == EnumDungeonState.Init) {
			_cDungeonState.selectedIndex = 0;
		} else if (state == EnumDungeonState.Battle) {
			_cDungeonState.selectedIndex = 1;
		} else if (state == EnumDungeonState.OverWin) {
			DuplicateMeta meta = Singleton<DungeonModel>.Instance.curDungeonMeta;
			// A team-dungeon member who is not the leader gets the leave-only page whatever
			// EndType says, since the leader makes the next or retry choice.
			if (meta.IsTeam() && Singleton<TeamModel>.Instance.HasTeam() && !Singleton<TeamModel>.Instance.IsTeamLeader()) {
				_cDungeonState.selectedIndex = 2;
			} else if (meta.EndType == EnumDungeonEndType.Exit) {
				_cDungeonState.selectedIndex = 2;
			} else if (meta.EndType == EnumDungeonEndType.ExitOrNext) {
				_cDungeonState.selectedIndex = 3;
			} else if (meta.EndType == EnumDungeonEndType.ExitOrAgain) {
				_cDungeonState.selectedIndex = 4;
			}
			// Clearing isLeaveDungeon re-arms the automatic leave that OnTimer sends once the
			// countdown runs out.
			Singleton<DungeonModel>.Instance.isLeaveDungeon = false;
		} else if (state == EnumDungeonState.OverLose) {
			_cDungeonState.selectedIndex = 2;
		}
		if (Singleton<MapModel>.Instance.IsMVPMap())
		{
			_cDungeonState.selectedIndex = 5;
			Singleton<DungeonModel>.Instance.isLeaveDungeon = false;
		}
		if (Singleton<MapModel>.Instance.IsChallengerMap() || Singleton<MapModel>.Instance.IsChallengerReadyMap())
		{
			_cDungeonState.selectedIndex = 2;
			Singleton<DungeonModel>.Instance.isLeaveDungeon = false;
		}
		if (Singleton<MapModel>.Instance.IsAbattoirMap())
		{
			_cDungeonState.selectedIndex = 5;
			Singleton<DungeonModel>.Instance.isLeaveDungeon = false;
		}
		if (Singleton<TerritoryModel>.Instance.IsInTerriWar())
		{
			_cDungeonState.selectedIndex = 1;
		}
		if (Singleton<MapModel>.Instance.IsAoKeLaMap())
		{
			_cDungeonState.selectedIndex = 1;
		}
		//竞技场战斗中的状态
		if (Singleton<ChampionshipsModel>.Instance.IsInChampionshipsMap())
		{
			_cDungeonState.selectedIndex = 1;
		}
		//竞技场观战
		if (Singleton<ChampionshipsModel>.Instance.IsInWatchMap())
		{
			_cDungeonState.selectedIndex = 5;
		}
		// Calling OnTimer directly refreshes the tip text at once instead of waiting for the next
		// one-second tick.
		OnTimer(null);
	}

	/// <summary>
	/// Shielded chat types are dropped before any refresh. During a challenger battle only
	/// challenger-battle messages are listed; otherwise a null filter is passed.
	/// </summary>
	void OnChatMsg(object obj) {
		var data = obj as ChatInfoClass;
		if (data != null && Singleton<ChatModel>.Instance.IsShieldChatType((ChatType)data.ChatType))
		{
			return;
		}
		HashSet<int> showTypeFilters = null;
		if(Singleton<ChallengerModel>.Instance.IsBattle())
		{
			showTypeFilters = new HashSet<int>() {(int)ChatType.ChallengerBattle};
		}
		this._chats = Singleton<ChatModule>.Instance.GetChatsByType(0, showTypeFilters, true);
		// Setting numItems triggers the virtual renderer; the list then scrolls to the newest,
		// last entry.
		this._listChat.numItems = this._chats.Count;
		if (this._listChat.numItems > 0) {
			this._listChat.ScrollToView(this._listChat.numItems - 1, true);
		}
	}

	/// <summary>
	/// Any running bar is killed before the new one is shown. obj is cast directly to TransmitData,
	/// so it must be null or a TransmitData.
	/// </summary>
	private void OnShowBar(object obj = null)
	{
		KillComBar();
		TransmitData transmitData = (TransmitData)obj;
		_comBar.Show(0, transmitData);
	}

	/// <summary>
	/// A negative current exp is treated as a full bar, and a non-positive max sets the bar value
	/// to 0. The percent text is floored; for example, 250 of 1000 gives 25.
	/// </summary>
	void OnUpdateExp(object obj) {
		int exp = Singleton<HeroModel>.Instance.GetMaxExp();
		_uiMid.barExp.max = exp;
		int curExp = Singleton<HeroModel>.Instance.GetCurExp();
		curExp = curExp < 0 ? exp : curExp;
		if (exp <= 0) {
			_uiMid.barExp.value = 0;
		} else {
			_uiMid.barExp.value = curExp;
		}
		double _curExp = curExp / (float)exp * 100;
		_txtExp.text = LanguageManager.GetFormat("MainView_102", Math.Floor(_curExp));
	}

	void TestChangeAppr(PropCode pCode, int pValue)
	{
		Singleton<HeroModel>.Instance.heroData.SetIntValue(pCode, pValue, true);
	}

	/// <summary>
	/// A click is swallowed once if _stopChatPropagation is set; otherwise the chat switch event is
	/// broadcast.
	/// </summary>
	void OnClickChat() {
		if (_stopChatPropagation) {
			_stopChatPropagation = false;
			return;
		}
		MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnChatSwitch);
	}

	void OnBtnFriendClick()
	{
		MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.FriendView, 1);
	}
	void OnBtnMailClick()
	{
		MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.EMailView);
	}
	bool _isShowBtnPhoto = false;
	/// <summary>
	/// Toggles global photo mode. Entering it hides the photo-hidden group and the photo button
	/// itself, tells both joysticks, and broadcasts the change so other views can follow.
	/// </summary>
	void OnClickBtnPhoto()
	{
		bool isOn = !Singleton<GlobalModel>.Instance.isOpenPhotoMode;
		Singleton<GlobalModel>.Instance.isOpenPhotoMode = isOn;
		_uiMid.groupPhotoHide.visible = !isOn;
		if (isOn)
		{
			_isShowBtnPhoto = false;
			_uiMid.btnPhoto.visible = _isShowBtnPhoto;
		}
		_comJoyStick.SetPhotoModel(isOn);
		_comJoyStick2.SetPhotoModel(isOn);
		MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GlobalUpdatePhotoMode);
	}

	/// <summary>
	/// Each Main_Photo_Click event flips the photo button's visibility.
	/// </summary>
	void OnMainPhotoClick(object obj = null)
	{
		_isShowBtnPhoto = !_isShowBtnPhoto;
		_uiMid.btnPhoto.visible = _isShowBtnPhoto;
	}

	/// <summary>
	/// The first matching map or state wins, so the order of the checks matters; territory kaihuang
	/// and the championship maps are tested before the generic in-dungeon case. Some branches ask
	/// for confirmation first, and some leave through a transfer progress bar.
	/// </summary>
	void OnClickDungeonBtnLeave() {
		if (Singleton<TerritoryModel>.Instance.IsInTerriToryKaiHuang())
		{
			var tipsText = LanguageManager.Get("TerriTory_78");
			Singleton<ToolManager>.Instance.ShowCheck(null, tipsText, ()=>
			{
				Singleton<DungeonModule>.Instance.SendLeaveDungeon(Singleton<DungeonModel>.Instance.curDungeonId);;
			});
		}
		else if (Singleton<MapModel>.Instance.IsChampionshipsPrepareMap() || Singleton<ChampionshipsModel>.Instance.IsInWatchMap())
		{
			Singleton<ChampionshipsModule>.Instance.SendChampionshipsOpt(EnumChampionshipsOpt.LeavePrepare);
		}
		else if (Singleton<ChampionshipsModel>.Instance.IsBattle())
		{
			// An observer exits watching directly; a fighting player must confirm before leaving
			// the dungeon.
			if(Singleton<HeroModel>.Instance.IsObMod())
				Singleton<ChampionshipsModule>.Instance.SendChampionshipsOpt(EnumChampionshipsOpt.ExitWatch);
			else
				Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("Championships_10"), () =>
				{
					Singleton<DungeonModel>.Instance.LeaveDungeon();
				});
		}
		else if (Singleton<DungeonModel>.Instance.CheckInDungeon()) {
			Singleton<DungeonModel>.Instance.LeaveDungeon();
		} else if (Singleton<MapModel>.Instance.IsMVPMap()) {
			Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("DungeonDetail_16", 30), () =>
			{
				Singleton<ToolManager>.Instance.ShowTransferProgramBar(() => Singleton<MonsterSiegeModule>.Instance.SendQuitPvpMapReq(), -1f, "MainViewTihsi_8");
			});
		}
		else if (Singleton<MapModel>.Instance.IsChallengerReadyMap())
		{
			// The confirmation text shows the fortress EnterCdTime read from the control config's
			// fortress record.
			var cfg = Singleton<ChallengerModel>.Instance.GetChallengerFortressControlCfg();
			var challengerFortressCfg =
				Singleton<DaoManager>.Instance.Query(DBName.ChallengerFortressDB, cfg.ID) as ChallengerFortressMeta;
			Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("DungeonDetail_16", challengerFortressCfg.EnterCdTime), () =>
			{
				Singleton<ChallengerModule>.Instance.SendChallengerFortressQuit();
			});;
		}
		else if (Singleton<MapModel>.Instance.IsChallengerMap())
		{
			Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("DungeonDetail_30"), () =>
			{
				Singleton<ChallengerModule>.Instance.SendChallengerFortressQuit();
			});;
		}
		else if (Singleton<MapModel>.Instance.IsAbattoirMap())
		{
			Singleton<ToolManager>.Instance.ShowTransferProgramBar(() =>
			{
				Singleton<CharModule>.Instance.SendTransmitReq((int)EnumSceneType.MainCity, (int)MapSwitchType.Abattoir);
			}, -1f, "MainViewTihsi_3");
		}
		else if (Singleton<TerritoryModel>.Instance.IsInTerriWar())
		{
			// The confirmation shows the territory war's re-entry cooldown, formatted as a
			// countdown string.
			var cdTime = Singleton<TerritoryModel>.Instance.TerriWarInfo.terriMeta.EnterWarMapCdTime;
			var cd = Singleton<TimeManager>.Instance.GetCountdownTime2(cdTime, true);
			Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("TerriTory_74", cd), () =>
			{
				Singleton<TerritoryModule>.Instance.SendTerriWarOpt(EnumTerriWarOptType.Leave, Singleton<TerritoryModel>.Instance.TerriWarInfo.terriId);
			});
		}
		else if (Singleton<MapModel>.Instance.IsAoKeLaMap())
		{
			Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("DungeonDetail_16", 30), () =>
			{
				Singleton<ToolManager>.Instance.ShowTransferProgramBar(() =>
				{
					Singleton<AoKeLaModule>.Instance.SendAoKeLaOpt((int)AoKeLaOptType.LeaveMap);
				}, -1f, "MainViewTihsi_8");
			});
		}
	}

	/// <summary>
	/// The next-level button has an effect only inside a tower.
	/// </summary>
	void OnClickDungeonBtnNext() {
		if (Singleton<DungeonModel>.Instance.IsInTower()) {
			Singleton<DungeonModel>.Instance.GotoNextLevel();
		}
	}

	void OnClickDungeonBtnAgain() {
		Singleton<DungeonModel>.Instance.RequestDungeonRetry();
	}


	/// <summary>
	/// Builds rich text for one chat row. Cross-country and system-flagged system messages and
	/// team-system messages are plain grey. Senders with a guild duty above Default and up to
	/// CopilotMax get a duty tag in system and guild-war chat. Other named senders get a coloured
	/// name prefix.
	/// </summary>
	void OnChatRender(int index, GObject gObject) {
		GComponent gCom = gObject.asCom;
		ChatInfoClass info = _chats[index];
		if (info.ChatType == (int)ChatType.CrossCountry || (info.ChatType == (int)ChatType.System && info.IsSystem)) {
			gCom.text = "[color=#EEEEEE]" + info.ParseInfo.ChatShow + "[/color]";
		} else {
			if (info.reciveMan == "teamSystem") {
				gCom.text = "[color=#eeeeee]" + info.ParseInfo.ChatShow + "[/color]";
			} else {
				int duty = info.guildDuty;
				// For the player's own messages the duty comes from the current guild data rather
				// than the message.
				if (info.IsMine) {
					duty = (int)Singleton<GuildModel>.Instance.GetMyDuty();
				}
				if (info.ChatType == (int)ChatType.System && duty > (int)EnumGuildDuty.Default && duty <= (int)EnumGuildDuty.CopilotMax) {
					gCom.text = "[color=#00ff00]【" + LanguageManager.Get("GuildDutyName_" + duty) + "】[/color] [color=#47b9d6]" + info.SendMan + ": [/color][color=#eeeeee]" + info.ParseInfo.ChatShow + "[/color]";
				} else if (info.ChatType == (int)ChatType.GuildWar && duty > (int)EnumGuildDuty.Default && duty <= (int)EnumGuildDuty.CopilotMax) {
					gCom.text = "【" + info.SendGuildName + "】[color=#00ff00]【" + LanguageManager.Get("GuildDutyName_" + duty) + "】[/color] [color=#47b9d6]" + info.SendMan + ": [/color][color=#eeeeee]" + info.ParseInfo.ChatShow + "[/color]";
				}else if (!string.IsNullOrEmpty(info.SendMan)) {
					gCom.text = " [color=#47b9d6]" + info.SendMan + ": [/color][color=#eeeeee]" + info.ParseInfo.ChatShow + "[/color]";
				}else {
					gCom.text = "[color=#eeeeee]" + info.ParseInfo.ChatShow + "[/color]";
				}
			}
		}
		// Friend, guild-war and scene chats map to fixed pages 9, 10 and 11 to 13 (by scene type).
		// Any other type uses its ChatType value as the page number, so those enum values must
		// match the controller's pages.
		Controller ct = gCom.GetController("ctType");
		if (info.ChatType == (int)ChatType.Friend)
		{
			ct.selectedIndex = 9;
		}else
		if (info.ChatType == (int)ChatType.GuildWar)
		{	
			ct.selectedIndex = 10;
		}else
		if (info.ChatType == (int)ChatType.Scene)
		{
			if (info.SceneType == EnumSceneType.MainCity)
				ct.selectedIndex = 11;
			else if (info.SceneType == EnumSceneType.MVPMap)
				ct.selectedIndex = 12;
			else if(info.SceneType == EnumSceneType.TerritoryWar)
				ct.selectedIndex = 13;
		}
		else
		{
			ct.selectedIndex = info.ChatType;
		}
	}

	public void OnClickBtnWorldBoss() {
		MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.CommonRankView);
	}

	/// <summary>
	/// While a DPS run is playing, the live DPS view opens; otherwise the tips view opens.
	/// </summary>
	public void OnClickBtnDps()
	{
		if (Singleton<SkillDpsModel>.Instance.GetState() == EnumDpsState.PlayIng)
		{
			MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SkillDpsView);
		}
		else
		{
			MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SkillDpsTipsView);
		}
	}

	/// <summary>
	/// Shows the always-on sub-views and then runs every refresh that listeners would otherwise
	/// deliver, so the HUD is correct on first display. OnSceneChangeFinish covers the dungeon,
	/// challenger, NPC and menu state.
	/// </summary>
	public override void OnShow(object obj = null) {
		base.OnShow(obj);
		_comJoyStick.Show();
		_comMiniMap.Show();
		_comRoleInfo.Show();
		_comMainTask.Show();
		Singleton<TaskModule>.Instance.PlayerFightScore = Singleton<TaskModule>.Instance.GetCurFightScore();
		MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChatView, 1);
		OnUpdateExp(null);
		OnChatMsg(null);
		UpdateRed();
		OnSceneChangeFinish(null);
		OnBtnsUpdate();
		ShowGatherInfo();
		OnTextEffUpdata();
		OnReliveUpdata();

		// Month-card and growth-fund data are requested only when those functions are open.
		if(Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.MonthCard, false))
		{
			Singleton<RechargeModule>.Instance.SendMonthCardInfoReq();
		}
		Singleton<SeasonModule>.Instance.CheckNewSeason();
		Singleton<RedManager>.Instance.UpdateRedType(50);
		Singleton<RedManager>.Instance.UpdateRedType(51);
		
		if(Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.GrowthFund, false))
		{
			Singleton<RechargeModule>.Instance.SendGetGrowthFundList();
		}

		// The invite button mirrors whether any invites are waiting.
		_btnBeInvite.visible = Singleton<TeamModel>.Instance.BeInviteList.Count > 0;
		_uiMid.eventList.visible = false;
	}

	/// <summary>
	/// Hides the sub-views and resets the fly-effect holder to its resting position (914, 391), the
	/// same spot FlyTweenComple uses, so the next fly animation starts from there.
	/// </summary>
	public override void OnHide() {
		base.OnHide();
		_comJoyStick.Hide();
		_comMiniMap.Hide();
		_comRoundTask.Hide();
		_uiMid.textEff.visible = false;
		// Resetting the flag lets the next ShowEffectInUI call start a fresh load.
		isLoadingEffect = false;
		_flyEffectParent.visible = false;
		_flyEffectParent.SetXY(914, 391);
		_comMainTask.Hide();
		_comGuildDupMenu.Hide();
		_comChampionBattleInfo.Hide();
		_comSelectTarget.Hide();
	}

	public override void OnEnable() {
		_mainRightItemCom.OnEnable();
		// OnTimer is added with a one-second interval and a repeat count of -1, and stays
		// registered until OnDisable removes it.
		Timers.inst.Add(1f, -1, OnTimer);
	}

	public override void OnDisable() {
		_mainRightItemCom.OnDisable();
		Timers.inst.Remove(OnTimer);
	}

	/// <summary>
	/// Refreshes the red-dot types bound to the friend and mail buttons in OnAddUIListener.
	/// </summary>
	private void UpdateRed()
	{
		Singleton<RedManager>.Instance.UpdateRedType(14);
		Singleton<RedManager>.Instance.UpdateRedType(15);
		Singleton<RedManager>.Instance.UpdateRedType(16);
		Singleton<RedManager>.Instance.UpdateRedType(44);
	}

	/// <summary>
	/// Runs once per second, and also directly from OnDungeonStateChange. During a championship
	/// battle only the championship timers are updated. Inside a dungeon the current _cDungeonState
	/// page chooses the countdown and the action taken at zero. Outside a dungeon the territory-war
	/// or fortress countdown is shown and the per-map helpers run.
	/// </summary>
	void OnTimer(object param) {
		if (Singleton<ChampionshipsModel>.Instance.IsBattle())
		{
			UpdateChampionshipsTime();
			ShowGatherInfo();
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_MAIN_CAIJITimer);
			return;
		}

		int curDungeonId = Singleton<DungeonModel>.Instance.curDungeonId;
		if (curDungeonId > 0) {
			if (_cDungeonState.selectedIndex == 1) {
				// Page 1 shows the time until the dungeon ends.
				string stime = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(Singleton<DungeonModel>.Instance.curDungeonOverTime, true);
				_objDungeonTip.title = string.Format(LanguageManager.Get("MainView_2"), stime);
			} else if (_cDungeonState.selectedIndex == 2 || _cDungeonState.selectedIndex == 4) {
				int leftTime = Singleton<DungeonModel>.Instance.curDungeonLeaveTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
				// The player counts as self-owner only when leading a Team-type dungeon with
				// reward counts left (for example, max 3 and used 2 leaves 1) and when at or above
				// the auto-challenge level from the global config. A self-owner retries
				// automatically at zero; anyone else leaves.
				bool isSelfOwner = Singleton<TeamModel>.Instance.IsTeamLeader() && Singleton<DungeonModel>.Instance.curDungeonMeta.Type == EnumDungeonType.Team && Singleton<DungeonModel>.Instance.GetMaxRewardCountById(curDungeonId) - Singleton<DungeonModel>.Instance.GetCurRewardCountById(curDungeonId) > 0;
				if (isSelfOwner) {
					GlobalMeta globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
					if (Singleton<HeroModel>.Instance.GetLevel() < globalMeta.DuplicateAutoChallenge) {
						isSelfOwner = false;
					}
				}
				if (leftTime > 0) {
					// A leave time of Int32.MaxValue means there is no deadline, so the tip is
					// left blank.
					if (Singleton<DungeonModel>.Instance.curDungeonLeaveTime == Int32.MaxValue) {
						_objDungeonTip.title = "";
					} else if (isSelfOwner) {
						_objDungeonTip.title = string.Format(LanguageManager.Get("MainView_6"), leftTime);
					} else {
						_objDungeonTip.title = string.Format(LanguageManager.Get("MainView_1"), leftTime);
					}
				} else {
					_objDungeonTip.title = "";
					if (isSelfOwner) {
						Singleton<DungeonModel>.Instance.RequestDungeonRetry();
					} else if (!Singleton<DungeonModel>.Instance.isLeaveDungeon) {
						Singleton<DungeonModule>.Instance.SendLeaveDungeon(curDungeonId);
					}
				}
			} else if (_cDungeonState.selectedIndex == 3) {
				// Page 3 counts down to an automatic move to the next level, which also happens
				// only while isLeaveDungeon is false.
				int leftTime = Singleton<DungeonModel>.Instance.curDungeonLeaveTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
				if (leftTime > 0) {
					if (Singleton<DungeonModel>.Instance.curDungeonLeaveTime == Int32.MaxValue) {
						_objDungeonTip.title = "";
					} else {
						_objDungeonTip.title = string.Format(LanguageManager.Get("MainView_101"), leftTime);
					}
				} else {
					_objDungeonTip.title = "";
					if (!Singleton<DungeonModel>.Instance.isLeaveDungeon) {
						Singleton<DungeonModel>.Instance.GotoNextLevel();
					}
				}
			}
		} else {
			if (Singleton<TerritoryModel>.Instance.IsInTerriWar())
			{
				var terriWarInfo = Singleton<TerritoryModel>.Instance.TerriWarInfo;
				var cd = terriWarInfo.endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
				if (cd > 0)
				{
					var stime = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(cd, false);
					_objDungeonTip.title = string.Format(LanguageManager.Get("MainView_104"), stime);
				}
				else
				{
					_objDungeonTip.title = "";
				}
			}else if (Singleton<MapModel>.Instance.IsChallengerReadyMap() || Singleton<MapModel>.Instance.IsChallengerMap())
			{
				var serverTimeSec = Singleton<TimeManager>.Instance.ServerTimeSecInt;
				// The fortress end time is recomputed only after it has passed, so the weekly
				// schedule is not scanned every second during an open window.
				if (_challengerFortressEndSec < serverTimeSec)
				{
					UpdateChallengerFortressEndSec();
				}
				var cd = _challengerFortressEndSec - serverTimeSec;
				if (cd > 0)
				{
					var stime = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(cd, false);
					_objDungeonTip.title = string.Format(LanguageManager.Get("MainView_104"), stime);
				}
				else
				{
					_objDungeonTip.title = "";
				}
			}
			// These refreshes run on every tick outside a dungeon; inside a dungeon only the
			// branch above runs.
			ShowGatherInfo();
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_MAIN_CAIJITimer);
			CheckBlessRed(1);
			CheckBlessRed(2);
			UpdateAoKaLaTime();
			UpdateChallenger();
			UpdateChampionshipsPrepare();
		}
	}

	/// <summary>
	/// During settlement the stage button is hidden and the page is forced to 1. Otherwise the page
	/// is 5 and the stage button counts down to the next monster refresh, hiding itself when that
	/// reaches zero. The overall end countdown is written only while the tip label is visible.
	/// </summary>
	private void UpdateChampionshipsTime()
	{
		var serverTimeSec = Singleton<TimeManager>.Instance.ServerTimeSecInt;
		if (Singleton<ChampionshipsModel>.Instance.IsSettlement())
		{
			if (_uiMid.btnChampionStage.visible)
			{
				_uiMid.btnChampionStage.visible = false;
			}

			if (_cDungeonState.selectedIndex != 1)
				_cDungeonState.selectedIndex = 1;
		}
		else
		{
			if(!_uiMid.btnChampionStage.visible)
			{
				_uiMid.btnChampionStage.visible = true;
			}

			if (_cDungeonState.selectedIndex != 5)
				_cDungeonState.selectedIndex = 5;
			_uiMid.btnChampionStage.GetChild("name").asTextField.text = LanguageManager.Get("Championships_9");
			var cdTime = Singleton<ChampionshipsModel>.Instance.GetNextRefMonsterTime() - serverTimeSec;
			if(cdTime > 0)
			{
				var stime = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(cdTime, false);
				
				_uiMid.btnChampionStage.title = stime;
			}
			else
			{
				if (_uiMid.btnChampionStage.visible)
				{
					_uiMid.btnChampionStage.visible = false;
					_uiMid.btnChampionStage.title = "";
				}
			}
		}

		if(!_objDungeonTip.visible)
		{
			return;
		}
		var cd = Singleton<ChampionshipsModel>.Instance.GetChampionShipsEndTime() - serverTimeSec;
		if(cd > 0)
		{
			var stime = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(cd, false);
			_objDungeonTip.title = string.Format(LanguageManager.Get("MainView_104"), stime);
		}
		else
		{
			_objDungeonTip.title = "";
		}
	}

	/// <summary>
	/// In the championship prepare map the stage button shows the preparation countdown and the tip
	/// shows time to the championship end; in any other map the stage button is hidden.
	/// </summary>
	private void UpdateChampionshipsPrepare()
	{
		if (Singleton<MapModel>.Instance.IsChampionshipsPrepareMap()) 
		{
			if(!_uiMid.btnChampionStage.visible)
			{
				_uiMid.btnChampionStage.visible = true;
				_uiMid.btnChampionStage.GetChild("name").asTextField.text = LanguageManager.Get("ChallengerStage_" + 1);
			}
			var serverTimeSec = Singleton<TimeManager>.Instance.ServerTimeSecInt;
			var cdTime = Singleton<ChampionshipsModel>.Instance.GetPrepareEndTime() - serverTimeSec;
			if(cdTime > 0)
			{
				var stime = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(cdTime, false);
				_uiMid.btnChampionStage.title = string.Format(LanguageManager.Get("MainView_104"), stime);
			}
			else
			{
				_uiMid.btnChampionStage.title = "";
			}

			var cd = Singleton<ChampionshipsModel>.Instance.GetChampionShipsEndTime() - serverTimeSec;
			if(cd > 0)
			{
				var stime = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(cd, false);
				_objDungeonTip.title = string.Format(LanguageManager.Get("MainView_104"), stime);
			}
			else
			{
				_objDungeonTip.title = "";
			}
		}else
		{
			if(_uiMid.btnChampionStage.visible)
			{
				_uiMid.btnChampionStage.visible = false;
			}
		}
	}

	/// <summary>
	/// Finds the end of the fortress window that contains the current server time, leaving 0 if
	/// none does. Weekday 0 becomes 7, so days run 1 to 7. Every configured open day is tried, plus
	/// the first open day plus 7 to cover next week.
	/// </summary>
	public void UpdateChallengerFortressEndSec()
	{
		_challengerFortressEndSec = 0;
		var cfg = Singleton<ChallengerModel>.Instance.GetChallengerFortressControlCfg();
		if(cfg == null) return;
		var serverTimeSec = Singleton<TimeManager>.Instance.ServerTimeSecInt;
		int weekStartTimestamp = 0;
		var curWeekDay = Singleton<TimeManager>.Instance.GetCurWeekDay();
		if (curWeekDay == 0)
		{
			curWeekDay = 7;
		}
		var openOclock = cfg.OpenOclock;
		var endDuration = cfg.DurationTime;
		for (int i = 0; i < cfg.OpenWeek.Count + 1; i++)
		{
			int openDay;
			if(i < cfg.OpenWeek.Count)
			{
				openDay = cfg.OpenWeek[i];
			}else
			{
				openDay = cfg.OpenWeek[0] + 7;
			}
			if (openDay == curWeekDay || curWeekDay < openDay)
			{
				// Each open day from today onward becomes weekStart + (day - 1) * 86400. For
				// example, with day 6, an open time worth 72000 seconds and a duration of 1800, a
				// server time inside [weekStart+504000, weekStart+505800) sets the end time to the
				// upper bound.
				weekStartTimestamp = Singleton<TimeManager>.Instance.GetCurrentWeekStartTimestamp() + (openDay - 1) * 86400;
				for (int j = 0; j < openOclock.Length; j++)
				{
					var openTime = weekStartTimestamp + Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(openOclock[j]);
					var closeTime = openTime + endDuration;
					if (serverTimeSec >= openTime && serverTimeSec < closeTime)
					{
						_challengerFortressEndSec = closeTime;
						break;
					}
					
				}
			}
		}
		
	}

	/// <summary>
	/// In the AoKeLa map, while the activity end time has not passed, the tip title is rewritten
	/// from GetActEndTime.
	/// </summary>
	void UpdateAoKaLaTime()
	{
		var curTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
		if (Singleton<MapModel>.Instance.IsAoKeLaMap() && Singleton<AoKeLaModel>.Instance.GetActEndTime() >= curTime)
		{
			var stime = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(Singleton<AoKeLaModel>.Instance.GetActEndTime(), true);
			_objDungeonTip.title = string.Format(LanguageManager.Get("MainView_104"), stime);
		}
	}

	/// <summary>
	/// Runs only while UpdataChallengerButton allows it. The safe-zone button hides when there is
	/// no safe point, no range or on the last stage; otherwise it shows the remaining time, clamped
	/// at 0. The rank button appears in the fortress map during settlement or end.
	/// </summary>
	void UpdateChallenger()
	{
		if (!UpdataChallengerButton()) return;
		var cfg = Singleton<ChallengerModel>.Instance.ChallengerFortressSafeRangeData;
		if (cfg.SafePoint == Vector3.zero || cfg.Range == 0 || cfg.IsLastStage)
		{
			_uiMid.btnChallengerSafe.visible = false;
			_uiMid.btnChallengerSafe.title = "";
		}
		else
		{
			var cd = Math.Max(0, cfg.EndTime - Singleton<TimeManager>.Instance.ServerTimeSecInt);
			_uiMid.btnChallengerSafe.visible = true;
			var stime = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(cd, false);
			_uiMid.btnChallengerSafe.title = string.Format(LanguageManager.Get("MainView_104"), stime);
		}

		_uiMid.btnChallengerRank.visible = Singleton<MapModel>.Instance.IsChallengerMap() && (Singleton<ChallengerModel>.Instance.Stage == EnumChallengerStage.Settlement || Singleton<ChallengerModel>.Instance.Stage == EnumChallengerStage.End);
		// An EndTime of 0 shows the stage button with no countdown.
		if (Singleton<ChallengerModel>.Instance.EndTime == 0)
		{
			_uiMid.btnChallengerStage.visible = true;
			_uiMid.btnChallengerStage.title = "";
			return;
		}

		var stageCd = Math.Max(0, Singleton<ChallengerModel>.Instance.EndTime - Singleton<TimeManager>.Instance.ServerTimeSecInt);
		// Outside the Ready stage the countdown appears only in the last 30 seconds. For example,
		// 45 seconds left hides the button and 20 seconds left shows it.
		if (Singleton<ChallengerModel>.Instance.Stage == EnumChallengerStage.Ready || (stageCd > 0 && stageCd <= 30))
		{
			_uiMid.btnChallengerStage.visible = true;
			var stime = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(stageCd, false);
			_uiMid.btnChallengerStage.title = string.Format(LanguageManager.Get("MainView_104"), stime);
		}
		else
		{
			_uiMid.btnChallengerStage.visible = false;
		}
	}

	/// <summary>
	/// Reads two values separated by ":" from the config's GetTime and treats both as hours of the
	/// server day. For example, "12:18" gives today+43200 and today+64800. The red dot is refreshed
	/// only when the current server second is exactly one past either stamp.
	/// </summary>
	void CheckBlessRed(int blessId)
	{
		DailyHangingValueMeta bless = Singleton<DaoManager>.Instance.Query(DBName.DailyHangingValueDB, blessId) as DailyHangingValueMeta;
		int x = int.Parse(bless.GetTime.Split(":")[0]);
		int y = int.Parse(bless.GetTime.Split(":")[1]);
		int dayTime = Singleton<TimeManager>.Instance.GetServerTodayStartStamp();
		int firstStamp = dayTime + x * 3600;
		int secondStamp = dayTime + y * 3600;
		int curTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;

		if (curTime == (firstStamp + 1) || curTime == (secondStamp + 1))
		{
			Singleton<RedManager>.Instance.UpdateRedType(46);
		}
	}

	/// <summary>
	/// Time of the last throttled OnUpdate pass, compared with Time.time.
	/// </summary>
	float lastTime = 0;//上次更新时间
	/// <summary>
	/// Guards OnDungeonUpdateInfo so the boss countdown starts only once per appearance.
	/// </summary>
	bool isShowBossTime = false;
	Timer _bossTimer = null;
	GTextField showBossTimeText;
	/// <summary>
	/// Seconds left on the epic boss countdown, decremented by OnBossTimer.
	/// </summary>
	int bossLeftTime = 0;

	bool _isShowHurt = false;

	// 触发器
	public override void OnUpdate() {
		// The body runs at most once per second of Time.time; only _comSelectTarget.Update at the
		// end runs every frame.
		if (lastTime + 1f <= Time.time)
		{
			lastTime = Time.time;
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RefreshMainBroadcast);
			TimeLimitNoticeDao noticeDao = Singleton<DaoManager>.Instance.GetDao(DBName.TimeLimitNoticeDB) as TimeLimitNoticeDao;
			TimeLimitNoticeMeta bossMeta;
			int leftTime;
			// If the first notice entry has no active boss, the second is tried. leftTime comes
			// from whichever query found a boss.
			noticeDao.queryOneByTime(400, out bossMeta, out leftTime);
			if (bossMeta == null)
			{
				noticeDao.queryOneByTime(401, out bossMeta, out leftTime);
			}
			// 屏蔽客户端切换场景太快时，算出世界首领单帧不显示的情况
			if (bossMeta != null && (Singleton<MapModel>.Instance.IsNormalMap() || Singleton<MapModel>.Instance.IsWorldBossMap())) {
				// The transfer tips are requested only when the button goes from hidden to shown,
				// not on every refresh.
				if (!_btnWorldBoss.visible) {
					Singleton<DungeonModel>.Instance.GotoBossTransMapTips();
				}
				_btnWorldBoss.visible = true;
				_btnWorldBoss.text = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(leftTime);
			} else {
				_btnWorldBoss.visible = false;
			}

			//监狱DPS
			if (Singleton<MapModel>.Instance.IsAbattoirMap())
			{
				_btnDps.visible = true;
				int dpsLeftTime = (int)Singleton<SkillDpsModel>.Instance.GetEndTime();
				if (dpsLeftTime != 0)
				{
					_btnDps.text = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(dpsLeftTime, true);
					_cDpsTitle.selectedIndex = 1;
				}
				else
				{
					_cDpsTitle.selectedIndex = 0;
				}
			}
			else
			{
				_btnDps.visible = false;
			}
			
			using (zstring.Block())
			{
				var semerTimeLocalArray = Singleton<TimeManager>.Instance.GetServerDateAndTimeStr();
				_txtDate.text = semerTimeLocalArray.Item1;
				_txtTime.text =  semerTimeLocalArray.Item2;
			}
			
			_wifiTime += 1;
			// The ping-based signal is sampled every third pass. Levels 4, 3 and 2 or more map to
			// pages 3, 2 and 1; anything lower gives page 0.
			if (_wifiTime % 3 == 0)
			{
				var wifiRssi = GetWifiRssi();
				if (wifiRssi >= 4)
				{
					_ctWifi.selectedIndex = 3;
				}else
				if (wifiRssi >= 3)
				{
					_ctWifi.selectedIndex = 2;
				}else
				if (wifiRssi >= 2)
				{
					_ctWifi.selectedIndex = 1;
				}
				else
				{
					_ctWifi.selectedIndex = 0;
				}
			}

			UpdateLimitEventsShow();

			// The skill menu collapses back to page 0 when it has been open for more than 5
			// seconds with no right-side function click, unless a user guide is running.
			if (_switchTime + 5f < Time.time && !_isClickAny && _uiMid.ctSkillMenu.selectedIndex == 1)
			{
				if (!Singleton<UserGuideModule>.Instance.IsUserGuiding())
				{
					_uiMid.ctSkillMenu.selectedIndex = 0;
				}
			}
			
			UpdateChampionStage();
		}

		_comSelectTarget.Update();
	}

	/// <summary>
	/// The second time label appears only for a non-observer hero in the watch map whose current
	/// stage has a name in the config, and is hidden once the Finish stage has no time left. It
	/// shows that stage name with the remaining time.
	/// </summary>
	void UpdateChampionStage()
	{
		if (!Singleton<ChampionshipsModel>.Instance.IsInWatchMap() || Singleton<HeroModel>.Instance.IsObMod())
		{
			if (_uiMid.labTime2.visible)
			{
				_uiMid.labTime2.visible = false;
			}
			return;
		}
		var cfg = Singleton<DaoManager>.Instance.Query(DBName.ChampionshipCtrlDB, 0) as ChampionshipCtrlMeta;
		var curStage =
			Singleton<ChampionshipsModel>.Instance.GetCurChampionshipStage();
		var remainTime =
			Singleton<ChampionshipsModel>.Instance.GetCurStageRemainTime(curStage);
		if (!cfg.TimeName.ContainsKey((int)curStage) || (curStage == EnumChampionStage.Finish && remainTime <= 0))
		{
			if (_uiMid.labTime2.visible)
			{
				_uiMid.labTime2.visible = false;
			}
			return;
		}
		if (!_uiMid.labTime2.visible)
		{
			_uiMid.labTime2.visible = true;
		}
		_uiMid.labTime2.text = LanguageManager.GetFormat("Championships_20",
			cfg.TimeName[(int)curStage], Singleton<TimeManager>.Instance.GetCountdownTime(remainTime, true, true));
	}

	/// <summary>
	/// Page 1 highlights the team button for a leader with pending applications.
	/// </summary>
	void OnTeamListChange(object obj) {
		// 队伍请求列表光效
		int cTeamSelected = 0;
		if (Singleton<TeamModel>.Instance.IsTeamLeader() && Singleton<TeamModel>.Instance.HasApply()) {
			cTeamSelected = 1;
		}
		_cTeam.selectedIndex = cTeamSelected;
	}

	/// <summary>
	/// Maintains the gather NPC and the interactive NPC list from range events. An in-range gather
	/// NPC replaces _gatherNpc, and other NPCs are added by objId with duplicates ignored. Leaving
	/// range clears either entry for that id.
	/// </summary>
	void UpdateNpcInteractive(object obj) {
		UIEventParm.NpcInteractiveChange inter = (UIEventParm.NpcInteractiveChange)obj;
		if (inter.isInRange) {
			if (inter.isGather) {
				_gatherNpc = inter.agent;
				UpdateGatherNpcText();
				Singleton<NpcModule>.Instance.GatherNpc = inter.agent;
			} else {
				if (!_interactiveNpc.ContainsKey(inter.agent.objId)) {
					_interactiveNpc.Add(inter.agent.objId, inter);
				}
			}
		} else {
			if (_gatherNpc != null && _gatherNpc.objId == inter.agent.objId)
			{
				_gatherNpc = null;
				Singleton<NpcModule>.Instance.GatherNpc = null;
				// Clearing the stored gather NPC also clears the NpcModule copy and the in-range
				// state in CharModel, so all three stay in step.
				Singleton<CharModel>.Instance.ClearNpcInRangeStatic();
			}
			if (_interactiveNpc.ContainsKey(inter.agent.objId)) {
				_interactiveNpc.Remove(inter.agent.objId);
			}
		}
		_uiMid.listInteractiveNpc.numItems = _interactiveNpc.Count;
		// Each row is 44 high with gaps of 8; for example, 3 NPCs give 44*3 + 8*2 = 148.
		_uiMid.listInteractiveNpc.height = 44 * _interactiveNpc.Count + 8 * (_interactiveNpc.Count - 1);
	}

	/// <summary>
	/// Drops NPCs that no longer exist or are hidden. Keys are collected first and removed
	/// afterwards, because removing from a Dictionary while enumerating it is not allowed.
	/// </summary>
	void CheckNpcInteractiveShow()
	{
		List<uint> removeList = new List<uint>();
		foreach (var kv in _interactiveNpc)
		{
			Entity entity = MonoSingleton<CharManager>.Instance.GetAgentByObjId(kv.Key);
			if (entity == null || entity.IsHide())
			{
				removeList.Add(kv.Key);
			}
		}

		for (int i = 0; i < removeList.Count; i++)
		{
			if (_interactiveNpc.ContainsKey(removeList[i]))
			{
				_interactiveNpc.Remove(removeList[i]);
			}
		}
		_uiMid.listInteractiveNpc.numItems = _interactiveNpc.Count;
	}

	/// <summary>
	/// ElementAt follows the dictionary's enumeration order. The index stored in btn.data is looked
	/// up the same way on click, so the click finds the NPC only while that order is unchanged.
	/// </summary>
	void OnNpcInteractiveRender(int index, GObject obj) {
		GButton btn = obj as GButton;
		var kvp = _interactiveNpc.ElementAt(index);
		var value = kvp.Value;
		btn.title = value.name;
		btn.data = index;
	}

	/// <summary>
	/// Stops pathing, auto-fight and follow before acting. An AC NPC needs its target reward in
	/// CanGet state and runs a collect progress bar before sending the claim; any other NPC is
	/// asked to talk via SendNPCTell.
	/// </summary>
	void OnClickInteractive(EventContext context) {
		var data = (int)(context.data as GButton).data;
		var kvp = _interactiveNpc.ElementAt(data);
		var value = kvp.Value;
		Singleton<AIFindPathModel>.Instance.StopFindPath();
		MonoSingleton<AIManager>.Instance.StopAutoFight();
		MonoSingleton<AIManager>.Instance.StopFollow();
		if (value.isAcNpc)
		{
			string npcId = value.agent.GetComponent<ComNpc>().GetNpcId();
			int targetId = Singleton<ACModel>.Instance.GetTargetIdByNpcCode(npcId);
			if (Singleton<ACModel>.Instance.GetTargetState(targetId) != ACRewardState.CanGet)
			{
				Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("AC_Text21");
				return;
			}
			
			TransmitData transmitData = new TransmitData
			{
				title = LanguageManager.Get("AC_Text25"),
				interruptType = 1,
				isPlayCollectAction = true,
				finishCb = delegate
				{
					Singleton<ACModel>.Instance.SetWaitForBoxRewardShow(true);
					Singleton<ACModule>.Instance.SendACOpt(2, (uint)targetId);
				}
			};
			Singleton<ToolManager>.Instance.ShowMainViewProgramBar(transmitData);
		}
		else
		{
			Singleton<NpcModule>.Instance.SendNPCTell(value.agent.objId);
		}
	}

	/// <summary>
	/// After a reconnect all interactive NPC entries are dropped; fresh range events rebuild them.
	/// </summary>
	void OnNetReconnect(object obj) {
		_interactiveNpc.Clear();
		_uiMid.listInteractiveNpc.numItems = 0;
	}

	/// <summary>
	/// Returns false when there is no hero.
	/// </summary>
	bool IsRiding()
	{
		Entity mainChar = MonoSingleton<CharManager>.Instance.GetHeroAgent();
		if (mainChar == null) return false;
		return mainChar.GetComponent<ComPlayer>(false).IsRiding();
	}

	/// <summary>
	/// Returns 0 when there is no hero.
	/// </summary>
	int GetRidingId()
	{
		Entity mainChar = MonoSingleton<CharManager>.Instance.GetHeroAgent();
		if (mainChar == null) return 0;
		return mainChar.GetComponent<ComPlayer>(false).GetRidingId();
	}

	void OnTopRightBtnSwitchChange(object obj)
	{
		// obj is unboxed as bool, so the event must carry one. A folded menu shows the role info
		// target bar, and the limit event list is closed either way.
		bool isFold = (bool) obj;
		_comRoleInfo.SetTargetBarVisible(!isFold);
		_uiMid.eventList.visible = false;
	}
	/// <summary>
	/// Every listener and observer added here has a matching removal in OnRemoveUIListener; both
	/// lists must be changed together. Exp and MaxExp share OnUpdateExp.
	/// </summary>
	public override void OnAddUIListener() {
		AddListener(UIEventType.OnSceneChangeFinish, OnSceneChangeFinish);
		AddListener(UIEventType.ChatViewOnChatMsg, OnChatMsg);
		AddListener(UIEventType.Main_TransformProgramShow, OnShowBar);

		AddListener(UIEventType.TeamApplyListChange, OnTeamListChange);
		AddListener(UIEventType.TeamBeInviteListChange, OnTeamBeListChange);
		AddListener(UIEventType.TeamDataChange, OnTeamListChange);
		AddListener(UIEventType.NpcInteractiveChange, UpdateNpcInteractive);
		AddListener(UIEventType.NetReconnect, OnNetReconnect);
		AddListener(UIEventType.OnClickTopRightSwitch, OnTopRightBtnSwitchChange);

		AddListener(UIEventType.Dungeon_UpdateInfo, OnDungeonUpdateInfo);

		AddListener(UIEventType.ReSetUI, OnRestUI);
		AddListener(UIEventType.UpdateBtns, OnBtnsUpdate);
		AddListener(UIEventType.REFRESH_MAIN_CAIJI, ShowGatherInfo);
		AddListener(UIEventType.MainAutoFight, OnAutoFightChange);
		AddListener(UIEventType.OnFindPathEffChange, OnFindPathEffChange);

		AddListener(UIEventType.OnClickRightFunBtn, OnClickAny);
		AddListener(UIEventType.OnOpenRoundTaskView, OnOpenRoundTaskView);
		AddListener(UIEventType.HideFunOpenTipView, OnHideFunOpenTipView);
		AddListener(UIEventType.OnFunOpenChange, OnFunOpen);

		//领土站复活点变化
		AddListener(UIEventType.TerriWarDoorStateChange, OnTerriDoorStateChange);

		AddListener(UIEventType.OnClickFunBtn, OnFunBtnClick);
		AddListener(UIEventType.OnTerriWarInfo, OnTerriwarInfo);

		AddListener(UIEventType.ChallengerStage, OnStageChange);
		AddListener(UIEventType.ChallengerSafeRangeUpdata, OnChallengerSafeRangeUpdata);
		AddListener(UIEventType.Main_Photo_Click, OnMainPhotoClick);

		AddListener(UIEventType.MainBigTitle, OnShowBigTips);
		AddListener(UIEventType.MainBigTitle2, OnShowBig2Tips);

		AddListener(UIEventType.ReliveHide, OnReliveViewChange);

		AddListener(UIEventType.OnCharUpdate, OnCharUpdate);
		AddListener(UIEventType.DebugMainTarget, OnDebugMainTarget);
			
		Singleton<PropertyObserverManager>.Instance.AddMineListener((int) PropCode.Attr_Liftoff, OnFlyBattleTimeChange);
		Singleton<PropertyObserverManager>.Instance.AddMineListener((int) PropCode.Status, OnStatusChange);
		Singleton<PropertyObserverManager>.Instance.AddMineListener((int) PropCode.Exp, OnUpdateExp);
		Singleton<PropertyObserverManager>.Instance.AddMineListener((int) PropCode.MaxExp, OnUpdateExp);
		Singleton<PropertyObserverManager>.Instance.AddMineListener((int) PropCode.ObMod, OnUpdateObserve);

		// Red-dot bindings with fixed offsets; the friend button reacts to three types and mail to
		// one.
		Singleton<RedManager>.Instance.AddObjectBind(_btnFriend, new HashSet<int>(){14, 15, 16}, 7f, 13f);
		Singleton<RedManager>.Instance.AddObjectBind(_btnMail, 44, 7f, 13f);
	}

	private void OnDebugMainTarget(object obj)
	{
		_uiMid.btnTarget.visible = true;
	}

	private void OnCharUpdate(object obj)
	{
		_comSelectTarget.OnCharUpdate(obj);
	}

	/// <summary>
	/// A positive lift-off value shows the fly bar and stops auto-fight; zero or less hides the
	/// bar.
	/// </summary>
	void OnFlyBattleTimeChange(PropertyData.Property property)
	{
		long destTime = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Liftoff);
		if (destTime > 0)
		{
			if (!_flyBar.visible)
				_flyBar.Show();
			MonoSingleton<AIManager>.Instance.StopAutoFight();
		}
		else
		{
			if (_flyBar.visible)
				_flyBar.Hide();
		}
	}

	// 更新观赛
	void OnUpdateObserve(PropertyData.Property property = null)
	{
		// Observer mode hides the bottom-left controls and disables the joystick in two cases: the
		// fortress map with at most one life left (page 1) and the championship battle map (page
		// 2). Every other case uses page 0 with the joystick active.
		if (Singleton<HeroModel>.Instance.IsObMod())
		{
			//观战隐藏左下角功能按钮, 压杀
			if (Singleton<MapModel>.Instance.IsChallengerMap() && Singleton<ChallengerModel>.Instance.LifeCount <= 1)
			{
				_uiMid.cObMod.selectedIndex = 1;
				_comJoyStick.ActiveJoystick(false);
			}
			else if (Singleton<ChampionshipsModel>.Instance.IsInChampionBattleMap()) //竞技场战斗
			{
				_uiMid.cObMod.selectedIndex = 2;
				_comJoyStick.ActiveJoystick(false);
			}
			else
			{
				_uiMid.cObMod.selectedIndex = 0;
				_comJoyStick.ActiveJoystick(true);
			}
		}
		else
		{
			_uiMid.cObMod.selectedIndex = 0;
			_comJoyStick.ActiveJoystick(true);
		}
	}

	/// <summary>
	/// Shared gate for the challenger handlers. When the stage is Stop or End, or the hero is in
	/// neither the ready nor the fortress map, it hides all three challenger buttons and returns
	/// false.
	/// </summary>
	bool UpdataChallengerButton()
	{
		if (Singleton<ChallengerModel>.Instance.Stage == EnumChallengerStage.Stop ||
		    Singleton<ChallengerModel>.Instance.Stage == EnumChallengerStage.End ||
		    !(Singleton<MapModel>.Instance.IsChallengerReadyMap() || Singleton<MapModel>.Instance.IsChallengerMap()))
		{
			_uiMid.btnChallengerSafe.visible = false;
			_uiMid.btnChallengerStage.visible = false;
			_uiMid.btnChallengerRank.visible = false;
			return false;
		}
		return true;
	}

	void OnStageChange(object obj = null)
	{
		if (!UpdataChallengerButton()) return;
		
		// The label key is built from the stage's integer value.
		_uiMid.btnChallengerStage.GetChild("name").asTextField.text = LanguageManager.Get("ChallengerStage_" + (int)Singleton<ChallengerModel>.Instance.Stage);
	}

	void OnChallengerSafeRangeUpdata(object obj = null)
	{
		if (!UpdataChallengerButton()) return;
		
		_uiMid.btnChallengerSafe.GetChild("name").asTextField.text = LanguageManager.Get("Challenger_4");	
	}

	/// <summary>
	/// Any function button click closes the limit event list, except LimitEvent itself, which
	/// OnClickBtnLimitEvent broadcasts right after opening the list.
	/// </summary>
	private void OnFunBtnClick(object obj)
	{
		if(obj is EnumFunctionId)
		{
			EnumFunctionId funcId = (EnumFunctionId)obj;
			if(funcId == EnumFunctionId.LimitEvent)
			{
				return;
			}
		}
		_uiMid.eventList.visible = false;
	}

	/// <summary>
	/// Plays a 3D cue at the hero's position when invites are pending; no sound is played without a
	/// hero.
	/// </summary>
	void OnTeamBeListChange(object obj) {
		_btnBeInvite.visible = Singleton<TeamModel>.Instance.BeInviteList.Count > 0;
		if (_btnBeInvite.visible && null != MonoSingleton<CharManager>.Instance.GetHeroAgent())
			MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/quest_credit.wav", 0, true, false, true, MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos(), null, 1f);
	}
	#region 功能开放
	/// <summary>
	/// The two rows used for buttons that have no fixed menu area; NoneAreaBtn returns these values
	/// as ints.
	/// </summary>
	enum NoneLineStruct
	{
		BottomLine = 0,
		TopLine = 1,
	}

	/// <summary>
	/// Scans FunctionUnlock rows from UnOpenFuncBtn up to, but not including, FailEgg. The first
	/// row whose Subset holds funcId decides: rows in [TopAreaMin, TopAreaMax) give TopLine, others
	/// BottomLine. A few ids have fixed answers, and -1 means no row.
	/// </summary>
	int NoneAreaBtn(EnumFunctionId funcId)
	{
		for (int fUnlockId = (int)EnumModuleUnlock.UnOpenFuncBtn; fUnlockId < (int)EnumModuleUnlock.FailEgg; fUnlockId++)
		{
			FunctionUnlockMeta unLock = Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, fUnlockId) as FunctionUnlockMeta;
			List<EnumFunctionId> subset = unLock.Subset;
			if (subset.Contains(funcId))
			{
				if (fUnlockId >= (int)EnumModuleUnlock.TopAreaMin &&
				    fUnlockId < (int)EnumModuleUnlock.TopAreaMax)
				{
					return (int)NoneLineStruct.TopLine;
				}

				return (int)NoneLineStruct.BottomLine;
			}
		}

		if (funcId == EnumFunctionId.EquipFeed ||
		    funcId == EnumFunctionId.EquipUpgrade)
		{
			return (int)NoneLineStruct.TopLine;
		}
		if (funcId == EnumFunctionId.MilitaryRank)
		{
			return (int)NoneLineStruct.BottomLine;
		}
		if (funcId == EnumFunctionId.GuildDungeon){
			return (int)NoneLineStruct.TopLine;
		}
		return -1;
	}

	/// <summary>
	/// Flies an effect from the unlock tip to the newly opened function's button. The button is
	/// chosen by the unlock row's area; area-less functions go to top-right storage for BottomLine
	/// and right storage otherwise. If no button is found, the held guide step is released at once.
	/// </summary>
	void OnHideFunOpenTipView(object obj)
	{
		if (obj == null) return;
		int funcId = (int) obj;
		FunctionUnlockMeta unLock = Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, funcId) as FunctionUnlockMeta;

		GButton funcBtn = null;
		if (unLock.AreaPosType == EMenuPosType.Top)
		{
			funcBtn = _comTopRightMenu.GetButton((EnumFunctionId) funcId, false);
		}
		else if (unLock.AreaPosType == EMenuPosType.Right)
		{
			funcBtn = _comRightMenu.GetRightButton((EnumFunctionId)funcId, false);
		}
		else if (unLock.AreaPosType == EMenuPosType.Fixed)
		{
			funcBtn = _comRightMenu.GetFixButton((EnumFunctionId) funcId, true);
		}else if (NoneAreaBtn((EnumFunctionId) funcId) == (int)NoneLineStruct.BottomLine)
		{
			funcBtn = _comTopRightMenu.GetStorageButton((EnumFunctionId)funcId);
		}
		else
		{
			funcBtn = _comRightMenu.GetStorageButton((EnumFunctionId)funcId);
		}

		if (null == funcBtn)
		{
			Singleton<UserGuideModule>.Instance.RemoveHoldGuide("OpenFunOpenView");
			return;
		}
		
		ShowEffectInUI(_flyEffectParent, "Prefab/Effect/Equip/fx_UI_kaiqi_tuowei.prefab",
			new Vector3(50, -50, 0), new Vector3(100, 100, 100));
		// After 0.5 seconds the button's origin is converted into the holder's parent space, then
		// a 1-second tween moves the holder there. FlyTweenComple runs after that second, keeping
		// the guide held until the animation ends.
		Singleton<TimeManager>.Instance.DelayDoByTime(0.5f, () =>
		{
		 	Vector2 targetPos = funcBtn.TransformPoint(new Vector2(0, 0),(_flyEffectParent.parent));
		     Debug.Log("targetPos：" + targetPos);
		     _flyEffectParent
			    .TweenMove(targetPos, 1f);
		     Singleton<TimeManager>.Instance.DelayDoByTime(1f, FlyTweenComple);
		});
	}

	/// <summary>
	/// 气泡飞动完成
	/// </summary>
	void FlyTweenComple()
	{
		// Hides the holder, returns it to its resting position for the next flight and releases
		// the held guide step.
		_flyEffectParent.visible = false;
		_flyEffectParent.SetXY(914, 391);
		Singleton<UserGuideModule>.Instance.RemoveHoldGuide("OpenFunOpenView");
	}

	/// <summary>
	/// 打开轮回任务界面
	/// </summary>
	/// <param name="obj"></param>
	void OnOpenRoundTaskView(object obj)
	{
		// Only allowed on normal maps. Tasks with rollId of 10 or more that are already over are
		// not shown.
		if (!Singleton<MapModel>.Instance.IsNormalMap())
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RollTaskTip_8"));
			return;
		}
		TaskData rtData = (TaskData) obj;
		if (rtData != null)
		{
			if (rtData.rollId >= 10 && rtData.IsTaskOver())
			{
				return;
			}
			_comRoundTask.SetData(rtData);
			_comRoundTask.Show();
		}
	}
	#endregion
	void OnFindPathEffChange(object obj)
	{
		OnTextEffUpdata();
	}

	void OnAutoFightChange(object obj)
	{
		OnTextEffUpdata();
	}

	/// <summary>
	/// Status text priority: auto-fight (page from attack scope), then auto-follow (page 4 with the
	/// leader's name), then visible pathfinding (page 3); otherwise the text is hidden.
	/// </summary>
	void OnTextEffUpdata()
	{
		Controller ctType = _uiMid.textEff.GetController("ctType");
		GTextField title = _uiMid.textEff.GetChild("title") as GTextField;
		if (MonoSingleton<AIManager>.Instance.IsAutoFighting())
		{
			ctType.selectedIndex = Singleton<AutoAttackModel>.Instance.GetAttackScope;
			_uiMid.textEff.visible = true;
		}
		else if (Singleton<AIFindPathModel>.Instance.IsAutoFollowing())
		{
			ctType.selectedIndex = 4;
			title.text = LanguageManager.GetFormat("TeamUi_53", Singleton<AIFindPathModel>.Instance.FollowName());
			_uiMid.textEff.visible = true;
		}
		else if (Singleton<AIFindPathModel>.Instance.IsShowEffFindIng() && Singleton<AIFindPathModel>.Instance.GetIsFinding() == AIData.EnumFindPathState.FindIng)
		{
			ctType.selectedIndex = 3;
			_uiMid.textEff.visible = true;
		}
		else
		{
			_uiMid.textEff.visible = false;
		}
	}

	/// <summary>
	/// While the hero is dead: relive button, mask and second joystick. The button effect is loaded
	/// only once and cached in _btnReleliveEff. The stop-auto-relive controls appear only with an
	/// auto revive type set on a map that revives at the born point.
	/// </summary>
	void OnReliveUpdata()
	{
		if (Singleton<HeroModel>.Instance.GetIsDie())
		{
			_uiMid.btnRelive.visible = true;
			_uiMid.ReliveMask.visible = true;
			_comJoyStick2.Show();
			if (_btnReleliveEff == null)
			{
				MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync("Prefab/Effect/UI/fx_Button.prefab",
					delegate (GameObject go, object info)
					{
						if (go != null)
						{
							go.SetActive(true);
							go.transform.localPosition = new Vector3(0, 0, 0);
							go.transform.localScale = new Vector3(100, 100, 100);
							_btnReleliveEff = go;
							GoWrapper goWrapper = new GoWrapper();
							goWrapper.SetWrapTarget(go, false);
							_uiMid.btnRelive.GetChild("effect").asGraph.SetNativeObject(goWrapper);
						}
						
					}, null, true);
			}
			if (Singleton<AutoAttackModel>.Instance.GetReviveType != AutoAttackReviveType.None &&
			    Singleton<MapModel>.Instance.ReliveMode()== MapReliveMode.BornPoint)
			{
				_uiMid.btnStopAutoRelive.visible = true;
				_uiMid.imgStopAutoRelive.visible = true;
			}
		}
		else
		{
			_uiMid.btnRelive.visible = false;
			_uiMid.ReliveMask.visible = false;
			_uiMid.btnStopAutoRelive.visible = false;
			_uiMid.imgStopAutoRelive.visible = false;
			_comJoyStick2.Hide();
		}

	}

	/// <summary>
	/// Any change to the Status property re-runs the relive display update.
	/// </summary>
	void OnStatusChange(PropertyData.Property property)
	{
		OnReliveUpdata();
	}

	/// <summary>
	/// Mirror of OnAddUIListener; each entry removes the matching handler added there.
	/// </summary>
	public override void OnRemoveUIListener() {
		RemoveListener(UIEventType.OnSceneChangeFinish, OnSceneChangeFinish);
		RemoveListener(UIEventType.ChatViewOnChatMsg, OnChatMsg);
		RemoveListener(UIEventType.Main_TransformProgramShow, OnShowBar);

		RemoveListener(UIEventType.TeamApplyListChange, OnTeamListChange);
		RemoveListener(UIEventType.TeamBeInviteListChange, OnTeamBeListChange);
		RemoveListener(UIEventType.TeamDataChange, OnTeamListChange);
		RemoveListener(UIEventType.NpcInteractiveChange, UpdateNpcInteractive);
		RemoveListener(UIEventType.NetReconnect, OnNetReconnect);
		RemoveListener(UIEventType.OnClickTopRightSwitch, OnTopRightBtnSwitchChange);
		RemoveListener(UIEventType.Dungeon_UpdateInfo, OnDungeonUpdateInfo);

		RemoveListener(UIEventType.ReSetUI, OnRestUI);
		RemoveListener(UIEventType.UpdateBtns, OnBtnsUpdate);
		RemoveListener(UIEventType.REFRESH_MAIN_CAIJI, ShowGatherInfo);
		RemoveListener(UIEventType.MainAutoFight, OnAutoFightChange);
		RemoveListener(UIEventType.OnFindPathEffChange, OnFindPathEffChange);

		RemoveListener(UIEventType.OnClickRightFunBtn, OnClickAny);
		RemoveListener(UIEventType.OnOpenRoundTaskView, OnOpenRoundTaskView);
		RemoveListener(UIEventType.HideFunOpenTipView, OnHideFunOpenTipView);
		RemoveListener(UIEventType.OnFunOpenChange, OnFunOpen);

		//领土站复活点变化
		RemoveListener(UIEventType.TerriWarDoorStateChange, OnTerriDoorStateChange);

		RemoveListener(UIEventType.OnClickFunBtn, OnFunBtnClick);
		RemoveListener(UIEventType.OnTerriWarInfo, OnTerriwarInfo);

		RemoveListener(UIEventType.ChallengerStage, OnStageChange);
		RemoveListener(UIEventType.ChallengerSafeRangeUpdata, OnChallengerSafeRangeUpdata);

		RemoveListener(UIEventType.Main_Photo_Click, OnMainPhotoClick);
		RemoveListener(UIEventType.MainBigTitle, OnShowBigTips);
		RemoveListener(UIEventType.MainBigTitle2, OnShowBig2Tips);
		RemoveListener(UIEventType.ReliveHide, OnReliveViewChange);

		RemoveListener(UIEventType.OnCharUpdate, OnCharUpdate);
		RemoveListener(UIEventType.DebugMainTarget, OnDebugMainTarget);
			
		Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int) PropCode.Attr_Liftoff, OnFlyBattleTimeChange);
		Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int) PropCode.Status, OnStatusChange);
		Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int) PropCode.Exp, OnUpdateExp);
		Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int) PropCode.MaxExp, OnUpdateExp);
		Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int) PropCode.ObMod, OnUpdateObserve);

		Singleton<RedManager>.Instance.RemoveObjectBind(_btnFriend);
		Singleton<RedManager>.Instance.RemoveObjectBind(_btnMail);
	}

	/// <summary>
	/// Forces the top-right menu and the skill menu into their expanded page 1 when they are
	/// collapsed. Opening the skill menu also starts the 5-second auto-collapse through
	/// OnCtSkillMenuChange.
	/// </summary>
	void OnFunOpen(object obj)
	{
		if (_comTopRightMenu._ctHide.selectedIndex == 0)
		{
			_comTopRightMenu._ctHide.selectedIndex = 1;
		}
		if (_uiMid.ctSkillMenu.selectedIndex == 0)
		{
			_uiMid.ctSkillMenu.selectedIndex = 1;
		}
	}
	/// <summary>
	/// Releases the red-dot binding, destroys the sub-views, stops the boss timer and destroys the
	/// cached relive effect object.
	/// </summary>
	public override void OnDestroy() {
		Singleton<RedManager>.Instance.RemoveObjectBind(_btnFightSet);
		_comJoyStick.Destroy();
		_comJoyStick2.Destroy();
		_comSkillPad.Destroy();
		_comMiniMap.Destroy();
		_comRightMenu.Destroy();
		_comTopRightMenu.Destroy();
		_comMainTask.Destroy();
		_comRoundTask.Destroy();
		base.OnDestroy();
		if (_bossTimer != null) {
			_bossTimer.Stop();
			_bossTimer = null;
			showBossTimeText.text = "";
		}

		if (_btnReleliveEff != null)
		{
			UnityEngine.Object.Destroy(_btnReleliveEff);
		}
		base.OnDestroy();
	}

	/// <summary>
	/// Called before showing a new bar so an earlier one does not stay running.
	/// </summary>
	public void KillComBar() {
		_comBar.Kill();
	}

	private string effectResPath = string.Empty;
	/// <summary>
	/// Caches the loaded path, so repeated calls with the same path do nothing. DestroyEffect
	/// clears the path, which lets the next ShowEffect load again.
	/// </summary>
	void ShowEffect(string effectResPath)
	{
		if (this.effectResPath == effectResPath) return;
		this.effectResPath = effectResPath;
		Singleton<UIPrefabManager>.Instance.ShowUIPrefab(effectGraph, this.effectResPath, null, false, false, new Vector3(100, 100, 100), Vector3.zero);
	}

	void DestroyEffect()
	{
		if (string.IsNullOrEmpty(effectResPath))
		{
			return;
		}
		Singleton<UIPrefabManager>.Instance.DestroyUIPrefab(effectGraph, false);
		effectResPath = string.Empty;
	}

	GGraph effectGraph;
	TaskData _curRollTask;
	/// <summary>
	/// Re-evaluates the dungeon page and, in Epic dungeons, the call-boss button. A missing epic
	/// config only grays the button. A nonzero boss appear time starts a once-per-appearance
	/// countdown of BossTime seconds; zero hides and resets it.
	/// </summary>
	void OnDungeonUpdateInfo(object obj = null)
	{
		OnDungeonStateChange();
		int startScore = Singleton<DungeonModel>.Instance.GetEpicScore();

		if (Singleton<DungeonModel>.Instance.GetDungeonType() != (int)EnumDungeonType.Epic) return;

		EpicDuplicateMeta epicMeta = Singleton<DungeonModel>.Instance.GetCurEpicMeta();
		if (epicMeta == null)
		{
			_uiMid.btnCallBoss.grayed = true;
			return;
		}
		int needScore = epicMeta.BossScores;
		_uiMid.btnCallBoss.grayed = startScore < needScore;
		if (startScore >= needScore) {
			ShowEffect("Prefab/Effect/UI/fx_Button.prefab");
		} else {
			DestroyEffect();
		}

		if (Singleton<DungeonModel>.Instance.GetEpicBossAppearTime() != 0)
		{
			if (!isShowBossTime)
			{
				isShowBossTime = true;
				_uiMid.comCallBossTime.visible = true;
				bossLeftTime = epicMeta.BossTime;
				if (_bossTimer == null)
				{
					_bossTimer = Singleton<TimeManager>.Instance.StartTimer(0, 1.0f, OnBossTimer);
				}
			}
		}
		else
		{
			isShowBossTime = false;
			_uiMid.comCallBossTime.visible = false;
			showBossTimeText.text = "";
			if (_bossTimer != null)
			{
				_bossTimer.Stop();
				_bossTimer = null;
				bossLeftTime = 0;
			}
		}
	}

	/// <summary>
	/// Decrements before displaying, so a BossTime of 60 shows 59 on the first tick. At zero the
	/// timer is stopped and the countdown hidden.
	/// </summary>
	void OnBossTimer(float time, bool isDone)
	{
		bossLeftTime--;
		if (bossLeftTime > 0)
		{
			showBossTimeText.text = LanguageManager.Get("CallBossTimeTips") + Singleton<TimeManager>.Instance.ConvertSecToTimeStr(bossLeftTime);
		}
		else
		{
			showBossTimeText.text = "";
			if (_bossTimer != null)
			{
				_bossTimer.Stop();
				_bossTimer = null;
				bossLeftTime = 0;
				_uiMid.comCallBossTime.visible = false;
			}
		}
	}

	public bool GetIsTopRightBtnShow()
	{
		return _comTopRightMenu.GetIsTopRightBtnShow();
	}

	public GButton GetButtonFromTopRight(EnumFunctionId funId, bool returnSwitch, bool deepChild = false)
	{
		if (_comTopRightMenu != null)
		{
			return _comTopRightMenu.GetButton(funId, returnSwitch, deepChild);
		}
		return null;
	}

	public ComMenuView GetButtonViewFromTopRight(EnumFunctionId funId)
	{
		if (_comTopRightMenu != null)
		{
			return _comTopRightMenu.GetComMenuView(funId, true);
		}
		return null;
	}

	public GButton GetButtonFromRight(EnumFunctionId funId, bool returnSwitch, bool deepChild = false)
	{
		if (_comTopRightMenu != null)
		{
			return _comRightMenu.GetRightButton(funId, returnSwitch, deepChild);
		}
		return null;
	}

	public GButton GetButtonFromFix(EnumFunctionId funId, bool returnSwitch, bool deepChild = false)
	{
		if (_comTopRightMenu != null)
		{
			return _comRightMenu.GetFixButton(funId, returnSwitch, deepChild);
		}
		return null;
	}

	/// <summary>
	/// Searches the top-right menu first, then the right menu, then the fixed buttons, each with
	/// deep child search, and returns the first match or null.
	/// </summary>
	public GButton GetButtonByFunctionId(EnumFunctionId funId)
	{
		GButton target = GetButtonFromTopRight(funId, false, true);
		if (target == null)
		{
			target = GetButtonFromRight(funId, false, true);
		}
		if (target == null)
		{
			target = GetButtonFromFix(funId, false, true);
		}

		return target;
	}

	void OnRestUI(object obj) {
		_comMainTask.SetCtHide(0);
	}

	/// <summary>
	/// Runs each second from OnUpdate. With no events left today it shows tomorrow's first event on
	/// the menu button when that differs, or hides everything when there is none. Otherwise it
	/// fills the list, writes each row's countdown and progress, and lets the first row drive the
	/// menu button.
	/// </summary>
	void UpdateLimitEventsShow() 
	{
		if (null == _btnLimitEvent)
		{
			_uiMid.eventList.visible = false;
			return;
		}
		UpdateLimitListPos();
		Singleton<LimitEventModel>.Instance.UpdateNextEvents();
		_limitEvents = Singleton<LimitEventModel>.Instance.GetLimitEventList();
		if (_limitEvents.Count <= 0)
		{
			LimitEventData tomorrowEvent =
				Singleton<LimitEventModel>.Instance.TryGetOneTomorrow();
			//还没有明天的活动
			if (tomorrowEvent != null && _comMenuLimitEvent.GetDataId() != tomorrowEvent.id &&
			    _comMenuLimitEvent.GetDataState() != tomorrowEvent.state)
			{
				MenuData menuData = new MenuData();
				menuData.customTxt = LanguageManager.GetFormat("LimitTimeStr_1", tomorrowEvent.showTime);
				menuData.icon = tomorrowEvent.meta.IconId;
				menuData.title = string.IsNullOrEmpty(tomorrowEvent.name) ? tomorrowEvent.meta.Name : tomorrowEvent.name;
				menuData.id = tomorrowEvent.id;
				menuData.state = tomorrowEvent.state;
				_comMenuLimitEvent.SetMenuData(menuData);
				_btnLimitEvent.visible = true;
				return;
			}else if (tomorrowEvent == null)
			{
				_uiMid.eventList.visible = false;
				_btnLimitEvent.visible = false;
				return;
			}
		}
		_btnLimitEvent.visible = true;
		_limitEventList.numItems = _limitEvents.Count;
		// Rows are 48 high with gaps of 3; for example, 4 events give 192 + 9 = 201.
		_limitEventList.height = (_limitEvents.Count * 48) + (_limitEvents.Count - 1) * 3;
		// The list is not virtual, so GetChildAt(i) is the row for _limitEvents[i].
		for (int i = 0; i < _limitEventList.numItems; i++)
		{
			var item = _limitEventList.GetChildAt(i);
			LimitEventData data = _limitEvents[i];
			Controller ctState = item.asButton.GetController("ctState");
			if (data.state == EnumEventState.Open)
			{
				int countdown = data.closeTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
				if (countdown > 0)
				{
					item.asButton.GetChild("txtTime").asTextField.text = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(countdown);
					var progress = item.asButton.GetChild("timeProg").asProgress;
					progress.max = data.closeTime - data.startTime;
					// Progress is elapsed time over total. For example, start 1000, close 4600 and
					// now 2800 give max 3600 and value 1800.
					progress.value = Singleton<TimeManager>.Instance.ServerTimeSecInt - data.startTime;;
					ctState.selectedIndex = 0;
					if (i == 0)
					{
						if(_comMenuLimitEvent.GetDataId() != data.id || _comMenuLimitEvent.GetDataState() != data.state)
							UpdateLimitMenudata(data);
					}
				}
				else
				{
					// An open event whose countdown has run out is handed to the model for an
					// update; a non-positive id is logged as an error.
					Singleton<LimitEventModel>.Instance.UpdateEvent(data.id, true);
					if (data.id <= 0)
					{
						Logger.LogError(string.Format("mainview:限时事件更新了一个id为{0}的异常事件，事件名为：{1}",data.id,data.name));
					}
				}
			}
			else if (data.state == EnumEventState.Next)
			{
				item.asButton.GetChild("txtTime").asTextField.text = data.showTime;
				var progress = item.asButton.GetChild("timeProg").asProgress;
				progress.max = 1;
				progress.value = 0;
				ctState.selectedIndex = 1;
				if (i == 0)
				{
					if(_comMenuLimitEvent.GetDataId() != data.id || _comMenuLimitEvent.GetDataState() != data.state)
						UpdateLimitMenudata(data);
				}
			}
			else if (data.state == EnumEventState.Close)
			{
				item.asButton.GetChild("txtTime").asTextField.text = data.showTime;
				var progress = item.asButton.GetChild("timeProg").asProgress;
				progress.max = 1;
				progress.value = 0;
				ctState.selectedIndex = 2;
			}
		}
	}

	/// <summary>
	/// Copies the event into menu data. Open events count down to closeTime; Next events show their
	/// start time text; Close events get neither.
	/// </summary>
	void UpdateLimitMenudata(LimitEventData eventData)
	{
		MenuData limitMd = new MenuData();
		limitMd.id = eventData.id;
		limitMd.state = eventData.state;
		limitMd.title = string.IsNullOrEmpty(eventData.name) ? eventData.meta.Name : eventData.name;
		limitMd.icon = eventData.meta.IconId;
		if (eventData.state == EnumEventState.Open)
		{
			limitMd.countTime = eventData.closeTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
			limitMd.customTxt = LanguageManager.Get("LimitTimeStr_3");
		}
		else if(eventData.state == EnumEventState.Next)
		{
			limitMd.customTxt = LanguageManager.GetFormat("LimitTimeStr_2", eventData.showTime);
		}
		_comMenuLimitEvent.SetMenuData(limitMd);
	}

	void UpdateLimitListPos()
	{
		if (_btnLimitEvent == null || !_btnLimitEvent.visible)
		{
			_uiMid.eventList.visible = false;
			return;
		}

		// Places the list at (-280, 80) relative to the button, converted into the list's parent
		// coordinates.
		_limitEventList.xy =_btnLimitEvent.TransformPoint(new Vector2(-280, 80), _limitEventList.parent);
	}

	/// <summary> 限时活动入口点击 </summary>
	public void OnClickBtnLimitEvent(EventContext context)
	{
		// With no rows, a tip is shown instead. Otherwise the list toggles, and opening it
		// repositions it and broadcasts a LimitEvent click so other menus can close.
		if (_limitEventList.numItems <= 0)
		{
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("LimitTimeStr_4");
			return;
		}

		var isOpen = _uiMid.eventList.visible;
		_uiMid.eventList.visible = !isOpen;
		if (!isOpen)
		{
			UpdateLimitListPos();
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnClickFunBtn, EnumFunctionId.LimitEvent);
		}
	}

	void OnLimitItemRender(int index, GObject gObject)
	{
		// Names fall back to meta.Name, and to an empty title with an error log when meta is
		// missing.
		LimitEventData data = _limitEvents[index];
		if (data == null)
			return;
		GButton btn = gObject as GButton;
		if (string.IsNullOrEmpty(data.name))
		{
			if (data.meta == null)
			{
				Logger.LogError(String.Format("限时事件{0}找不到显示名字，跳转id是{1},请检查",data.id,data.jumpId));
				btn.title = "";
			}else
			{
				btn.title = data.meta.Name;
			}
		}
		else
		{
			btn.title = data.name;
		}
		// Set replaces any earlier handler, so re-rendering a row does not stack clicks. Two meta
		// ids are handled specially; all others jump through jumpId and close the list.
		btn.onClick.Set(() =>
		{
			if (data.meta.Id == 11001)
			{
				//入口信息点击，要把详细weekTerriId 带上
				Singleton<TerritoryModel>.Instance.EnterTerriWar((uint)data.id, data.name);
			}
			else if (data.meta.Id == 350)
			{
				if(!Singleton<MapModel>.Instance.InEnterPvPMapCd(true))
				{
					Singleton<AoKeLaModule>.Instance.SendAoKeLaOpt((int)AoKeLaOptType.EnterMap);
				}
			}
			else
			{
				Singleton<InterfaceJumpManager>.Instance.JumpInterface(data.jumpId);
				_uiMid.eventList.visible = false;
			}
		});
	}

	/// <summary>
	/// Fetches the entry button and menu view again, since the top-right menu can rebuild its
	/// buttons; Set keeps a single click handler.
	/// </summary>
	void InitLimitEventBtn()
	{
		_btnLimitEvent = GetButtonFromTopRight(EnumFunctionId.LimitEvent, false);
		_comMenuLimitEvent = GetButtonViewFromTopRight(EnumFunctionId.LimitEvent);
		if (_btnLimitEvent != null)
		{
			_btnLimitEvent.onClick.Set(OnClickBtnLimitEvent);
		}
	}

	/// <summary>
	/// Ping below 0.1 gives 4, below 1 gives 3, and anything else 1, which OnUpdate maps to wifi
	/// pages 3, 2 and 0.
	/// </summary>
	int GetWifiRssi()
	{
		float ping = MonoSingleton<HallConnector>.Instance.GetPing();
		if (ping < 0.1)
		{
			return 4;
		}
		else if(ping<1)
		{
			return 3;
		}

		return 1;
	}

	/// <summary>
	/// A null argument or a Top menu update re-fetches the limit event entry button.
	/// </summary>
	void OnBtnsUpdate(object obj = null)
	{
		if (obj == null)
		{
			InitLimitEventBtn();
			return;
		}
		else
		{
			var posType = (EMenuPosType) obj;
			if (posType == EMenuPosType.Top)
			{
				InitLimitEventBtn();
			}
		}
	}

	private ComSelectTarget _comSelectTarget;
	/// <summary>
	/// Counts OnUpdate passes so the wifi level is sampled every third one.
	/// </summary>
	private int _wifiTime;
	/// <summary>
	/// Time.time at which the skill menu was last opened, used for the 5-second auto-collapse.
	/// </summary>
	private float _switchTime;
	/// <summary>
	/// Set by any right-side function click and cleared when the skill menu opens; while set, the
	/// auto-collapse is skipped.
	/// </summary>
	private bool _isClickAny = false;
	#region 采集
	private Entity _gatherNpc = null;
	#endregion

	private List<ChatInfoClass> _chats = new List<ChatInfoClass>();
	private Dictionary<uint, UIEventParm.NpcInteractiveChange> _interactiveNpc = new Dictionary<uint, UIEventParm.NpcInteractiveChange>();
	GameObject _btnReleliveEff;
	#region 要塞战

	/// <summary>
	/// Server time at which the current fortress window closes; 0 when the time is outside every
	/// window.
	/// </summary>
	private int _challengerFortressEndSec;
	#endregion

	/// <summary>
	/// Opening the skill menu starts the idle timer, clears the click flag and hides the target
	/// selector.
	/// </summary>
	void OnCtSkillMenuChange()
	{
		if (_uiMid.ctSkillMenu.selectedIndex == 1)
		{
			_switchTime = Time.time;
			_isClickAny = false;
			_comSelectTarget.Hide();
		}
	}

	void OnClickAny(object obj)
	{
		_isClickAny = true;
	}

	void OnClickFightSet()
	{
		Logger.LogDebugColor($"战斗设置", "#00ffff");
		MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.AutoAttackView);
	}

	/// <summary>
	/// Keeps the gather button label in step with the door state while a door switch is the gather
	/// target.
	/// </summary>
	void OnTerriDoorStateChange(object obj)
	{
		if (_gatherNpc != null && !_gatherNpc.isDestroy)
		{
			UpdateGatherNpcText();
		}
	}

	/// <summary>
	/// For a door switch the label offers opening when the door is closed and closing otherwise;
	/// all other types share one label.
	/// </summary>
	void UpdateGatherNpcText()
	{
		if (_gatherNpc != null)
		{
			EnumNpcType type = _gatherNpc.GetComponent<ComNpc>().GetNpcType();
			if (type == EnumNpcType.TerriWarDoorSwitch)
			{
				var isOpen = Singleton<TerritoryModel>.Instance.TerriWarInfo.doorState == (uint)EnumTerriWarDoorState.DoorClosed;
				_btnTaskGather.title = isOpen ? LanguageManager.Get("Gather_3") : LanguageManager.Get("Gather_4");
			}
			else if (type == EnumNpcType.TerriWarBlessCrystal)
			{
				_btnTaskGather.title = LanguageManager.Get("MainViewTihsi_5");
			}else
			{
				_btnTaskGather.title = LanguageManager.Get("MainViewTihsi_5");
			}
		}
	}



	/// <summary>
	/// When territory war info arrives while the dungeon page is still 0, the page switches to
	/// battle and both war menus are shown.
	/// </summary>
	void OnTerriwarInfo(object obj)
	{
		if (Singleton<TerritoryModel>.Instance.IsInTerriWar() && _cDungeonState.selectedIndex == 0)
		{
			_cDungeonState.selectedIndex = 1;
			
			if(!_comGuildDupMenu.visible)
				_comGuildDupMenu.Show();
			if (!_comTerriWarMenu.visible)
			{
				_comTerriWarMenu.Show();
			}
		}
	}

	/// <summary>
	/// Stop-auto-relive controls are shown only when auto revive is on, the map revives at the born
	/// point, the hero is dead and the relive panel is not open.
	/// </summary>
	void OnReliveViewChange(object obj)
	{
		var isInRelive = MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.ReliveView);
		var isDie = Singleton<HeroModel>.Instance.GetIsDie();
		if (Singleton<AutoAttackModel>.Instance.GetReviveType != AutoAttackReviveType.None
		    && Singleton<MapModel>.Instance.ReliveMode() == MapReliveMode.BornPoint)
		{
			if(_uiMid.imgStopAutoRelive!=null)
				_uiMid.imgStopAutoRelive.visible = !isInRelive & isDie;
			if(_uiMid.btnStopAutoRelive!=null)
				_uiMid.btnStopAutoRelive.visible = !isInRelive & isDie;
		}else
		{
			_uiMid.imgStopAutoRelive.visible = false;
			_uiMid.btnStopAutoRelive.visible = false;
		}
	}

	Timer _bigTipsHandel;
	/// <summary>
	/// Restarts the 3-second hide timer on each new message, so the latest text always gets the
	/// full duration.
	/// </summary>
	void OnShowBigTips(object obj)
	{
		string text = obj as string;
		_uiMid.bigTips.text = text;
		_uiMid.bigTips.visible = true;
		if (_bigTipsHandel != null)
		{
			_bigTipsHandel.Stop();
			_bigTipsHandel = null;
		}

		_bigTipsHandel = Singleton<TimeManager>.Instance.DelayDoByTime(3, () =>
		{
			_uiMid.bigTips.visible = false;
			_bigTipsHandel = null;
		});
	}

	Timer _bigTips2Handel;
	/// <summary>
	/// Sub-views awakened in OnCreate and shown or hidden by scene and event handlers.
	/// </summary>
	private ComRoundTaskView _comRoundTask = new ComRoundTaskView();
	private GuildDupMenuView _comGuildDupMenu = new GuildDupMenuView();
	private TerriWarMenuView _comTerriWarMenu = new TerriWarMenuView();
	private MainChampionBattleInfoView _comChampionBattleInfo = new MainChampionBattleInfoView();
	/// <summary>
	/// Same as OnShowBigTips for the second label, with a 5-second hide timer.
	/// </summary>
	void OnShowBig2Tips(object obj)
	{
		string text = obj as string;
		_uiMid.bigTips2.text = text;
		_uiMid.bigTips2.visible = true;
		if (_bigTips2Handel != null)
		{
			_bigTips2Handel.Stop();
			_bigTips2Handel = null;
		}

		_bigTips2Handel = Singleton<TimeManager>.Instance.DelayDoByTime(5, () =>
		{
			_uiMid.bigTips2.visible = false;
			_bigTips2Handel = null;
		});
	}



}
