using System.Collections.Generic;
using NetCmd;

/// <summary>
/// Flight-route picker for one NPC: lists routes with skill-point cost and a live cooldown
/// countdown, and starts a flight after a progress bar.
/// </summary>
public class WingAltarView : UIPanelBase
{
	private MidWingAltarView _uiMid;
	private int _npcIdx;
	private List<WingFlyRouteMeta> _metas;
	private Dictionary<int, int> _dicCdMap;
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
		// The show argument must be a boxed int NPC index; any other type fails on unboxing.
		_npcIdx = (int)obj;
		_metas = wingFlyRouteDao.GetNpcWingFlyRouteMetas(_npcIdx);
		_dicCdMap = Singleton<HeroModel>.Instance.GetTrajectoryCDTimeMap();
		// The button maps are cleared before numItems is set, so the renderer refills them for
		// this NPC's routes.
		_dicBtnGo.Clear();
		_dicBtnCd.Clear();
		_uiMid.list.numItems = _metas.Count;
		_lastUpdata = 0.0;
		NpcListMeta npcListMeta = Singleton<DaoManager>.Instance.Query(DBName.NpcListDB, _npcIdx.ToString()) as NpcListMeta;
		bgView.title = npcListMeta.NpcName;
	}

	public override void OnUpdate()
	{
		// Throttles refresh to at most once per 0.5 server seconds.
		if (_lastUpdata - Singleton<TimeManager>.Instance.ServerTimeSecDouble > 0.0)
		{
			return;
		}
		_lastUpdata = Singleton<TimeManager>.Instance.ServerTimeSecDouble + 0.5;
		for (int i = 0; i < _metas.Count; i++)
		{
			WingFlyRouteMeta wingFlyRouteMeta = _metas[i];
			FairyGUI.GButton gButton = _dicBtnGo[i];
			FairyGUI.GButton gButton2 = _dicBtnCd[i];
			int value;
			// Cooldown map values are server-time seconds when the route becomes usable. Example:
			// ends at 1000, now 940, label shows 60.
			if (_dicCdMap.TryGetValue(wingFlyRouteMeta.FlyRouteID, out value) && value > Singleton<TimeManager>.Instance.ServerTimeSecDouble)
			{
				gButton.visible = false;
				gButton2.visible = true;
				gButton2.text = LanguageManager.GetFormat("WingText_29", value - Singleton<TimeManager>.Instance.ServerTimeSecInt);
			}
			else
			{
				gButton.visible = true;
				gButton2.visible = false;
			}
		}
	}

	private void OnListItemRenderer(int index, FairyGUI.GObject item)
	{
		FairyGUI.GComponent gComponent = item as FairyGUI.GComponent;
		FairyGUI.GTextField gTextField = gComponent.GetChild("name") as FairyGUI.GTextField;
		FairyGUI.GTextField gTextField2 = gComponent.GetChild("val") as FairyGUI.GTextField;
		FairyGUI.GButton gButton = gComponent.GetChild("btnGo") as FairyGUI.GButton;
		FairyGUI.GButton gButton2 = gComponent.GetChild("btnCd") as FairyGUI.GButton;
		WingFlyRouteMeta wingFlyRouteMeta = _metas[index];
		// TryAdd keeps the first button recorded per row index.
		_dicBtnGo.TryAdd(index, gButton);
		_dicBtnCd.TryAdd(index, gButton2);
		gTextField.text = wingFlyRouteMeta.FlyRouteName;
		gTextField2.text = Singleton<ToolManager>.Instance.GetCostStr(Singleton<WingModel>.Instance.GetTotalSkillPoint(), wingFlyRouteMeta.NeedSkillPoint, false);
		gButton.title = LanguageManager.GetFormat("WingText_58", wingFlyRouteMeta.RouteCD);
		gButton.data = index;
		gButton2.data = index;
		gButton.onClick.Set(OnClickGo);
		gButton2.onClick.Set(OnClickCd);
	}

	private void OnClickGo(FairyGUI.EventContext context)
	{
		int index = (int)((context.sender as FairyGUI.GButton).data);
		WingFlyRouteMeta meta = _metas[index];
		// Checked before showing the bar so a refused flight never starts a countdown.
		if (Singleton<TrajectoryModel>.Instance.TryPlayTrajectory(0, meta))
		{
			TransmitData transmitData = new TransmitData();
			transmitData.time = 3f;
			transmitData.title = LanguageManager.Get("MainViewTihsi_13");
			transmitData.interruptType = 13;
			transmitData.isPlayCollectAction = false;
			transmitData.finishCb = delegate
			{
				// Checked again after the 3-second bar because the hero's state can change while
				// it runs.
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
		int value;
		if (_dicCdMap.TryGetValue(wingFlyRouteMeta.FlyRouteID, out value) && value > Singleton<TimeManager>.Instance.ServerTimeSecDouble)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("WingText_57", value - Singleton<TimeManager>.Instance.ServerTimeSecInt));
		}
	}
}
