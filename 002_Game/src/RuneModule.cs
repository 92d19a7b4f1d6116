/*
 * Handles rune engraving, levelling, splitting, unengraving and compositing over the hall
 * connection. Each Req/Send method fills a NetCmd message and sends it, and the matching ack
 * handler checks the result code, updates RuneModel where needed, broadcasts a UI event and shows
 * tips. Init also ties UpdateReds to red type 19 in RedManager, with the unlock levels from
 * RuneTabDB and a fixed set of item ids. Engrave, unengrave and full data notifications then call
 * UpdateRedType(19) to ask for a re-evaluation.
 */
using System.Collections.Generic;
using Google.Protobuf;

public class RuneModule : Singleton<RuneModule>
{
	/// <summary>
	/// The values 1, 2 and 3 are numerically the same as the literal first arguments the ack
	/// handlers pass to RuneModel.UpdateRuneTabData.
	/// </summary>
	public enum RuneOp
	{
		Engrave = 1,
		UnEngrave,
		LevelUp
	}

	public override void Dispose()
	{
	}

	public override void Init()
	{
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RUNE_ENGRAVE_ACK, OnRuneEngraveAck);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RUNE_UPLV_ACK, OnRuneUpLvAck);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RUNE_SPLIT_ACK, OnRuneSplitAck);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RUNE_DATA_NTF, OnRuneDataNtf);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RUNE_UNENGRAVE_ACK, OnRuneUnEngraveAck);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RUNE_COMPOSITE_ACK, OnRuneCompositeAck);
		Singleton<RedManager>.Instance.AddRedPointFun(19, UpdateReds, EnumFunctionId.Rune);
		// Every distinct UnlockLv across all RuneTabDB rows is collected. Duplicates collapse in
		// the set, so ten rows sharing levels 1 and 5 yield {1, 5}.
		HashSet<int> unlockLevels = new HashSet<int>();
		HashSet<int> updateItemIds = new HashSet<int>(new int[16]
		{
			4541, 4542, 4543, 4544, 4521, 4522, 4523, 4524, 4531, 4532,
			4533, 4534, 4511, 4512, 4513, 4514
		});
		List<IMeta> list = Singleton<DaoManager>.Instance.QueryAll(DBName.RuneTabDB);
		for (int i = 0; i < list.Count; i++)
		{
			RuneTabMeta runeTabMeta = list[i] as RuneTabMeta;
			if (!unlockLevels.Contains(runeTabMeta.UnlockLv))
			{
				unlockLevels.Add(runeTabMeta.UnlockLv);
			}
		}
		Singleton<RedManager>.Instance.AddRedTypeUpdateLevels(19, unlockLevels);
		Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds(19, updateItemIds);
	}

	public void ReqRuneEngrave(List<NetCmd.RuneEngraveUnit> runeEngraveUnits)
	{
		NetCmd.RuneEngrave mObj = new NetCmd.RuneEngrave();
		mObj.List.AddRange(runeEngraveUnits);
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_RUNE_ENGRAVE_REQ, mObj);
		// The sound plays as soon as the request is sent, before any reply, and only when a hero
		// agent exists; it is positioned at that agent.
		if (MonoSingleton<CharManager>.Instance.GetHeroAgent() != null)
		{
			MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/select_style.wav", 0f, isCache: true, isLoop: false, is3D: true, MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos());
		}
	}

	public void SendRuneComposite(int lv, Dictionary<int, int> dic, int probaItem)
	{
		NetCmd.RuneComposite runeComposite = new NetCmd.RuneComposite();
		// The int-to-uint casts wrap negatives, e.g. -1 becomes 4294967295. Each dictionary
		// key/value pair is copied into ItemIdxMap with the same cast.
		runeComposite.Level = (uint)lv;
		runeComposite.ProbaItem = (uint)probaItem;
		foreach (KeyValuePair<int, int> item in dic)
		{
			runeComposite.ItemIdxMap.Add((uint)item.Key, (uint)item.Value);
		}
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_RUNE_COMPOSITE_REQ, runeComposite);
	}

	public void OnRuneEngraveAck(IMessage obj)
	{
		NetCmd.RuneEngrave runeEngrave = obj as NetCmd.RuneEngrave;
		// A null cast or an empty list is ignored. Only the first unit's Res decides the outcome,
		// and on success the whole list goes to RuneModel.
		if (runeEngrave != null && runeEngrave.List.Count > 0)
		{
			if (runeEngrave.List[0].Res == 0)
			{
				Singleton<RuneModel>.Instance.UpdateRuneTabData(1, runeEngrave.List);
				MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RuneOp);
				Singleton<RedManager>.Instance.UpdateRedType(19);
			}
			else
			{
				// Failure text is looked up by key, e.g. Res 4 gives "RuneEngraveError_4".
				Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("RuneEngraveError_" + runeEngrave.List[0].Res);
			}
		}
	}

	public void ReqRuneUpLv(int type, int tab, int pos, uint objreq, int autouse, int autocost)
	{
		NetCmd.RuneUpLv runeUpLv = new NetCmd.RuneUpLv();
		runeUpLv.Type = type;
		runeUpLv.Tab = tab;
		runeUpLv.Pos = pos;
		runeUpLv.Objreq = objreq;
		runeUpLv.Autouse = autouse;
		runeUpLv.Autocost = autocost;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_RUNE_UPLV_REQ, runeUpLv);
	}

	public void OnRuneUpLvAck(IMessage obj)
	{
		NetCmd.RuneUpLv runeUpLv = obj as NetCmd.RuneUpLv;
		if (runeUpLv != null)
		{
			if (runeUpLv.Res == 0)
			{
				// On success the model update runs before the RuneOp broadcast, which carries the
				// reply object to listeners.
				Singleton<RuneModel>.Instance.UpdateRuneTabData(3, runeUpLv);
				MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RuneOp, runeUpLv);
				if (MonoSingleton<CharManager>.Instance.GetHeroAgent() != null)
				{
					MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/Cube_Composition_Success.wav", 0f, isCache: true, isLoop: false, is3D: true, MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos());
				}
			}
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("RuneLvUpError_" + runeUpLv.Res);
		}
	}

	public void ReqRuneSplit(List<NetCmd.RuneSplitUnit> runeSplitUnits)
	{
		NetCmd.RuneSplit runeSplit = new NetCmd.RuneSplit();
		runeSplit.List.AddRange(runeSplitUnits);
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_RUNE_SPLIT_REQ, runeSplit);
	}

	public void OnRuneSplitAck(IMessage obj)
	{
		NetCmd.RuneSplit runeSplit = obj as NetCmd.RuneSplit;
		if (runeSplit != null)
		{
			// A split success changes no RuneModel state here; it only broadcasts RuneOp.
			if (runeSplit.Res == 0)
			{
				MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RuneOp);
			}
			else
			{
				Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("RuneDisolveError_" + runeSplit.Res);
			}
		}
	}

	public void ReqRuneUnEngrave(int id, int pos)
	{
		NetCmd.RuneUnEngrave runeUnEngrave = new NetCmd.RuneUnEngrave();
		runeUnEngrave.Id = id;
		runeUnEngrave.Pos = pos;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_RUNE_UNENGRAVE_REQ, runeUnEngrave);
	}

	public void OnRuneUnEngraveAck(IMessage obj)
	{
		NetCmd.RuneUnEngrave runeUnEngrave = obj as NetCmd.RuneUnEngrave;
		if (runeUnEngrave != null)
		{
			if (runeUnEngrave.Res == 0)
			{
				Singleton<RuneModel>.Instance.UpdateRuneTabData(2, runeUnEngrave);
				MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RuneOp);
				Singleton<RedManager>.Instance.UpdateRedType(19);
			}
			else
			{
				Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("RuneUnEngraveError_" + runeUnEngrave.Res);
			}
		}
	}

	private void OnRuneCompositeAck(IMessage message)
	{
		NetCmd.RuneComposite runeComposite = message as NetCmd.RuneComposite;
		// Ret 0 means the request was processed, and the item fields then pick among three
		// outcomes. If GetItemIdx is non-zero, that item is shown at the CompositeLevel of the
		// RuneCompositeDB row for Level and success is broadcast. Otherwise, if RetItemIdx is
		// non-zero, that item is shown at the requested Level with the failure event. If both are
		// zero, only the "Rune_UI_35" tip and the failure event follow.
		if (runeComposite.Ret == 0)
		{
			// The row is looked up before branching but read only in the GetItemIdx case.
			RuneCompositeMeta runeCompositeMeta = Singleton<DaoManager>.Instance.Query(DBName.RuneCompositeDB, (int)runeComposite.Level, true) as RuneCompositeMeta;
			if (runeComposite.GetItemIdx != 0)
			{
				List<ItemInfo> itemInfos = new List<ItemInfo>
				{
					new ItemInfo(runeComposite.GetItemIdx, 1, itemBind: true, checkSafetyCap: true, runeCompositeMeta.CompositeLevel)
				};
				Singleton<ToolManager>.Instance.ShowItemReward(itemInfos);
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Rune_UI_33"));
				MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnRuneCompositeSucess);
			}
			else if (runeComposite.RetItemIdx != 0)
			{
				List<ItemInfo> itemInfos2 = new List<ItemInfo>
				{
					new ItemInfo(runeComposite.RetItemIdx, 1, itemBind: true, checkSafetyCap: true, (int)runeComposite.Level)
				};
				Singleton<ToolManager>.Instance.ShowItemReward(itemInfos2);
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Rune_UI_34"));
				MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnRuneCompositeFailure);
			}
			else
			{
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Rune_UI_35"));
				MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnRuneCompositeFailure);
			}
		}
		else
		{
			// A non-zero Ret is passed with the "RuneMixError_{0}" pattern to the general error
			// display.
			Singleton<ToolManager>.Instance.ShowGeneralErrorCode(runeComposite.Ret, "RuneMixError_{0}");
		}
	}

	public void OnRuneDataNtf(IMessage obj)
	{
		NetCmd.RuneTabList runeTabList = obj as NetCmd.RuneTabList;
		if (runeTabList != null)
		{
			// The full tab list is passed to InitRuneTabData before the red type is refreshed.
			Singleton<RuneModel>.Instance.InitRuneTabData(runeTabList);
			Singleton<RedManager>.Instance.UpdateRedType(19);
		}
	}

	public bool UpdateReds()
	{
		// Returns false while the rune function is closed, without a tip. Otherwise it returns
		// true at the first RuneTabDB row whose tab CheckRuneTabRed reports, and false if none
		// does.
		if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Rune, isShowNoOpenTips: false))
		{
			return false;
		}
		List<IMeta> list = Singleton<DaoManager>.Instance.QueryAll(DBName.RuneTabDB);
		foreach (IMeta item in list)
		{
			RuneTabMeta mine = item as RuneTabMeta;
			if (Singleton<RuneModel>.Instance.CheckRuneTabRed(mine.Id))
			{
				return true;
			}
		}
		return false;
	}
}
