/*
 * Client side of the challenger-equipment protocol. Each Req method builds one NetCmd message and
 * sends it to the game server, and Init registers a handler for each matching server command. Most
 * handlers test Ret, where 0 is success, then write results into ChallengerEquipModel and show a
 * localized tip. Failures use the key ChallengerEquip_Error_ plus the code. Most handlers also
 * broadcast a UI event so panels refresh. The strengthen request fills _preStrengthLv, and its
 * reply reads and resets it, so the old-versus-new tip depends on each request being answered
 * before the next one is sent.
 */
using Google.Protobuf;

public class ChallengerEquipModule : Singleton<ChallengerEquipModule>
{
    public override void Dispose()
    {
    }

    public override void Init()
    {
        // Every handler must be registered here before any request is sent, or its reply is not
        // processed by this class.
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGEREQUIP_ALLDATA, OnChallengerEquipAllDataNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGEREQUIP_EQUIP, OnEquip);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGEREQUIP_UNEQUIP, OnUnEquip);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGEREQUIP_STRENGTHEN, OnChallengerEquipStrengthen);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGEREQUIP_AWAKEN, OnChallengerEquipAwaken);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGEREQUIP_ILLUSION_UPGRADE,OnChallengerEquipIllusionUpgrade);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGEREQUIP_REFINE,  OnChallengerEquipRefine);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGEREQUIP_REFINE_REPLACE, OnChallengerEquipRefineReplace);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGEREQUIP_UNLOCKSLOT, OnChallengerEquipUnlockSlot);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CHALLENGEREQUIP_SPILIT, OnChallengerEquipSpilit);
    }

    private void OnChallengerEquipAllDataNtf(IMessage message)
    {
        var ack = message as NetCmd.ChallengerEquipAllData;
        // The equip map and the grade map are both replaced from one notification before panels
        // are told to refresh.
        Singleton<ChallengerEquipModel>.Instance.SetChallengerEquipMapData(ack.EquipMap);
        Singleton<ChallengerEquipModel>.Instance.SetChallengerEquipData(ack.GradeMap);
        
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerEquipAllData );
    }

    #region 装备和卸下

    public void ReqEquip(uint objId, uint pos)
    {
        NetCmd.ChallengerEquipPutOn req = new NetCmd.ChallengerEquipPutOn();
        req.ObjID = objId;
        req.Pos = pos;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_CHALLENGEREQUIP_EQUIP, req);
        
    }

    public void OnEquip(IMessage data)
    {
        var ack = data as NetCmd.ChallengerEquipPutOn;
        // Ret 0 is success; any other code is shown as a ChallengerEquip_Error_ tip and the model
        // is left untouched.
        if (ack.Ret == 0)
        {
            // The equipped item is read from the bag by ObjID. If the bag does not hold it yet,
            // only an error is logged and the slot is not filled. The wear event is still
            // broadcast.
            var equipData = Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(ack.ObjID);
            if (equipData != null)
            {
                Singleton<ChallengerEquipModel>.Instance.AddEquipData((int)ack.Pos, equipData);
                // The LeftHand slot plays the weapon sound; every other position plays the armor
                // sound.
                if (ack.Pos == (uint)ChallengerEquipPosType.LeftHand)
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
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerEquipWear);
        }
        else
        {
            // The failure text key is built from the code, e.g. Ret 3 looks up
            // "ChallengerEquip_Error_3".
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"ChallengerEquip_Error_{ack.Ret}"));
        }
    }

    public void ReqUnEquip(uint pos)
    {
        NetCmd.ChallengerEquipTackOff req = new NetCmd.ChallengerEquipTackOff();
        req.Pos = pos;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_CHALLENGEREQUIP_UNEQUIP, req);
    }

    public void OnUnEquip(IMessage data)
    {
        var ack = data as NetCmd.ChallengerEquipTackOff;
        if (ack.Ret == 0)
        {
            // Removal is by slot position only; no bag lookup is needed.
            Singleton<ChallengerEquipModel>.Instance.RemoveEquipItem((int)ack.Pos);
            if (ack.Pos == (uint)ChallengerEquipPosType.LeftHand)
            {
                MonoSingleton<AudioManager>.Instance.Play2DSound("Audio/ui/equip_steel_weapon.wav");
            }
            else
            {
                MonoSingleton<AudioManager>.Instance.Play2DSound("Audio/ui/equip_armor.wav");
            }
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerEquipWear);
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"ChallengerEquip_Error_{ack.Ret}"));
        }
    }
    #endregion

    #region 强化
    /// <summary>
    /// -1 means no strengthen request is waiting; any other value is the grid level read just
    /// before sending.
    /// </summary>
    private int _preStrengthLv = -1;
    /// <summary>
    /// 请求装备强化
    /// </summary>
    /// <param name="grade"></param>
    /// <param name="pos"></param>
    /// <param name="successRate"></param>
    public void ReqChallengerEquipStrengthen(int grade,int pos,int successRate)
    {
        // The level must be captured before sending, because the reply's model update overwrites
        // it.
        _preStrengthLv = Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(pos, grade);
        NetCmd.ChallengerEquipStrengthen req = new NetCmd.ChallengerEquipStrengthen();
        req.Grade = (uint)grade;
        req.Pos = (uint)pos;
        req.SuccessRate = successRate;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_CHALLENGEREQUIP_STRENGTHEN, req);
    }
    private void OnChallengerEquipStrengthen(IMessage data)
    {
        var ack = data as NetCmd.ChallengerEquipStrengthen;
        if (ack.Ret == 0)
        {
            Singleton<ChallengerEquipModel>.Instance.UpdateSingeChallengerEquip((int)ack.Grade, (int)ack.Pos, ack.StrengthenLv);
            // Compares levels only when a request was recorded. From level 4, a reply of 5 shows
            // ChallengerEquipUI_49; a reply of 4 or lower shows ChallengerEquipUI_50.
            if (_preStrengthLv != -1)
            {
                if (_preStrengthLv < ack.StrengthenLv)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ChallengerEquipUI_49"));
                }
                else
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ChallengerEquipUI_50"));
                }
            }
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"ChallengerEquip_Error_{ack.Ret}"));

        }
        // The refresh and the reset to -1 happen on success and failure alike, so a later
        // unrequested reply shows no comparison tip.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerEquipStrength);
        _preStrengthLv = -1;
    }
    #endregion

    #region 觉醒
    /// <summary>
    /// 请求装备觉醒
    /// </summary>
    /// <param name="grade"></param>
    /// <param name="bagType"></param>
    /// <param name="objID"></param>
    public void ReqChallengerEquipAwaken(int grade, int bagType, uint objID)
    {
        NetCmd.ChallengerEquipAwaken req = new NetCmd.ChallengerEquipAwaken();
        req.Grade = (uint)grade;
        req.BagType = (uint)bagType;
        req.ObjID = objID;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_CHALLENGEREQUIP_AWAKEN, req);
    }
    private void OnChallengerEquipAwaken(IMessage data)
    {
        var ack = data as NetCmd.ChallengerEquipAwaken;
        if (ack.Ret == 0)
        {
            // On success the grade's illusion value is stored first, then the awakened item is
            // looked up among equipped data by ObjID.
            Singleton<ChallengerEquipModel>.Instance.SetIllusionValue((int)ack.Illusion, (int)ack.Grade);
            int profession = (int)Singleton<HeroModel>.Instance.GetJob();
            var equipData = Singleton<ChallengerEquipModel>.Instance.GetEquipDataByObjId(ack.ObjID);
            if (equipData != null)
            {
                var tEqMeta = equipData.GetEquipMeta();
                // The awaken table id is built from the hero's job, the item's awaken star and its
                // equip position. The unlock tip ChallengerEquipUI_13 appears only if that entry
                // unlocks at least one attribute.
                var curEquipAttrNum =
                    Singleton<ChallengerEquipModel>.Instance.GetUnlockAttributeStar(ChallengerEquipAwakenDao.ConvertId(
                        profession, equipData.GetChallengerAwakenStar(),
                        (int)tEqMeta.EquipPos));
                if (curEquipAttrNum > 0)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ChallengerEquipUI_13"));
                }
            }
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"ChallengerEquip_Error_{ack.Ret}"));
        }
        // Broadcast whether or not the awaken succeeded.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerEquipAwaken);
    }
    #endregion

    public void ReqChallengerEquipIllusionUp(int grade)
    {
        NetCmd.ChallengerEquipIllusionUpgrade req = new NetCmd.ChallengerEquipIllusionUpgrade();
        req.Grade = (uint) grade;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_CHALLENGEREQUIP_ILLUSION_UPGRADE, req);
    }
    private void OnChallengerEquipIllusionUpgrade(IMessage data)
    {
        var ack = data as NetCmd.ChallengerEquipIllusionUpgrade;
        if (ack.Ret == 0)
        {
            // Value and level are both stored for the same grade, and only on success.
            Singleton<ChallengerEquipModel>.Instance.SetIllusionValue((int)ack.Illusion, (int)ack.Grade);
            Singleton<ChallengerEquipModel>.Instance.SetIllusionLevel((int)ack.IllusionLv,(int)ack.Grade);
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"ChallengerEquip_Error_{ack.Ret}"));
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerEquipIllusionUpgrade);
    }

    public void ReqChallengerEquipSpilit(uint objId)
    {
        NetCmd.ChallengerEquipSplit req = new NetCmd.ChallengerEquipSplit();
        req.ObjID = objId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_CHALLENGEREQUIP_SPILIT, req);
    }

    private void OnChallengerEquipSpilit(IMessage data)
    {
        var ack = data as NetCmd.ChallengerEquipSplit;
        // There is no Ret branch here: the code picks the tip directly, e.g. Ret 0 uses
        // "ChallengerEquipSpilit_0". No model update or broadcast follows.
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"ChallengerEquipSpilit_{ack.Ret}"));
    }

    /// <summary>
    /// 装备重铸
    /// </summary>
    /// <param name="grade"></param>
    /// <param name="bagType"></param>
    /// <param name="objID"></param>
    /// <param name="lockAttrDb1"></param>
    /// <param name="lockAttrDb2"></param>
    public void ReqChallengerEquipRefine(int grade, int bagType, uint objID, uint lockAttrDb1 = 0, uint lockAttrDb2 = 0)
    {
        // Both lock fields default to 0 when the caller locks no attribute.
        NetCmd.ChallengerEquipRefine req = new NetCmd.ChallengerEquipRefine();
        req.Grade = (uint)grade;
        req.BagType = (uint)bagType;
        req.ObjID = objID;
        req.LockAttrDb1 = lockAttrDb1;
        req.LockAttrDb2 = lockAttrDb2;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_CHALLENGEREQUIP_REFINE, req);
    }

    private void OnChallengerEquipRefine(IMessage data)
    {
        var ack = data as NetCmd.ChallengerEquipRefine;
        if (ack.Ret == 0)
        {
            // Success only shows a tip; this handler writes nothing to the model.
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ChallengerEquipUI_65"));
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"ChallengerEquip_Error_{ack.Ret}"));
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerEquipRefine);
    }



    /// <summary>
    /// 重铸替换
    /// </summary>
    /// <param name="grade">品阶</param>
    /// <param name="bagType">背包类型</param>
    /// <param name="objID">OBJ ID</param>
    public void ReqChallengerEquipRefineReplace(int grade, int bagType, uint objID)
    {
        var req = new NetCmd.ChallengerEquipRefineReplace();
        req.Grade = (uint) grade;
        req.BagType = (uint) bagType;
        req.ObjID = objID;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_CHALLENGEREQUIP_REFINE_REPLACE, req);
    }

    private void OnChallengerEquipRefineReplace(IMessage data)
    {
        var ack = data as NetCmd.ChallengerEquipRefineReplace;
        // Only a failure produces a tip; the refresh broadcast follows in both cases.
        if (ack.Ret != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"ChallengerEquip_Error_{ack.Ret}"));
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerEquipRefineReplace);
    }

    /// <summary>
    /// 装备解锁洞口
    /// </summary>
    /// <param name="pos">位置</param>
    /// <param name="successItemCount">星之幸运符个数</param>
    /// <param name="isUseStarItem">是否使用星之幸运符</param>
    public void SendChallengerEquipUnlockSlot(int pos, int successItemCount, bool isUseStarItem)
    {
        // successItemCount and isUseStarItem are sent exactly as the caller supplies them.
        var req = new NetCmd.ChallengerEquipUnlockSlot();
        req.Pos = (uint)pos;
        req.SuccessItemCount = successItemCount;
        req.IsUseStarItem = isUseStarItem;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_CHALLENGEREQUIP_UNLOCKSLOT, req);
    }

    /// <summary>
    /// 接受回包回调监听-装备解锁
    /// </summary>
    /// <param name="message"></param>
    private void OnChallengerEquipUnlockSlot(IMessage message)
    {
        var response = message as NetCmd.ChallengerEquipUnlockSlot;
        // A message of another type becomes null through the as-cast and is dropped without any
        // event.
        if (response == null)
            return;

        if (response.Ret != 0)
        {
            // The max-unlock error still sends the unlock event, so panels can refresh before the
            // error tip.
            if (response.Ret == (int)EnumErrorCode.ErrChallengeEquipMaxUnlock)
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerEquipUnLock);
            }
            // The tip key is formed from the format string and the code.
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(response.Ret, "ChallengerEquip_Error_{0}");
            return;
        }

        // The unlocked equip arrives in the reply, and its grade is taken from its equip meta.
        var equip = new ItemPropertyData(response.Equip.Objprops, response.Equip.ObjID);
        int grade = equip.GetEquipMeta().Grade;
        //解锁信息
        Singleton<ChallengerEquipModel>.Instance.UpDataUnLockSolt((int)response.Pos, grade, response.StrengthenLevel);
        Singleton<ChallengerEquipModel>.Instance.ChallengerEquipUnlockSlotSucceed(equip);
        Singleton<ChallengerEquipModel>.Instance.AddEquipData((int)response.Pos, equip);
        // Both wear and unlock listeners are told, since the slot now holds an item and is
        // unlocked.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerEquipWear);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerEquipUnLock);
    }
}
