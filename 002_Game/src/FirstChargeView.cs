/*
 * Shows a first-purchase reward panel with one item list per day, where the player's job decides
 * which weapon is added to day one. OnShow parses the first RechargeFirstMeta's WeaponReward
 * string into job-to-weapon and weapon-to-strength maps, then builds each day's item list from
 * every config's Reward string. RefreshPanel uses the purchase timestamp and the server's per-day
 * reward states to pick the selected day and the IsBuy state: 0 when there is no timestamp, 1 when
 * the day is claimable, 2 otherwise. OnDayIndexChange then resizes the list, and OnListRenderer
 * fills its cells. The FirstCharge UI event re-runs RefreshPanel, and the buy button either opens
 * the store or sends a claim.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using Newtonsoft.Json;
using UnityEngine;
using TALNEZOGame;

public class FirstChargeView : UIPanelBase
{
	private string _effPath = "Prefab/Effect/UI/fx_shouchong.prefab";
	/// <summary>
	/// Set true when the selected day's state is 1 but fewer whole days have passed since purchase
	/// than the day's zero-based index; a buy click then shows a tip instead of claiming.
	/// </summary>
	private bool _isCantGetCauseTime;

	private MidFirstChargeView _uiMid;

	// 职业 + 武器
	private Dictionary<int, int> _jobWeapon = new Dictionary<int, int>();
	/// <summary>
	/// Keyed by weapon item id, not by job; the value is the strengthen level. OnListRenderer uses
	/// it to decide which cells show a level and a preview tip.
	/// </summary>
	private Dictionary<int, int> _jobWeaponStrengthLv = new Dictionary<int, int>();

	// 每天道具
	private Dictionary<int, List<(int itemId, int num)>> _myJobRewardConfig = new Dictionary<int, List<(int itemId, int num)>>();
	/// <summary>
	/// Day number (Gears) mapped to the server state; state 1 is treated as claimable.
	/// </summary>
	private Dictionary<int, int> _nowRewardStates = new Dictionary<int, int>();
	private FairyGUI.GoWrapper _effWrapper;

	private List<FairyGUI.GImage> _listImgRed;

	/// <summary>
	/// Re-queried on every access.
	/// </summary>
	private List<IMeta> rewardConfig => Singleton<DaoManager>.Instance.QueryAll(DBName.RechargeFirstDB);

	public override void OnInitUIMid()
	{
		_uiMid = new MidFirstChargeView(view);

		// 三个按钮上红点
		_listImgRed = new List<FairyGUI.GImage>() { _uiMid.BtnTag1.GetChild("imgRed").asImage, _uiMid.BtnTag2.GetChild("imgRed").asImage, _uiMid.BtnTag3.GetChild("imgRed").asImage };
	}

	public override void OnCreate(object obj = null)
	{
		InitMaskLayer();
		InitBtnClose(_uiMid.BtnClose);
		_uiMid.BtnBuy.onClick.Set(OnBtnBuyClick);

		_uiMid.RewardItemList.itemRenderer = OnListRenderer;

		_uiMid.DayIndex.onChanged.Set(OnDayIndexChange);

	}

	public override void OnShow(int pageIdx, object obj = null)
	{
		_uiMid.IsBuy.selectedIndex = -1;
		var curJob = Singleton<HeroModel>.Instance.heroData.GetJob();
		// Job values are taken as 1-based, so job 1 selects controller page 0.
		_uiMid.cJob.selectedIndex = (int)curJob - 1;

		// 武器
		var testConfig = rewardConfig[0] as RechargeFirstMeta;
		// Entries are split by '|' and fields by ':'; field 0 is the weapon id, field 3 the job
		// and field 4 the level. For example, "1001:1:0:2:5" maps job 2 to weapon 1001 and weapon
		// 1001 to level 5.
		var weaponRewardItem = testConfig?.WeaponReward.Split("|");
		if (weaponRewardItem != null)
		{
			foreach (var itemStr in weaponRewardItem)
			{
				var pairs = itemStr.Split(':');
				if (pairs.Length >= 4)
				{
					if (int.TryParse(pairs[3], out var job) &&
					    int.TryParse(pairs[0], out var weaponId))
					{
						_jobWeapon[job] = weaponId;
					}

					if (pairs.Length >= 5 && int.TryParse(pairs[0], out var id) && int.TryParse(pairs[4], out var strengthLv))
					{
						_jobWeaponStrengthLv[id] = strengthLv;
					}
				}
			}
		}

		// 每天道具
		foreach (var meta in rewardConfig)
		{
			if (meta is RechargeFirstMeta config)
			{
				var items = config.Reward.Split('|');
				var itemList = new List<(int itemId, int num)>();

				// 第一天需要添加武器（如果职业匹配）
				if (config.Day == 1 && (int)curJob > 0)
				{
					int job = (int)curJob;
					if (_jobWeapon.TryGetValue(job, out var weaponId))
					{
						itemList.Add((weaponId, 1));
					}
				}

				// 添加普通奖励物品
				foreach (var item in items)
				{
					// Entries are "id:num"; an entry with fewer fields or a non-numeric field is
					// skipped.
					var pairs = item.Split(':');
					if (pairs.Length >= 2)
					{
						if (int.TryParse(pairs[0], out var id) &&
						    int.TryParse(pairs[1], out var num))
						{
							itemList.Add((id, num));
						}
					}
				}

				_myJobRewardConfig[config.Day] = itemList;
			}
		}

		RefreshPanel();
		// Runs after RefreshPanel has chosen the day, and needs a config entry for that day
		// number.
		_uiMid.RewardItemList.numItems = _myJobRewardConfig[_uiMid.DayIndex.selectedIndex + 1].Count;
		MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
		PlayEffect(ref _effWrapper, _uiMid.graphEff, _effPath, new Vector3(30, -583), new Vector3(100, 100));

		Singleton<FirstChargeModel>.Instance.CheckViewOver();
	}

	#region 特效加载
	/// <summary>
	/// 播放特效
	/// </summary>
	/// <param name="goWrapper"></param>
	/// <param name="graph"></param>
	/// <param name="path"></param>
	/// <param name="pos"></param>
	/// <param name="scale"></param>
	private void PlayEffect(ref FairyGUI.GoWrapper goWrapper, FairyGUI.GGraph graph, string path, Vector3 pos, Vector3 scale)
	{
		// The first call creates the wrapper and starts the async load. Later calls only toggle
		// visibility, which shows the effect again after HideEff.
		if (goWrapper == null)
		{
			goWrapper = new FairyGUI.GoWrapper();
			ShowEffectInUI(goWrapper, graph, path, pos, scale);
			return;
		}

		goWrapper.visible = false;
		goWrapper.visible = true;
	}

	/// <summary>
	/// 添加ui特效
	/// </summary>
	/// 带缩放的特效的时候需要注意，缩放比例要按照我们界面缩放来。因为处理了缩放，所以可能跟AB包里面制作的时候的比例不一样。
	/// <param name="goWrapper"></param>
	/// <param name="graph">graph的size决定最终特效的大小，所以可以在组件上面直接调整特效最后的大小</param>
	/// <param name="effPath"></param>
	private void ShowEffectInUI(FairyGUI.GoWrapper goWrapper, FairyGUI.GGraph graph, string effPath, Vector3 pos, Vector3 scale)
	{
		// The effect is attached only when the load callback returns an object; otherwise the
		// graph stays empty.
		MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync(effPath, delegate (GameObject go, object info)
		{
			if (go != null)
			{
				go.SetActive(true);
				go.transform.localPosition = pos; // 设置位置偏移
				go.transform.localScale = scale; // 设置缩放

				goWrapper.SetWrapTarget(go);
				graph.SetNativeObject(goWrapper);
			}
		});
	}

	public void HideEff()
	{
		if (_effWrapper != null)
			_effWrapper.visible = false;
	}
	#endregion


	public override void OnHide()
	{
		HideEff();
		MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
	}

	private void RefreshPanel(object obj = null)
	{
		var timeStamp = Singleton<FirstChargeModel>.Instance.GetMyFirstChargeTimeInfo();
		// Integer division gives whole days since purchase; 100000 seconds after the purchase
		// gives 1.
		var pastDayCount = (Singleton<TimeManager>.Instance.ServerTimeSecInt - timeStamp) / 86400L;
		FirstChargeDirPurDate data = Singleton<FirstChargeModel>.Instance.GetData();
		if (timeStamp == 0)
		{
			_uiMid.IsBuy.selectedIndex = 0;
			_uiMid.DayIndex.selectedIndex = 0;
		}
		else
		{
			_uiMid.IsBuy.selectedIndex = 1;
			for (int i = 0; i < data.List.Count; i++)
			{
				var tmpInfo = data.List[i];
				// The copy stops at the first entry with zero Gears or zero State, so later
				// entries are ignored.
				if (tmpInfo.Gears == 0 || tmpInfo.State == 0)
				{
					break;
				}

				_nowRewardStates[tmpInfo.Gears] = tmpInfo.State;
			}

			// The first state-1 entry found while enumerating becomes the selected day. If none is
			// found, IsBuy ends at 2.
			foreach (var item in _nowRewardStates)
			{
				if (item.Value == 1)
				{
					_uiMid.DayIndex.selectedIndex = item.Key - 1;
					_uiMid.IsBuy.selectedIndex = 1;
					break;
				}
				else
				{
					_uiMid.IsBuy.selectedIndex = 2;
				}
			}
		}
		// A second pass sets IsBuy for the selected day and the time lock. Day index 2 (the third
		// day) counts as reachable only once pastDayCount is at least 2.
		if (timeStamp != 0)
		{
			if (_nowRewardStates.ContainsKey(_uiMid.DayIndex.selectedIndex + 1) && _nowRewardStates[_uiMid.DayIndex.selectedIndex + 1] == 1)
			{
				if (pastDayCount >= _uiMid.DayIndex.selectedIndex)
				{
					_uiMid.IsBuy.selectedIndex = 1;
					_isCantGetCauseTime = false;
				}
				else
				{
					_isCantGetCauseTime = true;
				}
			}
			else
			{
				_isCantGetCauseTime = false;
				_uiMid.IsBuy.selectedIndex = 2;
			}
		}
		else
		{
			_isCantGetCauseTime = false;
			_uiMid.IsBuy.selectedIndex = 0;
		}

		// Recomputes the same state for the chosen day, resizes the list and sets the per-day red
		// dot.
		OnDayIndexChange();

		UpdateRed();
	}

	/// <summary>
	/// Also runs when the player switches day tabs through the DayIndex controller.
	/// </summary>
	private void OnDayIndexChange()
	{
		var timeStamp = Singleton<FirstChargeModel>.Instance.GetMyFirstChargeTimeInfo();
		var pastDayCount = (Singleton<TimeManager>.Instance.ServerTimeSecInt - timeStamp) / 86400L;
		if (timeStamp != 0)
		{
			if (_nowRewardStates.ContainsKey(_uiMid.DayIndex.selectedIndex + 1) && _nowRewardStates[_uiMid.DayIndex.selectedIndex + 1] == 1)
			{
				_uiMid.IsBuy.selectedIndex = 1;

				if (pastDayCount >= _uiMid.DayIndex.selectedIndex)
				{
					_isCantGetCauseTime = false;
				}
				else
				{
					_isCantGetCauseTime = true;
				}
			}
			else
			{
				_uiMid.IsBuy.selectedIndex = 2;
			}
		}
		else
		{
			_uiMid.IsBuy.selectedIndex = 0;
		}

		_uiMid.RewardItemList.numItems = _myJobRewardConfig[_uiMid.DayIndex.selectedIndex + 1].Count;

		// The day's red dot can show only in the claimable state.
		if (_uiMid.IsBuy.selectedIndex == 1)
			_uiMid.imgRed.visible = Singleton<FirstChargeModel>.Instance.CheckFirstChargeRedByDay(_uiMid.DayIndex.selectedIndex);
		else
			_uiMid.imgRed.visible = false;
	}

	private void UpdateRed()
	{
		// Tab i matches zero-based day i; three tabs are built in OnInitUIMid.
		for (int i = 0; i < _listImgRed.Count; i++)
		{
			_listImgRed[i].visible = Singleton<FirstChargeModel>.Instance.CheckFirstChargeRedByDay(i);
		}
	}

	private void OnListRenderer(int index, GObject item)
	{
		CommonItemCom itemCom = item.asCom as CommonItemCom;
		// The entry is captured by the click closure below.
		var data = _myJobRewardConfig[_uiMid.DayIndex.selectedIndex + 1][index];

		itemCom.SetData(data.itemId, data.num);
		// Configured weapons get a preview tip with their strengthen level; other items use the
		// default tip, with the level display hidden.
		if (_jobWeaponStrengthLv.ContainsKey(data.itemId))
		{
			int strengthLv = _jobWeaponStrengthLv[data.itemId];
			itemCom.SetStrengthenLv(strengthLv); // 设置强化等级

			itemCom.onClick.Set(() =>
			{
				Singleton<ToolManager>.Instance.ShowItemTip(
					itemId: data.itemId,
					tipSource: ItemEquipTipSource.Preview,
					previewStrengthLv: strengthLv
				);
			});
		}
		else
		{
			itemCom.AddClickShowTip();
			itemCom.SetStengLvVisible();
		}
	}

	private void OnBtnBuyClick(EventContext context)
	{
		if (_uiMid.IsBuy.selectedIndex == 0)//跳转商店
		{
			Singleton<InterfaceJumpManager>.Instance.ShowUIByNameParam("StoreView", "2");
		}
		else if (_uiMid.IsBuy.selectedIndex == 1)
		{
			var timeStamp = (int)Singleton<FirstChargeModel>.Instance.GetMyFirstChargeTimeInfo();
			var pastDayCount = (Singleton<TimeManager>.Instance.ServerTimeSecInt - timeStamp) / 86400;

			if (_isCantGetCauseTime)
			{
				// A specific tip is shown when the third tab is selected, day two is claimable and
				// no full day has passed since purchase; otherwise a general tip is shown.
				if (_uiMid.DayIndex.selectedIndex == 2 && _nowRewardStates[2] == 1 && pastDayCount == 0)
					Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FirstRechargeTip_2"));
				else
					Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FirstRechargeTip_1"));
				return;
			}
			// Sends the 1-based day number. The panel reflects the result when the FirstCharge
			// event runs RefreshPanel again.
			if (_nowRewardStates.ContainsKey(_uiMid.DayIndex.selectedIndex + 1) && _nowRewardStates[_uiMid.DayIndex.selectedIndex + 1] == 1)//领取奖励
			{
				Singleton<RechargeModule>.Instance.SendGetFirstReward(_uiMid.DayIndex.selectedIndex + 1);
			}
		}
	}

	public override void OnAddUIListener()
	{
		// Paired with the removal in OnRemoveUIListener, so RefreshPanel is bound only while the
		// listener is registered.
		AddListener(UIEventType.FirstCharge, RefreshPanel);
	}

	public override void OnRemoveUIListener()
	{
		RemoveListener(UIEventType.FirstCharge, RefreshPanel);
	}
}
