/*
 * Lists the fly routes tied to one NPC, with each route's name, skill-point cost and either a Go
 * button or a cooldown button. OnShow loads the routes and the hero's cooldown map and sets the
 * list count; rendering each row caches its two buttons by row index. OnUpdate uses those cached
 * buttons to swap Go and cooldown visibility every half second of server time. Clicking Go starts
 * a three-second progress bar and hides the panel; the flight begins when the bar finishes.
 */
using System.Collections.Generic;
using NetCmd;

public class WingAltarView : UIPanelBase
{
	private MidWingAltarView _uiMid;
	private int _npcIdx;
	private List<WingFlyRouteMeta> _metas;
	/// <summary>
	/// Maps FlyRouteID to the cooldown end time in server seconds; it is read once per OnShow.
	/// </summary>
	private Dictionary<int, int> _dicCdMap;
	/// <summary>
	/// Keyed by list row index, which is also the index into _metas.
	/// </summary>
	private Dictionary<int, FairyGUI.GButton> _dicBtnCd = new Dictionary<int, FairyGUI.GButton>();
	private Dictionary<int, FairyGUI.GButton> _dicBtnGo = new Dictionary<int, FairyGUI.GButton>();
	private const float interval = 0.5f;
	private double _lastUpdata;
	private CommmonBgCom3 bgView;

	public override void OnInitUIMid()
	{
		_uiMid = new MidWingAltarView(view);
	}

	public override void OnCreate(object obj = null)
	{
		bgView = _uiMid.bgview as CommmonBgCom3;
		bgView.Init(this, "");
		bgView.InitBtnClose();
		InitMaskLayer();
		_uiMid.list.itemRenderer = OnListItemRenderer;
	}

	public override void OnShow(object obj)
	{
		WingFlyRouteDao wingFlyRouteDao = Singleton<DaoManager>.Instance.GetDao(DBName.WingFlyRouteDB) as WingFlyRouteDao;
		_npcIdx = (int)obj;
		_metas = wingFlyRouteDao.GetNpcWingFlyRouteMetas(_npcIdx);
		_dicCdMap = Singleton<HeroModel>.Instance.GetTrajectoryCDTimeMap();
		_dicBtnGo.Clear();
		_dicBtnCd.Clear();
		_uiMid.list.numItems = _metas.Count;
		// Zero is always in the past, so the first OnUpdate after showing refreshes at once.
		_lastUpdata = 0.0;
		NpcListMeta npcListMeta = Singleton<DaoManager>.Instance.Query(DBName.NpcListDB, _npcIdx.ToString()) as NpcListMeta;
		bgView.title = npcListMeta.NpcName;
	}

	public override void OnUpdate()
	{
		// Throttle: the next refresh time is still ahead, so nothing is redrawn. Example: a
		// refresh at server time 100.2 sets 100.7, so calls at 100.5 return here and the call at
		// 100.7 runs.
		if (_lastUpdata - Singleton<TimeManager>.Instance.ServerTimeSecDouble > 0.0)
		{
			return;
		}
		_lastUpdata = Singleton<TimeManager>.Instance.ServerTimeSecDouble + 0.5;
		for (int i = 0; i < _metas.Count; i++)
		{
			WingFlyRouteMeta wingFlyRouteMeta = _metas[i];
			FairyGUI.GButton btnGo = _dicBtnGo[i];
			FairyGUI.GButton btnCd = _dicBtnCd[i];
			int cdEndTime;
			// A route with no map entry, or whose end time has passed, shows Go.
			if (_dicCdMap.TryGetValue(wingFlyRouteMeta.FlyRouteID, out cdEndTime) && cdEndTime > Singleton<TimeManager>.Instance.ServerTimeSecDouble)
			{
				btnGo.visible = false;
				btnCd.visible = true;
				// Remaining seconds are the end time minus the whole-second server time, e.g. end
				// 130 at time 100 gives 30.
				btnCd.text = LanguageManager.GetFormat("WingText_29", cdEndTime - Singleton<TimeManager>.Instance.ServerTimeSecInt);
			}
			else
			{
				btnGo.visible = true;
				btnCd.visible = false;
			}
		}
	}

	private void OnListItemRenderer(int index, FairyGUI.GObject item)
	{
		FairyGUI.GComponent row = item as FairyGUI.GComponent;
		FairyGUI.GTextField nameText = row.GetChild("name") as FairyGUI.GTextField;
		FairyGUI.GTextField valText = row.GetChild("val") as FairyGUI.GTextField;
		FairyGUI.GButton btnGo = row.GetChild("btnGo") as FairyGUI.GButton;
		FairyGUI.GButton btnCd = row.GetChild("btnCd") as FairyGUI.GButton;
		WingFlyRouteMeta wingFlyRouteMeta = _metas[index];
		// TryAdd keeps the first button stored for an index; OnShow clears both maps so each
		// showing captures fresh rows.
		_dicBtnGo.TryAdd(index, btnGo);
		_dicBtnCd.TryAdd(index, btnCd);
		nameText.text = wingFlyRouteMeta.FlyRouteName;
		valText.text = Singleton<ToolManager>.Instance.GetCostStr(Singleton<WingModel>.Instance.GetTotalSkillPoint(), wingFlyRouteMeta.NeedSkillPoint, false);
		btnGo.title = LanguageManager.GetFormat("WingText_58", wingFlyRouteMeta.RouteCD);
		// The row index rides on both buttons so the shared click handlers can find the route in
		// _metas.
		btnGo.data = index;
		btnCd.data = index;
		btnGo.onClick.Set(OnClickGo);
		btnCd.onClick.Set(OnClickCd);
	}

	private void OnClickGo(FairyGUI.EventContext context)
	{
		int index = (int)((context.sender as FairyGUI.GButton).data);
		WingFlyRouteMeta meta = _metas[index];
		// The same check runs again when the bar finishes, so the flight starts only if it still
		// passes after the three-second wait.
		if (Singleton<TrajectoryModel>.Instance.TryPlayTrajectory(0, meta))
		{
			TransmitData transmitData = new TransmitData();
			transmitData.time = 3f;
			transmitData.title = LanguageManager.Get("MainViewTihsi_13");
			transmitData.interruptType = 13;
			transmitData.isPlayCollectAction = false;
			transmitData.finishCb = delegate
			{
				if (Singleton<TrajectoryModel>.Instance.TryPlayTrajectory(0, meta))
				{
					MonoSingleton<CharManager>.Instance.GetHeroAgent().GetComponent<ComTrajectory>(beAdd: true).StartTrajectory(meta.FlyRouteID);
				}
			};
			Singleton<ToolManager>.Instance.ShowMainViewProgramBar(transmitData);
			Hide();
		}
	}

	private void OnClickCd(FairyGUI.EventContext context)
	{
		int index = (int)((context.sender as FairyGUI.GButton).data);
		WingFlyRouteMeta wingFlyRouteMeta = _metas[index];
		int cdEndTime;
		// Only a route still cooling down gets a tip with its remaining seconds; otherwise the
		// click does nothing.
		if (_dicCdMap.TryGetValue(wingFlyRouteMeta.FlyRouteID, out cdEndTime) && cdEndTime > Singleton<TimeManager>.Instance.ServerTimeSecDouble)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("WingText_57", cdEndTime - Singleton<TimeManager>.Instance.ServerTimeSecInt));
		}
	}
}
