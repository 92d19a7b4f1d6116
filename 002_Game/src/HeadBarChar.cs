/*
 * Adds the widgets that character head bars share: boss countdown text, talk bubble, military-rank
 * label, warning transition and an HP-style controller. Its own methods mostly forward to the
 * base, and subclasses such as HeadBarMonster fill in the behavior.
 */
using DG.Tweening;
using FairyGUI;
using LGame;
using System;
using UnityEngine;

public class HeadBarChar : HeadBarBase
{
	public Timer bossLeftTimer;
	public GComponent talkCom;
	public GRichTextField txtTalk;
	public Timer showTalkTimer;
	public GTextField bossTimeText;
	public FairyGUI.Transition fxWarning;
	public GLabel objMilitaryRank;
	public Controller cHpType;

	public override void OnCreate(object obj = null)
	{
		base.OnCreate(obj);
		// SetHpBarType selects the HP bar's look by setting this controller's index.
		cHpType = barHp.GetController("cHpType");
		bossTimeText = view.GetChild("bossTime")?.asTextField;
		talkCom = view.GetChild("talkCom")?.asCom;

		if (listObj != null)
		{
			// The rank label starts hidden; OnMilitaryRankUpdate here does nothing.
			objMilitaryRank = listObj.GetChild("objMilitaryRank")?.asLabel;
			objMilitaryRank.visible = false;
		}

		if (bossTimeText != null)
			bossTimeText.visible = false;

		if (talkCom != null)
		{
			// txtTalk is looked up only when the talk bubble exists.
			txtTalk = talkCom.GetChild("txtTalk").asRichTextField;
		}

		fxWarning = view.GetTransition("fxWarning");
	}

	public override void SetOwner(Entity owner)
	{
		base.SetOwner(owner);
	}

	public override void OnAddUIListener()
	{
		base.OnAddUIListener();
	}

	public override void OnRemoveUIListener()
	{
		base.OnRemoveUIListener();
	}

	public override void OnNameUpdate(PropertyData.Property prop, UInt32 objId)
	{
		base.OnNameUpdate(prop, objId);
	}


	public override void ShowTalkMsg(bool isShow, string msg)
	{
		base.ShowTalkMsg(isShow, msg);
	}

	public override void SetHide(bool isHide, string reason)
	{
		base.SetHide(isHide, reason);
	}

	public override void PlayFxWarning()
	{
		base.PlayFxWarning();
	}

	public override void Recycle()
	{
		base.Recycle();
	}

	public virtual void OnMilitaryRankUpdate(PropertyData.Property prop, UInt32 objId)
	{
	}

	public override void SetHpBarType(int index)
	{
		cHpType.selectedIndex = index;
	}
}
