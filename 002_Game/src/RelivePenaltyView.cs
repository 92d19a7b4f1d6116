/*
 * Counts down the hero's relive penalty in a bar and in the kill-tips text. It hides once the
 * integer server time reaches PenaltyEndTime; showing broadcasts ReliveHide with false.
 */
using System;
using FairyGUI;
using UnityEngine;

public class RelivePenaltyView : UIPanelBase
{
	private MidRelivePenaltyView _uiMid;

	private double _time;

	private float _duration;

	public override void OnInitUIMid()
	{
		_uiMid = new MidRelivePenaltyView(view);
	}

	public override void OnCreate(object obj = null)
	{
	}

	public override void OnShow(object obj = null)
	{
		MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ReliveHide, false);
		double time = Singleton<CharModel>.Instance.heroDieData.PenaltyTime;
		_duration = (float)time;
		_uiMid.bar.max = time * 10;
		_uiMid.bar.GetChild("title").visible = false;
		_uiMid.time.text = string.Empty;
		_uiMid.killTips.text = string.Empty;
		_time = Singleton<CharModel>.Instance.heroDieData.PenaltyEndTime;
		UpdataUI();
	}

	public override void OnUpdate()
	{
		if (Singleton<TimeManager>.Instance.ServerTimeSecInt >= Singleton<CharModel>.Instance.heroDieData.PenaltyEndTime)
		{
			Hide();
			return;
		}
		UpdataUI();
	}

	private void UpdataUI()
	{
		if (Singleton<TimeManager>.Instance.ServerTimeSecInt >= Singleton<CharModel>.Instance.heroDieData.PenaltyEndTime)
		{
			Hide();
			return;
		}
		// One second is added and the result is clamped to 0..PenaltyTime. With PenaltyTime 5, end
		// 100 and server time 97.5, sec is 3.5 and the bar value is 3.5 / 5 * 50 = 35. At 94.5 the
		// raw 6.5 is clamped to 5.
		var sec = Math.Clamp(_time + 1 - Singleton<TimeManager>.Instance.ServerTimeSecDouble,
			0, Singleton<CharModel>.Instance.heroDieData.PenaltyTime);
		_uiMid.bar.value = sec / _duration * _uiMid.bar.max;
		_uiMid.killTips.text = LanguageManager.GetFormat("Relive_08", $"{sec:0.0}");
	}

	public override void OnDisable()
	{
	}
}
