/*
 * Head bar for monsters. SetOwner picks the HP style and visibility by whether the monster's
 * master is the local hero. The name comes from one of two paths: a monster name colored by boss
 * type with an optional countdown, or a summon name built from the master and their relation to
 * the player. The countdown uses bossLeftTimer, which is replaced on each restart and stopped on
 * hide or recycle. Listeners registered in OnAddUIListener refresh HP, escape time, master changes
 * and photo mode.
 */
using System;
using DG.Tweening;
using LGame;
using FairyGUI;
using System.Text;
using UnityEngine;

public class HeadBarMonster : HeadBarChar
{
	private bool _isLuckMonster;
	private int _timerEnd = 0;

	public override void OnCreate(object obj = null)
	{
		base.OnCreate(obj);
	}

	public override void SetOwner(Entity owner)
	{
		base.SetOwner(owner);

		var paramMonsterMaster = agent.GetComponent<ComMonster>(true).GetMaster();
		// Any monster not owned by the hero gets its HP bar hidden under "MonsterBeHit". It stays
		// hidden until some caller passes that reason with isHide false.
		if (paramMonsterMaster == null || paramMonsterMaster.objId != Singleton<HeroModel>.Instance.GetHeroObjId())
		{
			SetHpHide(true, "MonsterBeHit");
			SetHpBarType((int)EmHeadBarType.Monster);
		}
		else
		{
			// The hero's own monster shows its HP bar, unless another HP-hide reason is held.
			UpdataHpHide();
			SetHpBarType((int)EmHeadBarType.MonsterMine);
		}
	}

	public override void OnNameUpdate(PropertyData.Property prop, UInt32 objId)
	{
		if (Singleton<GlobalModel>.Instance.isOpenPhotoMode)
		{
			objName.visible = false;
			return;
		}

		objName.visible = true;
		var master = agent.GetComponent<ComMonster>(true).GetMaster();
		// A master without ComPlayer is treated like having no master, so the monster-name path is
		// used.
		if (master == null || master.GetComponent<ComPlayer>() == null)
		{
			UpDateMonsterName();
		}
		else
		{
			UpdateDerivativeName(master);
		}
	}

	/// <summary>
	/// Also registered as the Attr_MonsterEscapeTime listener, so the default parameters let it be
	/// called directly too.
	/// </summary>
	void UpDateMonsterName(PropertyData.Property prop = null, uint objId = 0)
	{
		if (Singleton<GlobalModel>.Instance.isTestShowCharPos)
		{
			objName.title = DeBugMsg();
		}
		else
		{
			objName.title = GetMonsterName();
		}

		var paramMonsterId = agent.GetComponent<ComMonster>(true).GetMonsterId();
		var monsterMeta = Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, paramMonsterId) as MonsterMeta;
		// The BOSS attack-type check comes first, so it wins over the MonsterType colors.
		if (monsterMeta.AttackType == (int)EmMonsterTag.BOSS)
		{
			objName.titleColor = Singleton<ToolManager>.Instance.GetColorByCode("8d4c4c");
		}
		else if (monsterMeta.MonsterType == EnumMonsterType.Boss || monsterMeta.MonsterType == EnumMonsterType.EliteBoss)
		{
			objName.titleColor = Singleton<ToolManager>.Instance.GetColorByCode("B22020");
		}
		else
		{
			objName.titleColor = Singleton<ToolManager>.Instance.GetColorByCode("c1b2a1");
		}

