/*
 * Relays gold-equipment actions between the UI and the game server. Each Req/Send method fills a
 * NetCmd request and sends it through HallConnector, and the matching handler registered in Init
 * receives the server's reply. Replies carry a Ret code. On 0, most handlers write the result into
 * GoldEquipModel and then play a sound, show a tip or broadcast a UI event. A non-zero code
 * becomes a localized "GoldEquip_Error_<Ret>" tip. The class holds no state of its own, so every
 * result lives in GoldEquipModel, ItemModel or the UI listeners.
 */
using Google.Protobuf;

public class GoldEquipModule : Singleton<GoldEquipModule>
{
    public override void Dispose()
    {
    }

    public override void Init()
    {
        // Registers one handler per server reply command, so Init must run before replies can
        // reach this class.
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_GOLDEQUIP_ALLDATA, OnGoldEquipAllDataNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_GOLDEQUIP_EQUIP, OnEquip);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_GOLDEQUIP_UNEQUIP, OnUnEquip);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_GOLDEQUIP_STRENGTHEN, OnGoldEquipStrengthen);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_GOLDEQUIP_AWAKEN, OnGoldEquipAwaken);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_GOLDEQUIP_ILLUSION_UPGRADE, OnGoldEquipIllusionUpgrade);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_GOLDEQUIP_REFINE, OnGoldEquipRefine);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_GOLDEQUIP_REFINE_REPLACE, OnGoldEquipRefineReplace);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_GOLDEQUIP_UNLOCKSLOT, OnGoldEquipUnlockSlot);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_GOLDEQUIP_SPILIT, OnGoldEquipSpilit);
    }

    private void OnGoldEquipAllDataNtf(IMessage message)
    {
        // The equip map is stored before the grade map, and the broadcast is sent only after both
        // are set, so listeners read a fully updated model.
        var msg = message as NetCmd.GoldEquipAllData;
        Singleton<GoldEquipModel>.Instance.SetGoldEquipMapData(msg.EquipMap);
        Singleton<GoldEquipModel>.Instance.SetGoldEquipData(msg.GradeMap);

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GoldEquipAllData);
    }

    public void ReqEquip(uint objId, uint pos)
    {
        NetCmd.GoldEquipPutOn reqGoldEquip = new NetCmd.GoldEquipPutOn();
        reqGoldEquip.ObjID = objId;
        reqGoldEquip.Pos = pos;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GOLDEQUIP_EQUIP, reqGoldEquip);
    }

    public void OnEquip(IMessage data)
    {
        var goldEquip = data as NetCmd.GoldEquipPutOn;
        if (goldEquip.Ret == 0)
        {
            // The equipped item is found in the bag by ObjID, so the bag must still hold it when
            // this reply is handled. If it is missing, the error is logged and the model is left
            // unchanged, but GoldEquipWear is still broadcast.
            ItemPropertyData itemData = Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(goldEquip.ObjID);
            if (itemData != null)
            {
                Singleton<GoldEquipModel>.Instance.AddEquipData((int)goldEquip.Pos, (int)goldEquip.Grade, itemData);
                // Position 5 plays a different sound from every other position; OnUnEquip uses the
                // same split.
                if (goldEquip.Pos == 5)
                {
                    MonoSingleton<AudioManager>.Instance.Play2DSound("Audio/ui/equip_steel_weapon.wav");
                }
                else
                {
                    MonoSingleton<AudioManager>.Instance.Play2DSound("Audio/ui/equip_armor.wav");
                }

            }
            else
            {
                Logger.LogError("####服务器协议下发顺序错误导致背包中找不到装备");
            }
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GoldEquipWear);
        }
        else
        {
            // The tip key is built from the return code, e.g. Ret 3 looks up "GoldEquip_Error_3".
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GoldEquip_Error_" + goldEquip.Ret));
        }
    }

    public void ReqUnEquip(uint pos)
    {
        NetCmd.GoldEquipTackOff cs = new NetCmd.GoldEquipTackOff();
        cs.Pos = pos;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GOLDEQUIP_UNEQUIP, cs);
    }

    public void OnUnEquip(IMessage data)
    {
        var goldEquip = data as NetCmd.GoldEquipTackOff;
        if (goldEquip.Ret == 0)
        {
            // Removal needs only the position and grade from the reply; there is no bag lookup,
            // unlike equipping.
            Singleton<GoldEquipModel>.Instance.RemoveEquipItem((int)goldEquip.Pos, (int)goldEquip.Grade);
            if (goldEquip.Pos == 5)
            {
                MonoSingleton<AudioManager>.Instance.Play2DSound("Audio/ui/equip_steel_weapon.wav");
            }
            else
            {
                MonoSingleton<AudioManager>.Instance.Play2DSound("Audio/ui/equip_armor.wav");
            }
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GoldEquipWear);
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GoldEquip_Error_" + goldEquip.Ret));
        }
    }

    //强化
    public void ReqGoldEquipStrengthen(int grade, int pos, int successRate)
    {
        var req = new NetCmd.GoldEquipStrengthen();
        req.Grade = (uint)grade;
        req.Pos = (uint)pos;
        // The caller's success rate is sent as given; only the reply's StrengthenLv is written to
        // the model.
        req.SuccessRate = successRate;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GOLDEQUIP_STRENGTHEN, req);
    }

    private void OnGoldEquipStrengthen(IMessage data)
    {
        var goldEquip = data as NetCmd.GoldEquipStrengthen;
        if (goldEquip.Ret == 0)
        {
            Singleton<GoldEquipModel>.Instance.UpdateSingeGoldEquip((int)goldEquip.Grade, (int)goldEquip.Pos, goldEquip.StrengthenLv);
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GoldEquip_Error_" + goldEquip.Ret));
        }
        // The broadcast runs on both success and failure, so the strengthen UI refreshes either
        // way.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GoldEquipStrength);
    }

    //觉醒
    public void ReqGoldEquipAwaken(int grade, int bagType, uint objID)
    {
        var req = new NetCmd.GoldEquipAwaken();
        req.Grade = (uint)grade;
        req.BagType = (uint)bagType;
        req.ObjID = objID;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GOLDEQUIP_AWAKEN, req);
    }

    private void OnGoldEquipAwaken(IMessage data)
    {
        var goldEquip = data as NetCmd.GoldEquipAwaken;
        if (goldEquip.Ret == 0)
        {
            Singleton<GoldEquipModel>.Instance.SetIllusionValue((int)goldEquip.Illusion, (int)goldEquip.Grade);
            int job = (int)Singleton<HeroModel>.Instance.GetJob(true);
            int grade = (int)goldEquip.Grade;
            // The item is looked up among the equipped gold equipment by ObjID. If it is absent,
            // no unlock tip appears, but the broadcast below still runs.
            ItemPropertyData itemPropertyData = Singleton<GoldEquipModel>.Instance.GetEquipDataByObjId(goldEquip.ObjID);
            if (itemPropertyData != null)
            {
                ItemEquipMeta meta = itemPropertyData.GetEquipMeta();
                // The awaken config id combines the hero's job, the grade, the item's current
                // awaken star and its equip position. A positive unlock star for that id shows the
                // GoldEquipUI_13 tip.
                int unLockedAttr = Singleton<GoldEquipModel>.Instance.GetUnlockAttributeStar(GoldEquipAwakenDao.ConvertId(job, grade, itemPropertyData.GetAwakenStar(), (int)meta.EquipPos));
                if (unLockedAttr > 0)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GoldEquipUI_13"));
                }
            }
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GoldEquip_Error_" + goldEquip.Ret));
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GoldEquipAwaken);
    }

    //幻能升级
    public void ReqGoldEquipIllusionUp(int grade)
    {
        var req = new NetCmd.GoldEquipIllusionUpgrade();
        req.Grade = (uint)grade;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GOLDEQUIP_ILLUSION_UPGRADE, req);
    }

    private void OnGoldEquipIllusionUpgrade(IMessage data)
    {
        var goldEquip = data as NetCmd.GoldEquipIllusionUpgrade;
        if (goldEquip.Ret == 0)
        {
            // Both the illusion value and the illusion level for the grade are replaced from the
            // reply.
            Singleton<GoldEquipModel>.Instance.SetIllusionValue(goldEquip.Illusion, (int)goldEquip.Grade);
            Singleton<GoldEquipModel>.Instance.SetIllusionLevel(goldEquip.IllusionLv, (int)goldEquip.Grade);
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GoldEquip_Error_" + goldEquip.Ret));
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GoldEquipIllusionUpgrade);
    }
    //分解
    public void ReqGoldEquipSpilit(uint objId)
    {
        var req = new NetCmd.GoldEquipSplit();
        req.ObjID = objId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GOLDEQUIP_SPILIT, req);
    }


    private void OnGoldEquipSpilit(IMessage data)
    {
        var goldEquip = data as NetCmd.GoldEquipSplit;
        // Split has no success branch. The tip key always includes Ret, e.g. "GoldEquipSpilit_0"
        // when Ret is 0, and no UI event is broadcast.
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GoldEquipSpilit_" + goldEquip.Ret));
    }
    //精炼
    public void ReqGoldEquipRefine(int grade, int bagType, uint objID)
    {
        var req = new NetCmd.GoldEquipRefine();
        req.Grade = (uint)grade;
        req.BagType = (uint)bagType;
        req.ObjID = objID;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GOLDEQUIP_REFINE, req);
    }

    //替换
    public void ReqGoldEquipRefineReplace(int grade, int bagType, uint objID)
    {
        var req = new NetCmd.GoldEquipRefineReplace();
        req.Grade = (uint)grade;
        req.BagType = (uint)bagType;
        req.ObjID = objID;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GOLDEQUIP_REFINE_REPLACE, req);
    }


    private void OnGoldEquipRefine(IMessage data)
    {
        var goldEquip = data as NetCmd.GoldEquipRefine;
        // A successful refine changes no model data here; the broadcast alone tells the UI to
        // refresh.
        if (goldEquip.Ret != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GoldEquip_Error_" + goldEquip.Ret));
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GoldEquipRefine);
    }

    private void OnGoldEquipRefineReplace(IMessage data)
    {
        var goldEquip = data as NetCmd.GoldEquipRefineReplace;
        if (goldEquip.Ret != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GoldEquip_Error_" + goldEquip.Ret));
        }
        // This follows the refine pattern: only failures show a tip, and the broadcast is sent in
        // both cases.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GoldEquipRefineReplace);
    }

    /// <summary>
    /// 解开属性
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="successItemCount"> 成功道具数量 </param>
    /// <param name="isUseStarItem"> 是否使用解开勋章 </param>
    public void SendGoldEquipUnlockSlot(int pos, int successItemCount, bool isUseStarItem)
    {
        NetCmd.GoldEquipUnlockSlot sendProto = new NetCmd.GoldEquipUnlockSlot();
        sendProto.Pos = (uint)pos;
        sendProto.SuccessItemCount = successItemCount;
        sendProto.IsUseStarItem = isUseStarItem;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GOLDEQUIP_UNLOCKSLOT, sendProto);
    }

    private void OnGoldEquipUnlockSlot(IMessage message)
    {
        var data = message as NetCmd.GoldEquipUnlockSlot;

        // Unlike the other handlers here, a reply of the wrong type is ignored instead of being
        // dereferenced.
        if (data == null)
        {
            return;
        }

        if (data.Ret != 0)
        {
            //强化失败时，发送强化失败的广播
            if (data.Ret == 19)
            {
                // Only return code 19 also raises GoldEquipUnLock, so the unlock UI can react to
                // that outcome. Any other failure just shows the error tip and returns.
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GoldEquipUnLock);
            }
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(data.Ret, "GoldEquip_Error_{0}");
            return;
        }

        // The returned equip is rebuilt from its properties so that its grade can be read from the
        // equip meta. The slot update needs that grade along with the reply's position and
        // strengthen level.
        ItemPropertyData equip = new ItemPropertyData(data.Equip.Objprops, data.Equip.ObjID);
        int grade = equip.GetEquipMeta().Grade;
        Singleton<GoldEquipModel>.Instance.UpDataUnLockSolt((int)data.Pos, grade, data.StrengthenLevel);
        // The slot record is updated before the success call, and the UI broadcast comes last.
        Singleton<GoldEquipModel>.Instance.GoldEquipUnlockSlotSucceed(equip);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GoldEquipUnLock);
    }
}
