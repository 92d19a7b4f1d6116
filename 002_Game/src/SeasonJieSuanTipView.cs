/*
 * A popup that announces a season settlement stage. For the current stage it shows whether this is
 * the final settlement, a countdown or the fixed settlement time, the rank-1 rewards of the guild,
 * PVP and PVE boards, and the stage's end text. The Go button closes it and opens the season view
 * on page 2.
 */
using FairyGUI;
using System.Collections.Generic;

public class SeasonJieSuanTipView : UIPanelBase
{
	private MidSeasonJieSuanTipView _uiMid;
	private GList _guildReward;
	private GList _pvpReward;
	private GList _pveReward;
	private Timer _timer;
	/// <summary>
	/// Settlement moment in seconds, kept so that OnTimer can print the date when the countdown
	/// ends.
	/// </summary>
	private int _jiesuanTime;

	public override void OnInitUIMid()
	{
		_uiMid = new MidSeasonJieSuanTipView(this.view);
	}

	public override void OnCreate(object obj = null)
	{
		InitMaskLayer();
		InitBtnClose(_uiMid.btnClose);
		InitBackImg(_uiMid.imgBg, "UI/Season/sj_jzjs.png");
		_guildReward = _uiMid.guildReward.GetChild("itemList").asList;
		_pvpReward = _uiMid.pvpReward.GetChild("itemList").asList;
		_pveReward = _uiMid.pveReward.GetChild("itemList").asList;
		_uiMid.btnGo.onClick.Set(OnClickBtnGo);
	}

	private void OnClickBtnGo(EventContext context)
	{
		Hide();
		MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SeasonView, 2, false);
	}

	public override void OnShow(object obj = null)
	{
		UpdateRewardShow();
	}

	private void UpdateRewardShow()
	{
		// The stage id is also the SeasonStageDB key. If no row is found, only the type text is
		// updated.
		int curStage = Singleton<SeasonModel>.Instance.GetCurStage();
		bool isLastJiesuanStage = Singleton<SeasonModel>.Instance.GetIsLastJiesuanStage(curStage);
		_uiMid.txtType.text = ((!isLastJiesuanStage) ? LanguageManager.Get("Season_84") : LanguageManager.Get("Season_85"));
		SeasonStageMeta seasonStageMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonStageDB, curStage) as SeasonStageMeta;
		if (seasonStageMeta != null)
		{
			_jiesuanTime = (int)Singleton<SeasonModel>.Instance.GetSeaonBeginTime();
			string[] rewardTimeParts = seasonStageMeta.RewardTime.Split(',');
			// Same formula as the sub view: season begin + 86400 × (day − 1) + clock-time seconds
			// − 18000.
			_jiesuanTime += 86400 * (int.Parse(rewardTimeParts[0]) - 1) + Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(rewardTimeParts[1]) - 18000;
			// A settlement that has already passed shows its date instead of a countdown.
			if (_jiesuanTime < Singleton<TimeManager>.Instance.ServerTimeSecInt)
			{
				_uiMid.txtCountDown.text = LanguageManager.GetFormat("Season_25", Singleton<TimeManager>.Instance.ConvertToDateTimeStr(_jiesuanTime, "yyyy-MM-dd HH:mm:ss"));
			}
			else
			{
				StopTimer();
				_timer = Singleton<TimeManager>.Instance.StartTimer(_jiesuanTime - Singleton<TimeManager>.Instance.ServerTimeSecInt, 1f, OnTimer);
			}
			// One GameData object is reused for every query, so all three keys are written again
			// before each lookup.
			GameData gameData = new GameData();
			gameData["rewardId"] = seasonStageMeta.RewardId;
			gameData["rankType"] = 20103;
			gameData["rank"] = 1;
			SeasonRewardMeta seasonRewardMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonRewardDB, gameData) as SeasonRewardMeta;
			// The guild board's rewards come from the contribution table linked by its rank-1
			// season reward row.
			gameData["rewardId"] = seasonRewardMeta.ContributionrewardID;
			ContributionRewardMeta contributionRewardMeta = Singleton<DaoManager>.Instance.Query(DBName.ContributionRewardDB, gameData) as ContributionRewardMeta;
			List<ItemInfo> rewardList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(contributionRewardMeta.Reward, ";", ":", checkSafetyCap: true);
			Singleton<UIHelper>.Instance.SetItemList(_guildReward, rewardList, clickShowTip: true);
			gameData["rewardId"] = seasonStageMeta.RewardId;
			gameData["rankType"] = 20102;
			gameData["rank"] = 1;
			SeasonRewardMeta seasonRewardMeta2 = Singleton<DaoManager>.Instance.Query(DBName.SeasonRewardDB, gameData) as SeasonRewardMeta;
			List<ItemInfo> rewardList2 = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(seasonRewardMeta2.Reward, ";", ":", checkSafetyCap: true);
			Singleton<UIHelper>.Instance.SetItemList(_pvpReward, rewardList2, clickShowTip: true);
			gameData["rewardId"] = seasonStageMeta.RewardId;
			gameData["rankType"] = 20101;
			gameData["rank"] = 1;
			SeasonRewardMeta seasonRewardMeta3 = Singleton<DaoManager>.Instance.Query(DBName.SeasonRewardDB, gameData) as SeasonRewardMeta;
			List<ItemInfo> rewardList3 = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(seasonRewardMeta3.Reward, ";", ":", checkSafetyCap: true);
			Singleton<UIHelper>.Instance.SetItemList(_pveReward, rewardList3, clickShowTip: true);
			_uiMid.txtTipWords.text = seasonStageMeta.EndText;
		}
	}

	private void OnTimer(float leftTime, bool isEnd)
	{
		if (leftTime > 0f)
		{
			_uiMid.txtCountDown.text = Singleton<TimeManager>.Instance.GetCountdownTime2((int)leftTime);
		}
		else
		{
			StopTimer();
			// When the countdown ends, the timer is stopped and the label switches to the
			// formatted settlement date.
			_uiMid.txtCountDown.text = LanguageManager.GetFormat("Season_25", Singleton<TimeManager>.Instance.ConvertToDateTimeStr(_jiesuanTime, "yyyy-MM-dd HH:mm:ss"));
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
		// Stopping the timer keeps it from writing to the label after the panel is hidden.
		StopTimer();
	}
}
