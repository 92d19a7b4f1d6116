/*
 * Keeps one TCP connection to a server. It turns incoming packets into protobuf messages, sends
 * each one to the listeners registered for its command id, and frames outgoing game-server
 * messages. Init fills _callback, a table from ServerCmdDef to the parser for that command.
 * OnReceivePackage is installed as the network's receive handler: it unwraps game-server packets,
 * looks up the inner command in that table, parses the body and passes the result to
 * ProtoBroadcast, which reaches the listeners added through AddProtoListener via
 * net_message_center. Other packet ids are decoded by CliGgProto and broadcast wrapped in CliData.
 * Sending needs a connected network created by Connect, and Update must keep running to pump the
 * network and send a heartbeat every three seconds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using Google.Protobuf;

using NetCmd;

using Proto;

using Newtonsoft.Json;

using UnityEngine;

/// <summary>
/// All connection state is per instance except isEnterGame, which is static. The single
/// ExByteBuffer _netData is shared by the receive path and SendGSMessage, so each of them resets it
/// before use and neither may rely on what the other left in it.
/// </summary>
public class HallConnector : MonoSingleton<HallConnector>
{
    #region "Base"

    /// <summary>
    /// Gate for game-server traffic. While it is false, OnReceivePackage reads the header of every
    /// wrapped game-server packet and then drops it without parsing or broadcasting it. Packets
    /// that are not wrapped, and the 20001 timing packet, are not affected by this flag.
    /// </summary>
    public static bool isEnterGame;

    /// <summary>
    /// Host and port are stored by each Connect call and passed to SetHostPort just before
    /// connecting. Nothing else in this class reads them.
    /// </summary>
    private string _host = "";
    private int _port;
    /// <summary>
    /// The three caller callbacks are replaced on every Connect and set to null by Close. After a
    /// deliberate close, any connect, failure or close notice from the network still reaches the
    /// private handlers but goes no further.
    /// </summary>
    private Action _onConnect;
    private Action _onConnectFailed;
    private Action<Networks.EnumSocketError> _onClosed;
    /// <summary>
    /// Created lazily by Connect or RecodeDoReceive and then kept. Close does not null it, so a
    /// later Connect reuses the same object and only re-points its handlers and its host and port.
    /// </summary>
    private Networks.HjTcpNetwork _tcpNetwork;

    /// <summary>
    /// 监听器管理
    /// </summary>
    public Messenger<IMessage> net_message_center = new Messenger<IMessage>();

    /// <summary>
    /// 数据接收缓存
    /// </summary>
    private ExByteBuffer _netData = new ExByteBuffer();

    /// <summary>
    /// 初始化网络协
    /// </summary>
    protected override void Init()
    {
        // Called at the start of Init, before any table entry is added. The receive and send paths
        // later rely on CliGgProto.MessageID lookups and on CliGgProto.decode.
        CliGgProto.init();

        // Each Add links one server command id to the protobuf parser for its body. Dictionary.Add
        // throws on a repeated key, so a command listed twice makes Init fail at that line and
        // leaves every later command unregistered. Those commands then fall into the "unhandled"
        // branch of OnReceivePackage.
        _callback.Add(ServerCmdDef.BILLBOARD, Billboard.Parser);
        _callback.Add(ServerCmdDef.HERO_DATA_INFO, ObjProperty.Parser);
        _callback.Add(ServerCmdDef.ENTER_GS_NOTIFY, EnterGsNotify.Parser);
        _callback.Add(ServerCmdDef.S_SERVER_TIME_ACK, ServerTime.Parser);
        _callback.Add(ServerCmdDef.APPEAR_MAP_PROPERTY, AppearMapProperty.Parser);
        _callback.Add(ServerCmdDef.OBJ_APPEAR, ObjAppear.Parser);
        _callback.Add(ServerCmdDef.OBJ_DISAPPEAR, ObjDisappear.Parser);
        _callback.Add(ServerCmdDef.OBJ_MOVE, ObjMove.Parser);
        _callback.Add(ServerCmdDef.OBJ_ATTACK, ObjAttack.Parser);
        _callback.Add(ServerCmdDef.OBJ_DIE, ObjDie.Parser);
        // This command and HERO_PROPERTY_CHANGE below reuse the ObjProperty parser already bound
        // to HERO_DATA_INFO. ProtoBroadcast keys on the command id rather than the message type,
        // so each listener still receives only the command it registered for.
        _callback.Add(ServerCmdDef.OBJ_APPEARANCE_CHANGE, ObjProperty.Parser);
        _callback.Add(ServerCmdDef.HERO_PROPERTY_CHANGE, ObjProperty.Parser);
        _callback.Add(ServerCmdDef.HP_MP_CHANGE, ObjHpMp.Parser);
        _callback.Add(ServerCmdDef.MOVE_ACK, MoveAck.Parser);
        _callback.Add(ServerCmdDef.ATTACK_ACK, UseSkillAck.Parser);
        _callback.Add(ServerCmdDef.CHAT_MSG, ChatInfo.Parser);
        _callback.Add(ServerCmdDef.S_HIS_CHAT_LIST, HisChatList.Parser);
        _callback.Add(ServerCmdDef.S_SET_CHAT_RET, SetChatInfo.Parser);
        _callback.Add(ServerCmdDef.RELIVE_ACK, PlayerRelive.Parser);
        _callback.Add(ServerCmdDef.All_BODYSTATUS, AllBuffOrStatus.Parser);
        _callback.Add(ServerCmdDef.BODYSTATUS, BuffOrStatus.Parser);
        // A null parser marks a command that carries no useful body. OnReceivePackage accepts it,
        // skips parsing, and broadcasts null to its listeners, so a listener for such a command
        // must not dereference its argument.
        _callback.Add(ServerCmdDef.S_NEWDAY_DATA_REFRESH_NTF, null);
        _callback.Add(ServerCmdDef.S_OBJ_HURT, ObjHurtInfoList.Parser);
        _callback.Add(ServerCmdDef.S_OBJ_HURT_DELAY_INFO_NTF, ObjDelayHurtInfo.Parser);
        _callback.Add(ServerCmdDef.S_TRANS_MAP_ACK, TransMapAck.Parser);
        // Another command with a null parser: it is registered so it is not reported as unhandled,
        // and listeners receive null.
        _callback.Add(ServerCmdDef.S_QUIT_ACK, null);

        // PakageItem is spelled as the generated type is named; S_FRAGMENT_PKG and
        // S_WING_EQUIP_PKG further down reuse the same parser.
        _callback.Add(ServerCmdDef.PACKAGEITEM, PakageItem.Parser);
        // S_UNLOCK_STORAGE further down shares this UnlockPackage parser, so a listener decides
        // between package and storage by which command id it registered for.
        _callback.Add(ServerCmdDef.S_UNLOCK_PACKAGE, UnlockPackage.Parser);
        _callback.Add(ServerCmdDef.EQUIPMENT, EquipItem.Parser);
        _callback.Add(ServerCmdDef.ITEM_EQUIP_ACK, Equip.Parser);
        _callback.Add(ServerCmdDef.ITEM_UNEQUIP_ACK, UnEquip.Parser);
        _callback.Add(ServerCmdDef.PICKUP_ITEM, PickAck.Parser);
        _callback.Add(ServerCmdDef.S_OBJ_PICKUP, Pick.Parser);

        _callback.Add(ServerCmdDef.S_CHANNEL_STATUS_NTF, AllGsStatus.Parser);
        _callback.Add(ServerCmdDef.S_NAME_COLOR, ObjNameColor.Parser);

        _callback.Add(ServerCmdDef.S_KICKOUT, KickOff.Parser);

        // 时装
        _callback.Add(ServerCmdDef.S_DECORATION_CHANGE_SLOT, DecorationChangeSlot.Parser);
        _callback.Add(ServerCmdDef.S_DECORATION_COMPOSITE, DecorationComposite.Parser);
        _callback.Add(ServerCmdDef.S_DECORATION_EQUIP, DecorationPutOn.Parser);
        _callback.Add(ServerCmdDef.S_DECORATION_UNEQUIP, DecorationTackOff.Parser);
        _callback.Add(ServerCmdDef.S_DECORATION_ALLDATA, DecorationAllData.Parser);

        // 守护
        _callback.Add(ServerCmdDef.S_GUARD_CHANGE_SLOT, GuardChangeSlot.Parser);
        _callback.Add(ServerCmdDef.S_GUARD_COMPOSITE, GuardComposite.Parser);
        _callback.Add(ServerCmdDef.S_GUARD_EQUIP, GuardPutOn.Parser);
        _callback.Add(ServerCmdDef.S_GUARD_UNEQUIP, GuardTackOff.Parser);
        _callback.Add(ServerCmdDef.S_GUARD_ALLDATA, GuardAllData.Parser);

        _callback.Add(ServerCmdDef.S_PET_LIST, PetList.Parser);
        _callback.Add(ServerCmdDef.S_PET_REVERT, PetRevert.Parser);
        _callback.Add(ServerCmdDef.S_PET_ADD, PetAdd.Parser);
        _callback.Add(ServerCmdDef.S_PET_REMOVE, PetRemove.Parser);
        _callback.Add(ServerCmdDef.S_PET_UPGRADE, PetUpgrade.Parser);
        _callback.Add(ServerCmdDef.S_PET_BOOK_UPGRADE, PetUpgrade.Parser);
        _callback.Add(ServerCmdDef.S_PET_EVOLUTION, PetEvolution.Parser);
        _callback.Add(ServerCmdDef.S_PET_PROPERTY_CHANGE, PetPropertyChange.Parser);
        _callback.Add(ServerCmdDef.S_PET_STAGE_UP, PetStageUp.Parser);

        _callback.Add(ServerCmdDef.S_PET_FORMATION, PetFormation.Parser);
        _callback.Add(ServerCmdDef.S_PET_LEAVEFORMATION, PetLeaveFormation.Parser);
        _callback.Add(ServerCmdDef.S_PET_ASSFORMATION, PetAssistFormation.Parser);
        _callback.Add(ServerCmdDef.S_PET_LEAVEASSFORMATION, PetLeaveAssistFormation.Parser);
        _callback.Add(ServerCmdDef.S_PET_FIGHT, PetFight.Parser);
        _callback.Add(ServerCmdDef.S_PET_FORMATION_UPLV, PetFormationUpLv.Parser);
        _callback.Add(ServerCmdDef.S_PET_SKILL_LIST, PetSkillList.Parser);
        _callback.Add(ServerCmdDef.S_PET_FORMATION_NTF, PetFormationData.Parser);
        _callback.Add(ServerCmdDef.S_PET_LOCK, PetLock.Parser);
        _callback.Add(ServerCmdDef.S_PET_SKILL_LEVEL_UP, PetSkillLevelUp.Parser);
        _callback.Add(ServerCmdDef.S_PET_FORMATION_EYE_LEVEL_UP, PetFormationEyeLevelUp.Parser);
        _callback.Add(ServerCmdDef.S_PET_FORMATION_EYE_NTF, PetFormationEyeData.Parser);
        _callback.Add(ServerCmdDef.S_PET_USE_SKILL_ACK, PetUseSkillAck.Parser);

        // 宠物技能方案
        _callback.Add(ServerCmdDef.S_PET_SKILL_SCHEME_OPT, PetSkillSchemeOpt.Parser);
        // 宠物技能出战技能
        _callback.Add(ServerCmdDef.S_PET_SKILL_DEPLOYMENT, PetSkillDeployment.Parser);

        _callback.Add(ServerCmdDef.S_SKILL_LIST, AllSkillData.Parser);
        _callback.Add(ServerCmdDef.S_SKILL_UPGRADE, SkillUpgrade.Parser);
        _callback.Add(ServerCmdDef.S_SKILL_Reset, SkillReset.Parser);
        _callback.Add(ServerCmdDef.S_SKILL_LEARN, SkillLearn.Parser);
        _callback.Add(ServerCmdDef.S_SKILL_DELETE, SkillDel.Parser);

        _callback.Add(ServerCmdDef.S_SKILL_SCHEME_OPT, SkillSchemeOpt.Parser);
        _callback.Add(ServerCmdDef.S_SKILL_SCHEME_ALL, AllSkillScheme.Parser);
        _callback.Add(ServerCmdDef.S_SKILL_SCHEME_ONE, OneSkillScheme.Parser);
        _callback.Add(ServerCmdDef.S_SKILL_DEPLOYMENT, SkillDeployment.Parser);

        _callback.Add(ServerCmdDef.USEITEM_ACK, UseItem.Parser);
        _callback.Add(ServerCmdDef.PECK_ITEM_ACK, Peck.Parser);
        // Null parser: listeners for S_CLEAR_PACK are called with a null message.
        _callback.Add(ServerCmdDef.S_CLEAR_PACK, null);
        _callback.Add(ServerCmdDef.S_DELETE_ITEM_ACK, DeleteItem.Parser);
        _callback.Add(ServerCmdDef.TAKEBACK_ITEM, DeductItem.Parser);
        _callback.Add(ServerCmdDef.ITEM_PROPERTY_CHANGE, ItemProperChange.Parser);
        _callback.Add(ServerCmdDef.ITEM_INTO_PACKAGE, ItemIntoPackage.Parser);
        _callback.Add(ServerCmdDef.S_USE_ITEM_EFFECT, UseItemEffect.Parser);
        _callback.Add(ServerCmdDef.S_ALLOTSTATUSPOINT, AllotStatusPoint.Parser);
        _callback.Add(ServerCmdDef.SPLIT_ITEM_ACK, SplitItem.Parser);
        _callback.Add(ServerCmdDef.S_USEITEMS_ACK, BatchUseItem.Parser);
        _callback.Add(ServerCmdDef.ALL_TASK, AllTask.Parser);
        // The type is written with its namespace to choose the NetCmd TaskOpt explicitly among the
        // imported namespaces.
        _callback.Add(ServerCmdDef.TASK_OPT, NetCmd.TaskOpt.Parser);
        _callback.Add(ServerCmdDef.S_ALL_CANACCEPT_TASK, AllCanAcceptTask.Parser);
        _callback.Add(ServerCmdDef.S_TASK_FINISH, FulfilTask.Parser);
        // Finish, accept and abandon all arrive as FulfilTask. The three command ids are the only
        // thing that tells them apart for a listener.
        _callback.Add(ServerCmdDef.S_TASK_ACCEPT, FulfilTask.Parser);
        _callback.Add(ServerCmdDef.S_TASK_ABANDON, FulfilTask.Parser);
        // Null parser: the acknowledgement is broadcast as null.
        _callback.Add(ServerCmdDef.S_TASK_GIVE_ITEM_ACK, null);
        _callback.Add(ServerCmdDef.S_BESTRONGER_GET_PRIZE, BeStrongerGetPrize.Parser);
        _callback.Add(ServerCmdDef.S_BESTRONGER_GET_ACHIVE, BeStrongerGetAchive.Parser);
        _callback.Add(ServerCmdDef.S_ITEM_TASK_REWARD, CommonReward.Parser);
        _callback.Add(ServerCmdDef.ROLE_INFO, RequestRoleInfo.Parser);
        _callback.Add(ServerCmdDef.NPC_TELL, NpcCommand.Parser);
        // NPC_CLOSE has no body parser, so its listeners get null.
        _callback.Add(ServerCmdDef.NPC_CLOSE, null);
        _callback.Add(ServerCmdDef.S_RELATION_INFO, RelationInfo.Parser);
        _callback.Add(ServerCmdDef.S_DELETE_RELATION, DelRelation.Parser);
        _callback.Add(ServerCmdDef.S_ADD_RELATION, AddRelation.Parser);
        _callback.Add(ServerCmdDef.S_RELATION_ERRCODE, FriendErr.Parser);
        _callback.Add(ServerCmdDef.S_RELATION_FIND, RelationData.Parser);
        _callback.Add(ServerCmdDef.S_GREET_INFO, GreetPlayerlist.Parser);
        _callback.Add(ServerCmdDef.S_JUMPGS, JumpGs.Parser);


        //排行榜
        _callback.Add(ServerCmdDef.S_RANK_CLICK_LIKE, CSRankClickLike.Parser);
        _callback.Add(ServerCmdDef.S_RANK_COMBAT_SHINE_RES, CombatAndShineRankList.Parser);

        //技能炼制
        _callback.Add(ServerCmdDef.S_TECH_COMPOSE_ACK, TechComposeReq.Parser);
        _callback.Add(ServerCmdDef.S_TECH_DATA_NTF, TechData.Parser);

        // 组队
        _callback.Add(ServerCmdDef.S_NEWTEAM_CREATE, NewTeamCreateReq.Parser);
        // The apply result and S_NEWTEAM_CAPTION_APPROVE_REQ both decode as
        // NewTeamApplyCaptionApproveReq.
        _callback.Add(ServerCmdDef.S_NEWTEAM_APPLY, NewTeamApplyCaptionApproveReq.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_INVITE, NewTeamInviteReq.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_KICK, NewTeamKick.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_LEAVE, NewTeamLeave.Parser);
        // Clearing team info reuses the NewTeamLeave parser, so the same listener code can serve
        // both commands if it is registered for both ids.
        _callback.Add(ServerCmdDef.S_CLEAR_TEAM_INFO, NewTeamLeave.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_CAPTION_CONFIRM, NewTeamApplyCaptionApproveConfirm.Parser);
        // The full member list and S_NEWTEAM_UPDATE_NTF share NewTeamAllMemberNtf.
        _callback.Add(ServerCmdDef.S_NEWTEAM_GET_TEAMINFO, NewTeamAllMemberNtf.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_GET_TEAMLIST, GetNewTeamList.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_GET_NEARBY_TEAMLIST, GetNearbyTeamList.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_BRO_INVITE, NewTeamBrocastInvite.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_CHANG, NewTeamChangeTeam.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_CAPTION_APPROVE_REQ, NewTeamApplyCaptionApproveReq.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_ADDMEMBER_NTF, NewTeamAddMemberNtf.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_DELMEMBER_NTF, NewTeamDelMemberNtf.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_UPDATE_NTF, NewTeamAllMemberNtf.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_BRO_INVITE_NTF, NewTeamBrocastInvite.Parser);
        // Three commands decode as NewTeamInviteReq: S_NEWTEAM_INVITE, this notification and
        // S_NEWTEAM_INVITECREATE.
        _callback.Add(ServerCmdDef.S_NEWTEAM_INVITE_NTF, NewTeamInviteReq.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_INVITECREATE, NewTeamInviteReq.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_AGREEDMREQ, NewTeamAgreeDMReq.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_AGREEDMNTF, NewTeamAgreeDMRes.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_UPDATE_MEMBER_NTF, TeamMemberInfoChange.Parser);

        //副本
        _callback.Add(ServerCmdDef.S_COUNTDOWN, CountDown.Parser);
        _callback.Add(ServerCmdDef.S_DUPLICATE_PLAN_INFO, DuplicationInfo.Parser);
        _callback.Add(ServerCmdDef.S_DUPLICATE_DATE, DuplicationDate.Parser);
        _callback.Add(ServerCmdDef.S_DUPLICATE_DATE_LIST, DuplicationDateList.Parser);
        _callback.Add(ServerCmdDef.S_DUPLICATE_OPTACK, DuplicationOpt.Parser);
        _callback.Add(ServerCmdDef.S_DUPLICATE_SETTLEMENT, DuplicationSettlement.Parser);
        _callback.Add(ServerCmdDef.S_SWEEPING_DUP_RES, SweepingDup.Parser);
        _callback.Add(ServerCmdDef.S_ADD_DUP_NUM, AddDupNumList.Parser);
        _callback.Add(ServerCmdDef.S_GET_OFFLINE_DATA, GetOfflineRelationInfo.Parser);

        //队长转让
        _callback.Add(ServerCmdDef.S_NEWTEAM_TRANSFERCAPTION_ACK, NewTeamTransferCaption.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_CAPTIONCHANGE_NTF, NewTeamTransferCaptionNtf.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_FOLLOWCAPTION, NewTeamFollowCaption.Parser);
        _callback.Add(ServerCmdDef.S_CALL_TEAMMATE, NewTeamCallMemberReq.Parser);
        // The call-teammate notification and S_NEWTEAM_CALLMEMBER_ACK share NewTeamCallMemberAck.
        _callback.Add(ServerCmdDef.S_CALL_TEAMMATE_NTF, NewTeamCallMemberAck.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_CALLMEMBER_ACK, NewTeamCallMemberAck.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_TARGETLIST_ACK, NewTeamGetTargetList.Parser);

        //一键转队长
        _callback.Add(ServerCmdDef.S_NEWTEAM_APPLY_TOBE_MASTER_ACK, NewTeamToBeMasterReq.Parser);
        // The master-confirm notification uses the same NewTeamToBeMasterReq parser as the apply
        // acknowledgement above it.
        _callback.Add(ServerCmdDef.S_NEWTEAM_APPLY_TOBE_MASTER_MASTER_CONFIRM_NTF, NewTeamToBeMasterReq.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_APPLY_TOBE_MASTER_MASTER_CONFIRM_ACK, NewTeamToBeMasterConform.Parser);

        //组队副本
        _callback.Add(ServerCmdDef.S_DUP_DIRECT_LIST, DupDirectList.Parser);

        // 行会新功能
        _callback.Add(ServerCmdDef.S_NEWGUILD_CREATE_ACK, NewCreateGuild.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_DISSOLVE_ACK, NewGuildDissove.Parser);
        // Dissolve and cancel-dissolve acknowledgements both parse as NewGuildDissove.
        _callback.Add(ServerCmdDef.S_NEWGUILD_CANCELDISSOLVE_ACK, NewGuildDissove.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_GETLIST_NTF, NewGuildGetList.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_APPLYJOIN_ACK, NewGuildApplyJoin.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_APPLYINFO_NTF, NewGuildApplyInfo.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_MASTERAPPROVE_CONFIRM, NewGuildApproveConfirm.Parser);
        // The approve request and its acknowledgement share NewGuildApproveConfirm.
        _callback.Add(ServerCmdDef.S_NEWGUILD_MASTERAPPROVE_CONFIRM_ACK, NewGuildApproveConfirm.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_SETDUTY_ACK, NewGuildSetDuty.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_LEAVE_ACK, NewGuildLeave.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_KICK_ACK, NewGuildKick.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_ADDMEMBER_NTF, NewGuildAddMember.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_DELMEMEBER_NTF, NewGuildDelMember.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_MEMBERUPDATE_NTF, NewGuildMemberUpdate.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_DELGUILD_NTF, NewGuildDelGuild.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_GUILDUPDATE_NTF, NewGuildGuildUpdate.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_GUILDFULL_NTF, NewGuildData.Parser);
        // Guild-full and my-guild notifications both carry NewGuildData.
        _callback.Add(ServerCmdDef.S_NEWGUILD_MYGUILD_NTF, NewGuildData.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_GET_ACK, NewGuildGet.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_SETAUTH_ACK, NewGuildSetAuth.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_MEMBERLIST_NTF, NewGuildMemeberList.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_MEMBERLIST_ACK, NewGuildGetMemeber.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_EVENT_NTF, NewGuildEventList.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_EVENT_ACK, NewGuildGetEvent.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_PRAYORDONATE_ACK, NewGuildPrayOrDonate.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_BUILDUPLV_ACK, NewGuildBuildUpLv.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_LEARN_SKILL_ACK, NewGuildLearnSkill.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_BUY_BUFF_ACK, NewGuildBuyBuff.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_SET_AUTO_BUFF_ACK, NewGuildSetBuffAuto.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_BUY_SHOP_ITEM_ACK, NewGuildBuyShopItem.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_CALLMEMBER, NewGuildCallMemberReq.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_CALLMEMBERNTF, NewGuildCallMemberAck.Parser);
        // S_NEWGUILD_CALLMEMBERNTF and this acknowledgement share NewGuildCallMemberAck.
        _callback.Add(ServerCmdDef.S_NEWGUILD_CALLMEMBERACK, NewGuildCallMemberAck.Parser);

        _callback.Add(ServerCmdDef.S_NEWGUILD_SET_NOTICE_ACK, NewGuildSetNotice.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_CALLMEMBER_CD_NTF, NewGuildCallMemberCD.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_INVITEJOIN_ACK, NewGuildInvite.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_INVITEJOIN_NTF, NewGuildInviteNtf.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_INVITECONFORM_ACK, NewGuildInviteConform.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_SET_ATTR_ACK, NewGuildSetAttr.Parser);

        // 行会宴会
        _callback.Add(ServerCmdDef.S_NEWGUILD_DINNER_PREPARE_ACK, NewGuildDinnerPrepareReq.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_DINNER_JOIN_ACK, NewGuildJoinDinner.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_DINNER_INVITEJOIN, NewGuildJoinDinner.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_DINNER_OPT_ACK, NewGuildDinnerOpt.Parser);

        // 行会战
        _callback.Add(ServerCmdDef.S_NEWGUILD_DECLARE_WAR_ACK, NewGuildDeclareWar.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_GUILD_WARPOINT_NTF, NewGuildDeclareWarInfoList.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_DECLARE_WAR_INFO_ACK, NewGuildDeclareWarInfoReq.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_ENTER_GUILD_WAR_MAP_ACK, NewGuildGuildWarMapEnter.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_GUILD_WAR_MONSTER_POINT, NewGuildDeclareWarMonsterPoint.Parser);

        // 行会攻城新玩法 GVE玩法
        _callback.Add(ServerCmdDef.S_NEWGUILD_ENTER_GVE_MAP_ACK, NewGuildGVEMapEnter.Parser);
        _callback.Add(ServerCmdDef.S_GVESTATUS_NTF, GVEStateNtf.Parser);
        // Leaving the GVE map decodes with the same NewGuildGVEMapEnter parser as entering it.
        _callback.Add(ServerCmdDef.S_NEWGUILD_LEAVE_GVE_MAP_ACK, NewGuildGVEMapEnter.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_GUILD_WAR_RES_NTF, GVGResNtf.Parser);
        _callback.Add(ServerCmdDef.S_NEWGUILD_GUILD_FINISH_GVE_NTF, GveFinishInfoNtf.Parser);

        // 世界BOSS
        _callback.Add(ServerCmdDef.S_GLOBALBOSS_TRANS_MAP_ACK, GlobalBossTransMap.Parser);
        _callback.Add(ServerCmdDef.S_GLOBAL_BOSS_REFRESH, GlobalBossRefreshInfo.Parser);

        //通用排行榜
        _callback.Add(ServerCmdDef.S_GENERALRANK_ACK, GeneralRankList.Parser);
        //玩家登录获取自设数据
        _callback.Add(ServerCmdDef.S_SaveSelfDataAck, SelfDefData.Parser);

        // 行会攻城 购买积分
        _callback.Add(ServerCmdDef.S_GUILD_BUY_OKLA_SCORE_ACK, BuyGuildOklaScore.Parser);

        //激活码
        _callback.Add(ServerCmdDef.S_ACTIVECODE, ActiveCode.Parser);

        //一次性礼包
        _callback.Add(ServerCmdDef.S_GETONETIMEREWARD_ACK, UINT_32.Parser);

        // 地图坐标
        _callback.Add(ServerCmdDef.S_MAP_MESTER_POS, MapMesterPos.Parser);

        //--商城
        _callback.Add(ServerCmdDef.S_MALL_BUY_SHOP, MallBuyShop.Parser);
        // Four shop-related counters share MallBuyNumberInfo: both shop buy-number commands, the
        // daily shop count, and NEW_SHOPNPC_MYBUYLIST. S_SEASON_SHOP_LIMIT_BUY_INFO also uses it.
        _callback.Add(ServerCmdDef.S_SHOP_BUY_NUMBER, MallBuyNumberInfo.Parser);
        _callback.Add(ServerCmdDef.S_RMBSHOP_BUY_NUMBER, MallBuyNumberInfo.Parser);

        //--每日限购
        _callback.Add(ServerCmdDef.S_BUY_DAILY_SHOP_ITEM_ACK, BuyDailyShopItem.Parser);
        _callback.Add(ServerCmdDef.S_DAILYSHOP_BUY_NUMBER, MallBuyNumberInfo.Parser);

        //--程序客户端NPC按次数购买
        _callback.Add(ServerCmdDef.NEW_SHOPNPC_MYBUYLIST, MallBuyNumberInfo.Parser);
        _callback.Add(ServerCmdDef.NEW_SHOPNPC_BUY_RET, NpcShopBuy.Parser);

        //符文协议
        _callback.Add(ServerCmdDef.S_RUNE_ENGRAVE_ACK, RuneEngrave.Parser);
        _callback.Add(ServerCmdDef.S_RUNE_UPLV_ACK, RuneUpLv.Parser);
        _callback.Add(ServerCmdDef.S_RUNE_SPLIT_ACK, RuneSplit.Parser);
        _callback.Add(ServerCmdDef.S_RUNE_DATA_NTF, RuneTabList.Parser);
        _callback.Add(ServerCmdDef.S_RUNE_UNENGRAVE_ACK, RuneUnEngrave.Parser);
        //符文合成
        _callback.Add(ServerCmdDef.S_RUNE_COMPOSITE_ACK, RuneComposite.Parser);

        // 装备强化
        _callback.Add(ServerCmdDef.S_EQUIPSTRENGTHEN_RET, EquipStrengthen.Parser);
        _callback.Add(ServerCmdDef.S_EQUIP_LVLUPSTAR, EquipLvlupStar.Parser);
        _callback.Add(ServerCmdDef.S_EQUIP_HELMETISSHOW, ShowHelmet.Parser);
        _callback.Add(ServerCmdDef.S_EQUIP_ADDTO_RET, EquipStrengthen.Parser);
        _callback.Add(ServerCmdDef.S_EQUIP_STRENGTHEN_ACK, EquipStrengthen.Parser);

        //---------------------------------邮箱-------------------------------------
        {
            //多邮件列表
            _callback.Add(ServerCmdDef.S_EMAIL_LIST, GetEmailList.Parser);
            //更新邮件接受状态
            _callback.Add(ServerCmdDef.S_MEAIL_UPDATE, MeailStatus.Parser);
            //邮件详细信息
            _callback.Add(ServerCmdDef.S_EMAIL_INFO, MeailInfo.Parser);
            //删除邮件
            _callback.Add(ServerCmdDef.S_MEAIL_DELETE, DeleteMailRes.Parser);
            //新邮件
            _callback.Add(ServerCmdDef.S_NEW_MEAIL, SingleEmail.Parser);
        }

        //---------------------------------解锁奖励-------------------------------------
        {
            //单条解锁奖励全信息
            _callback.Add(ServerCmdDef.S_UNLOCK_REWARD_INFO, ALLUnlockRewardInfo.Parser);
            //领取解锁奖励ACK
            _callback.Add(ServerCmdDef.S_UNLOCK_REWARD_RESULT, UnlockRewardReq.Parser);

            //--等级礼包
            _callback.Add(ServerCmdDef.S_LEVEL_GIFT_INFO, LevelGiftInfo.Parser);
            // Level gift info and its acknowledgement use different message types, LevelGiftInfo
            // and LevelGifts.
            _callback.Add(ServerCmdDef.S_LEVEL_GIFT_ACK, LevelGifts.Parser);
        }

        // 领取哒灯镇一扫光奖励
        _callback.Add(ServerCmdDef.S_GET_TOWER_SAODANGAWARD_ACK, GetTowerSaoDangAward.Parser);

        //---------------------称号-------------------------
        _callback.Add(ServerCmdDef.S_NEWTITLE_GETLIST_ACK, NewTitleList.Parser);
        _callback.Add(ServerCmdDef.S_NEWTITLE_WEAR_ACK, NewTitleWear.Parser);
        // Wear and unwear acknowledgements share NewTitleWear.
        _callback.Add(ServerCmdDef.S_NEWTITLE_UNWEAR_ACK, NewTitleWear.Parser);
        //--快速完成赏金任务次数
        _callback.Add(ServerCmdDef.S_BOUNTYTASK_QUICKFINISH_RES, BountyTaskQuickFinish.Parser);
        //--请求已完成的赏金任务信息
        _callback.Add(ServerCmdDef.S_BOUNTYTASK_FINISHT_TIMES_RES, BountyTaskFinishInfo.Parser);
        //--提升赏金任务次数
        _callback.Add(ServerCmdDef.S_BOUNTYTASK_BUY_TIMES_RES, BuyBountyTaskTimesAck.Parser);

        //---------------------功能预览&冒险之路-------------------------
        {
            //功能预览数据回应
            _callback.Add(ServerCmdDef.S_GUIDE_DATA_NTF, GuideData.Parser);
            //领取功能预览ACK
            _callback.Add(ServerCmdDef.S_GET_GUIDE_REWARD_ACK, GetGuideReward.Parser);
            //--日程活动
            _callback.Add(ServerCmdDef.S_GUIDE_SCHEDULE_INFO, ScheduleInfo.Parser);
            _callback.Add(ServerCmdDef.S_GET_GUIDE_SCHEDULE_ACK, GetScheduleAward.Parser);
            //--預約活動
            _callback.Add(ServerCmdDef.S_BOOK_DAILY_ACTIVITY_ACK, BookDailyActivity.Parser);
            _callback.Add(ServerCmdDef.S_CANCEL_BOOK_DAILY_ACTIVITY_ACK, CancelBookDailyActivity.Parser);
            _callback.Add(ServerCmdDef.S_BOOK_DAILY_ACTIVITY_NTF, BookDailyActivityData.Parser);
        }

        //首次活动,七日登录
        _callback.Add(ServerCmdDef.S_DAYSSIGN_ACK, EverydaySign.Parser);
        _callback.Add(ServerCmdDef.S_DAYSSIGN_LIST, ALLEverydaySignInfo.Parser);

        // 传送点传送消息
        _callback.Add(ServerCmdDef.S_QUICK_TRANS, QuickTrans.Parser);

        // 改名
        _callback.Add(ServerCmdDef.S_CHANGE_OF_NAME_RES, CChangeOfName.Parser);

        // 团队pvp玩法，射塔
        _callback.Add(ServerCmdDef.S_MVPISLAND_MONSTER_ACK, PvpMonsterInfoReq.Parser);
        _callback.Add(ServerCmdDef.S_MVP_ISLAND_MONSTERPOINT_NTF, PvpMonsterPos.Parser);

        //充值
        _callback.Add(ServerCmdDef.S_FIRSTRECHARGE_ACK, FirstChargeAck.Parser);
        _callback.Add(ServerCmdDef.S_FIRST_CHARGE_REWARD_STATE, FirstChargeDirPurDate.Parser);
        _callback.Add(ServerCmdDef.S_CHARGE_GIFT, ChargeGiftList.Parser);

        // 月卡
        _callback.Add(ServerCmdDef.S_MONTHCARD_GET_LIST_RES, MonthCardListNotify.Parser);
        _callback.Add(ServerCmdDef.S_MONTHCARD_GET_PRIZE_RES, GetMonthCardPrize.Parser);

        //--在线免费奖励最新活动
        _callback.Add(ServerCmdDef.S_ONLINE_TIME_RESULT, OnlinePrizeReq.Parser);

        //--宝物工坊
        _callback.Add(ServerCmdDef.S_MONSTER_INVADE_LIST, TreasureWorkshopInfo.Parser);
        _callback.Add(ServerCmdDef.S_MONSTER_INVADE_INFO, TreasureWorkshopList.Parser);
        _callback.Add(ServerCmdDef.S_TREASURE_WORKSHOP_OPT, TreasureWorkshopOpt.Parser);

        //--战令
        _callback.Add(ServerCmdDef.S_WAR_ORDER_DATA, WarOrderInfo.Parser);

        // 通行证
        _callback.Add(ServerCmdDef.S_PASSPORT_BUYEXP_ACK, PassPortBuyExp.Parser);
        _callback.Add(ServerCmdDef.S_PASSPORT_GETREWARD_ACK, PassPortGetReward.Parser);
        _callback.Add(ServerCmdDef.S_PASSPORT_GETTASKREWARD_ACK, PassPortGetTaskReward.Parser);
        _callback.Add(ServerCmdDef.S_PASSPORT_DATA_NTF, PassPortData.Parser);
        _callback.Add(ServerCmdDef.S_PASSPORT_CONFIG_NTF, PassPortConfig.Parser);
        // 通行证2
        _callback.Add(ServerCmdDef.S_PASSPORT_BUYEXP_V2_ACK, PassPortBuyExp.Parser);
        _callback.Add(ServerCmdDef.S_PASSPORT_GETREWARD_V2_ACK, PassPortGetReward.Parser);
        _callback.Add(ServerCmdDef.S_PASSPORT_GETTASKREWARD_V2_ACK, PassPortGetTaskReward.Parser);
        _callback.Add(ServerCmdDef.S_PASSPORT_DATA_V2_NTF, PassPortData.Parser);
        _callback.Add(ServerCmdDef.S_PASSPORT_CONFIG_V2_NTF, PassPortConfig.Parser);

        //---------------------攻击模式-------------------------
        _callback.Add(ServerCmdDef.S_ATTACK_MODE, SetAttackMode.Parser);
        //--取得物品列表
        _callback.Add(ServerCmdDef.S_GET_ITEM_LIST, GetItemList.Parser);
        //--地图攻略信息
        _callback.Add(ServerCmdDef.S_AREA_CONQUER_OPT, AreaConquerOpt.Parser);
        //--boss刷新
        _callback.Add(ServerCmdDef.S_AC_MONSTER_REFRES, ACMonsterRefresh.Parser);
        _callback.Add(ServerCmdDef.S_AC_MONSTER_REFRESH_LIST, ACMonsterRefreshList.Parser);

        //---------------------赛季-------------------------
        _callback.Add(ServerCmdDef.S_SEASON_INFO, SeasonInfo.Parser);
        _callback.Add(ServerCmdDef.S_SEASON_SHOP_LIMIT_BUY_INFO, MallBuyNumberInfo.Parser);
        _callback.Add(ServerCmdDef.S_SEASON_SHOP_BUY_ITEM, BuySeasonShopItem.Parser);

        //成就
        _callback.Add(ServerCmdDef.S_ACHIEVEMENT_ALL_DATA, AllAchievementData.Parser);
        _callback.Add(ServerCmdDef.S_ACHIEVEMENT_TASK_DATA, AchievementData.Parser);
        _callback.Add(ServerCmdDef.S_ACHIEVEMENT_OPT, AchievementOpt.Parser);

        //勋章技能
        _callback.Add(ServerCmdDef.S_TALENT_LEARN, MedalDecorateLearnSkill.Parser);
        _callback.Add(ServerCmdDef.S_TALENT_GET_BUFF, MedalDecorateGetBuff.Parser);
        _callback.Add(ServerCmdDef.S_TALENT_RESET_SKILL, MedalDecorateResetSkill.Parser);

        //游戏盒子
        _callback.Add(ServerCmdDef.S_GAMEBOX_OPT, GameBoxGetOpt.Parser);

        //衣柜
        _callback.Add(ServerCmdDef.S_DRESSROOM_DATA, DressRoomData.Parser);
        _callback.Add(ServerCmdDef.S_DRESS_SAVE_APPEAR_ACK, SaveDressAppr.Parser);
        _callback.Add(ServerCmdDef.S_DRESS_SHINE_UPLV_ACK, ShineUpLv.Parser);
        _callback.Add(ServerCmdDef.S_DRESSPACKAGE_ITEMLIST, DressPakageItem.Parser);
        _callback.Add(ServerCmdDef.S_BADGE_UPLEVEL_ACK, BadgeUp.Parser);


        //兑换码
        _callback.Add(ServerCmdDef.S_GENERAL_SERVER_CODE_NTF, GeneralCode.Parser);
        // Three code-related commands decode as GeneralCode.
        _callback.Add(ServerCmdDef.S_GENERAL_SERVER_CODE_NTF2, GeneralCode.Parser);
        _callback.Add(ServerCmdDef.S_GENERAL_SERVER_CODE_NEW, GeneralCode.Parser);

        //星盘
        _callback.Add(ServerCmdDef.S_CONSTELLATION_UP_STAR_ACK, UpConstellationStarAck.Parser);
        _callback.Add(ServerCmdDef.S_CONSTELLATION_INFO_UPDATE, ConstellationStarUpdate.Parser);

        //---------------------地域战-------------------------
        _callback.Add(ServerCmdDef.S_GUILD_SEASON_DUP_OPT, GuildSeasonDupOpt.Parser);
        _callback.Add(ServerCmdDef.S_TERRITORY_DUP_OPT, TerritoryDupOpt.Parser);
        _callback.Add(ServerCmdDef.S_TERRITORY_OPT, TerritoryOpt.Parser);
        _callback.Add(ServerCmdDef.S_TERRITORY_WAR_OPT, TerritoryWarOpt.Parser);
        _callback.Add(ServerCmdDef.S_TERRITORY_WAR_INFO, TerritoryWarInfo.Parser);
        _callback.Add(ServerCmdDef.S_OBSTACLE_APPEAR, ObstacleAppear.Parser);
        _callback.Add(ServerCmdDef.S_OBSTACLE_APPEAR_LIST, ObstacleAppearList.Parser);
        _callback.Add(ServerCmdDef.S_TERRITORY_WAR_NPC_STATE, TerritoryWarNpc.Parser);
        _callback.Add(ServerCmdDef.S_TERRITORY_WAR_MONSTER_LIST, TerritoryWarMonsterList.Parser);
        // NPC state and NPC deletion both parse as TerritoryWarNpc.
        _callback.Add(ServerCmdDef.S_TERRITORY_WAR_NPC_DEL, TerritoryWarNpc.Parser);
        _callback.Add(ServerCmdDef.S_TERRITORY_WAR_SETTLEMENT, TerritoryWarSettlement.Parser);
        _callback.Add(ServerCmdDef.S_TERRITORY_WAR_PLAYER_INFO, TerritoryWarPlayerInfo.Parser);
        // The serial-kill info shares TerritoryWarPlayerInfo with the player info command.
        _callback.Add(ServerCmdDef.S_TERRITORY_WAR_SERIAL_KILL_INFO, TerritoryWarPlayerInfo.Parser);
        _callback.Add(ServerCmdDef.S_TERRITORY_STRATEGY_USE_RESP, UseTerritoryStrategy.Parser);
        _callback.Add(ServerCmdDef.S_BUY_TERRITORY_WAR_SHOP_GOODS, BuyTerWarShopGoods.Parser);
        _callback.Add(ServerCmdDef.S_TERRITORY_WAR_BUFF_LIST, TerritoryWarBuffList.Parser);
        // The strategy notification and confirmation reuse UseTerritoryStrategy, which is the same
        // parser as the strategy response.
        _callback.Add(ServerCmdDef.S_TERRITORY_STRATEGY_USE_NTF, UseTerritoryStrategy.Parser);
        _callback.Add(ServerCmdDef.S_TERRITORY_STRATEGY_USE_CFM, UseTerritoryStrategy.Parser);
        _callback.Add(ServerCmdDef.S_MILITARY_RANK_INFO, MilitaryRankInfo.Parser);
        //符文之城包赚币
        _callback.Add(ServerCmdDef.S_ZHAOCAIMAO_EXCHANGE_ACK, ZhaoCaiMaoExchange.Parser);
        //特权卡领取奖励
        _callback.Add(ServerCmdDef.S_PRIVILEGE_GETPRIZE_ACK, PriVilegeGetPrize.Parser);
        //每日特惠
        _callback.Add(ServerCmdDef.S_DAILY_RECHARGE_INFO, DailyRechargeInfo.Parser);
        _callback.Add(ServerCmdDef.S_DAILY_RECHARGE_ACK, DailyRecharges.Parser);
        // 每日特惠2
        _callback.Add(ServerCmdDef.S_DAILY_RECHARGE_V2_INFO, DailyRechargeInfo.Parser);
        // The V2 daily recharge commands reuse the V1 parsers.
        _callback.Add(ServerCmdDef.S_DAILY_RECHARGE_V2_ACK, DailyRecharges.Parser);
        //成长基金
        _callback.Add(ServerCmdDef.S_GROWTHFUND_GET_LIST_RES, GrowthFundInfo.Parser);
        _callback.Add(ServerCmdDef.S_GROWTHFUND_GET_PRIZE_RES, GetGrowthFundPrize.Parser);
        // 0元购
        _callback.Add(ServerCmdDef.S_ZERO_BUY_INFO_STATE, ZeroBuyInfoData.Parser);
        // 糖果屋
        _callback.Add(ServerCmdDef.S_CANDY_HOUSE_DATE, CandyHouseDate.Parser);
        // 限时特惠
        _callback.Add(ServerCmdDef.S_DISCOUNT_GIFT_INFO, DiscountGiftInfo.Parser);
        _callback.Add(ServerCmdDef.S_DISCOUNT_GIFT_ACK, DiscountGiftBuyAck.Parser);
        //--申请队长职位
        _callback.Add(ServerCmdDef.S_NEWTEAM_APPLY_CAPTION, NewTeamApplyCaption.Parser);
        _callback.Add(ServerCmdDef.S_NEWTEAM_HANDLE_APPLY_CAPTION, NewTeamHandleApplyCaption.Parser);
        _callback.Add(ServerCmdDef.S_GET_HURT_LIST, HurtRank.Parser);
        //--请求投票任务
        _callback.Add(ServerCmdDef.S_ROLLTASKNEW_INFO, RollTaskNew.Parser);

        //技能姿态
        _callback.Add(ServerCmdDef.S_POSTURE_ALL, AllPosture.Parser);
        _callback.Add(ServerCmdDef.S_POSTURE_ONE, OnePosture.Parser);
        _callback.Add(ServerCmdDef.S_POSTURE_UPGRADE, PostureUpgrade.Parser);
        _callback.Add(ServerCmdDef.S_POSTURE_SWITCH_SKILL, PostureSwitch.Parser);
        _callback.Add(ServerCmdDef.S_POSTURE_RESET, PostureResetSlot.Parser);

        //每日特权礼包
        _callback.Add(ServerCmdDef.S_DAILY_GIFT_INFO, DailyGiftInfo.Parser);
        _callback.Add(ServerCmdDef.S_DAILY_GIFT_ACK, DailyGifts.Parser);

        // 每日特权礼包2
        _callback.Add(ServerCmdDef.S_DAILY_GIFT_V2_INFO, DailyGiftInfo.Parser);
        // The V2 daily gift commands reuse DailyGiftInfo and DailyGifts.
        _callback.Add(ServerCmdDef.S_DAILY_GIFT_V2_ACK, DailyGifts.Parser);

        //--金装
        _callback.Add(ServerCmdDef.S_GOLDEQUIP_ALLDATA, GoldEquipAllData.Parser);
        _callback.Add(ServerCmdDef.S_GOLDEQUIP_EQUIP, GoldEquipPutOn.Parser);
        _callback.Add(ServerCmdDef.S_GOLDEQUIP_UNEQUIP, GoldEquipTackOff.Parser);
        _callback.Add(ServerCmdDef.S_GOLDEQUIP_STRENGTHEN, GoldEquipStrengthen.Parser);
        _callback.Add(ServerCmdDef.S_GOLDEQUIP_AWAKEN, GoldEquipAwaken.Parser);
        _callback.Add(ServerCmdDef.S_GOLDEQUIP_ILLUSION_UPGRADE, GoldEquipIllusionUpgrade.Parser);
        _callback.Add(ServerCmdDef.S_GOLDEQUIP_SPILIT, GoldEquipSplit.Parser);
        _callback.Add(ServerCmdDef.S_GOLDEQUIP_REFINE, GoldEquipRefine.Parser);
        _callback.Add(ServerCmdDef.S_GOLDEQUIP_REFINE_REPLACE, GoldEquipRefineReplace.Parser);
        _callback.Add(ServerCmdDef.S_GOLDEQUIP_UNLOCKSLOT, GoldEquipUnlockSlot.Parser);

        //--限时充值
        _callback.Add(ServerCmdDef.S_TIMELIMIT_RECHARGE_INFO, TimeLimitRechargeInfo.Parser);
        _callback.Add(ServerCmdDef.S_TIMELIMIT_RECHARGE_ACK, TimeLimitRecharges.Parser);

        //--周末转盘
        _callback.Add(ServerCmdDef.S_WEEKENDTURN_V2_ACKACK, WeedendTurnReq.Parser);
        _callback.Add(ServerCmdDef.S_WEEKENDTURN_DRAWLIST_V2_ACK, WeedendTurnDrawList.Parser);
        _callback.Add(ServerCmdDef.S_WEEKEND_REWARD_V2_REQ, WeedendTurnReward.Parser);

        //--特权
        _callback.Add(ServerCmdDef.S_PRIVILEGE_LIST, PrivilegeList.Parser);
        _callback.Add(ServerCmdDef.S_GETFREEPRIVILEGE_ACK, GetFreePrivilege.Parser);
        // The buff acknowledgement shares PriVilegeGetPrize with S_PRIVILEGE_GETPRIZE_ACK.
        _callback.Add(ServerCmdDef.S_PRIVILEGE_GETBUFF_ACK, PriVilegeGetPrize.Parser);

        //--自动回收物品
        _callback.Add(ServerCmdDef.S_AUTOTIDY_PAKAGE_ITEM_ACK, null);
        // 随身仓库使用属性随机强化降级道具
        _callback.Add(ServerCmdDef.S_EQUIP_STRENGTHEN_DOWNGRADE, RandomStrengthenDowngrade.Parser);

        //--自动回收
        _callback.Add(ServerCmdDef.S_AUTO_RECYCLING_SET, AutoRecyclingItems.Parser);
        _callback.Add(ServerCmdDef.S_AUTORECYCLING_SETTINGS, AutoRecyclingSettings.Parser);
        _callback.Add(ServerCmdDef.S_AUTO_RECYCLING_ITEM_NTF, AutoRecyclingItemTips.Parser);
        // 云手机
        _callback.Add(ServerCmdDef.S_CLOUD_MOBILE_CODE, CloudMobileCode.Parser);

        _callback.Add(ServerCmdDef.S_UPGRADE_TREASURE_PRIZELIST, UpgradeTreasurePrizeList.Parser);

        // 1分钱
        _callback.Add(ServerCmdDef.S_SPECIAL_GIFT_INFO, SpecialGiftInfo.Parser);
        _callback.Add(ServerCmdDef.S_SPECIAL_GIFT_ACK, SpecialGift.Parser);

        // 新汤汤乐
        _callback.Add(ServerCmdDef.S_NEW_TTL_INFO, NewTaoTaoLeInfoList.Parser);
        _callback.Add(ServerCmdDef.S_NEW_TTL_RET, NewTaoTaoLeRet.Parser);

        //--大传奇开启状态（冰雪大陆）
        _callback.Add(ServerCmdDef.S_NOTIFY_DIRECT_OPT, DirectOpt.Parser);
        // This command shares DupDirectList with S_DUP_DIRECT_LIST.
        _callback.Add(ServerCmdDef.S_GET_DIRECT_LIST, DupDirectList.Parser);

        // 冰雪大陆
        _callback.Add(ServerCmdDef.S_GET_PLAYER_POS, PlayerPos.Parser);
        _callback.Add(ServerCmdDef.S_GET_PLAYER_POS_LIST, PlayerPosList.Parser);
        // Deleting a player position reuses PlayerPos, the same type as S_GET_PLAYER_POS.
        _callback.Add(ServerCmdDef.S_DEL_PLAYER_POS, PlayerPos.Parser);

        //七日充值
        _callback.Add(ServerCmdDef.S_NEW_SEVENDAY_RECHARGE, NewSevenDayRechargeInfo.Parser);
        _callback.Add(ServerCmdDef.S_SEVENDAY_RECHARGE_ACK, SevenDayRecharges.Parser);

        //坐骑列表
        _callback.Add(ServerCmdDef.S_RIDING_ALL_DATA, RidingData.Parser);
        _callback.Add(ServerCmdDef.S_RIDING_GET_MOUNTS, RidingGetMounts.Parser);
        _callback.Add(ServerCmdDef.S_RIDING_RIDE_ACK, RidingOpt.Parser);
        // Ride, unride, set-frequently and fly-status commands all parse as RidingOpt.
        _callback.Add(ServerCmdDef.S_RIDING_UNRIDE_ACK, RidingOpt.Parser);
        _callback.Add(ServerCmdDef.S_RIDING_SET_FREQUENTLY_ACK, RidingOpt.Parser);
        _callback.Add(ServerCmdDef.S_RIDING_UPGRADE_ACK, RidingUpgrade.Parser);
        _callback.Add(ServerCmdDef.S_RIDING_BOOK_UPGRADE_ACK, RidingUpgrade.Parser);
        _callback.Add(ServerCmdDef.S_RIDING_SET_FLY_STATUS, RidingOpt.Parser);

        // 祈福
        _callback.Add(ServerCmdDef.S_PRAY_DATE, PrayDate.Parser);
        _callback.Add(ServerCmdDef.S_PRAY_ITEM, PrayItemList.Parser);
        _callback.Add(ServerCmdDef.S_PRAY_ACK, PrayRes.Parser);

        // 仓库系统
        _callback.Add(ServerCmdDef.S_STORAGEITEM, StorageItem.Parser);
        _callback.Add(ServerCmdDef.S_ITEM_STORED_ACK, PackageToStorage.Parser);
        _callback.Add(ServerCmdDef.S_ITEM_TAKEN_ACK, StorageToPackage.Parser);
        // Null parser: listeners are called with null.
        _callback.Add(ServerCmdDef.S_AUTOTIDY_STORAGE_ITEM_ACK, null);
        _callback.Add(ServerCmdDef.S_UNLOCK_STORAGE, UnlockPackage.Parser);

        // 行会召唤魔物
        _callback.Add(ServerCmdDef.S_GUILD_SUMMON_MONSTER_ACK, GuildSummonMonster.Parser);

        // 节日冲榜奖励
        _callback.Add(ServerCmdDef.S_FESTIVAL_REWARD_ACK, FestivalRewards.Parser);
        _callback.Add(ServerCmdDef.S_FESTIVAL_REWARD_LIST, FestivalRewardList.Parser);

        //--周末限时寻宝
        _callback.Add(ServerCmdDef.S_CIRCLE_ACTIVITIES_DRAW_INFO, CircleActivitiesDrawState.Parser);
        _callback.Add(ServerCmdDef.S_CIRCLE_ACTIVITIES_DRAW_ACK, CircleActivitiesDraw.Parser);

        // 行会好友
        _callback.Add(ServerCmdDef.S_GUILD_FRIEND_ACK, GuildFriend.Parser);
        _callback.Add(ServerCmdDef.S_GUILD_FRIEND_LIST, GuildFriendInfoList.Parser);

        //七日追购2

        _callback.Add(ServerCmdDef.S_NEW_SEVENDAY_RECHARGE_V2, NewSevenDayRechargeInfo.Parser);
        // The V2 seven-day recharge commands share parsers with the first version.
        _callback.Add(ServerCmdDef.S_SEVENDAY_RECHARGE_ACK_V2, SevenDayRecharges.Parser);

        //--皇家钱庄
        _callback.Add(ServerCmdDef.S_QIKAS_INFO, QikasData.Parser);
        // Both the info and the award acknowledgement carry QikasData.
        _callback.Add(ServerCmdDef.S_QIKAS_AWARD_ACK, QikasData.Parser);

        //--参加参与怪物远征
        _callback.Add(ServerCmdDef.S_GET_REF_MONSTER_ACTIVITY_INFO, RefMonsterActivityInfo.Parser);

        //碎片镶嵌
        _callback.Add(ServerCmdDef.S_FRAGMENTINLAY_ALLDATA, FragmentInlayAllData.Parser);
        _callback.Add(ServerCmdDef.S_FRAGMENTINLAY_UNLOCK_HOLE, FragmentInlayUnlockHole.Parser);
        _callback.Add(ServerCmdDef.S_FRAGMENTINLAY_INLAY, FragmentInlayReplace.Parser);
        _callback.Add(ServerCmdDef.S_FRAGMENTINLAY_UNMOUNT, FragmentInlayUnmount.Parser);
        _callback.Add(ServerCmdDef.S_FRAGMENTINLAY_COMPOSITE, FragmentInlayComposite.Parser);
        // 碎片道具包
        _callback.Add(ServerCmdDef.S_FRAGMENT_PKG, PakageItem.Parser);
        // Null parser: listeners are called with null.
        _callback.Add(ServerCmdDef.S_TIDY_FRAGMENT_PKG, null);

        //纯净奥卡图
        _callback.Add(ServerCmdDef.S_PURIFY_OKLA_OPT_RESP, PurifyOklaOpt.Parser);

        //红点协议
        _callback.Add(ServerCmdDef.S_RED_DOT_NOTICE, RedDotNotice.Parser);

        //优化要塞新协议
        _callback.Add(ServerCmdDef.S_CHALLENGER_FORTRESS_SELECT_BORN_ITEM, ChallengerFortressSelectBornItem.Parser);
        _callback.Add(ServerCmdDef.S_CHALLENGER_FORTRESS_SELECT_SAFE_RANGE, ChallengerFortressSafeRange.Parser);
        _callback.Add(ServerCmdDef.S_CHALLENGER_FORTRESS_SELECT_STAGE_DATA, ChallengerFortressStage.Parser);
        _callback.Add(ServerCmdDef.S_CHALLENGER_FORTRESS_COLLECT, ChallengerFortressCollect.Parser);
        _callback.Add(ServerCmdDef.S_CHALLENGER_FORTRESS_TEAMDATA, ChallengerFortressTeam.Parser);
        _callback.Add(ServerCmdDef.S_CHALLENGER_FORTRESS_ROLEDATA, ChallengerFortressPlayerData.Parser);
        _callback.Add(ServerCmdDef.S_CHALLENGER_FORTRESS_SETTLEMENT, ChallengerFortressSettlement.Parser);
        // The remaining-team count arrives as a bare UINT_32 wrapper message rather than a
        // dedicated type.
        _callback.Add(ServerCmdDef.S_CHALLENGER_FORTRESS_REMAINING_TEAMS, UINT_32.Parser);
        _callback.Add(ServerCmdDef.S_CHALLENGER_FORTRESS_AIRDROP, ChallengerFortressAirDrop.Parser);
        _callback.Add(ServerCmdDef.S_CHALLENGER_FORTRESS_SELECT_OBSERVE, ChallengerFortressSelectObserve.Parser);

        //--金装
        _callback.Add(ServerCmdDef.S_CHALLENGEREQUIP_ALLDATA, ChallengerEquipAllData.Parser);
        _callback.Add(ServerCmdDef.S_CHALLENGEREQUIP_EQUIP, ChallengerEquipPutOn.Parser);
        _callback.Add(ServerCmdDef.S_CHALLENGEREQUIP_UNEQUIP, ChallengerEquipTackOff.Parser);
        _callback.Add(ServerCmdDef.S_CHALLENGEREQUIP_STRENGTHEN, ChallengerEquipStrengthen.Parser);
        _callback.Add(ServerCmdDef.S_CHALLENGEREQUIP_AWAKEN, ChallengerEquipAwaken.Parser);
        _callback.Add(ServerCmdDef.S_CHALLENGEREQUIP_ILLUSION_UPGRADE, ChallengerEquipIllusionUpgrade.Parser);
        _callback.Add(ServerCmdDef.S_CHALLENGEREQUIP_SPILIT, ChallengerEquipSplit.Parser);
        _callback.Add(ServerCmdDef.S_CHALLENGEREQUIP_REFINE, ChallengerEquipRefine.Parser);
        _callback.Add(ServerCmdDef.S_CHALLENGEREQUIP_REFINE_REPLACE, ChallengerEquipRefineReplace.Parser);
        _callback.Add(ServerCmdDef.S_CHALLENGEREQUIP_UNLOCKSLOT, ChallengerEquipUnlockSlot.Parser);

        //极限挑战宾果卡
        _callback.Add(ServerCmdDef.S_BINGGO_INFO, BingGoData.Parser);
        // The award acknowledgement returns the full BingGoData, the same type as the info
        // command.
        _callback.Add(ServerCmdDef.S_BINGGO_AWARD_ACK, BingGoData.Parser);

        //--翅膀
        _callback.Add(ServerCmdDef.S_WING_ALL_DATA, WingData.Parser);
        _callback.Add(ServerCmdDef.S_WING_GET_NEW, WingGetNew.Parser);
        _callback.Add(ServerCmdDef.S_WING_PUTON_ACK, WingOpt.Parser);
        _callback.Add(ServerCmdDef.S_WING_GETOFF_ACK, WingOpt.Parser);
        _callback.Add(ServerCmdDef.S_WING_UPGRADE_ACK, WingUpgrade.Parser);
        // Fly, land and skill-reset acknowledgements each carry only an INT message.
        _callback.Add(ServerCmdDef.S_WING_FLY_ACK, INT.Parser);
        _callback.Add(ServerCmdDef.S_WING_LAND_ACK, INT.Parser);
        // Up-star and book-upgrade acknowledgements reuse WingUpgrade.
        _callback.Add(ServerCmdDef.S_WING_UPSTAR_ACK, WingUpgrade.Parser);
        _callback.Add(ServerCmdDef.S_WING_BOOK_UPGRADE_ACK, WingUpgrade.Parser);
        _callback.Add(ServerCmdDef.S_WING_SET_FREQUENTLY_ACK, WingOpt.Parser);
        _callback.Add(ServerCmdDef.S_WING_LIFTOFF, WingLiftoff.Parser);
        _callback.Add(ServerCmdDef.S_WING_SKILL_UPGRADE_ACK, WingSkillUpgrade.Parser);
        _callback.Add(ServerCmdDef.S_WING_SKILL_RESET_ACK, INT.Parser);
        _callback.Add(ServerCmdDef.S_WING_LUSTER_CHOOSE_MODEL_ACK, WingLusterOpt.Parser);
        _callback.Add(ServerCmdDef.S_WING_LUSTER_GET_NEW, WingGetLusterNew.Parser);
        _callback.Add(ServerCmdDef.S_WING_LUSTER_UPSTAR_ACK, WingLusterUpStar.Parser);

        //----- 翅膀2 -----
        //翅膀装备
        _callback.Add(ServerCmdDef.S_WING_EQUIP_PKG, PakageItem.Parser);
        _callback.Add(ServerCmdDef.S_WING_EQUIP_ALLDATA, WingEquipAllData.Parser);
        _callback.Add(ServerCmdDef.S_WING_EQUIP_PUTON, WingEquipPutOn.Parser);
        _callback.Add(ServerCmdDef.S_WING_EQUIP_UPGRADE, WingEquipUpgrade.Parser);
        _callback.Add(ServerCmdDef.S_WING_EQUIP_CHOOSE_RESONANCE, WingEquipOpt.Parser);
        //固定飞行配置
        _callback.Add(ServerCmdDef.S_WING_FIXED_FLY, WingFixedFly.Parser);

        // 购买记录追回
        _callback.Add(ServerCmdDef.S_REWARD_RETRIEVAL_LIST, RewardRetrievalList.Parser);
        _callback.Add(ServerCmdDef.S_REWARD_RETRIEVAL_OPT, RewardRetrievalOpt.Parser);

        // 赛季特权
        _callback.Add(ServerCmdDef.S_SEASON_PRIVILEGE_INFO, SeasonPrivilegeInfo.Parser);
        _callback.Add(ServerCmdDef.S_SEASON_PRIVILEGE_OPT_ACK, SeasonPrivilegeOpt.Parser);

        // 联赛
        _callback.Add(ServerCmdDef.S_CHAMPIONSHIP_INFO, ChampionshipInfo.Parser);
        _callback.Add(ServerCmdDef.S_CHAMPIONSHIP_PLAYER_INFO, ChampionshipPlayerInfo.Parser);
        _callback.Add(ServerCmdDef.S_CHAMPIONSHIP_OPT, ChampionshipOpt.Parser);
        _callback.Add(ServerCmdDef.S_CHAMPIONSHIP_NPC_DEL, DupChampionshipNpcInfo.Parser);
        _callback.Add(ServerCmdDef.S_CHAMPIONSHIP_STAGE_INFO, ChampionshipStageInfo.Parser);

        // 神秘商人
        _callback.Add(ServerCmdDef.S_MYSTERIOUS_MERCHANT_DATA, MysteriousMerchantData.Parser);
        _callback.Add(ServerCmdDef.S_MYSTERIOUS_MERCHANT_OPT_RESP, MysteriousMerchantOpt.Parser);

        // 贪婪天平
        _callback.Add(ServerCmdDef.S_GREED_SCALES_DATA_RESP, GreedScalesData.Parser);
        _callback.Add(ServerCmdDef.S_GREED_SCALES_DRAW_RESP, GreedScalesDraw.Parser);
        // The pool item command reuses GreedScalesData from the data response.
        _callback.Add(ServerCmdDef.S_GREED_SCALES_POOL_ITEM, GreedScalesData.Parser);
        _callback.Add(ServerCmdDef.S_GREED_SCALES_REWARD_NOTIFY, GreedScalesRewardEvent.Parser);
        // 寻宝奖励
        _callback.Add(ServerCmdDef.S_FIND_NPC_REWARD, FindNPCReward.Parser);
    }

    /// <summary>
    /// 连接服务器
    /// </summary>
    /// <param name="host"></param>
    /// <param name="port"></param>
    /// <param name="onConnect"></param>
    /// <param name="onConnectFailed"></param>
    /// <param name="onClosed"></param>
    public void Connect(string host, int port, Action onConnect, Action onConnectFailed, Action<Networks.EnumSocketError> onClosed)
    {
        // The host, port and callbacks are stored before the network is touched, so the handlers
        // below report to this call's callbacks even when the network object is being reused.
        _host = host;
        _port = port;
        _onConnect = onConnect;
        _onConnectFailed = onConnectFailed;
        _onClosed = onClosed;
        if (_tcpNetwork == null)
        {
            // Built only on the first Connect or RecodeDoReceive. The receive handler is bound
            // only here, which is why it stays attached when later Connect calls reuse the object.
            _tcpNetwork = new Networks.HjTcpNetwork(102400, 524288);
            _tcpNetwork.ReceivePkgHandle = OnReceivePackage;
        }
        // The connection handlers are reassigned on every call. They forward to the private
        // methods below, and those methods read the callback fields at the moment they fire.
        _tcpNetwork.OnConnect = OnConnect;
        _tcpNetwork.OnConnectFailed = OnConnectFailed;
        _tcpNetwork.OnClosed = OnClosed;
        // Host and port are set on each call, so a reused network connects to the newest address.
        _tcpNetwork.SetHostPort(_host, _port);
        _tcpNetwork.Connect();
    }

    /// <summary>
    /// 主动关闭
    /// </summary>
    public void Close()
    {
        // The callbacks are cleared before the network is closed. Any notice raised by this close
        // then only logs in OnClosed and does not reach the caller that asked for it.
        _onConnect = null;
        _onConnectFailed = null;
        _onClosed = null;
        if (_tcpNetwork != null)
        {
            // Close does nothing when no network was ever created. The network object is kept
            // afterward, and a new Connect reuses it.
            _tcpNetwork.Close(true);
        }
    }

    /// <summary>
    ///连接成功
    /// </summary>
    private void OnConnect()
    {
        // A null check is needed because Close clears the callback, and a connect notice may
        // arrive after that.
        if (_onConnect != null)
        {
            _onConnect.Invoke();
        }
    }

    /// <summary>
    /// 连接失败
    /// </summary>
    /// <param name="msg"></param>
    private void OnConnectFailed(string msg)
    {
        // The failure text from the network is dropped; the caller's callback takes no arguments
        // and so gets no reason.
        if (_onConnectFailed != null)
        {
            _onConnectFailed.Invoke();
        }
    }

    /// <summary>
    /// 连接中断
    /// </summary>
    /// <param name="errorCode"></param>
    /// <param name="msg"></param>
    private void OnClosed(Networks.EnumSocketError errorCode, string msg)
    {
        // The closure is always logged with its code and message, even when no caller callback is
        // set, so deliberate closes still leave a trace.
        Logger.Log("[HallConnector]Connect closed, errorCode = " + errorCode + ", msg = " + msg);
        if (_onClosed == null)
            Logger.Log("_onClosed == null");
        if (_onClosed != null)
        {
            // Only the error code reaches the caller; the message text appears in the log above.
            _onClosed(errorCode);
        }
    }

    /// <summary>
    /// 是否连接
    /// </summary>
    /// <returns>是否连接正常</returns>
    public bool isTcpNetworkConnected()
    {
        if (_tcpNetwork == null)
        {
            // It returns false before the first Connect or RecodeDoReceive has created the
            // network.
            return false;
        }
        return _tcpNetwork.IsConnect();
    }

    /// <summary>
    /// 协议输出容器
    /// </summary>
    private Dictionary<ServerCmdDef, MessageParser> _callback = new Dictionary<ServerCmdDef, MessageParser>();

    /// <summary>
    /// 接受网络包
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="msgId"></param>
    /// <param name="msgBodyLen"></param>
    private void OnReceivePackage(byte[] msg, int msgId, int msgBodyLen)
    {
        // Packets with id 20001 are never dispatched. Their arrival only stores the seconds since
        // the last heartbeat stamp in Update into alivePing. For example, a stamp at 12.00 and
        // arrival at 12.08 gives 0.08.
        if (msgId == 20001)
        {
            alivePing = Time.time - heartTime;
            return;
        }
        // Wrapped game-server packets are unpacked here. The body starts with a 5-byte header: one
        // byte, a 2-byte command id and a 2-byte body length. The protobuf payload follows.
        if (msgId == CliGgProto.MessageID["GS_GG_CLI_MSG"])
        {
            // Reset first, because SendGSMessage writes its frames into the same buffer.
            _netData.Reset();
            _netData.Prepare(msg, msgBodyLen);
            byte isBinary = _netData.ReadByte();
            // From here on msgId is the inner command id, not the wrapper id. Logging, the table
            // lookup and ProtoBroadcast all use the inner id.
            msgId = _netData.ReadShort();

            //还没进入游戏
            if (isEnterGame == false)
            {
                // Dropped packets are logged only in the editor, so in a build they vanish
                // silently until isEnterGame is set.
                if (UnityEngine.Application.isEditor)
                {
                    Logger.LogDebugColor($"未进入游戏，抛弃协议({(ServerCmdDef)msgId}|{msgId})", "#00ffff");
                }
                return;
            }
            // The length field is converted from network byte order before it is compared. It must
            // equal the body length minus the 5 header bytes. For example, msgBodyLen 25 needs a
            // length of 20, and any other value drops the packet with no log.
            ushort len = (ushort)IPAddress.NetworkToHostOrder((short)_netData.ReadUShort());
            if (len != msgBodyLen - 5)
            {
                return;
            }
            MessageParser parser;
            // Commands missing from _callback go to the else branch, which at most logs an error.
            // A known command always leads to a broadcast, even when its parser is null.
            if (_callback.TryGetValue((ServerCmdDef)msgId, out parser))
            {
                // These are the payload bytes read from _netData after the header.
                byte[] buff = _netData.readBufs(); ;
                IMessage obj;
                if (parser == null)
                {
                    obj = null;

                    // Null-parser commands are logged as null only when proto logging is on and
                    // not globally disabled.
                    if (DeveloperMode.isNoPrintAllProtoLog == false && (DeveloperMode.isPrintAllProtoLog || DeveloperMode.isPrintProtoLog))
                    {
                        Logger.LogDebug($"收到协议({(ServerCmdDef)msgId}|{msgId}):null");
                    }
                }
                else
                {
                    // Google.Protobuf throws on a malformed body. The exception leaves this method
                    // before ProtoBroadcast, so listeners see nothing for that packet.
                    obj = parser.ParseFrom(buff);

                    if (DeveloperMode.isNoPrintAllProtoLog == false)
                    {
                        // isNoPrintAllProtoLog overrides everything. isPrintAllProtoLog logs every
                        // parsed command, while isPrintProtoLog alone skips these seven commands.
                        if (DeveloperMode.isPrintAllProtoLog || (DeveloperMode.isPrintProtoLog && (msgId != (int)ServerCmdDef.OBJ_APPEAR
                            && msgId != (int)ServerCmdDef.OBJ_DISAPPEAR
                            && msgId != (int)ServerCmdDef.OBJ_MOVE
                            && msgId != (int)ServerCmdDef.OBJ_DIE
                            && msgId != (int)ServerCmdDef.S_OBJ_HURT
                            && msgId != (int)ServerCmdDef.HP_MP_CHANGE
                            && msgId != (int)ServerCmdDef.APPEAR_MAP_PROPERTY)))
                        {
                            // The message's ToString output, which Google.Protobuf renders as
                            // JSON, is re-indented by ConvertJsonString so the log is readable.
                            Logger.LogDebug($"收到协议({(ServerCmdDef)msgId}|{msgId}):{ConvertJsonString(obj.ToString())}");
                        }
                    }
                }
                // Listeners get the inner command id as a string key and either the parsed message
                // or null.
                ProtoBroadcast(msgId, obj);
            }
            else
            {
                // An unknown command is reported only in the editor, outside design projects, and
                // only when its id is not in _unuseServerProto. In all other cases it is dropped
                // silently.
                if (Application.isEditor && !ResLoadConfig.isDesignProject && !_unuseServerProto.Contains(msgId))
                {
                    Logger.LogError($"收到未处理的协议({(ServerCmdDef)msgId}|{msgId})");
                }
            }
        }
        else
        {
            // Packets that are not wrapped for the game server skip the isEnterGame gate and the
            // length check.
            if (DeveloperMode.isNoPrintAllProtoLog == false)
            {
                if (DeveloperMode.isPrintAllProtoLog || DeveloperMode.isPrintProtoLog)
                {
                    Logger.LogDebug($"收到协议({msgId})");
                }
            }
            // CliGgProto.decode turns the raw bytes into client data. The result is wrapped in
            // CliData so it can travel through the same IMessage broadcast, keyed by the outer
            // packet id.
            CliData data = new CliData(CliGgProto.decode(msgId, msg, msgBodyLen));
            ProtoBroadcast(msgId, data);
        }
    }

    /// <summary>
    /// It feeds recorded bytes into the network object. If the network does not exist yet, it is
    /// created with the same sizes and the same OnReceivePackage binding as Connect, but no
    /// connection is opened.
    /// </summary>
    public void RecodeDoReceive(byte[] data)
    {
        if (_tcpNetwork == null)
        {
            _tcpNetwork = new Networks.HjTcpNetwork(102400, 524288);
            _tcpNetwork.ReceivePkgHandle = OnReceivePackage;
        }
        _tcpNetwork.RecodeDoReceive(data);
    }

    /// <summary>
    /// The pause flag only stops Update from pumping the network. Heartbeats keep being sent while
    /// connected, and both send methods still transmit.
    /// </summary>
    private bool _isPause = false;
    public bool isPause { get { return _isPause; } }

    /// <summary>
    /// 暂停/恢复处理协议
    /// </summary>
    /// <param name="isPause"></param>
    public void PauseHandleReceiveData(bool isPause)
    {
        // The flag is always overwritten and the new state logged, even when it is unchanged.
        _isPause = isPause;
        if (_isPause)
        {
            Logger.Log("暂停处理协议");
        }
        else
        {
            Logger.Log("恢复处理协议");
        }
    }

    /// <summary>
    /// Time.time when the last heartbeat was sent. It starts at 0, so the first heartbeat goes out
    /// once the game clock passes three seconds while connected.
    /// </summary>
    private float heartTime;
    /// <summary>
    /// Seconds between the latest heartbeat stamp and the most recent 20001 packet. It stays 0
    /// until one arrives, and GetPing returns it as is.
    /// </summary>
    private float alivePing;

    /// <summary>
    /// 每帧刷新
    /// </summary>
    public void Update()
    {
        if (_tcpNetwork != null)
        {
            // While paused, UpdateNetwork is skipped, so received data is not handled until
            // PauseHandleReceiveData(false) is called.
            if (_isPause == false)
                _tcpNetwork.UpdateNetwork();
            if (_tcpNetwork.IsConnect())
            {
                // A heartbeat is sent when more than three seconds have passed since the last one.
                // For example, a last send at 7.1 and a frame at 10.2 gives 3.1, so a heartbeat
                // goes out and heartTime becomes 10.2.
                if (Time.time - heartTime > 3)
                {
                    // The stamp is taken before sending, so the 20001 handler measures from this
                    // moment.
                    heartTime = Time.time;
                    //发送发送心跳
                    LoginModule.Instance.sendBeatHeart();
                }
            }
        }
    }

    #endregion

    #region "事件委托"

    /// <summary>
    /// 收到网络协议
    /// </summary>
    /// <param name="e_type"></param>
    /// <param name="e_listener"></param>
    public void AddProtoListener(ServerCmdDef e_type, Action<IMessage> e_listener = null)
    {
        // The key is the command's integer value as a decimal string, the same form ProtoBroadcast
        // uses. Registering with the enum or with the int overload therefore reaches the same
        // listeners; for example, id 123 becomes "123".
        net_message_center.AddListener(((int)e_type).ToString(), e_listener);
    }

    /// <summary>
    ///收到网络协议
    /// </summary>
    /// <param name="e_type"></param>
    /// <param name="e_listener"></param>
    public void AddProtoListener(int e_type, Action<IMessage> e_listener = null)
    {
        // An int id makes the same key as its ServerCmdDef value, so this overload can register
        // for the CliData packets that OnReceivePackage broadcasts under their outer id.
        net_message_center.AddListener(e_type.ToString(), e_listener);
    }

    /// <summary>
    /// 移除服务器事件
    /// </summary> 
    public void RemoveProtoListener(ServerCmdDef e_type, Action<IMessage> e_listener = null)
    {
        // Removal uses the same string key as registration. A listener added through the int
        // overload can be removed here by casting its id to ServerCmdDef.
        net_message_center.RemoveListener(((int)e_type).ToString(), e_listener);
    }

    /// <summary>
    /// 触发协议事件
    /// </summary>
    /// <param name="e_type"></param>
    /// <param name="param"></param>
    public void ProtoBroadcast(int e_type, IMessage param)
    {
        // Both parsed game-server messages and CliData wrappers go through this method. Any caller
        // can also use it to replay a message to local listeners without network traffic.
        net_message_center.Broadcast(e_type.ToString(), param);
    }

    /// <summary>
    /// 发送协议
    /// </summary>
    /// <param name="msgId"></param>
    /// <param name="msg_bytes"></param>
    /// <param name="isLog"></param>
    public void ExSendMessage(string msgId, byte[] msg_bytes, bool isLog = true)
    {
        // The bytes are sent exactly as given, with no framing added. Nothing is sent during
        // record playback or while disconnected, and the caller gets no signal in either case.
        if (DeveloperMode.isPlayingRecord)
            return;
        if (_tcpNetwork == null || !_tcpNetwork.IsConnect())
            return;

        if (DeveloperMode.isNoPrintAllProtoLog == false)
        {
            if (DeveloperMode.isPrintAllProtoLog || DeveloperMode.isPrintProtoLog)
            {
                // msgId is used only for this log line; an empty string suppresses it.
                if (msgId != "")
                    Logger.LogDebug($"发送协议({msgId})");
            }
        }

        _tcpNetwork.SendMessage(msg_bytes, isLog);
    }

    /// <summary>
    /// 发送协议到gs
    /// </summary>
    /// <param name="msgId"></param>
    /// <param name="msg"></param>
    /// <param name="msgType"></param>
    public void SendGSMessage(ClientCmdDef msgId, IMessage msg = null, int msgType = 0)
    {
        // Like ExSendMessage, it silently does nothing during record playback or without a
        // connected network.
        if (DeveloperMode.isPlayingRecord)
            return;
        if (_tcpNetwork == null || !_tcpNetwork.IsConnect())
            return;

        if (DeveloperMode.isNoPrintAllProtoLog == false)
        {
            // The server-time request and MOVE are logged only under isPrintAllProtoLog, because
            // they are left out of the ordinary proto log.
            if (DeveloperMode.isPrintAllProtoLog || (DeveloperMode.isPrintProtoLog && msgId != ClientCmdDef.C_SERVER_TIME_REQ && msgId != ClientCmdDef.MOVE))
            {
                if (msg != null)
                    Logger.LogDebug($"发送协议({msgId}|{(int)msgId}):{ConvertJsonString(msg.ToString())}");
                else
                    Logger.LogDebug($"发送协议({msgId}|{(int)msgId})");
            }
        }

        // The frame is a short wrapper id, a short length equal to the body size plus 5, three
        // bytes (0, 0, msgType), a short command id, a short body length, and then the body. For
        // example, a 20-byte body gives a length field of 25 and a body length of 20.
        int msgLength;
        if (msg != null)
        {
            // ToByteArray produces the payload, and CalculateSize gives its byte count for the
            // length fields.
            byte[] body = msg.ToByteArray();
            int bodyLen = msg.CalculateSize();
            msgLength = bodyLen + 5;
            // Reset discards whatever the receive path left in the shared buffer, so ToBytes below
            // yields only this frame.
            _netData.Reset();
            _netData.WriteShort((short)(CliGgProto.MessageID["CLI_GG_GS_MSG"]));
            // The lengths are cast to short, so a body larger than 32767 minus 5 bytes wraps to a
            // negative value in the frame.
            _netData.WriteShort((short)msgLength);
            _netData.WriteByte(0);
            _netData.WriteByte(0);
            // msgType is cast to byte, so only its low eight bits are sent; the default 0 is used
            // when the caller gives none.
            _netData.WriteByte((byte)msgType);

            // The command id is written as a short after the type byte, in the order the header
            // layout above requires.
            _netData.WriteShort((short)(int)msgId);
            _netData.WriteShort((short)bodyLen);
            _netData.WriteBytes(body);

            _tcpNetwork.SendMessage(_netData.ToBytes(), true);
        }
        else
        {
            // With no message the frame keeps the same header, with a length of 5 and a body
            // length of 0, and no payload bytes follow.
            msgLength = 5;
            _netData.Reset();
            _netData.WriteShort((short)(CliGgProto.MessageID["CLI_GG_GS_MSG"]));
            _netData.WriteShort((short)msgLength);
            _netData.WriteByte(0);
            _netData.WriteByte(0);
            _netData.WriteByte((byte)msgType);
            _netData.WriteShort((short)(int)msgId);
            _netData.WriteShort(0);

            _tcpNetwork.SendMessage(_netData.ToBytes(), true);
        }
    }

    /// <summary>
    /// It re-indents a JSON string for logging. The input is parsed into a Newtonsoft object and
    /// written back with four-space indentation. Malformed JSON makes Deserialize throw, which
    /// propagates to the logging caller.
    /// </summary>
    public static string ConvertJsonString(string str)
    {
        //格式化json字符串  

        JsonSerializer serializer = new JsonSerializer();

        TextReader tr = new StringReader(str);

        JsonTextReader jtr = new JsonTextReader(tr);

        // Deserialize yields null for a JSON null, and in that case the original string is
        // returned unchanged.
        object obj = serializer.Deserialize(jtr);

        if (obj != null)
        {

            StringWriter textWriter = new StringWriter();

            // Indented formatting with four spaces puts each property on its own line. For
            // example, {"a":1} becomes three lines, with "a": 1 indented by four spaces.
            JsonTextWriter jsonWriter = new JsonTextWriter(textWriter)
            {

                Formatting = Newtonsoft.Json.Formatting.Indented,
                Indentation = 4,
                IndentChar = ' '
            };

            serializer.Serialize(jsonWriter, obj);

            return textWriter.ToString();

        }

        else
        {

            return str;

        }
    }

    public float GetPing()
    {
        // It returns the value in seconds, as measured in OnReceivePackage. It reads 0 until the
        // first 20001 packet arrives.
        return alivePing;
    }

    #endregion

    public void SetParam(byte byBa, byte bySe, byte byCh)
    {
        // The three bytes are passed straight to the network. Before the network exists the call
        // does nothing, and the values are not stored for later.
        _tcpNetwork?.SetParam(byBa, bySe, byCh);
    }

    /// <summary>
    /// Command ids whose arrival without a table entry should not log the editor error in
    /// OnReceivePackage. Contains scans the list, and nothing else reads it.
    /// </summary>
    private readonly List<int> _unuseServerProto = new List<int>
    {
        120,
        131,
        146,
        153,
        154,
        155,
        164,
        175,
        246,
        249,
        255,
        256,
        305,
        415,
        520,
        528,
        622,
        623,
        624,
        655,
        670,
        902,
        903,
        904,
        907,
        908,
        911,
        912,
        926,
        929,
        953,
        1063,
        1071,
        1073,
        1093,
        1094,
        1096,
        1113,
        1114,
        1116,
        1122,
        1141,
        1143,
        1147,
        1148,
        1150,
        1170,
        1207,
        1272,
        1278,
        1288,
        1289,
        1308,
        1309,
        1311,
        1321,
        1328,
        1331,
        1340,
        1351,
        1353,
        1365,
        1431,
        1432,

        157,
        1591,
    };
}
