/*
 * Client-side message layer for the wing feature: it registers handlers for server wing commands,
 * builds protobuf requests and sends them through HallConnector.SendGSMessage. Each Send method
 * only sends a request, and the server's reply arrives later in the matching private handler
 * registered in Init. Most handlers check Ret: a zero result is passed to WingModel or broadcast
 * as a UIMgr event, and any other value becomes a localized tip. Flying goes through several
 * checks and a progress bar, and the _isCallingRide flag allows only one fly request at a time.
 * Init must run before any wing reply arrives, or the reply has no handler here.
 */
using Google.Protobuf;
using UnityEngine;


public class WingModule : Singleton<WingModule>
{
	public override void Dispose()
	{
	}

	/// <summary>
	/// Registers one handler per server command through HallConnector and adds a property listener
	/// with PropertyObserverManager, so replies reach this class only after Init has run.
	/// </summary>
	public override void Init()
	{
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_ALL_DATA, OnWingAllData);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_GET_NEW, OnWingGetMounts);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_PUTON_ACK, OnWingRideAck);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_GETOFF_ACK, OnWingUnRideAck);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_UPGRADE_ACK, OnWingUpgradeAck);
		// The fly and land acknowledgements share one handler because both carry only a bare
		// result value and both end in the same riding-state broadcast.
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_FLY_ACK, OnWingStateChange);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_LAND_ACK, OnWingStateChange);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_UPSTAR_ACK, OnWingUpStarAck);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_BOOK_UPGRADE_ACK, OnWingBookUpgradeAck);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_SET_FREQUENTLY_ACK, OnSetFreqentlyAck);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_SKILL_UPGRADE_ACK, OnSkillUpgrade);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_SKILL_RESET_ACK, OnSkillReset);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_LUSTER_CHOOSE_MODEL_ACK, OnWingLusterChooseModelAck);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_LUSTER_GET_NEW, OnWingGetLusterNew);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_LUSTER_UPSTAR_ACK, OnWingLusterUpStarAck);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_EQUIP_PKG, OnWingEquipPackageItem);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_EQUIP_PUTON, OnWingEquipPutOnAck);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_EQUIP_UPGRADE, OnWingEquipUpgradeAck);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_EQUIP_CHOOSE_RESONANCE, OnWingEquipChooseResonanceAck);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_EQUIP_ALLDATA, OnWingEquipAllData);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WING_FIXED_FLY, OnWingFixedFly);
		// This property listener broadcasts the same RidingStateChanged event as
		// OnWingStateChange, so the UI refreshes whether the change comes from an acknowledgement
		// or from a property update.
		Singleton<PropertyObserverManager>.Instance.AddMineListener(1517, OnFlyStatusChanged);
	}

	private void OnFlyStatusChanged(PropertyData.Property property)
	{
		MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RidingStateChanged);
	}

	/// <summary>
	/// The opt value is passed through unchanged, and the reply comes back in OnSetFreqentlyAck.
	/// </summary>
	public void SendWingSetFrequently(int id, int opt)
	{
		NetCmd.WingOpt data = new NetCmd.WingOpt();
		data.Id = id;
		data.Opt = opt;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WING_SET_FREQUENTLY, data);
	}

	/// <summary>
	/// On success the model is updated. Ret 7 or 8 shows its own text, WingError_7 or WingError_8.
	/// Any other code shows the generic WingText_5 text with the code appended, so Ret 3 shows
	/// "&lt;WingText_5 text&gt;(3)".
	/// </summary>
	private void OnSetFreqentlyAck(IMessage message)
	{
		NetCmd.WingOpt req = message as NetCmd.WingOpt;
		if (req.Ret == 0)
		{
			Singleton<WingModel>.Instance.OnModelOptFrequently(req);
		}
		else if (req.Ret == 7 || req.Ret == 8)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"WingError_{req.Ret}"));
		}
		else
		{
			Singleton<ToolManager>.Instance.ShowLineTip($"{LanguageManager.Get("WingText_5")}({req.Ret})");
		}
	}

	public void SendWingBookUpgrade()
	{
		// Sends a WingUpgrade with no Id set, unlike SendWingUpgrade and SendWingUpStar, which
		// fill Id.
		NetCmd.WingUpgrade data = new NetCmd.WingUpgrade();
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WING_BOOK_UPGRADE, data);
	}

	/// <summary>
	/// Same result handling as OnSetFreqentlyAck, but codes 7 to 10 each get their own WingError
	/// text before the fallback to WingText_5.
	/// </summary>
	private void OnWingBookUpgradeAck(IMessage message)
	{
		NetCmd.WingUpgrade req = message as NetCmd.WingUpgrade;
		if (req.Ret == 0)
		{
			Singleton<WingModel>.Instance.OnModelWingBookUpGrade(req);
		}
		else if (req.Ret == 7 || req.Ret == 8 || req.Ret == 9 || req.Ret == 10)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"WingError_{req.Ret}"));
		}
		else
		{
			Singleton<ToolManager>.Instance.ShowLineTip($"{LanguageManager.Get("WingText_5")}({req.Ret})");
		}
	}

	/// <summary>
	/// Codes 7 to 10 map to WingError texts, and other failures use WingText_6 rather than
	/// WingText_5.
	/// </summary>
	private void OnWingUpStarAck(IMessage message)
	{
		NetCmd.WingUpgrade req = message as NetCmd.WingUpgrade;
		if (req.Ret == 0)
		{
			Singleton<WingModel>.Instance.OnModelWingUpStar(req);
		}
		else if (req.Ret == 7 || req.Ret == 8 || req.Ret == 9 || req.Ret == 10)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"WingError_{req.Ret}"));
		}
		else
		{
			Singleton<ToolManager>.Instance.ShowLineTip($"{LanguageManager.Get("WingText_6")}({req.Ret})");
		}
	}

	public void SendWingUpStar(int id)
	{
		NetCmd.WingUpgrade data = new NetCmd.WingUpgrade();
		data.Id = id;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WING_UPSTAR, data);
	}

	private void OnWingUpgradeAck(IMessage message)
	{
		NetCmd.WingUpgrade req = message as NetCmd.WingUpgrade;
		if (req.Ret == 0)
		{
			Singleton<WingModel>.Instance.OnModelWingUpGrade(req);
		}
		else if (req.Ret == 7 || req.Ret == 8 || req.Ret == 9 || req.Ret == 10)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"WingError_{req.Ret}"));
		}
		else
		{
			Singleton<ToolManager>.Instance.ShowLineTip($"{LanguageManager.Get("WingText_6")}({req.Ret})");
		}
	}

	public void SendWingUpgrade(int id)
	{
		NetCmd.WingUpgrade data = new NetCmd.WingUpgrade();
		data.Id = id;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WING_UPGRADE, data);
	}

	/// <summary>
	/// Full wing data is forwarded to the model without a result check.
	/// </summary>
	private void OnWingAllData(IMessage message)
	{
		NetCmd.WingData req = message as NetCmd.WingData;
		Singleton<WingModel>.Instance.OnWingAllData(req);
	}

	/// <summary>
	/// The new-wing notification is forwarded to WingModel.OnWingGetMounts without a result check.
	/// </summary>
	private void OnWingGetMounts(IMessage message)
	{
		NetCmd.WingGetNew req = message as NetCmd.WingGetNew;
		Singleton<WingModel>.Instance.OnWingGetMounts(req);
	}

	public void SendWingPutOn(int id)
	{
		NetCmd.WingOpt data = new NetCmd.WingOpt();
		data.Id = id;
		// Opt 1 marks a put-on and SendWingGetOff uses Opt 2, though each is also sent under its
		// own command.
		data.Opt = 1;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WING_PUTON, data);
	}

	/// <summary>
	/// The model is updated before the broadcast, so listeners see the new state. On failure every
	/// nonzero code is looked up directly as WingError_{Ret}, with no generic fallback text.
	/// </summary>
	private void OnWingRideAck(IMessage message)
	{
		NetCmd.WingOpt req = message as NetCmd.WingOpt;
		if (req.Ret == 0)
		{
			Singleton<WingModel>.Instance.OnWingRideAck(req);
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWingAckSucess);
		}
		else
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"WingError_{req.Ret}"));
		}
	}

	public void SendWingGetOff(int id)
	{
		NetCmd.WingOpt data = new NetCmd.WingOpt();
		data.Id = id;
		data.Opt = 2;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WING_GETOFF, data);
	}

	private void OnWingUnRideAck(IMessage message)
	{
		NetCmd.WingOpt req = message as NetCmd.WingOpt;
		if (req.Ret == 0)
		{
			Singleton<WingModel>.Instance.OnWingUnRideAck(req);
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWingUnAckSucess);
		}
		else
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"WingError_{req.Ret}"));
		}
	}

	/// <summary>
	/// Any nonzero IntValue is shown as WingError_{IntValue}. The broadcast runs whatever the
	/// result, so the UI reads the riding state again after both success and failure.
	/// </summary>
	private void OnWingStateChange(IMessage message)
	{
		NetCmd.INT req = message as NetCmd.INT;
		if (req.IntValue != 0)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"WingError_{req.IntValue}"));
		}
		MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RidingStateChanged);
	}

	/// <summary>
	/// Checks run in order: the fly skill must exist, must be out of cooldown and the current map
	/// area must allow it. Then a ground height is probed and a progress bar is shown. When the bar
	/// finishes, the skill is handed to AIModel.OnSkillTouchEnd; no network message is sent from
	/// here.
	/// </summary>
	public void SendWingBattleFly()
	{
		var skillData = Singleton<SkillModule>.Instance.GetSkillFly();
		if (skillData == null)
		{
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_27");
			return;
		}
		if (skillData.IsInCd())
		{
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Skill_38");
			return;
		}
		if(!Singleton<MapModel>.Instance.IsWingFlySkillArea())
		{
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_31");
			return;
		}
		var pos = MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos();
		// The height is first set to the fly navmesh height and then replaced by
		// GetHeightFromScene probing from that point. A result of exactly 0 is taken as no usable
		// height and blocks the flight.
		pos.y = Singleton<MapModel>.Instance.FlyNavMeshHeight();
		pos.y = Singleton<MapManager>.Instance.GetHeightFromScene(pos, 0.5f, 1);
		if (pos.y == 0)
		{
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_31");
			return;
		}
		var data = new TransmitData();
		data.title = LanguageManager.Get("WingText_30");
		data.interruptType = 12;
		data.finishCb = () =>
		{
			// The area is checked again here because the hero can move while the bar runs.
			if (!Singleton<MapModel>.Instance.IsWingFlySkillArea())
			{
				Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_31");
				return;
			}
			Singleton<AIModel>.Instance.OnSkillTouchEnd(skillData);
		};
		Singleton<ToolManager>.Instance.ShowMainViewProgramBar(data);
	}

	/// <summary>
	/// Set once every SendWingFly check passes and cleared by the progress bar's finish or
	/// interrupt callback. While it is set, further SendWingFly calls return without a tip.
	/// </summary>
	private bool _isCallingRide = false;

    /// <summary>
    /// isShowErrorTips only silences the tips from the map check onward. When the function is not
    /// open, WingText_16 is always shown, and an ongoing call or a missing hero returns silently.
    /// </summary>
    public void SendWingFly(bool isShowErrorTips = true)
	{
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Wing, false))
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WingText_16"));
            return;
        }

		if(_isCallingRide)
        {
			return;
        }

        Entity heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        if (heroAgent == null)
		{
			return;
		}

		if (Singleton<MapModel>.Instance.IsNoFlying())
		{
            if(isShowErrorTips)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WingText_16"));
            }
			return;
		}

        ComChar comChar = heroAgent.GetComponent<ComChar>();
        if (comChar.specialType != EnumApprType.None)
        {
            if (isShowErrorTips)
            {
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RidingError_8"));
            }
			return;
        }


        // A nonzero transformation value blocks flight with the same RidingError_8 text as a
        // special appearance type.
        int value = Singleton<HeroModel>.Instance.GetTransformation();
        if (value != 0)
        {
			if (isShowErrorTips)
			{
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RidingError_8"));
			}
			return;
        }

        if(heroAgent.GetComponent<ComBuff>().IsInState(EnumBuffState.BUFF_NOFLY))
        {
			if (isShowErrorTips)
			{
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WingError_20"));
			}
			return;
		}

        // Flight is refused while the hero's ComSkill component is enabled, and RidingError_11 is
        // shown.
        if (heroAgent.GetComponent<ComSkill>().isEnable)
        {
			if (isShowErrorTips)
			{
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RidingError_11"));
			}
			return;
		}

		if(heroAgent.GetComponent<ComPlayer>().IsRiding())
		{
			if (isShowErrorTips)
			{
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RidingText_17"));
			}
			return;
		}

        // Without a default wing from WingModel there is nothing to fly with, so WingText_24 is
        // shown.
        var wingdata = Singleton<WingModel>.Instance.GetDefWingMeta();
		if (wingdata == null)
		{
			if (isShowErrorTips)
			{
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WingText_24"));
			}
			return;
		}
        // The flag is set only after all checks, so none of the early returns can leave it set.
        _isCallingRide = true;

        ComActionPlayer comActionPlayer = heroAgent.GetComponent<ComActionPlayer>(false);

        TransmitData transmit = new TransmitData();
		// The bar lasts 3 seconds. Its finish callback clears the flag before sending C_WING_FLY
		// with no body, and the result returns through S_WING_FLY_ACK to OnWingStateChange.
		transmit.time = 3f;
		transmit.title = LanguageManager.Get("MainViewTihsi_11");
		transmit.interruptType = 12;
		transmit.isPlayCollectAction = false;
		transmit.finishCb = () =>
		{
			_isCallingRide = false;
			MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WING_FLY);
		};
		transmit.interruptCb = () =>
		{
			_isCallingRide = false;
		};
		MonoSingleton<AIManager>.Instance.StopAutoAttack();
		Singleton<ToolManager>.Instance.ShowMainViewProgramBar(transmit);
	}

    /// <summary>
    /// Landing is skipped while the hero's ComJump is enabled. C_WING_LAND carries no body, and its
    /// acknowledgement goes to OnWingStateChange.
    /// </summary>
    public void SendWingUnFly()
	{
		Entity heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
		if (heroAgent == null)
		{
			return;
		}
		ComJump comJump = heroAgent.GetComponent<ComJump>();
		if (comJump.isEnable)
		{
			return;
		}
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WING_LAND);
		
	}
	/// <summary>
	/// Unlike SendWingUnFly, this also returns while ComSkill is enabled, and it sends
	/// C_WING_LIFTOFF.
	/// </summary>
	public void SendWingBattleUnFly()
	{
		Entity heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
		if (heroAgent == null)
		{
			return;
		}
		ComJump comJump = heroAgent.GetComponent<ComJump>();
		if (comJump.isEnable)
		{
			return;
		}
		ComSkill comSkill = heroAgent.GetComponent<ComSkill>();
		if(comSkill.isEnable)
        {
			return;
        }
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WING_LIFTOFF);
	}

	public void SendWingSkillUpgrade(int skillId)
	{
		var msg = new NetCmd.WingSkillUpgrade();
		msg.SkillId = skillId;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WING_SKILL_UPGRADE, msg);
	}

	public void SendWingSkillReset()
	{
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WING_SKILL_RESET);		
	}

	/// <summary>
	/// The message is not read and no result is checked. The local skill tree dictionary is
	/// emptied, and then listeners are told to refresh.
	/// </summary>
	private void OnSkillReset(IMessage message)
	{
		Singleton<WingModel>.Instance.dicWingSkillTree.Clear();
		MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWingSkillChange);
	}

	/// <summary>
	/// The null check guards the cast. On success a tip is shown and listeners refresh, but no
	/// model update is made here. Failures go through ShowGeneralErrorCode with the "WingError_{0}"
	/// format.
	/// </summary>
	private void OnSkillUpgrade(IMessage message)
	{
		var req = message as NetCmd.WingSkillUpgrade;
		if(req == null)
        {
			return;
        }
		if(req.Ret == 0)
        {
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("PostureSuccess_Upgrade");
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWingSkillChange);
		}
        else
        {
			Singleton<ToolManager>.Instance.ShowGeneralErrorCode(req.Ret, "WingError_{0}");
		}
	}

	// 发送翅膀幻化
	public void SendWingLusterPutOn(int id)
	{
		NetCmd.WingLusterOpt lusterOpt = new NetCmd.WingLusterOpt();
		lusterOpt.Id = id;
		// Choosing sends Opt 1 and cancelling sends Opt 0, both on the same command, so the reply
		// for either reaches OnWingLusterChooseModelAck.
		lusterOpt.Opt = 1;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WING_LUSTER_CHOOSE_MODEL, lusterOpt);
	}

	// 发送取消翅膀幻化
	public void SendWingLusterGetOff(int id)
	{
		NetCmd.WingLusterOpt lusterOpt = new NetCmd.WingLusterOpt();
		lusterOpt.Id = id;
		lusterOpt.Opt = 0;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WING_LUSTER_CHOOSE_MODEL, lusterOpt);
	}

	// 当前翅膀幻化返回
	private void OnWingLusterChooseModelAck(IMessage message)
	{
		NetCmd.WingLusterOpt req = message as NetCmd.WingLusterOpt;

		// Success only broadcasts and does not touch WingModel. Failures follow the
		// 7/8-or-WingText_5 pattern of OnSetFreqentlyAck.
		if(req.Ret == 0)
		{
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWingLusterChooseChange);
		}
		else if(req.Ret == 7 || req.Ret == 8)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"WingError_{req.Ret}"));
		}
		else
		{
			Singleton<ToolManager>.Instance.ShowLineTip($"{LanguageManager.Get("WingText_5")}({req.Ret})");
		}
	}

	// 翅膀幻化新解锁翅膀返回数据 用于新翅膀显示解锁
	private void OnWingGetLusterNew(IMessage message)
	{
		NetCmd.WingGetLusterNew req = message as NetCmd.WingGetLusterNew;
		Singleton<WingModel>.Instance.OnWingGetLusterNew(req);
	}

	// 发送翅膀幻化升阶
	public void SendWingLusterUpStar(int id)
	{
		NetCmd.WingLusterUpStar req = new NetCmd.WingLusterUpStar();
		req.Id = id; 
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WING_LUSTER_UPSTAR, req);
	}

	// 当前翅膀幻化的升阶返回
	private void OnWingLusterUpStarAck(IMessage message)
	{
		NetCmd.WingLusterUpStar req = message as NetCmd.WingLusterUpStar;
		
		// Same result handling as OnWingUpgradeAck: the model is updated on 0, codes 7 to 10 get
		// their own text, and other codes fall back to WingText_6.
		if (req.Ret == 0)
		{
			Singleton<WingModel>.Instance.OnWingLusterUpStar(req);
		}
		else if(req.Ret == 7 || req.Ret == 8 || req.Ret == 9 || req.Ret == 10)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"WingError_{req.Ret}"));
		}
		else
		{
			Singleton<ToolManager>.Instance.ShowLineTip($"{LanguageManager.Get("WingText_6")}({req.Ret})");
		}
	}

	private void OnWingEquipPackageItem(IMessage message)
	{
		NetCmd.PakageItem pkgItem = message as NetCmd.PakageItem;
		// Bag contents for wing equipment are stored in the model as received.
		Singleton<WingModel>.Instance.SetBagData(pkgItem);
	}


	/// <summary>
	/// 翅膀装备穿戴
	/// </summary>
	/// <param name="objId">从仓库穿戴时背包物品objId</param>
	/// <param name="pos">从背包穿戴时的位置 背包物品部位</param>
	public void SendWingEquipPutOn(uint objId, uint pos)
	{
		var req = new NetCmd.WingEquipPutOn();
		req.ObjID = objId;
		req.Pos = pos;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WING_EQUIP_PUTON, req);
	}

	private void OnWingEquipPutOnAck(IMessage message)
	{
		NetCmd.WingEquipPutOn req = message as NetCmd.WingEquipPutOn;
		// Equipment replies use the WingEquipError_{Ret} language keys, separate from the
		// WingError keys used by the wing replies.
		if (req.Ret == 0)
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWingEquipPutOnAckSuccess, null);
		else
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId($"WingEquipError_{req.Ret}");
    }

	/// <summary>
	/// 翅膀装备升阶
	/// </summary>
	/// <param name="pos">要升阶的穿戴部位</param>
	public void SendEquipedWingEquipUpgrade(uint pos)
	{
		var req = new NetCmd.WingEquipUpgrade();
		// Value means a worn slot position when BagType is 1 and a bag objId when BagType is 2, so
		// the two upgrade senders share one command.
		req.BagType = 1; // 穿戴装备升阶
		req.Value = pos;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WING_EQUIP_UPGRADE, req);
    }

	/// <summary>
	/// 翅膀装备升阶
	/// </summary>
	/// <param name="objId">要升阶的背包装备的objId</param>
	public void SendBagWingEquipUpgrade(uint objId)
	{
		var req = new NetCmd.WingEquipUpgrade();
		req.BagType = 2; // 背包装备升阶
		req.Value = objId;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WING_EQUIP_UPGRADE, req);
	}

	private void OnWingEquipUpgradeAck(IMessage message)
	{
		NetCmd.WingEquipUpgrade req = message as NetCmd.WingEquipUpgrade;
		if (req.Ret == 0)
		{
			// The model is notified before the broadcast, so listeners refresh against the updated
			// state.
			Singleton<WingModel>.Instance.OnUpStarAck();
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWingEquipUpgradeAckSuccess, null);
		}
		else
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId($"WingEquipError_{req.Ret}");
    }

	/// <summary>
	/// 翅膀装备共鸣选择
	/// </summary>
	/// <param name="level">阶级</param>
	/// <param name="isUse">isUse是否使用</param>
	public void SendWingEquipChooseResonance(int level, bool isUse)
	{
		var req = new NetCmd.WingEquipOpt();
		req.Level = level;
		// true maps to 1 and false to 2, not 0.
		req.Opt = isUse ? 1 : 2;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WING_EQUIP_CHOOSE_RESONANCE, req);
    }

	private void OnWingEquipChooseResonanceAck(IMessage message)
	{
		NetCmd.WingEquipOpt req = message as NetCmd.WingEquipOpt;
		if (req.Ret == 0)
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnWingChooseResonanceAck, null);
		else
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId($"WingEquipError_{req.Ret}");
	}

	private void OnWingEquipAllData(IMessage message)
	{
		NetCmd.WingEquipAllData req = message as NetCmd.WingEquipAllData;
		Singleton<WingModel>.Instance.SetWingEquipMapData(req);
	}

	/// <summary>
	/// 请求定点飞行
	/// </summary>
	public void SendWingFixedFly(int flyRoutelD)
	{
		var req = new NetCmd.WingFixedFly();
		req.FlyRouteID = flyRoutelD;
        // Trajectory playback starts locally before the request is sent, without waiting for the
        // server. OnWingFixedFly later calls PlayTrajectory(0) on either outcome.
        Singleton<TrajectoryModel>.Instance.PlayTrajectory(flyRoutelD);
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WING_FIXED_FLY, req);
    }

	private void OnWingFixedFly(IMessage message)
	{
		NetCmd.WingFixedFly req = message as NetCmd.WingFixedFly;
		// On success the model's fixed-fly flag is set to true. On failure it is set to false
		// after the error tip.
		if (req.Ret == 0)
		{
			Singleton<WingModel>.Instance.SetWingFixedFly(true);
        }
		else
		{
			Singleton<ToolManager>.Instance.ShowGeneralErrorCode(req.Ret, "WingError_{0}");
			Singleton<WingModel>.Instance.SetWingFixedFly(false);
        }
        Singleton<TrajectoryModel>.Instance.PlayTrajectory(0);
	}
}

/// <summary>
/// Plain data holder that pairs an id and a pos with a StageItem.
/// </summary>
public class ChangeTypeData
{
	public int id;
	public int pos;
	public StageItem stageItem;
}