		var propEscapeTimes = agent.GetComponent<ComMonster>(true).GetMonsterType() == EnumMonsterType.Lucky;
		if (propEscapeTimes)
		{
			_isLuckMonster = true;
			// The escape time is read as an absolute server second: OnBossLeftTimer subtracts
			// ServerTimeSecInt, so 1000 against a server time of 940 shows 60.
			var paramLeftTime = agent.GetComponent<ComMonster>(true).GetEscapeTime();
			if (paramLeftTime > 0)
			{
				_timerEnd = paramLeftTime;
				bossTimeText.visible = true;
				if (bossLeftTimer != null)
				{
					// The old timer is stopped first so only one timer writes bossTimeText when
					// this reruns on escape-time updates.
					bossLeftTimer.Stop();
				}
				bossLeftTimer = Singleton<TimeManager>.Instance.StartTimer(0, 1.0f, OnBossLeftTimer, true);
			}
			else
			{
				bossTimeText.visible = false;
			}
		}
		else
		{
			_isLuckMonster = false;
			var paramSeasonStageID = Singleton<SeasonModel>.Instance.GetCurStage();

			// When the stage ID is 0 or less, bossTimeText keeps whatever visibility it had.
			if (paramSeasonStageID > 0)
			{
				var paramSeasonStageMeta =
					Singleton<DaoManager>.Instance.Query(DBName.SeasonStageDB, paramSeasonStageID) as
						SeasonStageMeta;

				// Needs both a season dungeon and a boss time for this monster in the stage's
				// blood dungeon.
				if (Singleton<DungeonModel>.Instance.GetDungeonType() ==
				    (int)EmDuplicateType.SeasonDuplicate &&
				    DuplicateDao.IsHaveBossTime(paramSeasonStageMeta.BloodDupId, paramMonsterId))
				{
					bossTimeText.visible = true;
					if (bossLeftTimer != null)
					{
						bossLeftTimer.Stop();
					}
					bossLeftTimer =
						Singleton<TimeManager>.Instance.StartTimer(0, 1.0f, OnBossLeftTimer, true);
				}
				else
				{
					bossTimeText.visible = false;
				}
			}
		}
	}

	/// <summary>
	/// Boss, EliteBoss and Lucky names get an inline image whose URL holds the numeric enum value,
	/// so value 3 uses MonsterType3_1.
	/// </summary>
	string GetMonsterName()
	{
		var monsterType = agent.GetComponent<ComMonster>(true).GetMonsterType();
		if (monsterType == EnumMonsterType.Boss || monsterType == EnumMonsterType.EliteBoss ||
		    monsterType == EnumMonsterType.Lucky)
		{
			//名称前加monsterTypeIcon
			return $"<img src='ui://CommonHeadNpc/MonsterType{(int)monsterType}_1' vertical-align='middle'/> " + agent.GetName();
		}

		return agent.GetName();
	}


	/// <summary>
	/// For other monsters: start = overTime - Times, and left = start + bossTime - now. For
	/// example, overTime 2000 and Times 600 give start 1400. At now 1500, passTime is 100; if
	/// GetBossTime returns 300, left = 1700 - 1500 = 200.
	/// </summary>
	void OnBossLeftTimer(float arg1, bool arg2)
	{
		int leftTime;
		if (_isLuckMonster)
		{
			leftTime = _timerEnd - Singleton<TimeManager>.Instance.ServerTimeSecInt;
		}
		else
		{
			//时间已过持续时间
			var dungeonState = Singleton<DungeonModel>.Instance.GetDungeonState();
			var passTime = Singleton<TimeManager>.Instance.ServerTimeSecInt -
				(Singleton<DungeonModel>.Instance.curDungeonOverTime - Singleton<DungeonModel>.Instance.curDungeonMeta.Times);
			var bossTime = DuplicateDao.GetBossTime(Singleton<DungeonModel>.Instance.curDungeonId, dungeonState, passTime);

			var meta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, Singleton<DungeonModel>.Instance.curDungeonId) as DuplicateMeta;

			leftTime = Singleton<DungeonModel>.Instance.curDungeonOverTime - meta.Times + bossTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
		}

		// At zero or below the text is emptied but stays visible, and the timer stops.
		if (leftTime > 0)
		{
			bossTimeText.text = string.Format(LanguageManager.Get("TowerTitle_5"),
				Singleton<TimeManager>.Instance.ConvertSecToTimeStr(leftTime));
		}
		else
		{
			bossTimeText.text = "";
			if (bossLeftTimer != null)
			{
				bossLeftTimer.Stop();
				bossLeftTimer = null;
			}
		}
	}

	/// <summary>
	/// Relation icons and colors apply only off safe maps for another player's summon, in priority
	/// team, then guild, then menace, then grey. The name text then comes from HeadBar_4 when the
	/// hero owns it, or HeadBar_5 with the master's name. In the HeadBar_5 case the master's name
	/// color replaces the color chosen above.
	/// </summary>
	void UpdateDerivativeName(Entity master)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (!Singleton<MapModel>.Instance.IsSafeMap() && master.isHero == false)
		{
			if (master.objType == ObjType.Player &&
			    Singleton<TeamModel>.Instance.IsMyTeamMeb(master.GetComponent<ComPlayer>().GetPlayerId()))
			{
				stringBuilder.Append(string.Format("[size=55][img]{0}[/img][/size] ", Constant.HeadFriendIcon));
				objName.titleColor = Singleton<ToolManager>.Instance.GetColorByCode("3DEE34");
			}
			else if (Singleton<GuildModel>.Instance.IsMyMebsOrGuildFriend(master.GetPlayerData().GetUnionId()))
			{
				stringBuilder.Append(string.Format("[size=55][img]{0}[/img][/size] ", Constant.HeadGuideIcon));
				objName.titleColor = Singleton<ToolManager>.Instance.GetColorByCode("3DEE34");
			}
			else if (master.GetComponent<ComChar>(true).isMenace())
			{
				stringBuilder.Append(string.Format("[size=55][img]{0}[/img][/size] ", Constant.HeadPvPIcon));
				objName.titleColor = Singleton<ToolManager>.Instance.GetColorByCode("E24535");
			}
			else
			{
				objName.titleColor = Singleton<ToolManager>.Instance.GetColorByCode("999999");
			}
		}

		//主人是否是自己
		if (master.isHero)
		{
			stringBuilder.Append(LanguageManager.GetFormat("HeadBar_4", agent.GetName()));
			objName.titleColor = Singleton<ToolManager>.Instance.GetColorByCode("3DEE34");
		}
		else
		{
			stringBuilder.Append(LanguageManager.GetFormat("HeadBar_5", master.GetName(), agent.GetName()));
			objName.titleColor =
				Singleton<ToolManager>.Instance.GetColorByCode(master.GetComponent<ComChar>(true).GetNameColor());
		}

		objName.title = stringBuilder.ToString();
	}

	public override void OnAddUIListener()
	{
		base.OnAddUIListener();
		// Keyed on agent.objId, so this needs SetOwner first; removal uses the same objId.
		Singleton<PropertyObserverManager>.Instance.AddListener(agent.objId, PropCode.Attr_CharHpNow, OnHpUpdate);
		Singleton<PropertyObserverManager>.Instance.AddListener(agent.objId, PropCode.Attr_MonsterEscapeTime, UpDateMonsterName);

		MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnMasterUpdata, OnMasterUpdata);
		MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.GlobalUpdatePhotoMode, OnUpdatePhotoMode);
	}

	public override void OnRemoveUIListener()
	{
		base.OnRemoveUIListener();
		Singleton<PropertyObserverManager>.Instance.RemoveListener(agent.objId, PropCode.Attr_CharHpNow, OnHpUpdate);
		Singleton<PropertyObserverManager>.Instance.RemoveListener(agent.objId, PropCode.Attr_MonsterEscapeTime,
			UpDateMonsterName);

		MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnMasterUpdata, OnMasterUpdata);
		MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.GlobalUpdatePhotoMode, OnUpdatePhotoMode);
	}

	void OnMasterUpdata(object obj)
	{
		// The event payload is a master objId; the name is rebuilt only when it is this monster's
		// master.
		var objId = (uint)obj;
		var paramMaster = agent.GetComponent<ComMonster>(true).GetMaster();
		if (paramMaster != null && paramMaster.objId == objId)
		{
			OnNameUpdate(null, 0);
		}
	}

	void OnUpdatePhotoMode(object obj)
	{
		OnNameUpdate(null, 0);
	}

	/// <summary>
	/// The text is measured at natural size first. If it is wider than 400, width is fixed at 400
	/// and the text is set again so it wraps and grows in height. With isShow true, a delayed call
	/// clears and hides the bubble after DelayDoByTime(2), replacing any earlier one.
	/// </summary>
	public override void ShowTalkMsg(bool isShow, string msg)
	{
		base.ShowTalkMsg(isShow, msg);
		talkCom.visible = isShow;
		txtTalk.autoSize = AutoSizeType.Both;
		txtTalk.text = msg;
		if (txtTalk.width > 400)
		{
			txtTalk.width = 400;
			txtTalk.autoSize = AutoSizeType.Height;
			txtTalk.text = msg;
		}

		if (isShow)
		{
			if (showTalkTimer != null)
			{
				showTalkTimer.Stop();
				showTalkTimer = null;
			}

			showTalkTimer = Singleton<TimeManager>.Instance.DelayDoByTime(2, () =>
			{
				txtTalk.text = "";
				talkCom.visible = false;
				showTalkTimer.Stop();
				showTalkTimer = null;
			});
		}

		// Puts the bubble's bottom 100 above the name: name y 50 and height 60 give -110. This
		// runs on hide too.
		talkCom.y = objName.y - (100 + talkCom.height);
	}

	/// <summary>
	/// Hiding stops the warning effect and both timers before the base hides the view. Showing does
	/// not restart the countdown; only UpDateMonsterName does.
	/// </summary>
	public override void SetHide(bool isHide, string reason)
	{
		if (isHide)
		{
			fxWarning.Stop();
			if (bossLeftTimer != null)
			{
				bossTimeText.text = "";
				bossLeftTimer.Stop();
				bossLeftTimer = null;
			}

			if (showTalkTimer != null)
			{
				showTalkTimer.Stop();
				showTalkTimer = null;
				txtTalk.text = "";
				talkCom.visible = false;
			}
		}

		base.SetHide(isHide, reason);
	}

	/// <summary>
	/// Timers are stopped before base.Recycle hands the bar to HeadBarManager, so none writes to a
	/// reused bar.
	/// </summary>
	public override void Recycle()
	{
		if (bossLeftTimer != null)
		{
			bossTimeText.text = "";
			bossLeftTimer.Stop();
			bossLeftTimer = null;
		}

		if (showTalkTimer != null)
		{
			showTalkTimer.Stop();
			showTalkTimer = null;
			txtTalk.text = "";
			talkCom.visible = false;
		}

		base.Recycle();
	}

	public override void PlayFxWarning()
	{
		base.PlayFxWarning();
		// Does not restart a transition that is already running, so repeated warnings don't reset
		// it.
		if (!fxWarning.playing)
		{
			fxWarning.Play();
		}
	}
}
