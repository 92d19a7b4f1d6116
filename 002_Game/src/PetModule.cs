/*
 * Binds pet-related server replies and pushes to handlers, and builds and sends pet requests over
 * the same hall connector. Most handlers cast the message, show an error tip keyed by a nonzero
 * result code and stop, or else update the shared PetModel singleton and broadcast a UI event so
 * open views refresh. Pet state lives in PetModel, not here. List, remove and property pushes
 * patch it and then recompute attacking pets, upgradable pets and red points. Replies only reach
 * these handlers once Init has attached the listeners.
 */
using Google.Protobuf;
using System.Collections.Generic;
using UnityEngine;

public class PetModule : Singleton<PetModule>
{
    public override void Dispose()
    {
    }

    /// <summary>
    /// Each server command id gets exactly one handler. Two player properties are also watched by
    /// numeric id; their changes only broadcast pet book UI events and do not touch PetModel.
    /// </summary>
    public override void Init()
    {
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_LIST, OnPetList);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_REVERT, OnPetRevert);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_UPGRADE, OnPetUpgrade);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_ADD, OnPetAdd);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_REMOVE, OnPetRemove);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_PROPERTY_CHANGE, OnPetPropertyChange);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_STAGE_UP, OnPetStageUp);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_EVOLUTION, OnPetEvolution);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_BOOK_UPGRADE, OnPetBookUpgrade);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_FORMATION, OnPetFormation);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_LEAVEFORMATION, OnPetLeaveFormation);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_ASSFORMATION, OnPetAssistFormation);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_LEAVEASSFORMATION, OnPetLeaveAssistFormation);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_FIGHT, OnPetFight);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_FORMATION_UPLV, OnPetFormationUpLv);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_SKILL_LIST, OnPetSkillList);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_FORMATION_NTF, OnPetFormationNTF);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_LOCK, OnPetLock);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_SKILL_LEVEL_UP, OnPetSkillLevelUp);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_FORMATION_EYE_LEVEL_UP, OnPetFormationEyeLevelUp);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_FORMATION_EYE_NTF, OnPetFormationEyeNtf);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_USE_SKILL_ACK, OnPetUseSkillAck);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_SKILL_SCHEME_OPT, OnPetSkillSchemeOpt);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PET_SKILL_DEPLOYMENT, OnPetSkillDeployment);

        //属性监听
        Singleton<PropertyObserverManager>.Instance.AddMineListener(1528, OnPetBookExpChanged);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(1529, OnPetBookChanged);
    }

    private void OnPetBookChanged(PropertyData.Property property)
    {
        UIMgr.Instance.Broadcast(UIEventType.OnPetBookLevelChanged);
    }

    private void OnPetBookExpChanged(PropertyData.Property property)
    {
        UIMgr.Instance.Broadcast(UIEventType.OnPetBookExpChanged);
    }

    /// <summary>
    /// The reply is read as NetCmd.PetUpgrade. Only failures are handled here, so a successful book
    /// upgrade shows nothing; the UI refresh comes from the property listeners registered in Init.
    /// Codes 4 and 5 have their own text keys, and every other nonzero code fills one generic text.
    /// For example, Res 4 uses key "PetBookErr_4", and Res 9 formats "PetBookErrG_1" with 9.
    /// </summary>
    void OnPetBookUpgrade(IMessage message)
    {
        var rta = message as NetCmd.PetUpgrade;
        if (rta.Res != 0)
        {
            if (rta.Res == 4 || rta.Res == 5)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"PetBookErr_{rta.Res}"));
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("PetBookErrG_1", rta.Res));
            }
        }
    }

    /// <summary>
    /// Codes 2, 3, 4, 6 and 7 have dedicated keys. Any other nonzero code shows the base text with
    /// an underscore and the code appended; for example, Res 5 shows the "PetEvolveErroCode" text
    /// followed by "_5". The OnPetEvolution broadcast runs for success and failure alike.
    /// </summary>
    private void OnPetEvolution(IMessage message)
    {
        var rta = message as NetCmd.PetEvolution;
        if (rta.Res != 0)
        {
            if (rta.Res == 2 || rta.Res == 3 || rta.Res == 4 || rta.Res == 6 || rta.Res == 7)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"PetEvolveErroCode_{rta.Res}"));
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowLineTip($"{LanguageManager.Get("PetEvolveErroCode")}_{rta.Res}");
            }
        }
        UIMgr.Instance.Broadcast(UIEventType.OnPetEvolution);
    }

    /// <summary>
    /// Treats the message as a full snapshot. The model is cleared first so pets missing from the
    /// list do not linger. Derived data is recomputed once, after every pet is added, so it never
    /// sees a partial list.
    /// </summary>
    private void OnPetList(IMessage message)
    {
        var petList = message as NetCmd.PetList;
        Singleton<PetModel>.Instance.Clear();
        for (int i = 0; i < petList.Pets.Count; i++)
        {
            Singleton<PetModel>.Instance.AddPet(petList.Pets[i], false, EnumPetOpt.Init);
        }

        Singleton<PetModel>.Instance.UpdataAttackPets();
        Singleton<PetModel>.Instance.CheckUpGradePets();
        Singleton<PetModel>.Instance.RefashRedPoint();
        UIMgr.Instance.Broadcast(UIEventType.OnPadSkillUpdata);
    }

    /// <summary>
    /// Unlike most handlers here, an error does not return early, so PetRevert is broadcast after
    /// both success and failure. ShowGeneralErrorCode gets a pattern whose {0} takes the code.
    /// </summary>
    private void OnPetRevert(IMessage message)
    {
        var OnPetRevert = message as NetCmd.PetRevert;

        if (OnPetRevert.Res != 0)
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(OnPetRevert.Res, "PetRevertErrorCode_{0}");
        }
        UIMgr.Instance.Broadcast(UIEventType.PetRevert);
    }

    /// <summary>
    /// After adding the pet, it is read back from PetModel to get the model's own PetPropertyData,
    /// which supplies the id, name and tip quality. Every newly added pet triggers an auto-skill
    /// request with opt 1. Attacking pets are not recomputed here, unlike in the list, remove and
    /// property handlers.
    /// </summary>
    private void OnPetAdd(IMessage message)
    {
        var petAdd = message as NetCmd.PetAdd;
        var data = petAdd.Pet;
        Singleton<PetModel>.Instance.AddPet(data, false, EnumPetOpt.Add);
        var petData = Singleton<PetModel>.Instance.GetPetByObjID(data.ObjID);
        SendPetAutoSkill(petData.ObjId, 1);
        Singleton<ToolManager>.Instance.ShowLineTipGetPet(petData.GetName(), petData.GetTipsQuality());
        Singleton<PetModel>.Instance.CheckUpGradePets();
        Singleton<PetModel>.Instance.RefashRedPoint();
    }

    /// <summary>
    /// No result code is checked. The pet is dropped from both the pet store and the new-pet
    /// tracking before the derived data is recomputed, so the recomputation no longer counts it.
    /// </summary>
    private void OnPetRemove(IMessage message)
    {
        var OnPetRemove = message as NetCmd.PetRemove;

        Singleton<PetModel>.Instance.DelPet(OnPetRemove.ObjId);
        Singleton<PetModel>.Instance.RemoveNewPet(OnPetRemove.ObjId);
        Singleton<PetModel>.Instance.UpdataAttackPets();
        Singleton<PetModel>.Instance.CheckUpGradePets();
        Singleton<PetModel>.Instance.RefashRedPoint();
    }
    /// <summary>
    /// Reuses AddPet with EnumPetOpt.Update to apply the pushed pet record, then runs the same
    /// recomputation as a removal.
    /// </summary>
    private void OnPetPropertyChange(IMessage message)
    {
        var OnPetPropertyChange = message as NetCmd.PetPropertyChange;
        Singleton<PetModel>.Instance.AddPet(OnPetPropertyChange.Pet, false, EnumPetOpt.Update);
        Singleton<PetModel>.Instance.UpdataAttackPets();
        Singleton<PetModel>.Instance.CheckUpGradePets();
        Singleton<PetModel>.Instance.RefashRedPoint();
    }

    /// <summary>
    /// Success shows the fixed "PetTips_1" tip and broadcasts PetAdvanced; PetModel is not touched
    /// here.
    /// </summary>
    private void OnPetStageUp(IMessage message)
    {
        var stageUp = message as NetCmd.PetStageUp;

        if (stageUp.Res != 0)
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(stageUp.Res, "PetStageUpErrorCode_{0}");
            return;
        }

        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("PetTips_1");
        UIMgr.Instance.Broadcast(UIEventType.PetAdvanced);
    }

    private void OnPetFoodChange(IMessage message)
    {
    }

    /// <summary>
    /// The pet id goes with the broadcast so listeners can tell which pet's lock changed.
    /// </summary>
    private void OnPetLock(IMessage message)
    {
        var strLock = message as NetCmd.PetLock;

        if (strLock.Res != 0)
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(strLock.Res, "PetLockErrorCode_{0}");
            return;
        }
        UIMgr.Instance.Broadcast(UIEventType.PetChangeLock, strLock.PetObjId);
    }

    /// <summary>
    /// Broadcasts PetLevelUp with the upgraded pet's id only on success; PetModel is not changed
    /// here.
    /// </summary>
    private void OnPetUpgrade(IMessage message)
    {
        var data = message as NetCmd.PetUpgrade;

        if (data.Res != 0)
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(data.Res, "PetUpgradeErrorCode_{0}");
            return;
        }

        UIMgr.Instance.Broadcast(UIEventType.PetLevelUp, data.ObjId);
    }

    /// <summary>
    /// Passes the pet id along so the skill UI can match the pet whose skill rose.
    /// </summary>
    void OnPetSkillLevelUp(IMessage message)
    {
        var skillLevelUp = message as NetCmd.PetSkillLevelUp;

        if (skillLevelUp.Res != 0)
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(skillLevelUp.Res, "PetSkillLevelUpErrorCode_{0}");
            return;
        }
        UIMgr.Instance.Broadcast(UIEventType.PetSkillLevelUp, skillLevelUp.PetObjId);
    }

    /// <summary>
    /// Besides PetFight, this also raises OnPadSkillUpdata, the same event raised by OnPetList and
    /// OnPetLeaveFormation.
    /// </summary>
    private void OnPetFight(IMessage message)
    {
        var fight = message as NetCmd.PetFight;

        if (fight.Res != 0)
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(fight.Res, "PetFightErrorCode_{0}");
            return;
        }
        UIMgr.Instance.Broadcast(UIEventType.PetFight);
        UIMgr.Instance.Broadcast(UIEventType.OnPadSkillUpdata);
    }

    /// <summary>
    /// A skill list for a pet that PetModel does not hold is dropped silently. There is no result
    /// code and no broadcast; the skill list is stored on the pet's data object.
    /// </summary>
    private void OnPetSkillList(IMessage message)
    {
        var skillLst = message as NetCmd.PetSkillList;
        PetPropertyData data = Singleton<PetModel>.Instance.GetPetByObjID(skillLst.PetObjId);
        if(data == null)
        {
            return;
        }
        data.SetSkill(skillLst.Total);
    }
    /// <summary>
    /// The UI event is broadcast before red points are refreshed.
    /// </summary>
    private void OnPetFormation(IMessage message)
    {
        var formation = message as NetCmd.PetFormation;

        if (formation.Res != 0)
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(formation.Res, "PetFormationErrorCode_{0}");
            return;
        }

        UIMgr.Instance.Broadcast(UIEventType.PetFormation);
        Singleton<PetModel>.Instance.RefashRedPoint();
    }

    /// <summary>
    /// Leaving the main formation also raises OnPadSkillUpdata, which joining does not.
    /// </summary>
    private void OnPetLeaveFormation(IMessage message)
    {
        var leaveFormation = message as NetCmd.PetLeaveFormation;

        if (leaveFormation.Res != 0)
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(leaveFormation.Res, "PetLeaveFormationErrorCode_{0}");
            return;
        }
        UIMgr.Instance.Broadcast(UIEventType.PetFormation);
        UIMgr.Instance.Broadcast(UIEventType.OnPadSkillUpdata);
        Singleton<PetModel>.Instance.RefashRedPoint();
    }

    /// <summary>
    /// Joining and leaving the assist formation both broadcast PetAssistFormation, so listeners
    /// cannot tell them apart by event alone.
    /// </summary>
    private void OnPetAssistFormation(IMessage message)
    {
        var assFormation = message as NetCmd.PetAssistFormation;

        if (assFormation.Res != 0)
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(assFormation.Res, "PetAssistFormationErrorCode_{0}");
            return;
        }
        UIMgr.Instance.Broadcast(UIEventType.PetAssistFormation);
        Singleton<PetModel>.Instance.RefashRedPoint();
    }

    private void OnPetLeaveAssistFormation(IMessage message)
    {
        var levelAss = message as NetCmd.PetLeaveAssistFormation;

        if (levelAss.Res != 0)
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(levelAss.Res, "PetLeaveAssistFormationErrorCode_{0}");
            return;
        }

        UIMgr.Instance.Broadcast(UIEventType.PetAssistFormation);
        Singleton<PetModel>.Instance.RefashRedPoint();
    }

    /// <summary>
    /// The formation id is updated with the fixed argument 1. Derived formation level data is then
    /// recomputed before PetChangeFormation is broadcast, so listeners see updated values.
    /// </summary>
    private void OnPetFormationUpLv(IMessage message)
    {
        var net = message as NetCmd.PetFormationUpLv;

        if (net.Res != 0)
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(net.Res, "PetFormationUpLvErrorCode_{0}");
            return;
        }
        Singleton<PetModel>.Instance.UpdateFormationData(net.Id, 1);
        Singleton<PetModel>.Instance.UpdateFormationLvUp();
        UIMgr.Instance.Broadcast(UIEventType.PetChangeFormation);
    }

    /// <summary>
    /// Each listed unit is added with its id and level; existing entries are not cleared first.
    /// After that, the current formation is set from the message's own Id and Level, and derived
    /// level data is recomputed last. This handler broadcasts nothing.
    /// </summary>
    void OnPetFormationNTF(IMessage message)
    {
        var net = message as NetCmd.PetFormationData;

        for (int i = 0; i < net.List.Count; i++)
        {
            NetCmd.PetFormationUnit unit = net.List[i];

            Singleton<PetModel>.Instance.AddFormation(unit.Id, unit.Level);
        }
        Singleton<PetModel>.Instance.SetFormation(net.Id, net.Level);
        Singleton<PetModel>.Instance.UpdateFormationLvUp();
    }

    /// <summary>
    /// Success stores the eye level by position, recomputes, and broadcasts. The success branch
    /// comes first here, but the outcome matches the other handlers.
    /// </summary>
    void OnPetFormationEyeLevelUp(IMessage message)
    {
        var net = message as NetCmd.PetFormationEyeLevelUp;

        if (net.Res == 0)
        {
            Singleton<PetModel>.Instance.AddFormationEye(net.Pos, net.Level);
            Singleton<PetModel>.Instance.UpdateFormationLvUp();
            UIMgr.Instance.Broadcast(UIEventType.PetChangeFormation);
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(net.Res, "PetFormationEyeLevelUpErrorCode_{0}");
        }
    }

    /// <summary>
    /// Map keys are passed as positions and values as levels, matching how the level-up reply calls
    /// AddFormationEye. One recomputation and one broadcast follow the whole batch.
    /// </summary>
    void OnPetFormationEyeNtf(IMessage message)
    {
        var ntf = message as NetCmd.PetFormationEyeData;

        foreach (var item in ntf.FormationEyeMap)
        {
            Singleton<PetModel>.Instance.AddFormationEye(item.Key, item.Value);
        }
        Singleton<PetModel>.Instance.UpdateFormationLvUp();
        UIMgr.Instance.Broadcast(UIEventType.PetChangeFormation);
    }

    /// <summary>
    /// The ack is ignored unless the current fighting pet has an agent in CharManager. Ret sets the
    /// common skill CD flag, false with a tip on failure and true on success. The remaining CD is
    /// scaled by 0.001, so 1500 becomes 1.5. If the fighting pet's main skill matches SkillID, only
    /// it is updated. Otherwise every combo slot whose pet's main skill matches is updated, not
    /// just the first.
    /// </summary>
    void OnPetUseSkillAck(IMessage data)
    {
        var net = data as NetCmd.PetUseSkillAck;
        PetPropertyData mainPet = Singleton<PetModel>.Instance.GetFight();
        if (CharManager.Instance.GetAgentByObjId(mainPet.ObjId) == null)
            return;
        if(net.Ret!=0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_39"));
            Singleton<PetModel>.Instance.SetCommonSkillCD(false);
        }
        else
        {
            Singleton<PetModel>.Instance.SetCommonSkillCD(true);
        }
        var skill = mainPet.mainSkill;
        if(skill!=null&&skill.SkillId==net.SkillID)
        {
            skill.SetRemainCD(net.CdRemain * 0.001f);
            return;
        }
        foreach(var petSlotData in Singleton<PetModel>.Instance.GetNowPetSkillCombo().slotMap.Values)
        {
            skill = petSlotData.pet?.mainSkill;
            if (skill != null && skill.SkillId == net.SkillID)
            {
                skill.SetRemainCD(net.CdRemain * 0.001f);
            }
        }
    }

    /// <summary>
    /// Both skill scheme replies check for a failed cast and share the "PetSkillComboErroCode_{0}"
    /// error pattern.
    /// </summary>
    void OnPetSkillSchemeOpt(IMessage message)
    {
        var net = message as NetCmd.PetSkillSchemeOpt;
        if (net == null) return;
        if (net.Result != 0)
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(net.Result, "PetSkillComboErroCode_{0}");
            return;
        }
        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("PetUI_60");
    }

    /// <summary>
    /// On success the broadcast passes 0 as the OnPetSelAttack argument.
    /// </summary>
    void OnPetSkillDeployment(IMessage message)
    {
        var net = message as NetCmd.PetSkillDeployment;
        if (net == null) return;
        if (net.Result != 0)
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(net.Result, "PetSkillComboErroCode_{0}");
            return;
        }
        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("PetUI_59");
        UIMgr.Instance.Broadcast(UIEventType.OnPetSelAttack, 0);
    }

    /// <summary>
    /// The request body is empty; the command id alone selects the book upgrade.
    /// </summary>
    public void SendPetBookUpgrade()
    {
        NetCmd.PetUpgrade net = new NetCmd.PetUpgrade();
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PET_BOOK_UPGRADE, net);
    }

    /// <summary>
    /// The main pet goes in Dst, the single secondary pet in Pets1, and the material pets in Pets2
    /// in list order. An empty material list sends no Pets2 entries.
    /// </summary>
    public void SendPetEvolution(uint mainPetId, uint secondaryPetId, List<uint> listMaterialPetIds)
    {
        NetCmd.PetEvolution net = new NetCmd.PetEvolution();
        
        net.Dst = mainPetId;
        net.Pets1.Add(secondaryPetId);
        for (int i = 0; i < listMaterialPetIds.Count; i++)
        {
            net.Pets2.Add(listMaterialPetIds[i]);
        }

        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PET_EVOLUTION, net);
    }

    /// <summary>
    /// Each cost pet id is wrapped in its own SBLua item, in list order.
    /// </summary>
    public void SendPetStageUp(uint objId, List<uint> costs)
    {
        NetCmd.PetStageUp net = new NetCmd.PetStageUp();
        net.Dst = objId;

        for (int i = 0; i < costs.Count; i++)
        {
            net.Pets.Add(new NetCmd.PetStageUp.Types.SBLua { ObjId = costs[i] });
        }

        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PET_STAGE_UP, net);
    }

    public void SendPetRevert(uint objId)
    {
        NetCmd.PetRevert net = new NetCmd.PetRevert();
        net.ObjId = objId;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PET_REVERT, net);
    }

    /// <summary>
    /// The level defaults to 1 when the caller omits it.
    /// </summary>
    public void SendPetUpgrade(uint objId, int level = 1)
    {
        NetCmd.PetUpgrade net = new NetCmd.PetUpgrade();
        net.ObjId = objId;
        net.Level = level;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PET_UPGRADE, net);
    }

    public void SendPetFood(uint objId)
    {
        NetCmd.PetFeedHunger net = new NetCmd.PetFeedHunger();
        net.Objid = objId;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PET_FEED_HUNGER, net);
    }

    public void SendPetFight(uint objId)
    {
        NetCmd.PetFight net = new NetCmd.PetFight();
        net.Objid = objId;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PET_FIGHT, net);
    }

    public void SendPetLock(uint objId)
    {
        NetCmd.PetLock net = new NetCmd.PetLock();
        net.PetObjId = objId;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PET_LOCK, net);
    }

    public void SendSkillLevelUp(uint objId, uint skillId)
    {
        NetCmd.PetSkillLevelUp net = new NetCmd.PetSkillLevelUp();
        net.PetObjId = objId;
        net.SkillId = skillId;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PET_SKILL_LEVEL_UP, net);
    }

    /// <summary>
    /// The main formation position is always 1; the assist requests below take their position from
    /// the caller.
    /// </summary>
    public void SendPetFormation(uint objId)
    {
        NetCmd.PetFormation net = new NetCmd.PetFormation();
        net.Pos = 1;
        net.Objid = objId;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PET_FORMATION, net);
    }

    public void SendPetLeaveFormation(uint objId)
    {
        NetCmd.PetLeaveFormation net = new NetCmd.PetLeaveFormation();
        net.Pos = 1;
        net.Objid = objId;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PET_LEAVEFORMATION, net);
    }

    public void SendPetAssistFormation(uint objId, int pos)
    {
        NetCmd.PetAssistFormation net = new NetCmd.PetAssistFormation();
        net.Pos = pos;
        net.Objid = objId;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PET_ASSFORMATION, net);
    }

    public void SendPetLeaveAssistFormation(uint objId, int pos)
    {
        NetCmd.PetLeaveAssistFormation net = new NetCmd.PetLeaveAssistFormation();
        net.Pos = pos;
        net.Objid = objId;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PET_LEAVEASSFORMATION, net);
    }

    public void SendPetFormationEyeLevelUp(int pos)
    {
        NetCmd.PetFormationEyeLevelUp net = new NetCmd.PetFormationEyeLevelUp();
        net.Pos = pos;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PET_FORMATION_EYE_LEVEL_UP, net);
    }

    /// <summary>
    /// The enum is sent as its integer value.
    /// </summary>
    public void SendPetSkillSchemeOpt(EnumPetSchemeOpt opt, int schemeId,int soltId)
    {
        NetCmd.PetSkillSchemeOpt net = new NetCmd.PetSkillSchemeOpt();
        net.Opt = (int)opt;
        net.SchemeId = schemeId;
        net.SlotId = soltId;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PET_SKILL_SCHEME_OPT, net);
    }

    /// <summary>
    /// Each slot key is sent with its slot's petId, in dictionary enumeration order.
    /// </summary>
    public void SendPetSkillDeployment(int schemeId, Dictionary<int, PetSkillComboSlot> dic)
    {
        NetCmd.PetSkillDeployment net = new NetCmd.PetSkillDeployment();
        net.SchemeId = schemeId;
        foreach (var petData in dic)
        {
            net.SlotMap.Add(petData.Key, petData.Value.petId);
        }
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PET_SKILL_DEPLOYMENT, net);
    }

    /// <summary>
    /// Unity x, y and z are scaled by 10000 and truncated toward zero. Height (y) goes to TargetH
    /// and z goes to TargetY. For example, x = 1.2345 gives 12345, and y = -0.5 gives TargetH
    /// -5000.
    /// </summary>
    public void SendPetAttack(int attackIndex,int skillId,Vector3 targetPos,uint targetObjId, int angleY)
    {
        NetCmd.PetUseSkill net = new NetCmd.PetUseSkill();
        net.AttackIndex = attackIndex;
        net.SkillID = skillId;
        net.TargetID = targetObjId;
        net.TargetX = (int)(targetPos.x * 10000);
        net.TargetH = (int)(targetPos.y * 10000);
        net.TargetY = (int)(targetPos.z * 10000);
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PET_USE_SKILL, net);
    }

    /// <summary>
    /// OnPetAdd calls this with opt 1 for each newly added pet.
    /// </summary>
    public void SendPetAutoSkill(uint objId, int opt)
    {
        NetCmd.PetAutoSkill net = new NetCmd.PetAutoSkill();
        net.Objid = objId;
        net.Opt = opt;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PET_AUTO_SKILL, net);
    }
}
