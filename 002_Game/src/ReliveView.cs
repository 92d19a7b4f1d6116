/*
 * Death dialog offering relive options. OnShow closes it with a tip when the hero is not dead.
 * Otherwise it picks a button layout from the map type, the map's relive point count and its
 * relive mode, refreshes the cost line, and may send an automatic relive based on the auto-attack
 * setting. Every button ends in CharModule.SendRelive with a code per action. OnUpdate runs at
 * most every half second of server time to refresh the countdown and the post-relive buffer text.
 */
using System;
using FairyGUI;
using UnityEngine;

public class ReliveView : UIPanelBase
{
	private MidReliveView _uiMid;

	/// <summary>
	/// Server time of the last throttled update. It is zeroed on show and on hide, so the first
	/// OnUpdate after either one runs at once.
	/// </summary>
	private double _lastUpdataTime;

	public override void OnInitUIMid()
	{
		_uiMid = new MidReliveView(view);
	}

	public override void OnCreate(object obj = null)
	{
		view.Center();
		_uiMid.btnBack.onClick.Add(OnClickBack);
		_uiMid.btnBackSafe.onClick.Add(OnClickBackSafe);
		_uiMid.btnRelive.onClick.Add(OnClickRelive);
		_uiMid.btnTeamMeb.onClick.Add(OnClickTeamMeb);
		// Clicking the cost shows the diamond item tip.
		_uiMid.cost.onClick.Add(() =>
		{
			var cfg = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, (int)EnumItemMgr.DIAMOND) as ItemMeta;
			Singleton<ToolManager>.Instance.ShowItemTip(cfg.ItemIdx);
		});
		UpdataCost();
	}

	public override void OnShow(int pageIdx, object obj = null)
	{
		var heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
		if (heroAgent != null && !heroAgent.isDestroy 
			&& !heroAgent.GetComponent<ComChar>(true, null).IsDeadState())
		{
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Relive_09");
			Hide();
			return;
		}

		// hasMapRelive means the map has relive points in MapReliveDB, and hasLocalRelive means
		// relive mode 1. Challenger maps take layout 4 before either of these is checked.
		var reliveMode = Singleton<MapModel>.Instance.ReliveMode();
		var count = (Singleton<DaoManager>.Instance.GetDao(DBName.MapReliveDB) as MapReliveDao).GetMapReliveCount(Singleton<MapModel>.Instance.mapCode);
		var hasMapRelive = count > 0;
		var hasLocalRelive = reliveMode == 1;
		// obj must be a string or null; it becomes the kill tip text.
		var killTips = (string)obj;
		_uiMid.killTips.text = killTips;
		if (Singleton<MapModel>.Instance.IsChallengerMap())
		{
			SetBtnType(4);
		}
		else if (hasMapRelive && hasLocalRelive) //有安全复活且原地复活
		{
			SetBtnType(3);
		}
		else if (hasLocalRelive) //有原地复活
		{
			SetBtnType(2);
		}
		else if (hasMapRelive) //有安全复活
		{
			SetBtnType(1);
		}
		else //啥也没有
		{
			SetBtnType(0);
		}
		MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ReliveHide, false);
		UpdataCost();
		// Runs after the layout and cost are set, so an automatic relive is sent as soon as the
		// dialog opens.
		AutoRelive();
		_uiMid.cdTime.visible = false;
		_uiMid.cbuff.selectedIndex = 0;
		_lastUpdataTime = 0;
	}

	private void SetBtnType(int type)
	{
		//0：返回  1：安全+返回 2：原地+返回 3：安全+返回+原地,4:组队+返回+原地
		_uiMid.cBtnType.selectedIndex = type;
		// Buttons are placed around txtContent1.x: two buttons at -160 and +160, three at -300, 0
		// and +300.
		if (type == 0)
		{
			_uiMid.btnBack.x = _uiMid.txtContent1.x;
		}
		else if (type == 1)
		{
			_uiMid.btnBack.x = _uiMid.txtContent1.x - 160;
			_uiMid.btnBackSafe.x = _uiMid.txtContent1.x + 160;
		}
		else if (type == 2)
		{
			_uiMid.btnBack.x = _uiMid.txtContent1.x - 160;
			_uiMid.btnRelive.x = _uiMid.txtContent1.x + 160;
		}
		else if (type == 3)
		{
			_uiMid.btnBack.x = _uiMid.txtContent1.x - 300;
			_uiMid.btnBackSafe.x = _uiMid.txtContent1.x;
			_uiMid.btnRelive.x = _uiMid.txtContent1.x + 300;
		}
		else if (type == 4)
		{
			_uiMid.btnBack.x = _uiMid.txtContent1.x;
			_uiMid.btnTeamMeb.x = _uiMid.txtContent1.x - 300;
			_uiMid.btnRelive.x = _uiMid.txtContent1.x + 300;
		}
	}

	private void UpdataCost()
	{
		var freeRelive = Singleton<RechargeModule>.Instance.GetPrivilege("freerelive");
		var usedRelive = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_FreeReliveNum);
		var seasonRelive = (int)Singleton<SeasonMedalModel>.Instance.GetRemainReliveCount();
		_uiMid.cost.visible = true;
		_uiMid.cost2.visible = true;
		// With no free and no season relives, or none remaining, the cost shows one diamond and
		// the counter line is hidden.
		if (freeRelive <= 0 && seasonRelive <= 0)
		{
			_uiMid.cost.icon = Singleton<ItemModel>.Instance.GetItemImageById((int)EnumItemMgr.DIAMOND);
			_uiMid.cost.title = 1.ToString();
			_uiMid.cost2.visible = false;
		}
		else
		{
			// Used free relives are floored at zero before the season ones are added: free 3, used
			// 5 and season 2 give 0 + 2 = 2, shown against a total of 3 + 2 = 5.
			int remainRelive = Math.Max(0, freeRelive - usedRelive) + seasonRelive;
			if (remainRelive <= 0)
			{
				_uiMid.cost.icon = Singleton<ItemModel>.Instance.GetItemImageById((int)EnumItemMgr.DIAMOND);
				_uiMid.cost.title = 1.ToString();
				_uiMid.cost2.visible = false;
				return;
			}
			_uiMid.cost2.text = string.Format(LanguageManager.Get("PrivilegeView_23"), remainRelive, freeRelive + seasonRelive);
			_uiMid.cost.visible = false;
		}
	}

	private void OnClickRelive(EventContext context)
	{
		//挑战类地图 直接原地复活 不扣钻
		if (Singleton<MapModel>.Instance.IsChallengerMap())
		{
			Singleton<CharModule>.Instance.SendRelive(4);
			return;
		}
		//前端不检查vip等级 显示了才有点击事件 没显示就不能点
		var freeRelive = Singleton<RechargeModule>.Instance.GetPrivilege("freerelive");
		var hasUsedRelive = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_FreeReliveNum);
		var seasonRelive = (int)Singleton<SeasonMedalModel>.Instance.GetRemainReliveCount();
		// This sum is not floored, but a positive season count passes on its own: free 3, used 5
		// and season 1 give -1, yet the second test still sends the relive.
		var currFreeCount = freeRelive - hasUsedRelive + seasonRelive;
		if (currFreeCount > 0 || seasonRelive > 0)
		{
			Singleton<CharModule>.Instance.SendRelive(3);
			return;
		}

		// Otherwise one diamond must be held; if CheckItemCount fails, nothing is sent.
		if (!Singleton<ItemModel>.Instance.CheckItemCount((int)EnumItemMgr.DIAMOND, 1)) return;
		Singleton<CharModule>.Instance.SendRelive(3);
	}

	private void OnClickTeamMeb(EventContext context)
	{
		// Needs a team of at least two members.
		if (Singleton<TeamModel>.Instance.GetTeamMebs().Count <= 1)
		{
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Relive_07");
			return;
		}
		Singleton<CharModule>.Instance.SendRelive(7);
	}

	private void OnClickBackSafe(EventContext context)
	{
		Singleton<CharModule>.Instance.SendRelive(6);
	}

	private void OnClickBack(EventContext context)
	{
		// In a guild dungeon or the territory map, the back action asks for confirmation first.
		if (Singleton<GuildDungeonModel>.Instance.IsInGuildDungeon()
		    ||Singleton<TerritoryModel>.Instance.IsInTerriToryKaiHuang())
		{
			Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("Relive_05"), () =>
            {
                Singleton<CharModule>.Instance.SendRelive(5);
            });
		}
		else
			Singleton<CharModule>.Instance.SendRelive(5);
	}

	public override void OnHide()
	{
		base.OnHide();
		_uiMid.cbuff.selectedIndex = 0;
		_lastUpdataTime = 0;
		MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ReliveHide, null);
	}

	public override void OnUpdate()
	{
		//控制更新频率
		if ((Singleton<TimeManager>.Instance.ServerTimeSecDouble - _lastUpdataTime) > 0.5)
		{
			_lastUpdataTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble;
		}
		else
		{
			return;
		}
		OnTextUpdata();
		ReliveBuffTextUpdata();
	}

	private void OnTextUpdata()
	{
		if (Singleton<MapModel>.Instance.IsChallengerMap())
		{
			// Challenger maps count down from the death time plus the challenger relive time. At
			// zero or below they send code 4, and send it again on each later tick while the
			// dialog stays open.
			int time = Singleton<CharModel>.Instance.heroDieData.OnDieTime +
				Singleton<ChallengerModel>.Instance.GetReliveTime() - Singleton<TimeManager>.Instance.ServerTimeSecInt;
			if (time > 0)
			{
				_uiMid.cdTime.visible = true;
				_uiMid.cdTime.text = LanguageManager.GetFormat("Relive_06", time);
			}
			else
			{
				Singleton<CharModule>.Instance.SendRelive(4);
				_uiMid.cdTime.visible = false;
			}
			return;
		}
		// On other maps the label shows the seconds left until the dungeon's curAllDeadTime, and
		// it is hidden once that time has passed.
		int leftSec = Singleton<DungeonModel>.Instance.curAllDeadTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
		if (leftSec > 0)
		{
			_uiMid.cdTime.visible = true;
			_uiMid.cdTime.text = LanguageManager.GetFormat("Relive_01", leftSec);
		}
		else
		{
			_uiMid.cdTime.visible = false;
		}
	}

	private void ReliveBuffTextUpdata()
	{
		var globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
		if (globalMeta.RestorePvpScoreOnReliveActivityType.Contains((int)Singleton<MapModel>.Instance.GetSceneType())
		    && !Singleton<MapModel>.Instance.IsChallengerMap())
		{
			HeroDieData dieData = Singleton<CharModel>.Instance.heroDieData;
			int maxBuffTime = globalMeta.RestorePvpScoreOnReliveTime;
			// Buffer seconds are maxBuff + PenaltyTime - seconds since death, clamped to
			// 0..maxBuff. With maxBuff 10 and penalty 5, a death 8 s ago gives 7.
			int time = Math.Clamp((int)(maxBuffTime + dieData.PenaltyTime - (Singleton<TimeManager>.Instance.ServerTimeSecInt - dieData.OnDieTime)), 0, maxBuffTime);
			if (time > 0)
			{
				//0：无缓冲状态 1：缓冲说明
				_uiMid.cbuff.selectedIndex = 1;
				_uiMid.txtContent2.SetVar("time", $"{time}").FlushVars();
			}
			else
			{
				_uiMid.cbuff.selectedIndex = 0;
			}
		}
		else
		{
			_uiMid.cbuff.selectedIndex = 0;
		}
	}

	private void AutoRelive()
	{
		if (Singleton<MapModel>.Instance.IsChallengerMap()) return;
		var reliveMode = Singleton<MapModel>.Instance.ReliveMode();
		var reviveType = Singleton<AutoAttackModel>.Instance.GetReviveType;
		var count = (Singleton<DaoManager>.Instance.GetDao(DBName.MapReliveDB) as MapReliveDao).GetMapReliveCount(Singleton<MapModel>.Instance.mapCode);
		var hasMapRelive = count > 0;
		var hasLocalRelive = reliveMode == 1;
		// Back sends at once. Safe needs map relive points, and Revive needs relive mode 1 plus
		// one diamond. When no case matches, nothing is sent and the buttons are left to the
		// player.
		if (reviveType == AutoAttackReviveType.Back)
		{
			Singleton<CharModule>.Instance.SendRelive(5);
		}
		else if (reviveType == AutoAttackReviveType.Safe && hasMapRelive)
		{
			Singleton<CharModule>.Instance.SendRelive(6);
		}
		else if (reviveType == AutoAttackReviveType.Revive && hasLocalRelive)
		{
			if (!Singleton<ItemModel>.Instance.CheckItemCount((int) EnumItemMgr.DIAMOND, 1, false)) return;
			Singleton<CharModule>.Instance.SendRelive(3);
		}
	}
}
