/*
 * Client-side network layer for mounts. Init registers eight server reply handlers on
 * HallConnector. Each Send method builds a RidingOpt or RidingUpgrade and sends it under its own
 * client command, and the matching handler updates RidingModel, broadcasts a UI event or shows a
 * line tip. Every reply handler has the same shape: Ret 0 is success, a small per-command set of
 * codes gets its own localized text, and any other code shows a generic string with the code
 * appended. Ride and unride successes only broadcast a UI event; the other successes go through
 * RidingModel.
 */
using Google.Protobuf;

public class RidingModule : Singleton<RidingModule>
{
	public override void Dispose()
	{
	}

	public override void Init()
	{
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RIDING_ALL_DATA, OnRidingAllData);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RIDING_GET_MOUNTS, OnRidingGetMounts);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RIDING_RIDE_ACK, OnRidingRideAck);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RIDING_UNRIDE_ACK, OnRidingUnRideAck);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RIDING_SET_FREQUENTLY_ACK, OnSetFreqentlyAck);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RIDING_UPGRADE_ACK, OnRidingUpgradeAck);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RIDING_BOOK_UPGRADE_ACK, OnRidingBookUpgradeAck);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RIDING_SET_FLY_STATUS, OnRidingSetFlyStatus);
	}

	private void OnRidingAllData(IMessage _message)
	{
		NetCmd.RidingData mdata = _message as NetCmd.RidingData;
		Singleton<RidingModel>.Instance.OnModelRidingAllData(mdata);
	}

	private void OnRidingGetMounts(IMessage _message)
	{
		NetCmd.RidingGetMounts mdata = _message as NetCmd.RidingGetMounts;
		Singleton<RidingModel>.Instance.OnModelRidingGetMounts(mdata);
	}

	public void SendRidingRide(int id)
	{
		NetCmd.RidingOpt ridingOpt = new NetCmd.RidingOpt();
		ridingOpt.Id = id;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_RIDING_RIDE, ridingOpt);
	}

	private void OnRidingRideAck(IMessage message)
	{
		NetCmd.RidingOpt ridingOpt = message as NetCmd.RidingOpt;
		// Codes 7, 8 and 12 have their own entries, so Ret 8 looks up key "RidingError_8". Any
		// other non-zero code, e.g. 5, shows the "RidingError" text followed by "(5)".
		if (ridingOpt.Ret == 0)
		{
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnRidingRideAckSucess);
		}
		else if (ridingOpt.Ret == 7 || ridingOpt.Ret == 8 || ridingOpt.Ret == 12)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"RidingError_{ridingOpt.Ret}"));
		}
		else
		{
			Singleton<ToolManager>.Instance.ShowLineTip($"{LanguageManager.Get("RidingError")}({ridingOpt.Ret})");
		}
	}

	public void SendRidingUnRide(int id, bool isSetAttr = false)
	{
		NetCmd.RidingOpt ridingOpt = new NetCmd.RidingOpt();
		ridingOpt.Id = id;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_RIDING_UNRIDE, ridingOpt);
		// With isSetAttr the local appearance attribute is zeroed right after sending, without
		// waiting for OnRidingUnRideAck. A null heroData skips this through the null-conditional
		// call.
		if (isSetAttr)
		{
			PlayerPropertyData heroData = Singleton<HeroModel>.Instance.heroData;
			heroData?.SetIntValue(PropCode.Attr_Appr, 0L, true);
		}
	}

	private void OnRidingUnRideAck(IMessage message)
	{
		NetCmd.RidingOpt ridingOpt = message as NetCmd.RidingOpt;
		// Unlike the ride reply, code 12 here falls through to the generic "RidingError(12)" text.
		if (ridingOpt.Ret == 0)
		{
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnRidingUnRideAckSucess);
		}
		else if (ridingOpt.Ret == 7 || ridingOpt.Ret == 8)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"RidingError_{ridingOpt.Ret}"));
		}
		else
		{
			Singleton<ToolManager>.Instance.ShowLineTip($"{LanguageManager.Get("RidingError")}({ridingOpt.Ret})");
		}
	}

	public void SendRidingSetFrequently(int id, int opt)
	{
		NetCmd.RidingOpt ridingOpt = new NetCmd.RidingOpt();
		ridingOpt.Id = id;
		// Opt carries the caller's value unchanged. The same RidingOpt message type is reused for
		// ride, unride, set-frequently and fly-status requests, told apart only by the command id.
		ridingOpt.Opt = opt;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_RIDING_SET_FREQUENTLY, ridingOpt);
	}

	private void OnSetFreqentlyAck(IMessage message)
	{
		NetCmd.RidingOpt ridingOpt = message as NetCmd.RidingOpt;
		if (ridingOpt.Ret == 0)
		{
			Singleton<RidingModel>.Instance.OnModelOptFrequently(ridingOpt);
		}
		else if (ridingOpt.Ret == 7 || ridingOpt.Ret == 8)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"RidingError_{ridingOpt.Ret}"));
		}
		else
		{
			// From here on the fallback uses the "RidingText_5" key instead of "RidingError", so
			// Ret 3 shows that string followed by "(3)".
			Singleton<ToolManager>.Instance.ShowLineTip($"{LanguageManager.Get("RidingText_5")}({ridingOpt.Ret})");
		}
	}

	public void SendRidingUpgrade(int id)
	{
		NetCmd.RidingUpgrade ridingUpgrade = new NetCmd.RidingUpgrade();
		ridingUpgrade.Id = id;
		// Only the target mount Id is sent; the reply's Ret decides whether
		// RidingModel.OnModelRidingUpGrade runs.
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_RIDING_UPGRADE, ridingUpgrade);
	}

	private void OnRidingUpgradeAck(IMessage message)
	{
		NetCmd.RidingUpgrade ridingUpgrade = message as NetCmd.RidingUpgrade;
		if (ridingUpgrade.Ret == 0)
		{
			Singleton<RidingModel>.Instance.OnModelRidingUpGrade(ridingUpgrade);
		}
		else if (ridingUpgrade.Ret == 7 || ridingUpgrade.Ret == 8 || ridingUpgrade.Ret == 9 || ridingUpgrade.Ret == 10)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"RidingError_{ridingUpgrade.Ret}"));
		}
		else
		{
			Singleton<ToolManager>.Instance.ShowLineTip($"{LanguageManager.Get("RidingText_5")}({ridingUpgrade.Ret})");
		}
	}

	public void SendRidingBookUpgrade()
	{
		// No Id is set, so the request goes out with the message's default field values. The reply
		// still uses RidingUpgrade and the same 7 to 10 code set.
		NetCmd.RidingUpgrade ridingUpgrade = new NetCmd.RidingUpgrade();
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_RIDING_BOOK_UPGRADE, ridingUpgrade);
	}

	private void OnRidingBookUpgradeAck(IMessage message)
	{
		NetCmd.RidingUpgrade ridingUpgrade = message as NetCmd.RidingUpgrade;
		if (ridingUpgrade.Ret == 0)
		{
			Singleton<RidingModel>.Instance.OnModelRidingBookUpGrade(ridingUpgrade);
		}
		else if (ridingUpgrade.Ret == 7 || ridingUpgrade.Ret == 8 || ridingUpgrade.Ret == 9 || ridingUpgrade.Ret == 10)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"RidingError_{ridingUpgrade.Ret}"));
		}
		else
		{
			Singleton<ToolManager>.Instance.ShowLineTip($"{LanguageManager.Get("RidingText_5")}({ridingUpgrade.Ret})");
		}
	}

	public void SendRidingSetFlyStatus(int id, int opt)
	{
		NetCmd.RidingOpt ridingOpt = new NetCmd.RidingOpt();
		ridingOpt.Id = id;
		ridingOpt.Opt = opt;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_RIDING_SET_FLY_STATUS, ridingOpt);
	}

	private void OnRidingSetFlyStatus(IMessage message)
	{
		NetCmd.RidingOpt ridingOpt = message as NetCmd.RidingOpt;
		if (ridingOpt.Ret == 0)
		{
			// On success the model is updated before the confirmation tip "RidingText_21" is
			// shown.
			Singleton<RidingModel>.Instance.OnRidingSetFlyStatus(ridingOpt);
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RidingText_21"));
		}
		else if (ridingOpt.Ret == 7 || ridingOpt.Ret == 8 || ridingOpt.Ret == 9 || ridingOpt.Ret == 10)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"RidingError_{ridingOpt.Ret}"));
		}
		else
		{
			Singleton<ToolManager>.Instance.ShowLineTip($"{LanguageManager.Get("RidingText_5")}({ridingOpt.Ret})");
		}
	}
}
