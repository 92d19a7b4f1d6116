/*
 * Client-side bridge between the game server's character protocol and the local scene. Init
 * registers one handler per server command, and each handler decodes its message, finds the
 * affected Entity through CharManager and updates its components, HeroModel data or the UI. The
 * Send methods build request messages and send them, and the matching Ack handlers settle whatever
 * the request left pending. Several pairs share state across calls: _protoIndex numbers outgoing
 * moves, _tempAttackSkillId remembers the last attack sent so a failed ATTACK_ACK can be blamed on
 * it, and _isSendMapTrans stays true from a portal request until its ack or the next map
 * appearance. Positions travel as integers scaled by 10000, with Unity's y (height) mapped to the
 * H field and Unity's z mapped to the Y field.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Google.Protobuf;
using System.Collections.Generic;
using NetCmd;
using Module.Info;

public class CharModule : Singleton<CharModule>
{
    public void StartUp()
    {
    }

    /// <summary>
    /// Debug switch, set once through GMNoDelayHurt and never cleared here; while true, OnObjHurt
    /// applies damage at once instead of passing it to the attacker's ComSkill for timed display.
    /// </summary>
    private static bool _isGMNoDelayHurt;

    /// <summary>
    /// Running counter behind GetProtoIndex; because it is pre-incremented, the first index handed
    /// out is 1 and 0 is never used.
    /// </summary>
    private int _protoIndex = 0;
    /// <summary>
    /// True from SendMapTrans until either OnTransMapAck or OnAppearMapProperty clears it, so
    /// callers can tell that a portal request is still outstanding.
    /// </summary>
    private bool _isSendMapTrans;
    /// <summary>
    /// Holds only the skill id of the most recent SendAttack. OnAttackAck reads it on failure
    /// because the failure reply is not read for a skill id, so with two attacks in flight a
    /// failure is charged to the later one.
    /// </summary>
    private int _tempAttackSkillId;

    public static void GMNoDelayHurt()
    {
        _isGMNoDelayHurt = true;
    }

    /// <summary>
    /// Must run before any of these commands arrive, since an unregistered command never reaches
    /// this class. HERO_PROPERTY_CHANGE and OBJ_APPEARANCE_CHANGE share OnPropertyChange, so
    /// appearance updates follow the same property pipeline.
    /// </summary>
    public override void Init()
    {
        //-------------------------------------
        //----------- 协议监听
        //-------------------------------------
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_TRANS_MAP_ACK, OnTransMapAck);				// 发送传送点请求返回
        HallConnector.Instance.AddProtoListener(ServerCmdDef.APPEAR_MAP_PROPERTY, OnAppearMapProperty);		// 出现地图属性
        HallConnector.Instance.AddProtoListener(ServerCmdDef.HERO_DATA_INFO, OnHeroData);				// 角色属性信息
        HallConnector.Instance.AddProtoListener(ServerCmdDef.OBJ_APPEAR, OnObjAppear);					// 对象出现
        HallConnector.Instance.AddProtoListener(ServerCmdDef.OBJ_DISAPPEAR, OnDisObjAppear);				// 对象消失
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_NAME_COLOR, OnNameColor);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.OBJ_MOVE, OnObjMove);						// 玩家移动
        HallConnector.Instance.AddProtoListener(ServerCmdDef.MOVE_ACK, OnMoveAck);						// N方向移动移动(弹回 用)
        HallConnector.Instance.AddProtoListener(ServerCmdDef.OBJ_ATTACK, OnObjAttack);					// 玩家攻击
        HallConnector.Instance.AddProtoListener(ServerCmdDef.ATTACK_ACK, OnAttackAck);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_OBJ_HURT, OnObjHurt);						// 对象受伤
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_OBJ_HURT_DELAY_INFO_NTF, OnObjDelayHurtInfo);			// 对象受伤列表 延迟
        HallConnector.Instance.AddProtoListener(ServerCmdDef.OBJ_DIE, OnObjDie);					// 对象死亡
        HallConnector.Instance.AddProtoListener(ServerCmdDef.RELIVE_ACK, OnReliveAck);					// 复活返回
        HallConnector.Instance.AddProtoListener(ServerCmdDef.PICKUP_ITEM, OnPickUpAck);					// 拾取应答
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_OBJ_PICKUP, OnObjPickUp);					// 对象捡起
        HallConnector.Instance.AddProtoListener(ServerCmdDef.HERO_PROPERTY_CHANGE, OnPropertyChange);				// 属性改变
        HallConnector.Instance.AddProtoListener(ServerCmdDef.OBJ_APPEARANCE_CHANGE, OnPropertyChange);				// 外观属性修改
        HallConnector.Instance.AddProtoListener(ServerCmdDef.HP_MP_CHANGE, OnHPMPChanged);					// 血蓝变化Proto 发生在有些技能升级获得新技能时 不走攻击走的这
        HallConnector.Instance.AddProtoListener(ServerCmdDef.All_BODYSTATUS, OnBuffData);					// 全部buff信息
        HallConnector.Instance.AddProtoListener(ServerCmdDef.BODYSTATUS, OnBuffChange);					// buff改变
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_EQUIP_HELMETISSHOW, OnShowHelmetAck);			// 切换头盔显示
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_QUICK_TRANS, OnQuickTrans);				// 一键传送成功
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_CHANGE_OF_NAME_RES, OnChangeNameResult);     // 改名请求回复

        HallConnector.Instance.AddProtoListener(ServerCmdDef.ROLE_INFO, OnGetRoleInfo);					// 获取角色信息
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_GET_HURT_LIST, OnHurtList);					// 伤害排行榜
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_OBSTACLE_APPEAR, OnObstacleAppear);				// 动态阻挡
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_OBSTACLE_APPEAR_LIST, OnObstacleAppearList);				// 动态阻挡列表
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_CLOUD_MOBILE_CODE, OnCloudMobileCode);				// 手机云存档验证码

        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_GET_PLAYER_POS, OnGetPlayerPos);				// 获取准备复活的坐标
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_GET_PLAYER_POS_LIST, OnGetPlayerPosList);				// 获取准备复活的坐标列表
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_DEL_PLAYER_POS, OnDeletePlayerPos);				// 删除准备复活的坐标 坐标自动刷新的时候删除

        UIMgr.Instance.AddListener(UIEventType.OnTaskStateUpdate, OnTaskStateUpdate);                                   // 任务状态更新
    }
    /// <summary>
    /// Stores the server-sent name colour as the Attr_NameColor property. The hero's copy lives in
    /// HeroModel and other entities keep theirs on ComProperty; an unknown object id is dropped
    /// silently.
    /// </summary>
    private void OnNameColor(IMessage message)
    {
        ObjNameColor proto = message as ObjNameColor;
        Entity entity = CharManager.Instance.GetAgentByObjId(proto.ObjID);
        if (entity == null)
        {
            return;
        }

        if (entity.isHero)
        {
            Singleton<HeroModel>.Instance.heroData.SetIntValue(PropCode.Attr_NameColor, proto.NameColor);

        }
        else
        {
            ComProperty comProperty = entity.GetComponent<ComProperty>();
            comProperty.propertyData.SetIntValue(PropCode.Attr_NameColor, proto.NameColor);
        }
    }

    /// <summary>
    /// Pre-increments the shared counter, so successive calls return 1, 2, 3 and so on. SendMove
    /// stamps each move with it so later server replies can be matched to a specific move.
    /// </summary>
    public int GetProtoIndex()
    {
        return ++_protoIndex;
    }

    public bool isSendMapTrans
    {
        get { return _isSendMapTrans; }
    }

    /// <summary>
    /// The grade id is cast to uint for the message; a negative int wraps to a large unsigned
    /// value.
    /// </summary>
    public void SendCloudMobileCode(int gradeID)
    {
        CloudMobileCode data = new CloudMobileCode()
        {
            GradeID = (uint)gradeID
        };

        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_CLOUD_MOBILE_CODE, data);
    }
    /// <summary>
    /// Only a non-zero Ret is acted on: its code selects a localized error text through the
    /// CloudMobileError_{0} key pattern. Success produces no client-side effect here.
    /// </summary>
    private void OnCloudMobileCode(IMessage message)
    {
        CloudMobileCode proto = (CloudMobileCode)message;
        if (proto.Ret != 0)
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(proto.Ret, "CloudMobileError_{0}");
        }
    }

    /// <summary>
    /// Raises the pending flag before sending. The transfer row is looked up first so the loading
    /// wait starts only when the portal leads to a different map code, because a same-map jump gets
    /// no scene load to end the wait. The row is dereferenced without a null check, so the id must
    /// exist in MapTransDB.
    /// </summary>
    public void SendMapTrans(int transId)
    {
        _isSendMapTrans = true;
        MapTransMeta meta = (MapTransMeta)Singleton<DaoManager>.Instance.Query(DBName.MapTransDB, transId);
        if (meta.TargetCode != meta.SourceCode)
        {
            AIModel.Instance.StartWaitLoading();
        }            
        TransMap data = new TransMap()
        {
            TransID = (uint)transId
        };
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_TRANS_MAP, data);
        Logger.LogDebug("请求进入传送门");
    }
    /// <summary>
    /// Clears the pending flag on every ack. On failure it also stops the loading wait that
    /// SendMapTrans may have started; on success the wait is left running for the map appearance
    /// and scene switch that follow.
    /// </summary>
    public void OnTransMapAck(IMessage data)
    {
        _isSendMapTrans = false;
        TransMapAck proto = data as TransMapAck;
        if (!proto.Result)
        {
            Logger.LogDebug(string.Format("进入传送门失败，id = {0}", proto.TransID));
            AIModel.Instance.StopWaitLoading();
        }
    }

    /// <summary>
    /// Unlike SendMapTrans, the loading wait starts unconditionally here, and OnQuickTrans stops it
    /// only on a failed result.
    /// </summary>
    public void SendTransmitReq(int mapId, int costType)
    {
        AIModel.Instance.StartWaitLoading(); // 一键传送等请求后P过了服务器发 OnAppearMapProperty 就拿不到超时时来杀
        var req = new QuickTrans
        {
            TransID = (uint)mapId,
            CostType = (uint)costType
        };

        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_QUICK_TRANS, req);
    }

    /// <summary>
    /// A non-zero Result selects a localized tip through QuickTransProto_{0} and ends the loading
    /// wait. On success the map panel closes and, if the convey row exists, the hero turns to face
    /// its configured Direction. Either way, when auto-fight is off, the roll-task state is reset
    /// to AutoGo.
    /// </summary>
    public void OnQuickTrans(IMessage message)
    {
        var proto = message as QuickTrans;
        if (proto != null)
        {
            if (proto.Result != 0)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get(string.Format("QuickTransProto_{0}", proto.Result)));
                Singleton<AIModel>.Instance.StopWaitLoading();
            }
            else
            {
                MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.MapView);

                ConveyMeta move_meta = (ConveyMeta)Singleton<DaoManager>.Instance.Query(DBName.ConveyDB, (int)proto.TransID);
                if (move_meta != null)
                {
                    MonoSingleton<CharManager>.Instance.GetHeroAgent()?.SetAngleY(move_meta.Direction);
                }
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.QuickTransSuc);
            }
            if (!AIManager.Instance.IsAutoFighting())
            {
                Singleton<TaskModule>.Instance.SetCurrentRollTaskState(RollTaskState.AutoGo, 0);
            }
        }
    }

    /// <summary>
    /// Sends the object id of the rename item held in the bag together with the requested name; the
    /// server decides whether the item and the name are acceptable.
    /// </summary>
    public void ReqRename(string newName)
    {
        CChangeOfName Proto = new CChangeOfName()
        {
            ItemObj = (int)Singleton<ItemModel>.Instance.GetItemObjId(Constant.ItemId.Rename),
            NewName = newName
        };
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_CHANGE_OF_NAME, Proto);
    }

    /// <summary>
    /// Only a Res of 100 counts as success and closes the rename panel. Every other value is
    /// ignored here, so no error text is shown for it.
    /// </summary>
    public void OnChangeNameResult(IMessage data)
    {
        var proto = data as CChangeOfName;
        if (proto.Res == 100)
        {
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.BagRenameView);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RenameSuccess);
        }
    }

    /// <summary>
    /// Entry point for every map change. The server map code may carry a suffix after an
    /// underscore: "abc_12" loads scene "abc" with dungeon id 12, while "abc" alone gives dungeon
    /// id 0. A non-numeric suffix makes int.Parse throw. Both pending-transfer flags are cleared
    /// first so new requests are allowed again.
    /// </summary>
    public void OnAppearMapProperty(IMessage data)
    {
        _isSendMapTrans = false;
        Singleton<DungeonModule>.Instance.isSendDungeonEnter = false;
        AppearMapProperty proto = data as AppearMapProperty;
        Logger.Log("#####出现地图->" + proto.MapCode);

        string[] args = proto.MapCode.Split("_");
        string mapCode = args[0];
        Singleton<MapModel>.Instance.SetMapCode(mapCode, proto.MapCode);

        // Checked before loading: in the Out state, arriving on a normal map or on one with no
        // metadata quits the game instead of switching scenes.
        if (Singleton<GameModule>.Instance.newVersionState == (int)EnumNewVersionState.Out)
        {
            if (Singleton<MapModel>.Instance.mapmeta == null || Singleton<MapModel>.Instance.IsNormalMap())
            {
                Singleton<GameModule>.Instance.QuitGameByNewVersion();
                return;
            }
        }

        int dungeonId = 0;
        if (args.Length >= 2)
        {
            dungeonId = int.Parse(args[1]);
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnSceneChangeBegin);
        Singleton<DungeonModel>.Instance.SetCurDungeonId(dungeonId);
        // A loading wait is started here regardless of what the transfer request started earlier.
        AIModel.Instance.StartWaitLoading();
        MonoSingleton<UIMgr>.Instance.HideUILockMask("EnterGame");
        // Everything in this callback runs after the scene has loaded, so the InEnter check below
        // sees the new map's metadata.
        LoadSceneManager.Instance.SwitchScene(mapCode, callback: () =>
         {
             MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.MainView);
             if (CharManager.Instance.GetHeroAgent() != null)
             {
                 MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpdateLoadingPrg, new UIEventParm.LoadingPrg(1f));
             }


             if (Singleton<GameModule>.Instance.newVersionState == (int)EnumNewVersionState.InEnter)
             {
                 if (Singleton<MapModel>.Instance.mapmeta == null || Singleton<MapModel>.Instance.IsNormalMap())
                 {
                     Singleton<GameModule>.Instance.QuitGameByNewVersion();
                     return;
                 }
             }

             EnumSameMode mode = (EnumSameMode)Singleton<SettingModel>.Instance.GetNumberApp(SystemType.SameModel);

             // On multiplayer maps, a player still on the Normal same-model setting is offered a
             // confirm dialog whose OK switches the setting to Ban.
             if (Singleton<MapModel>.Instance.IsMultiPlayerMap() || Singleton<MapModel>.Instance.IsMultiPlayerExMap())
             {
                 if (mode == EnumSameMode.Normal)
                 {
                     Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("Setting_10"), ()=> 
                     {
                         Singleton<SettingModel>.Instance.SetNumberApp(SystemType.SameModel, (int)EnumSameMode.Ban);
                     }, null, UIParamTipCheck.CtType.CANCEL_NO_CHECK, "", "", 0, UIParamTipCheck.KeepType.Cancel, "SameModel");
                 }
             }
         });
    }

    /// <summary>
    /// Runs the login initialisation chain once the hero's full property set arrives. InitHeroData
    /// has to come first because every later step reads heroData. Red points are then refreshed,
    /// and in record playback the SDK login report is skipped.
    /// </summary>
    public void OnHeroData(IMessage data)
    {
        ObjProperty proto = data as ObjProperty;
        Singleton<HeroModel>.Instance.InitHeroData(proto.Objprops, proto.ObjID);

        Singleton<GameModule>.Instance.SetSelfSaveData();
        Singleton<SettingModel>.Instance.LoadData();
        Singleton<AutoAttackModel>.Instance.InitData();
        Singleton<EventCenter>.Instance.Broadcast(EventEnum.GET_ROLE_INFO);
        Singleton<FunOpenManager>.Instance.UpdateAllFunOpenInfo();
        UIMgr.Instance.Broadcast(UIEventType.OnInitFunOpen);
        UpdateRedPoint();

        // Example: a recharge total of 67 refreshes the advertising list and 68 or more skips it.
        if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_RechargeTotalRMB) < 68) //超过68 本次登陆 逻辑时间点不会变
        {
            LGame.AdvertisingCheck.UpdateAdvertisingWorlds();
        }

        if (!DeveloperMode.isPlayingRecord)
        {
            PlayerPropertyData heroData = Singleton<HeroModel>.Instance.heroData;
            if (heroData != null)
            {
                var roldData = Singleton<LoginModel>.Instance.GetRoleDataByPlayerId(heroData.GetPlayerId());
                if (roldData != null)
                {
                    // The role creation time is converted from a date string to a timestamp before
                    // it is sent; the yuan bao balance is cast from the property's integer type to
                    // int.
                    MonoSingleton<SDK.SDKManager>.Instance.DoJuHeSubmitGameDataLogin(Singleton<TimeManager>.Instance.ConvertDateStringToTimestamp(roldData._szCreateTime).ToString(), heroData.GetPlayerId()
                    , heroData.GetLevel().ToString(), heroData.GetName(), GlobalVar.serverInfo.serverId.ToString(), GlobalVar.serverInfo.showName, heroData.GetGuildName(), heroData.GetCombat(), (int)heroData.GetIntValue(PropCode.Attr_YuanBao, false));
                }
                else
                {
                    Logger.LogError("登录上报数据roleData不存在");
                }
            }
            else
            {
                Logger.LogError("登录上报数据heroData不存在");
            }
        }
    }

    /// <summary>
    /// Refreshes every red-point group that depends on hero data; it is called once per
    /// HERO_DATA_INFO.
    /// </summary>
    private void UpdateRedPoint()
    {
        Singleton<RedManager>.Instance.UpdateRedType(RedEnum.EXCHANGE);
        Singleton<RedManager>.Instance.UpdateRedType(RedEnum.BAG);
        Singleton<RedManager>.Instance.UpdateRedType(RedEnum.DUNGEON);        
        Singleton<RedManager>.Instance.UpdateRedType(RedEnum.SHOP);      
        Singleton<TaoTaoModule>.Instance.UpdateRedPoint();               
        Singleton<DungeonModel>.Instance.OnTreasureBoxLevel();
        Singleton<WeChatPointGiftModel>.Instance.UpdateRedPoint();
        Singleton<FestivalActivityModel>.Instance.UpdateRedPoint();
        Singleton<FragmentInlayModel>.Instance.UpdateRedPoint();
        Singleton<RedManager>.Instance.UpdateRedType(RedEnum.ZHANDOULI);
    }

    /// <summary>
    /// Dispatches on ObjType. A Play object whose id matches the stored hero is the local hero: it
    /// merges its properties into existing heroData before CreateHero. Any other player gets a
    /// fresh PlayerPropertyData. Unknown types are only logged.
    /// </summary>
    public void OnObjAppear(IMessage data)
    {
        ObjAppear proto = data as ObjAppear;
        if (proto.ObjType == (int)ObjType.Play)
        {
            PlayerPropertyData heroData = Singleton<HeroModel>.Instance.heroData;
            if (heroData != null && heroData.ObjId == proto.ObjID)
            {

                heroData.UpdateProperties(proto.Objprops);

                // Appearance is cleared first and mask fashion applied second, because
                // MaskApprByChallenger writes only some of the slots and the rest must stay empty.
                if (Singleton<MapModel>.Instance.IsMaskModMap())
                {
                    ClearAppr(heroData);
                    SetMaskAppr(heroData);
                }         

                CharManager.Instance.CreateHero(proto, heroData);
                // Called after CreateHero so a hero who logs in already dead is put into the death
                // state on an existing agent.
                Singleton<CharModel>.Instance.DieOnLogIn();

                Singleton<EventCenter>.Instance.Broadcast(EventEnum.HeroObjAppear);
            }
            else
            {
                PlayerPropertyData playerData = new PlayerPropertyData(proto.Objprops, proto.ObjID);

                // With same-model Ban active, other players' gear and fashion ids are zeroed so
                // they render with a default look. The hero is exempt from this branch.
                if (Singleton<SettingModel>.Instance.IsSameModelBan(null, EnumSameMode.Normal))
                {
                    ClearAppr(playerData);
                }

                if (Singleton<MapModel>.Instance.IsMaskModMap())
                {
                    ClearAppr(playerData);
                    SetMaskAppr(playerData);
                }

                CharManager.Instance.CreatePlayer(proto, playerData, EnumEntityType.Normal);
            }
        }
        else if (proto.ObjType == (int)ObjType.Monster)
        {
            CharManager.Instance.CreateMonster(proto);
        }
        else if (proto.ObjType == (int)ObjType.Npc)
        {
            CharManager.Instance.CreateNpc(proto);
        }
        else if (proto.ObjType == (int)ObjType.Drop)
        {
            CharManager.Instance.CreateDrop(proto);
        }
        else if (proto.ObjType == (int)ObjType.Display)
        {
            CharManager.Instance.CreateSceneEffect(proto);
        }
        else if (proto.ObjType == (int)ObjType.Pet)
        {
            CharManager.Instance.CreatePet(proto);
        }
        else
        {
            Logger.LogError(string.Format("对象出现类型暂未支持：{0}", proto.ObjType));
        }
    }

    /// <summary>
    /// Zeroes every armour, dragon-claw, strengthen-level and fashion slot so the model falls back
    /// to its bare appearance. Wing, weapon fashion and name fields are left alone.
    /// </summary>
    private void ClearAppr(PlayerPropertyData playerData)
    {
        playerData.SetIntValue(PropCode.Attr_HelmItemID, 0, false);
        playerData.SetIntValue(PropCode.Attr_ChestItemID, 0, false);
        playerData.SetIntValue(PropCode.Attr_HandItemID, 0, false);
        playerData.SetIntValue(PropCode.Attr_PantsItemID, 0, false);
        playerData.SetIntValue(PropCode.Attr_BootsItemID, 0, false);

        playerData.SetIntValue(PropCode.Attr_DragonClawID, 0, false);

        playerData.SetIntValue(PropCode.Attr_HelmStrengthenLevel, 0, false);
        playerData.SetIntValue(PropCode.Attr_ChestStrengthenLevel, 0, false);
        playerData.SetIntValue(PropCode.Attr_HandStrengthenLevel, 0, false);
        playerData.SetIntValue(PropCode.Attr_PantsStrengthenLevel, 0, false);
        playerData.SetIntValue(PropCode.Attr_BootsStrengthenLevel, 0, false);

        playerData.SetIntValue(PropCode.Attr_DragonClawStrengthenLevel, 0, false);

        playerData.SetIntValue(PropCode.Attr_FashionTotalBodyID, 0, false);
        playerData.SetIntValue(PropCode.Attr_FashionHelmID, 0, false);
        playerData.SetIntValue(PropCode.Attr_FashionChestID, 0, false);
        playerData.SetIntValue(PropCode.Attr_FashionHandID, 0, false);
        playerData.SetIntValue(PropCode.Attr_FashionPantsID, 0, false);
        playerData.SetIntValue(PropCode.Attr_FashionBootsID, 0, false);
        playerData.SetIntValue(PropCode.Attr_FashionEffectID, 0, false);
        playerData.SetIntValue(PropCode.Attr_FashionBackID, 0, false);
    }

    /// <summary>
    /// Only challenger maps have a mask appearance; on other mask-mode maps the cleared appearance
    /// is left as it is.
    /// </summary>
    private void SetMaskAppr(PlayerPropertyData playerData)
    {
       if (Singleton<MapModel>.Instance.IsChallengerMap())
        {
            MaskApprByChallenger(playerData);
        }
    }

    /// <summary>
    /// Each Fashion entry is treated as an int array whose element 0 is a job; for matching
    /// entries, elements 1 and 4 to 9 fill body and armour fashion slots. The weapon slot reads
    /// element (weaponType % 10) + 1: weapon type 12 gives index 2 and element 3, while an index of
    /// 0 gives weapon id 0. When several entries share the job, the last one wins.
    /// </summary>
    private void MaskApprByChallenger(PlayerPropertyData playerData)
    {
        ChallengerFortressMeta serverCfg = Singleton<ChallengerModel>.Instance.GetChallengerFortressServerCfg();

        EnumJob job = playerData.GetJob(true);
        int job_ = (int)job;
        if (serverCfg != null)
        {
            foreach (var item in serverCfg.Fashion)
            {
                if (item.Value[0] == job_)
                {
                    int index = (int)playerData.GetWeaponType() % 10;
                    int weaponValue = 0;
                    if (index > 0)
                    {
                        weaponValue = item.Value[index + 1];
                    }

                    playerData.SetIntValue(PropCode.Attr_FashionTotalBodyID, item.Value[1]);
                    playerData.SetIntValue(PropCode.Attr_FashionWeaponID, weaponValue);
                    playerData.SetIntValue(PropCode.Attr_FashionHelmID, item.Value[4]);
                    playerData.SetIntValue(PropCode.Attr_FashionChestID, item.Value[5]);
                    playerData.SetIntValue(PropCode.Attr_FashionHandID, item.Value[6]);
                    playerData.SetIntValue(PropCode.Attr_FashionPantsID, item.Value[7]);
                    playerData.SetIntValue(PropCode.Attr_FashionBootsID, item.Value[8]);
                    playerData.SetIntValue(PropCode.Attr_FashionEffectID, item.Value[9]);
                }
            }
        }

        // Flight is hidden by zeroing the wing id on maps flagged as no-flying.
        if (Singleton<MapModel>.Instance.IsNoFlying())
        {
            playerData.SetIntValue(PropCode.Attr_WingID, 0);
        }

        //OtherPlayer 屏蔽黄金装备，帮会，称号
        if (Singleton<HeroModel>.Instance.heroData != null && playerData.GetPlayerId() != Singleton<HeroModel>.Instance.heroData.GetPlayerId() && Singleton<TeamModel>.Instance.GetTeamMebInfoById(playerData.GetPlayerId()) == null)
        {
            // Strangers are anonymised by team index: team index 5 yields "T1005." followed by the
            // localized suffix, and guild, rank and worn title are cleared. The hero and teammates
            // keep their real data.
            playerData.SetStrValue(PropCode.Attr_DisplayName, $"T{1000 + playerData.GetIntValue(PropCode.Attr_ChallengerTeamIndex, false)}.{LanguageManager.Get("ChallengerText_3")}");
            playerData.SetStrValue(PropCode.Attr_GuildName, string.Empty);
            playerData.SetIntValue(PropCode.Attr_MilitaryRankLevel, 0);
            playerData.SetIntValue(PropCode.Attr_Title_Wear, 0);
        }
    }

    /// <summary>
    /// Before the agent is removed, a monster that is already dead plays its death effect. A Lucky
    /// monster plays it too once its escape time is positive and no later than server time.
    /// Otherwise it simply vanishes.
    /// </summary>
    public void OnDisObjAppear(IMessage data)
    {
        ObjDisappear proto = data as ObjDisappear;
        Entity agent = CharManager.Instance.GetAgentByObjId(proto.ObjID);
        if (agent == null)
        {
            return;
        }
        if (agent.objType == ObjType.Monster)
        {
            ComMonster comMonster = agent.GetComponent<ComMonster>();
            if (comMonster.IsDead())
            {
                comMonster.PlayDieEffectAtDisAppear();
            }else if(comMonster.GetMonsterType() == EnumMonsterType.Lucky)
            {
                int escapeTime = comMonster.GetEscapeTime();
                if(escapeTime > 0 && escapeTime <= TimeManager.Instance.ServerTimeSecInt)
                {
                    comMonster.PlayDieEffectAtDisAppear();
                }
            }
        }
        CharManager.Instance.RemoveAgentById(proto.ObjID);
    }

    /// <summary>
    /// Coordinates are scaled by 10000 and truncated toward zero: x = 1.23456 becomes 12345.
    /// Rotation is brought into 0..359 for inputs from -360 upward, so -90 becomes 270. Each move
    /// takes the next shared protocol index.
    /// </summary>
    public void SendMove(EnumMoveType moveType, int rotation, Vector3 curPos, Vector3 targetPos)
    {
        ObjMove proto = new ObjMove();
        proto.MoveIndex = GetProtoIndex();
        proto.MoveType = (int)moveType;
        proto.Rotation = (rotation + 360) % 360;
        proto.NowX = (int)(curPos.x * 10000);
        proto.NowH = (int)(curPos.y * 10000);
        proto.NowY = (int)(curPos.z * 10000);
        proto.NewX = (int)(targetPos.x * 10000);
        proto.NewH = (int)(targetPos.y * 10000);
        proto.NewY = (int)(targetPos.z * 10000);
        proto.ServerTick = (ulong)TimeManager.Instance.ServerTimeSecInt;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.MOVE, proto);
    }
    /// <summary>
    /// Same encoding as SendMove, except the caller supplies the index, which lets the jump
    /// component keep its own protoIndex for matching later HP/MP updates in OnHPMPChanged.
    /// </summary>
    public void SendJump(int moveIndex, int rotation, Vector3 curPos, Vector3 targetPos)
    {
        ObjMove proto = new ObjMove();
        proto.MoveIndex = moveIndex;
        proto.MoveType = (int)EnumMoveType.JUMP;
        proto.Rotation = (rotation + 360) % 360;
        proto.NowX = (int)(curPos.x * 10000);
        proto.NowH = (int)(curPos.y * 10000);
        proto.NowY = (int)(curPos.z * 10000);
        proto.NewX = (int)(targetPos.x * 10000);
        proto.NewH = (int)(targetPos.y * 10000);
        proto.NewY = (int)(targetPos.z * 10000);
        proto.ServerTick = (ulong)TimeManager.Instance.ServerTimeSecInt;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.MOVE, proto);
    }

    /// <summary>
    /// The hero ignores its own ordinary moves because it moves locally, and only acts on
    /// server-forced types: hit-back, back, flash, charge, flying and fly-down. Other entities
    /// apply moves through their ComProtoHandler queue so moves stay in order with attacks and
    /// deaths.
    /// </summary>
    private void OnObjMove(IMessage data)
    {
        ObjMove proto = data as ObjMove;
        Entity agent = CharManager.Instance.GetAgentByObjId(proto.ObjID);
        if (agent == null||agent.isDestroy)
        {
            return;
        }

        if (agent.isHero && !DeveloperMode.isPlayingRecord)
        {
            // Observer mode overrides everything else. On a challenger map with at most one life
            // left, or in a championship battle map, the hero's camera body simply runs to the
            // server position at rate 1.
            if (Singleton<HeroModel>.Instance.IsObMod())
            {
                if (MapModel.Instance.IsChallengerMap() && Singleton<ChallengerModel>.Instance.LifeCount <= 1)
                {
                    Vector3 pos = new Vector3(proto.NewX * 0.0001f, proto.NewH * 0.0001f, proto.NewY * 0.0001f);

                    var cw = agent.GetComponent<ComMove>(false);
                    cw?.SetTargetPos(EnumMoveType.ObRun, pos, 1f);
                    return;
                }

                if (Singleton<ChampionshipsModel>.Instance.IsInChampionBattleMap())
                {
                    Vector3 pos = new Vector3(proto.NewX * 0.0001f, proto.NewH * 0.0001f, proto.NewY * 0.0001f);

                    agent.GetComponent<ComMove>(false)?.SetTargetPos(EnumMoveType.ObRun, pos, 1f);
                    return;
                }
            }

            if (proto.MoveType == (int)EnumMoveType.HIT_BACK)
            {
                Vector3 targetPos = new Vector3(proto.NewX * 0.0001f, proto.NewH * 0.0001f, proto.NewY * 0.0001f);
                agent.SetServerPos(targetPos);
                // Playback speed scales with how old the server tick is, so a late packet finishes
                // its knock-back faster.
                float speedRate = TimeManager.Instance.GetSpeedRateByServerTime(proto.ServerTick);
                agent.GetComponent<ComMove>().SetTargetPos(EnumMoveType.HIT_BACK, targetPos, speedRate);
            }
            else if (proto.MoveType == (int)EnumMoveType.BACK)
            {
                Vector3 targetPos = new Vector3(proto.NewX * 0.0001f, proto.NewH * 0.0001f, proto.NewY * 0.0001f);

                agent.SetServerPos(targetPos);
                float speedRate = TimeManager.Instance.GetSpeedRateByServerTime(proto.ServerTick);
                agent.GetComponent<ComMove>().SetTargetPos(EnumMoveType.BACK, targetPos, speedRate);
            }
            else if (proto.MoveType == (int)EnumMoveType.FLASH)
            {
                Vector3 targetPos = new Vector3(proto.NewX * 0.0001f, proto.NewH * 0.0001f, proto.NewY * 0.0001f);
                agent.GetComponent<ComSkill>().Flash(targetPos);
            }
            else if (proto.MoveType == (int)EnumMoveType.CHARGE)
            {
                Vector3 targetPos = new Vector3(proto.NewX * 0.0001f, proto.NewH * 0.0001f, proto.NewY * 0.0001f);
                agent.GetComponent<ComSkill>().Charge(targetPos);
            }
            else if (proto.MoveType == (int)EnumMoveType.FLYING)
            {
                Vector3 targetPos = new Vector3(proto.NewX * 0.0001f, proto.NewH * 0.0001f, proto.NewY * 0.0001f);
                agent.GetComponent<ComSkill>().Fly(targetPos);
            }
            else if (proto.MoveType == (int)EnumMoveType.FLYDOWN)
            {
                Vector3 targetPos = new Vector3(proto.NewX * 0.0001f, proto.NewH * 0.0001f, proto.NewY * 0.0001f);
                // During a charged skill the skill handles the landing; otherwise the dedicated
                // fly-down component plays it with the server rotation.
                if (agent.GetComponent<ComSkill>().isEnable && agent.GetComponent<ComSkill>().isSkillCharge())
                {
                    agent.GetComponent<ComSkill>().Down(targetPos);
                }
                else
                {
                    agent.GetComponent<ComFlyDown>().StartFlyDown(targetPos, proto.Rotation);
                }
            }
        }
        else
        {
            // An entity still initialising has no working move queue, so it is snapped straight to
            // the target position.
            if(!agent.isInitFinish)
            {
                Vector3 targetPos = new Vector3(proto.NewX * 0.0001f, proto.NewH * 0.0001f, proto.NewY * 0.0001f);
                agent.SetServerPos(targetPos, true, true);
                return;
            }

            ComProtoHandler com = agent.GetComponent<ComProtoHandler>();
            com.AddProto(ServerCmdDef.OBJ_MOVE, data);
        }
    }

    /// <summary>
    /// A positive Ret means the server rejected a hero move. The hero is pulled back to the server
    /// position and rotation, and any running move or jump stops. The warning is skipped while dead
    /// and for code 6, and it becomes an error log only in the editor.
    /// </summary>
    private void OnMoveAck(IMessage obj)
    {
        MoveAck proto = obj as MoveAck;
        if (proto.Ret > 0)
        {
            //移动错误 设置位置
            Entity agent = CharManager.Instance.GetHeroAgent();
            if (agent != null)
            {
                agent.SetServerPos(proto.X * 0.0001f, proto.H * 0.0001f, proto.Y * 0.0001f, true, true);
                agent.GetComponent<ComTweenDir>().TurnToAngle(proto.Rotation);
                agent.GetComponent<ComMove>(false)?.StopMove();
                agent.GetComponent<ComJump>(false)?.StopJump();

                if (!agent.GetComponent<ComHero>().IsDeadOrDeadState() && proto.Ret != 6)
                {
                    if (Application.isEditor)
                    {
                        Logger.LogError(string.Format("移动失败拉回:({0})", proto.Ret));
                    }
                    else
                    {
                        Logger.LogWarning(string.Format("移动失败拉回:({0})", proto.Ret));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Any angle is normalised into 0..359: -450 % 360 gives -90, which becomes 270. The skill id
    /// is remembered before sending so a failed ack can be traced back to it.
    /// </summary>
    public void SendAttack(int attackIndex, int skillId, Vector3 targetPos, uint targetObjId, int angleY)
    {
        angleY = angleY % 360;
        if (angleY < 0)
        {
            angleY += 360;
        }
        ObjAttack data = new ObjAttack()
        {
            AttackIndex = attackIndex,
            SkillCode = skillId,
            TargetID = targetObjId,
            TargetH = (int)(targetPos.y * 10000),
            TargetX = (int)(targetPos.x * 10000),
            TargetY = (int)(targetPos.z * 10000),
            TargetRotation = angleY,
            ServerTick = (ulong)TimeManager.Instance.ServerTimeSecInt
        };
        _tempAttackSkillId = skillId;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.ATTACK, data);
    }
    /// <summary>
    /// The hero's own attacks are displayed locally when cast, so its echoes are dropped except
    /// during record playback. Players are forced out of Attr_Appr state before the attack is
    /// queued, so the skill animation is not played over that state.
    /// </summary>
    private void OnObjAttack(IMessage data)
    {
        ObjAttack proto = data as ObjAttack;
        Entity agent = CharManager.Instance.GetAgentByObjId(proto.ObjID);
        if (agent == null || agent.isDestroy)
        {
            return;
        }

        // 主角不处理这条协议，另外单独处理放技能表现
        if (agent.isHero && !DeveloperMode.isPlayingRecord)
        {
            return;
        }

        if (!agent.isInitFinish)
        {
            return;
        }
        ComPlayer comPlayer = agent.GetComponent<ComPlayer>(false);
        if (comPlayer != null)
        {
            comPlayer.comProp.propertyData.SetIntValue(PropCode.Attr_Appr, 0);
        }
        ComProtoHandler com = agent.GetComponent<ComProtoHandler>();
        com.AddProto(ServerCmdDef.OBJ_ATTACK, data);
    }

    /// <summary>
    /// On failure, AI, common cooldown and normal-skill state are all rolled back using the
    /// remembered skill id. Only TargetAlreadyDie also notifies the hero's skill component, and
    /// codes without a specific branch show a localized SkillReleaseResult tip. On success the
    /// reply's own skill id and remaining cooldown are applied.
    /// </summary>
    private void OnAttackAck(IMessage data)
    {
        UseSkillAck proto = data as UseSkillAck;
        if (proto.Ret > 0)
        {
            Singleton<AIModel>.Instance.OnUseSkillAck(false, _tempAttackSkillId);
            Singleton<SkillModule>.Instance.SetCommonSkillCD(false, _tempAttackSkillId);
            Singleton<SkillModule>.Instance.CancelNormalSkill();

            if (proto.Ret == (int)EnumError.AttackInCD)
            {
                Logger.LogDebugColor("OnAttackAck error:1.cd未到", "#00ffff");
            }
            else if (proto.Ret == (int)EnumError.ErrorTarget)
            {
                Logger.LogDebugColor("OnAttackAck error:4.目标不对", "#00ffff");
            }
            else if (proto.Ret == (int)EnumError.TargetAlreadyDie)
            {
                Logger.LogDebugColor("OnAttackAck error:4.目标已死亡", "#00ffff");
                CharManager.Instance.GetHeroAgent().GetComponent<ComSkill>(false)?.OnRetError(proto.Ret);
            }
            else
            {
                string error = string.Format("SkillReleaseResult_{0}", proto.Ret);
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get(error));
            }
        }
        else
        {
            Singleton<SkillModule>.Instance.SetCommonSkillCD(true, proto.SkillID);
            Singleton<SkillModule>.Instance.SetSkillRemainCD(proto.SkillID, proto.CdRemain);
            Singleton<AIModel>.Instance.OnUseSkillAck(true, proto.SkillID);
            CharManager.Instance.GetHeroAgent().GetComponent<ComSkill>(false)?.SetSuccess(proto.AttackIndex);
        }
    }

    /// <summary>
    /// Processes a batch of damage records. For each one it first updates the target's HP and
    /// shield data, then records DPS, then routes the visual either straight to DoHurt or through
    /// the attacker's skill timing. Records without HpMp are skipped, and an empty list does
    /// nothing.
    /// </summary>
    private void OnObjHurt(IMessage data)
    {
        var proto = data as ObjHurtInfoList;
        if (proto.HurtList.Count == 0)
        {
            return;
        }

        ObjHurtInfo hurt;
        Entity attacker;
        bool hasBullet = false;

        // The DPS state is read once per batch, so every record in the batch uses the same state.
        EnumDpsState state = Singleton<SkillDpsModel>.Instance.GetState();
        for (int i = 0, listCount = proto.HurtList.Count; i < listCount; i++)
        {
            hurt = proto.HurtList[i];
            if (hurt.HpMp == null)
            {
                continue;
            }

            // 伤害处理
            if (hurt.HpMp.HurtSegmentIdx == 0)
            {
                hurt.HpMp.HurtSegmentIdx = 1; // 如果服务端没有下发，则当作分段1的伤害(一般来自挂机装备属性伤害造成的Hp损失)
            }
            attacker = CharManager.Instance.GetAgentByObjId(hurt.HpMp.AttackerID);
            Entity beHiter = CharManager.Instance.GetAgentByObjId(hurt.HpMp.ObjID);
            if (hurt.HpMp.AttackerID == Singleton<HeroModel>.Instance.GetHeroObjId() &&
                state == EnumDpsState.PlayIng)
            {
                Singleton<SkillDpsModel>.Instance.ReCode(hurt.HpMp.SkillID, hurt.HpMp.HpChange + hurt.HpMp.ShieldChange, hurt.HpMp.AttackIndex);
            }

            if (beHiter != null)
            {
                // 数据属性血量处理   受击时属性变化比较特殊 如果方向是反的 需要单独处理
                if (hurt.HpMp.Flag != (int)AttrEnum.AE_Miss && hurt.HpMp.HpChange != 0)
                {
                    CharPropertyData prop = beHiter.GetComponent<ComProperty>().propertyData;
                    if (hurt.HpMp.CurHP > 0)
                    {
                        var change = hurt.HpMp.CurHP - prop.GetIntValue(PropCode.Attr_CurHp, true);
                        if (hurt.HpMp.HpChange >= 0) //这边为0的时候是有掉血的
                        {
                            hurt.HpMp.HpChange = (int)change;
                        }
                    }
                    // Only strictly newer server ticks overwrite HP. An older or equal-tick record
                    // leaves the value alone, so out-of-order batches cannot restore stale health.
                    if (prop.upDataTimeMap[PropCode.Attr_CurHp] < hurt.ServerTick)
                    {
                        prop.upDataTimeMap[PropCode.Attr_CurHp] = hurt.ServerTick;
                        prop.SetIntValue(PropCode.Attr_CurHp, hurt.HpMp.CurHP);
                    }
                }
                // 护盾血量和数据修改
                if (hurt.HpMp.Flag != (int)AttrEnum.AE_Miss && hurt.HpMp.ShieldChange != 0)
                {
                    CharPropertyData prop = beHiter.GetComponent<ComProperty>().propertyData;
                    if (prop.upDataTimeMap[PropCode.Attr_CurSd] < hurt.ServerTick)
                    {
                        prop.upDataTimeMap[PropCode.Attr_CurSd] = hurt.ServerTick;
                        prop.SetIntValue(PropCode.Attr_CurSd, hurt.HpMp.CurShield);
                    }
                }

                // 死亡
                if (hurt.IsDead == 1)
                {
                    if (beHiter.isHero)
                    {
                        beHiter.GetComponent<ComDie>().isEnable = true;
                    }
                    else if (beHiter.GetComponent<ComProperty>().propertyData.GetIntValue(PropCode.Attr_ObjIndex, false) == hurt.HpMp.ObjIndex)
                    {
                        beHiter.GetComponent<ComDie>().isEnable = true;
                        beHiter.GetComponent<ComProperty>().propertyData.SetIntValue(PropCode.Attr_Status, 1);
                    }
                }
            }
            GameData queryConds = new GameData();
            queryConds["skillId"] = hurt.HpMp.SkillID;
            queryConds["level"] = 1;
            // The skill row is looked up at level 1 whatever the actual skill level; its BulletEff
            // list decides later whether a bullet carries the damage.
            SkillMeta skillMeta = (SkillMeta)Singleton<DaoManager>.Instance.Query(DBName.SkillDB, queryConds);
            if (beHiter != null && beHiter.isHero)
            {
                SkillPlayerMeta skillPlayerMeta = skillMeta as SkillPlayerMeta;
                if (skillPlayerMeta != null && skillPlayerMeta.IsFlySkill)
                {
                    MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.MainBigTitle2, LanguageManager.Get("WingText_61"));
                }
            }
            if (attacker == null)
            {
                // 主角流程重构 不会有这种情况出现
                DoHurt(hurt);
            }
            else
            {
                // 检查攻击者是否被隐遁
                attacker.GetComponent<ComChar>(false)?.OnHurtCheck();

                // 修改状态显示为战斗状态
                if (attacker.isHero && beHiter != null && beHiter.objType == ObjType.Monster)
                {
                    ComHeadBar comHeadBar = beHiter.GetComponent<ComHeadBar>(false);
                    if (comHeadBar != null)
                    {
                        comHeadBar.SetHpHide(false, "MonsterBeHit");
                    }
                }

                hasBullet = false;
                Entity master = attacker.GetComponent<ComChar>().GetMaster();
                // campUnknown marks an attacker that is another player, or a summon whose master
                // is not the hero; only such hits on the hero raise HeroBeHiterByPlayer.
                bool campUnknown = !attacker.isHero &&
                                   (attacker.GetComponent<ComPlayer>(false) != null || (master != null && !master.isHero));
                if (skillMeta.BulletEff.Count > 0)
                {
                    hasBullet = true;
                }
                if (_isGMNoDelayHurt)
                {
                    if (hasBullet)
                    {
                        DoBulletHurt(hurt);
                    }
                    else
                    {
                        DoHurt(hurt);
                    }
                }
                else
                {
                    // The normal path hands the record to the attacker's skill, which can hold it
                    // until the matching hit frame or bullet arrives.
                    attacker.GetComponent<ComSkill>().DoHurt(hurt, hasBullet);
                }

                if (campUnknown && beHiter != null && beHiter.isHero)
                {
                    switch (hurt.HpMp.Flag)
                    {
                        case (int)AttrEnum.AE_Default:
                            if (hurt.HpMp.HpChange >= 0)
                            {
                                // In this switch, continue moves straight to the next damage
                                // record, so a non-damaging default hit raises no event.
                                continue;
                            }

                            Singleton<EventCenter>.Instance.Broadcast(EventEnum.HeroBeHiterByPlayer);
                            break;
                        case (int)AttrEnum.AE_Miss:
                        case (int)AttrEnum.AE_Critical:
                        case (int)AttrEnum.AE_SzAvoid:
                        case (int)AttrEnum.AE_Rebounce:
                            Singleton<EventCenter>.Instance.Broadcast(EventEnum.HeroBeHiterByPlayer);
                            break;
                        default:
                            Logger.LogError(string.Format("未处理的HP,MP等信息变化Flag:{0}", hurt.HpMp.Flag));
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Copies the outer object id into the nested property block so OnPropertyChange can find the
    /// entity. The hurt and hate ranking lists are then rebuilt with empty slots dropped and
    /// broadcast keyed by that object id.
    /// </summary>
    public void OnObjDelayHurtInfo(IMessage data)
    {
        ObjDelayHurtInfo proto = data as ObjDelayHurtInfo;

        if(proto == null)
        {
            return;
        }        

        proto.ObjPros.ObjID = proto.ObjID;
        OnPropertyChange(proto.ObjPros);

        List<HurtData> tempHurtDatas = new List<HurtData>();
        List<HateData> tempHateDatas = new List<HateData>();

        for (int i = 0; i < proto.Hurtlist.Count; i++)
        {
            NetCmd.HurtRankData hurtRank = proto.Hurtlist[i];
            if (hurtRank.Playerid != 0)
            {
                tempHurtDatas.Add(new HurtData(hurtRank.Playerid, hurtRank.PlayerName, hurtRank.Hurt, hurtRank.Time));
            }
        }

        for (int i = 0; i < proto.Hatelist.Count; i++)
        {
            NetCmd.HateRankData hateRank = proto.Hatelist[i];
            if (hateRank.Playerid > 0 || hateRank.ObjID > 0)
            {
                tempHateDatas.Add(new HateData(hateRank.Playerid, hateRank.PlayerName, hateRank.Hate, hateRank.ObjID));
            }
        }

        UIMgr.Instance.Broadcast(UIEventType.UpdataHurtDelayList, (proto.ObjID, tempHurtDatas));
        UIMgr.Instance.Broadcast(UIEventType.UpdataHateDelayList, (proto.ObjID, tempHateDatas));
    }

    /// <summary>
    /// Damage is attached to the live bullet identified by attacker, skill, attack index and
    /// segment so it lands when the bullet hits; if that bullet no longer exists, it is applied
    /// immediately.
    /// </summary>
    public void DoBulletHurt(ObjHurtInfo hurt)
    {
        EffectBullet bullet = Singleton<EffectManager>.Instance.GetSkillEffectBullet(hurt.HpMp.AttackerID,
            hurt.HpMp.SkillID, hurt.HpMp.AttackIndex, hurt.HpMp.HurtSegmentIdx);
        if (bullet != null)
        {
            bullet.AddHurt(hurt);
        }
        else
        {
            DoHurt(hurt);
        }
    }

    /// <summary>
    /// Shows one damage record: popups, rank updates, death or hit reaction, hit flash, camera
    /// shake and AI retaliation, in that order. It needs both the target entity and hero data, or
    /// it does nothing.
    /// </summary>
    public void DoHurt(ObjHurtInfo hurt)
    {
        Entity beHiter = CharManager.Instance.GetAgentByObjId(hurt.HpMp.ObjID);
        if (beHiter == null)
        {
            return;
        }
        if (Singleton<HeroModel>.Instance.heroData == null)
        {
            return;
        }

        Entity attacker = CharManager.Instance.GetAgentByObjId(hurt.HpMp.AttackerID);
        ComChar comCharBeHief = beHiter?.GetComponent<ComChar>(false);
        ComChar comCharAttacker = attacker?.GetComponent<ComChar>(false);
        uint heroId = Singleton<HeroModel>.Instance.heroData.ObjId;
        bool isIgnoreShow = false;
        bool isCheckStatus = false;
        // Only damage (HpChange of 0 or less) can be suppressed. Popups are skipped when the hero
        // is neither attacker nor target and neither side's master is the hero; healing always
        // passes.
        if (hurt.HpMp.HpChange <= 0)// 治疗只显示自己的
        {
            // 忽略自己对其他人不重要的伤害   遇见hurt.HpMp.HpChange = 0的时候暂时显示（被坦模技能伤害击中时后端会下发过小的伤害）
            isIgnoreShow = (hurt.HpMp.AttackerID != heroId && hurt.HpMp.ObjID != heroId);
            isCheckStatus = (comCharBeHief?.GetMaster()?.objId != heroId &&
                             comCharAttacker?.GetMaster()?.objId != heroId);
        }
        EnumElementProperty element = Singleton<SkillModule>.Instance.GetSkillEle(hurt.HpMp.SkillID);

        // The element part is split out of the total: HpChange -120 with ElementHurt 30 gives
        // eleNega -30 and normalTotal -90, so two popups are shown, a plain -90 and a -30 in
        // element colour.
        long eleNega = hurt.HpMp.ElementHurt * -1;
        long normalTotal = hurt.HpMp.HpChange - eleNega;

        // 先反弹pk伤害(对自己)，再普通伤害，最后元素伤害
        if (!isIgnoreShow || !isCheckStatus)
        {
            switch (hurt.HpMp.Flag)
            {
                case (int)AttrEnum.AE_Default:
                    if (normalTotal != 0)
                    {
                        MonoSingleton<HurtDisplayManager>.Instance.AddHurt(beHiter, attacker, EnumHurtType.HP, normalTotal, hurt.HpMp.SkillID);
                    }

                    if (eleNega != 0)
                    {
                        MonoSingleton<HurtDisplayManager>.Instance.AddHurt(beHiter, attacker, EnumHurtType.HP, eleNega, hurt.HpMp.SkillID, element);
                    }
                    break;
                case (int)AttrEnum.AE_Miss:
                case (int)AttrEnum.AE_SzAvoid:
                    MonoSingleton<HurtDisplayManager>.Instance.AddHurt(beHiter, attacker, EnumHurtType.Miss, hurt.HpMp.HpChange, hurt.HpMp.SkillID);
                    break;
                case (int)AttrEnum.AE_Rebounce:
                    MonoSingleton<HurtDisplayManager>.Instance.AddHurt(beHiter, attacker, EnumHurtType.Rebound, hurt.HpMp.HpChange, hurt.HpMp.SkillID);
                    break;
                case (int)AttrEnum.AE_Critical:
                    MonoSingleton<HurtDisplayManager>.Instance.AddHurt(beHiter, attacker, EnumHurtType.Critical, normalTotal, hurt.HpMp.SkillID);

                    if (eleNega != 0)
                    {
                        MonoSingleton<HurtDisplayManager>.Instance.AddHurt(beHiter, attacker, EnumHurtType.HP, eleNega, hurt.HpMp.SkillID, element);
                    }
                    break;
                default:
                    Logger.LogError(string.Format("未处理的伤害Flag:{0}", hurt.HpMp.Flag));
                    break;
            }
        }

        if (hurt.HpMp.ShieldChange != 0) //显示护盾
        {
            MonoSingleton<HurtDisplayManager>.Instance.AddHurt(beHiter, attacker, EnumHurtType.Shield, hurt.HpMp.ShieldChange, hurt.HpMp.SkillID);
        }

        if (hurt.HpMp.HurtRank != null)
        {
            NetCmd.HurtRankData hurtRank = hurt.HpMp.HurtRank;
            if (hurtRank.Playerid > 0)
            {
                UIMgr.Instance.Broadcast(UIEventType.UpdataHurt, (hurt.HpMp.ObjID, new HurtData(hurtRank.Playerid, hurtRank.PlayerName, hurtRank.Hurt, hurtRank.Time)));
            }
        }

        if (hurt.HpMp.HateRank != null)
        {
            NetCmd.HateRankData hateRank = hurt.HpMp.HateRank;
            if (hateRank.Playerid > 0 || hateRank.ObjID > 0)
            {
                UIMgr.Instance.Broadcast(UIEventType.UpdataHate, (hurt.HpMp.ObjID, new HateData(hateRank.Playerid, hateRank.PlayerName, hateRank.Hate, hateRank.ObjID)));
            }
        }

        // 被击中 执行伤害表现
        if (hurt.IsDead > 0)
        {
            // With no DieInfo, the method returns before the hit flash, camera shake and AI
            // notification further down.
            if (hurt.DieInfo == null)
            {
                Logger.LogError("角色死亡时后端未传DieInfo数据");
                return;
            }
            if (beHiter.objType == ObjType.Monster)
            {
                beHiter.GetComponent<ComTweenDir>().TurnToAngle(hurt.DieInfo.Rotation);
            }
            DoObjDie(beHiter, hurt.DieInfo);
        }
        else
        {
            // 添加伤害表现
            ComAction comAction = beHiter.GetComponent<ComAction>(false);
            if (comAction != null)
            {
                if (beHiter.objType == ObjType.Monster)
                {
                    // Static monsters never turn. Others turn toward the hit only when idle, in
                    // attack-idle or playing, so an attack animation in progress is not
                    // interrupted.
                    if (!beHiter.GetComponent<ComMonster>().IsStaticMonster())
                    {
                        // 只有怪物在待机的情况下 才能执行转向 恢复待机
                        EnumActionType curActionType = comAction.GetCurActionType();
                        if (curActionType == EnumActionType.Idle ||
                            curActionType == EnumActionType.AtkIdle ||
                            curActionType == EnumActionType.Play)
                        {
                            beHiter.GetComponent<ComTweenDir>().TurnToAngle(hurt.Rotation);
                        }
                    }
                }

                // 扣血 或者 扣魔法
                if (hurt.HpMp.HpChange < 0 || hurt.HpMp.MpChange < 0 || hurt.HpMp.ShieldChange < 0)
                {
                    // A dodge plays the Miss action, except for riding players; a real hit plays
                    // Damage when the target allows fight feedback and always attempts the colour
                    // flash.
                    if ((hurt.HpMp.Flag == (int)AttrEnum.AE_Miss && hurt.HpMp.HpChange < 0) ||
                        hurt.HpMp.Flag == (int)AttrEnum.AE_SzAvoid)
                    {
                        // miss 状态的受击  坐骑状态除外
                        if (beHiter.objType != ObjType.Play || !beHiter.GetComponent<ComPlayer>(false).IsRiding())
                        {
                            comAction.PlayActionByPriority(EnumActionType.Miss);
                        }
                    }
                    else
                    {
                        // 受攻击状态反馈
                        if (beHiter.GetComponent<ComChar>().CanShowFightAim())
                        {
                            comAction.PlayActionByPriority(EnumActionType.Damage);
                        }
                        HitColorChange(beHiter);
                    }
                }
            }
        }

        // The hit counter is fed only when both sides are visible, so hidden attackers or targets
        // raise no hit reactions.
        if (!beHiter.IsHide() && (attacker == null || !attacker.IsHide()))
        {
            int addHurtCount = 1;
            beHiter.GetComponent<ComChar>().OnBeHit(hurt.HpMp.SkillID, addHurtCount);
        }

        //屏幕震动
        if (Singleton<SettingModel>.Instance.GetBool(SystemType.OpenShake) && attacker != null && attacker.isHero)
        {
            GameData queryConds = new GameData();
            queryConds["skillId"] = hurt.HpMp.SkillID;
            // Players' skills are queried at level 1 and other attackers' without a level. A skill
            // with its own shake value uses it, and otherwise only a critical hit shakes.
            if (attacker.objType == ObjType.Play)
            {
                queryConds["level"] = 1;
            }
            SkillMeta skillMeta = (SkillMeta)Singleton<DaoManager>.Instance.Query(DBName.SkillDB, queryConds);
            if (skillMeta.Shake > 0f)
            {
                CharManager.Instance.GetHeroAgent().GetComponent<ComHero>().comCameraFollow.StartShake(skillMeta.Shake);
            }
            else
            {
                // 暴击产生震动效果，0.2f写死的
                if (hurt.HpMp.Flag == (int)AttrEnum.AE_Critical)
                {
                    CharManager.Instance.GetHeroAgent().GetComponent<ComHero>().comCameraFollow.StartShake(0.2f);
                }
            }
        }

        // 说明主角被打了
        if (beHiter.isHero && attacker != null && !attacker.isHero)
        {
            Singleton<AISearchTargetModel>.Instance.HurtByAttacker(attacker);
        }
    }

    /// <summary>
    /// Writes the current time into every material's HitTime shader property on the entity's child
    /// renderers, where the shader can use it to start the flash. Later hits within 0.5 seconds are
    /// ignored. In the editor outside play mode, real time is used because Time.time does not
    /// advance.
    /// </summary>
    private void HitColorChange(Entity beHiter)
    {
        if (beHiter.IsHide())
        {
            return;
        }
        float now = 0;
        if (Application.isEditor)
        {
            now = Application.isPlaying ? Time.time : Time.realtimeSinceStartup;
        }
        else
        {
            now = Time.time;
        }
        if (now - beHiter.hitTime > 0.5f)
        {
            Renderer[] renderers = beHiter.GetComponentsOnGameObjectChildren<Renderer>();
            for (int t = 0; t < renderers.Length; t++)
            {
                foreach (var material in renderers[t].materials)
                {
                    material.SetFloat(ShaderProps.HitTime, now);
                }
            }
            beHiter.hitTime = now;
        }
    }

    /// <summary>
    /// For the hero, death by another object stops all automation and guidance. A death with no
    /// killer or a self-kill plays the death directly, or defers it to a running jump. Other
    /// entities are marked dead at once, and their visual death is queued in ComProtoHandler so it
    /// runs after earlier queued moves and attacks.
    /// </summary>
    private void OnObjDie(IMessage data)
    {
        ObjDie proto = data as ObjDie;
        Entity agent = CharManager.Instance.GetAgentByObjId(proto.ObjID);
        if (agent == null || agent.isDestroy)
        {
            return;
        }
        if (agent.isHero)
        {// 受到击杀处理
            Singleton<CharModel>.Instance.OnHeroDie(proto);
            Singleton<HeroModel>.Instance.heroData.SetIntValue(PropCode.Attr_Status, 1);
            if (proto.KillerID > 0 && proto.KillerID != Singleton<HeroModel>.Instance.GetHeroObjId())
            {
                MonoSingleton<AIManager>.Instance.StopAutoAttack();
                MonoSingleton<AIManager>.Instance.StopAutoFight();
                MonoSingleton<AIManager>.Instance.StopFollow();
                Singleton<AIFindPathModel>.Instance.StopFindPath();
                Singleton<UserGuideModule>.Instance.CutGuide();
            }
            else
            {
                ComJump jump = agent.GetComponent<ComJump>(false);
                if (jump != null && jump.isEnable)
                {
                    jump.AddDie(proto);
                }
                else
                {
                    DoObjDie(agent, proto);
                }
            }
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnHeroDie);
        }
        else
        {
            ComProperty comProperty = agent.GetComponent<ComProperty>(false);
            if (comProperty != null)
            {
                comProperty.propertyData?.SetIntValue(PropCode.Attr_Status, 1);
            }
            ComProtoHandler com = agent.GetComponent<ComProtoHandler>();
            com.AddDie(proto);
        }
    }

    /// <summary>
    /// The death animation runs only when ComChar already reports a dead state; the entity is first
    /// snapped to the scaled death position. For the hero, death UI hiding happens even when the
    /// animation is skipped.
    /// </summary>
    public void DoObjDie(Entity agent, ObjDie proto)
    {
        if (agent == null || agent.isDestroy)      // 角色死亡
        {
            return;
        }
        if (agent.isHero)                   // 主角处理
        {
            Singleton<CharModel>.Instance.OnDieHideUI();
        }

        ComChar comChar = agent.GetComponent<ComChar>(false);
        if (comChar == null || !comChar.IsDeadState())
        {
            return;
        }
        agent.SetServerPos(proto.X * 0.0001f, proto.H * 0.0001f, proto.Y * 0.0001f, true, false);
        agent.GetComponent<ComDie>().Die(true);
    }

    public void SendRelive(int type)
    {
        PlayerRelive proto = new PlayerRelive();
        proto.Type = type;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.RELIVE, proto);
    }
    /// <summary>
    /// Codes -2 and -3 show localized failure tips; 0 and -1 both count as revived. A -1 arriving
    /// within 1.3 seconds of the previous accepted relive only resets the die data and stops there,
    /// so a duplicate acknowledgement does not run the relive twice.
    /// </summary>
    private void OnReliveAck(IMessage data)
    {
        PlayerRelive proto = data as PlayerRelive;
        var heroDieData = Singleton<CharModel>.Instance.heroDieData;

        if (proto.Ret == -2)          // 复活失败
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Die_Error_1"));
        }
        else if (proto.Ret == -3)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Die_Error_2"));
        }
        if (proto.Ret == 0 || proto.Ret == -1)                      // 复活正常
        {
            heroDieData.Relive();

            // reliveTime holds double.MinValue until the first accepted relive, which disables the
            // time-window check.
            if (proto.Ret == -1 && Singleton<HeroModel>.Instance.reliveTime != double.MinValue &&
                TimeManager.Instance.ServerTimeSecDouble - Singleton<HeroModel>.Instance.reliveTime < 1.3f)
            {
                return;
            }
            Singleton<HeroModel>.Instance.reliveTime = TimeManager.Instance.ServerTimeSecDouble;

            if (proto.ObjID == Singleton<HeroModel>.Instance.GetHeroObjId())
            {
                Singleton<HeroModel>.Instance.heroData.SetIntValue(PropCode.Attr_Status, 0);
                Entity heroAgent = CharManager.Instance.GetHeroAgent();
                if (heroAgent != null)
                {
                    heroAgent.GetComponent<ComDie>().Relive();
                    // The hero's shadow renderer is added if it is missing, and re-initialised if
                    // present, so shadows work again after the death state.
                    if (heroAgent.GetComponentOnGameObject<CustomShadowMapRenderer>() == null)
                    {
                        heroAgent.AddComponentOnGameObject<CustomShadowMapRenderer>();
                    }
                    else
                    {
                        heroAgent.GetComponentOnGameObject<CustomShadowMapRenderer>().Init();
                    }
                }
            }


            heroDieData.Relive();

            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnCharUpdate, new UIEventParm.CharUpdate(UIEventParm.CharUpdate.OptType.Update, proto.ObjID));
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ReliveAck, proto.Type);
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.ReliveAutoView);
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.ReliveView);
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.CommonCheckView);
            // Auto-fight resumes only when the auto-attack setting asks for revival and this
            // relive was of the GUARANTEE point type.
            if (Singleton<AutoAttackModel>.Instance.GetReviveType == AutoAttackReviveType.Revive && proto.Type == (int)RelivePointType.GUARANTEE)
            {
                MonoSingleton<AIManager>.Instance.StartAutoFight();
            }
        }
    }

    /// <summary>
    /// Builds one pick request for several drops, ordered first money, then items already in the
    /// bag, then the rest. Within a group, a higher AddLimit comes first and ties go to the lower
    /// ItemIdx; for example, limits 5 and 10 sort as 10, 5. Each drop is marked as being picked at
    /// once, but the request is sent only 0.5 seconds later.
    /// </summary>
    public void SendPickUpItem(int type, List<Entity> drops)
    {
        Pick req = new Pick();
        req.Type = type;
        req.PickRoleID = Singleton<HeroModel>.Instance.GetHeroObjId();

        Entity entity;
        ComDrop comDrop;
        Vector3 dropPos;
        List<PickData> lists = new List<PickData>();
        for (int i = 0; i < drops.Count; i++)
        {
            lists.Add(new PickData(drops[i]));
        }
        if (lists.Count > 1)
        {
            lists.Sort(delegate (PickData x, PickData y)
            {
                if (x.isMoney || y.isMoney)
                {
                    if (x.isMoney && y.isMoney) return 0;
                    if (x.isMoney) return -1;
                    return 1;
                }
                else if (x.inBag || y.inBag)
                {
                    if (x.inBag && y.inBag)
                    {
                        if (y.meta.AddLimit == x.meta.AddLimit) return x.meta.ItemIdx.CompareTo(y.meta.ItemIdx);
                        return -x.meta.AddLimit.CompareTo(y.meta.AddLimit);
                    }
                    if (x.inBag) return -1;
                    return 1;
                }
                else
                {
                    if (y.meta.AddLimit == x.meta.AddLimit) return x.meta.ItemIdx.CompareTo(y.meta.ItemIdx);

                    return -x.meta.AddLimit.CompareTo(y.meta.AddLimit);
                }
            });
        }

        for (int i = 0, listCount = lists.Count; i < listCount; i++)
        {
            PickData data = lists[i];
            entity = data.entity;
            comDrop = data.comDrop;
            dropPos = entity.GetPos();
            comDrop.SetPickingUp();

            Logger.Log(string.Format("请求拾取 type{0} objId{1} i{2}", type, entity.objId, i));

            PickUnit unit = new PickUnit();
            unit.ObjID = entity.objId;
            unit.ObjPosX = (int)(dropPos.x * 10000);
            unit.ObjPosY = (int)(dropPos.z * 10000);
            unit.ObjPosH = (int)(dropPos.y * 10000);
            unit.ItemId = (uint)comDrop.GetItemId();

            req.List.Add(unit);
        }

        // 延迟0.5s发送
        TimeManager.Instance.DelayDoByTime(0.5f, () =>
        {
            HallConnector.Instance.SendGSMessage(ClientCmdDef.PICKUP, req);
        });
    }
    /// <summary>
    /// Success notifies the AI so it can continue auto-pickup. The distance and bag-space errors
    /// are silent, and other codes show a localized PickUp tip.
    /// </summary>
    private void OnPickUpAck(IMessage obj)
    {
        PickAck proto = obj as PickAck;
        if (proto.Ret == 0)
        {
            MonoSingleton<AIManager>.Instance.OnPickSucceed();
        }
        else if (proto.Ret != (int)PickError.Far && proto.Ret != (int)PickError.LessBag &&
                 proto.Ret != (int)PickError.NeedBagSpace)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get(string.Format("PickUp_{0}", proto.Ret)));
        }
    }
    /// <summary>
    /// Handles pick notices for the hero only. Each listed item id is recorded once, with the first
    /// occurrence deciding whether its drop entity was already gone. Every remaining drop showing
    /// that item id is then reset to a failed pick, with InAutoDropErr set when the entity still
    /// existed. A tip appears when any listed drop is still in the scene.
    /// </summary>
    private void OnObjPickUp(IMessage obj)
    {
        Pick proto = obj as Pick;
        if (proto.PickRoleID != Singleton<HeroModel>.Instance.GetHeroObjId())
        {
            return;
        }

        Dictionary<uint, bool> dropIds = new Dictionary<uint, bool>();
        bool isChange = false;

        for (int i = 0, listCount = proto.List.Count; i < listCount; i++)
        {
            PickUnit data = proto.List[i];
            Entity agent = CharManager.Instance.GetAgentByObjId(data.ObjID);
            if (agent == null || agent.isDestroy)
            {
                if (!dropIds.ContainsKey(data.ItemId))
                {
                    dropIds.Add(data.ItemId, true);
                }
                continue;
            }

            if (!dropIds.ContainsKey(data.ItemId))
            {
                dropIds.Add(data.ItemId, false);
            }
            isChange = true;
        }
        if (dropIds.Count > 0)
        {
            List<Entity> allPicks = CharManager.Instance.GetAllPick();
            for (int i = 0, count = allPicks.Count; i < count; i++)
            {
                Entity entity = allPicks[i];
                if (entity != null && !entity.isDestroy)
                {
                    ComDrop comDrop = entity.GetComponent<ComDrop>();
                    uint dropId = (uint)comDrop.GetItemId();
                    bool haveDrop;
                    if (dropIds.TryGetValue(dropId, out haveDrop))
                    {
                        comDrop.InAutoDropErr = !haveDrop;
                        comDrop.SetPickingUpFail();
                    }
                }
            }
        }
        if (isChange)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get(string.Format("PickUp_3")));
        }
    }

    private void OnPropertyChangeAndExcludePart(IMessage obj)
    {
        ObjProperty proto = obj as ObjProperty;
        PerProperty buffProper = null;
        bool isBuff = false;
        for (int i = proto.Objprops.Count - 1; i >= 0; i--)
        {
            if (proto.Objprops[i].ProperCode == (int)PropCode.Attr_CombatAbility || proto.Objprops[i].ProperCode == (int)PropCode.Attr_TotalAttr)
            {
                isBuff = true;
            }
            if (proto.Objprops[i].ProperCode == (int)PropCode.Attr_BuffAbility)
            {
                buffProper = proto.Objprops[i];
            }
            if (isBuff && buffProper != null)
            {
                break;
            }
        }
        if (!isBuff && buffProper != null)
        {
            proto.Objprops.Remove(buffProper);
        }
        OnPropertyChange(proto);
    }
    /// <summary>
    /// The old value is read from HeroModel before UpdateProperties runs, so each delta is computed
    /// against the hero's stored value; moving the update earlier would make every delta zero.
    /// Positive deltas on item-backed properties and experience raise gain tips, and energy
    /// crossing its thresholds changes attack mode.
    /// </summary>
    private void OnPropertyChange(IMessage obj)
    {
        ItemDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.ItemDB) as ItemDao;
        ObjProperty proto = obj as ObjProperty;

        int goldLimit = GlobalDao.GetGlobal().GoldLimit;
        bool isWearOrUnWearOrnament = false;
        bool isIgnoreAttrChange = false;
        bool isMaskRefresh = false;
        for (int i = proto.Objprops.Count - 1; i >= 0; i--)
        {
            int itemIdx = dao.TryGetItemIdByProp(proto.Objprops[i].ProperCode);
            int propId = proto.Objprops[i].ProperCode;
            if (itemIdx > 0)
            {
                int oldCount = (int)Singleton<HeroModel>.Instance.GetIntProp((PropCode)proto.Objprops[i].ProperCode);
                int count = (int)(proto.Objprops[i].IntValue - oldCount);
                if (count > 0)
                {
                    Singleton<ToolManager>.Instance.ShowLineTipGetItem(itemIdx, count, "TipLine_1");
                    // Reaching or passing the configured gold limit raises an extra warning dialog
                    // on every gold gain.
                    Singleton<ChatModule>.Instance.ShowGetItemMsgInChatUI(itemIdx, count, "TipLine_1");
                    if (proto.Objprops[i].ProperCode == (int)PropCode.Attr_Gold && proto.Objprops[i].IntValue >= goldLimit)
                    {
                        Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("TipsItem_3"));
                    }
                }
            }
            else if (propId == (int)PropCode.Attr_Exp)
            {
                int oldCount = (int)Singleton<HeroModel>.Instance.GetIntProp((PropCode)proto.Objprops[i].ProperCode);
                int count = (int)(proto.Objprops[i].IntValue - oldCount);
                if (count > 0)
                {                
                    Singleton<ToolManager>.Instance.ShowLineTipGetItem(5, count, "TipLine_1");
                }
            }
            else if (propId == (int)PropCode.Attr_EnergyValue)
            {
                int newCount = (int)proto.Objprops[i].IntValue;
                int oldCount = (int)Singleton<HeroModel>.Instance.GetIntProp((PropCode)proto.Objprops[i].ProperCode);
                if (newCount - oldCount > 0)
                {
                    // Above AutoChangeTime the hero is switched straight to Peace mode. Otherwise,
                    // above 86400, a 10-second confirm offers Hunt mode, and the same permission
                    // check is repeated when the user confirms.
                    if (newCount > Singleton<CharModel>.Instance.AutoChangeTime)
                    {
                        Singleton<GameModule>.Instance.SendSetAttackMode(AttackMode.Peace);
                        Singleton<ToolManager>.Instance.ShowLineTip(Singleton<CharModel>.Instance.ChangeTimeTips);
                        //改为安全模式提示
                    }
                    else if (newCount > 86400)
                    {//1天提醒 CallBack + ConfirmNumber
                        Entity heroAgent = CharManager.Instance.GetHeroAgent();
                        if (heroAgent != null && !heroAgent.isDestroy && !Singleton<HeroModel>.Instance.heroData.IsCantOptAttackMode())
                        {
                            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("PVP_14"), () => {
                                if (!Singleton<HeroModel>.Instance.heroData.IsCantOptAttackMode())
                                {
                                    Singleton<GameModule>.Instance.SendSetAttackMode(AttackMode.Hunt);
                                }
                            }, null, UIParamTipCheck.CtType.CANCEL_NO_CHECK, LanguageManager.Get("TeamUi_42"), "", 10, UIParamTipCheck.KeepType.OK);
                        }
                    }
                }
            }
            else if(propId == (int)PropCode.Attr_SkillCombiCDTime)
            {
                var newValue = (int)proto.Objprops[i].IntValue;
                var oldValue = (int)Singleton<HeroModel>.Instance.GetIntProp((PropCode)proto.Objprops[i].ProperCode);
                Logger.Log(string.Format("连招cd刷新 {0}=>{1} 当前服务器时间 = {2} 连招cd = {3}", oldValue, newValue, TimeManager.Instance.ServerTimeSecDouble, (newValue - TimeManager.Instance.ServerTimeSecDouble)));
            }
            else if (proto.Objprops[i].ProperCode == (int)PropCode.Attr_DisplayName)
            {
                isMaskRefresh = true;
            }
            else if (proto.Objprops[i].ProperCode == (int)PropCode.Attr_WearTitleIDs)
            {
                isWearOrUnWearOrnament = true;
            }
            else if (propId == 1058 || propId == 1061 || propId == 1063 || propId == 1065 || propId == 1066)
            {
                isIgnoreAttrChange = true;
            }
        }
        Entity agent = CharManager.Instance.GetAgentByObjId(proto.ObjID);
        if (agent != null)
        {
            ComProperty comProperty = agent.GetComponent<ComProperty>();
            ComChar comChar = agent.GetComponent<ComChar>();
            comProperty.propertyData.UpdateProperties(proto.Objprops);
            agent.GetComponent<ComBuff>().OnBuffChangeByProperty(proto.Objprops);
            // An entity that is dead and in the dead state is hidden when its Attr_Observe is
            // non-zero; every other state forces it visible under the same ObMod key.
            if (comChar.IsDead() && comChar.IsDeadState())
            {
                agent.SetHide(comProperty.propertyData.GetIntValue(PropCode.Attr_Observe, false) != 0, "ObMod");
            }
            else
            {
                agent.SetHide(false, "ObMod");
            }

            if (isWearOrUnWearOrnament)
            {
                agent.UpdataModelSize();
            }

            PlayerPropertyData addData = agent.GetComponent<ComProperty>().propertyData as PlayerPropertyData;
            if (addData != null)
            {
                if (Singleton<SettingModel>.Instance.IsSameModelBan(agent, EnumSameMode.Normal, false) && isIgnoreAttrChange)
                {
                    ClearAppr(addData);
                }

                if (Singleton<MapModel>.Instance.IsMaskModMap() && (isMaskRefresh || isIgnoreAttrChange))
                {
                    ClearAppr(addData);
                    SetMaskAppr(addData);                    
                }
            }

            // Any currency change among these codes refreshes the shop and score red points, pet
            // red points and money displays once; the break avoids repeating that for a second
            // matching code.
            for (int i = 0; i < proto.Objprops.Count; i++)
            {
                if (proto.Objprops[i].ProperCode == (int)PropCode.Attr_Scores || proto.Objprops[i].ProperCode == 1014 ||
                    proto.Objprops[i].ProperCode == 1015 || proto.Objprops[i].ProperCode == 1016 ||
                    proto.Objprops[i].ProperCode == (int)PropCode.Attr_Credits)
                {
                    Singleton<RedManager>.Instance.UpdateRedType(RedEnum.SHOP);
                    Singleton<RedManager>.Instance.UpdateRedType(RedEnum.SHOP_SCORE);
                    Singleton<PetModel>.Instance.RefashRedPoint();
                    MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnMoneysChange);
                    break;
                }
            }
        }
    }

    private void ShowCoinItem(int propId, PerProperty prop)
    {
        int coinId = 0;
        if (propId == (int)PropCode.Attr_YuanBao)
        {
            coinId = 2;
        }
        else if (propId == (int)PropCode.Attr_Coins)
        {
            coinId = 1;
        }
        else if (propId == (int)PropCode.Attr_Gold)
        {
            coinId = 3;
        }
        int count = 0;
        int oldCount = (int)Singleton<HeroModel>.Instance.GetIntProp((PropCode)propId);
        count = (int)(prop.IntValue - oldCount);
        if (count > 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTipGetItem(coinId, count, "TipLine_1");
            Singleton<ChatModule>.Instance.ShowGetItemMsgInChatUI(coinId, count, "TipLine_1");
        }
    }

    /// <summary>
    /// HP/MP updates tied to the hero's running jump, matched by move index, are held by the jump
    /// and applied when it lands; everything else applies immediately.
    /// </summary>
    private void OnHPMPChanged(IMessage obj)
    {
        ObjHpMp proto = obj as ObjHpMp;
        Entity agent = CharManager.Instance.GetAgentByObjId(proto.ObjID);
        if (agent == null)
        {
            return;
        }

        if (proto.MoveIndex > 0 && agent.isHero)
        {
            ComJump jump = agent.GetComponent<ComJump>(false);
            if (jump != null && jump.isEnable && jump.protoIndex == proto.MoveIndex)
            {
                jump.AddHurt(proto);
                return;
            }
        }

        agent.OnHPMPChanged(proto);
    }

    /// <summary>
    /// A full buff list is replayed one entry at a time through the single-buff handler, so both
    /// paths share the same lookup and null handling.
    /// </summary>
    private void OnBuffData(IMessage obj)
    {
        var msgList = obj as AllBuffOrStatus;
        for (int i = 0; i < msgList.Bufferstatus.Count; ++i)
        {
            var proto = msgList.Bufferstatus[i];
            OnBuffChange(proto);
        }
    }

    private void OnBuffChange(IMessage obj)
    {
        BuffOrStatus proto = obj as BuffOrStatus;
        Entity agent = CharManager.Instance.GetAgentByObjId(proto.ObjID);
        if (agent != null)
        {
            agent.GetComponent<ComBuff>().OnBuffChange(proto);
        }
    }

    /// <summary>
    /// The requested visibility goes out as the Show or Hide option; local state changes only when
    /// the ack confirms it.
    /// </summary>
    public void ReqShowHelmet(bool isShow)
    {
        ShowHelmet proto = new ShowHelmet();
        if (isShow)
        {
            proto.Opt = (int)HelmetShow.Show;
        }
        else
        {
            proto.Opt = (int)HelmetShow.Hide;
        }
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_EQUIP_HELMETISSHOW, proto);
    }
    /// <summary>
    /// Note the inverted mapping: Show stores Attr_HelmetShowState 0 and Hide stores 1.
    /// </summary>
    public void OnShowHelmetAck(IMessage obj)
    {
        ShowHelmet proto = obj as ShowHelmet;
        if (proto.Ret == 0)
        {
            PlayerPropertyData heroData = Singleton<HeroModel>.Instance.heroData;
            if (heroData != null)
            {
                if (proto.Opt == (int)HelmetShow.Show)
                {
                    heroData.SetIntValue(PropCode.Attr_HelmetShowState, 0);
                }
                else
                {
                    heroData.SetIntValue(PropCode.Attr_HelmetShowState, 1);
                }
            }
        }
        else
        {
            Logger.LogError($"请求设置是否显示头盔失败:{proto.Ret}");
        }
    }

    /// <summary>
    /// The same command serves several lookups, told apart by propCode and requestType;
    /// OnGetRoleInfo builds a detail view only when ProperCode comes back as 0.
    /// </summary>
    public void RequestRoleInfo(string name, string playerId, int propCode = 0, int requestType = 0, string tarPlayerId = "")
    {
        RequestRoleInfo data = new RequestRoleInfo();
        data.TargetName = name;
        data.PlayerId = playerId;
        data.ProperCode = propCode;
        data.RequestType = requestType;
        data.TargetPlayerId = tarPlayerId;

        HallConnector.Instance.SendGSMessage(ClientCmdDef.ROLE_INFO, data);
    }
    public void SendHurtList(uint objId)
    {
        NetCmd.HurtRank req = new NetCmd.HurtRank();
        req.Id = (int)objId;

        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_GET_HURT_LIST, req);
    }
    /// <summary>
    /// A positive Ret shows a localized error and stops; otherwise hurt entries without a player
    /// and hate entries with neither player nor object id are dropped before both lists are
    /// broadcast for the target.
    /// </summary>
    private void OnHurtList(IMessage obj)
    {
        //伤害 仇恨排行榜
        NetCmd.HurtRank proto = obj as HurtRank;
        if (proto.Ret > 0)
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(proto.Ret, "HurtListErr_{0}");
            return;
        }

        List<HurtData> tempHurtDatas = new List<HurtData>();
        for (int i = 0; i < proto.Hurtlist.Count; i++)
        {
            NetCmd.HurtRankData hurtRank = proto.Hurtlist[i];
            if (hurtRank.Playerid != 0)
            {
                tempHurtDatas.Add(new HurtData(hurtRank.Playerid, hurtRank.PlayerName, hurtRank.Hurt, hurtRank.Time));
            }
        }

        List<HateData> tempHateDatas = new List<HateData>();
        for (int i = 0; i < proto.Hatelist.Count; i++)
        {
            NetCmd.HateRankData hateRank = proto.Hatelist[i];
            if (hateRank.Playerid > 0 || hateRank.ObjID > 0)
            {
                tempHateDatas.Add(new HateData(hateRank.Playerid, hateRank.PlayerName, hateRank.Hate, hateRank.ObjID));
            }
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpdataHurtList, ((uint)proto.Id, tempHurtDatas));
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpdataHateList, ((uint)proto.Id, tempHateDatas));
    }
    /// <summary>
    /// Sorts each equipped item into a dictionary by kind, in order: gold, challenger, ornament,
    /// guard, then ordinary equipment, each keyed by equip slot. Dictionary.Add throws if two items
    /// in one group share a slot. Any failure or a non-zero property code broadcasts the null
    /// event, and the error tip is shown only when the friend model does not suppress it for that
    /// name.
    /// </summary>
    private void OnGetRoleInfo(IMessage obj)
    {
        RequestRoleInfo proto = obj as RequestRoleInfo;
        if (proto.Result == 0 && proto.ProperCode == 0)
        {
            PlayerDetailInfo playerDetailInfo = new PlayerDetailInfo();
            playerDetailInfo.playerName = proto.TargetName;
            playerDetailInfo.playerId = proto.TargetPlayerId;
            playerDetailInfo.playerData = new PlayerPropertyData(proto.Prop.Objprops, proto.Prop.ObjID);
            playerDetailInfo.playerEquipData = new Dictionary<int, ItemPropertyData>();
            playerDetailInfo.playerOrnamentEquipData = new Dictionary<int, ItemPropertyData>();
            playerDetailInfo.playerGuardEquipData = new Dictionary<int, ItemPropertyData>();
            playerDetailInfo.playerGoldEquipData = new Dictionary<int, ItemPropertyData>();
            playerDetailInfo.playerChallengerEquipData = new Dictionary<int, ItemPropertyData>();
            playerDetailInfo.playerGoldEguipStrengThenLevel = new Dictionary<int, int>();
            playerDetailInfo.playerChallengerEguipStrengThenLevel = new Dictionary<int, int>();
            playerDetailInfo.isOffLine = (proto.IsOfflineData == 1);
            foreach (var item in proto.GoldEquipStrengthenLevel)
            {
                playerDetailInfo.playerGoldEguipStrengThenLevel.Add(item.Key, item.Value);
            }
            foreach (var item in proto.ChallengerEquipStrengthenLevel)
            {
                playerDetailInfo.playerChallengerEguipStrengThenLevel.Add(item.Key, item.Value);
            }
            for (int i = 0; i < proto.Equip.EquipItem_.Count; i++)
            {
                ItemPropertyData itemPropData = new ItemPropertyData(proto.Equip.EquipItem_[i].Objprops, proto.Equip.EquipItem_[i].ObjID);
                ItemMeta itemMeta = itemPropData.GetItemMeta();
                if (itemMeta.Kind == EnumItemKind.GOLD_EQUIP)
                {
                    playerDetailInfo.playerGoldEquipData.Add(itemPropData.GetEquipPos(), itemPropData);
                }
                else if (itemMeta.Kind == EnumItemKind.CHALLENGER_EQUIP)
                {
                    playerDetailInfo.playerChallengerEquipData.Add(itemPropData.GetEquipPos(), itemPropData);
                }
                else if(Singleton<OrnamentModel>.Instance.IsOrnamentByItemIdx(itemMeta.ItemIdx))
                {
                    playerDetailInfo.playerOrnamentEquipData.Add(itemPropData.GetEquipPos(), itemPropData);
                }
                else if(Singleton<GuardModel>.Instance.IsGuardByItemIdx(itemMeta.ItemIdx))
                {
                    playerDetailInfo.playerGuardEquipData.Add(itemPropData.GetEquipPos(), itemPropData);
                }
                else
                {
                    playerDetailInfo.playerEquipData.Add(itemPropData.GetEquipPos(), itemPropData);
                }
            }

            UIMgr.Instance.Broadcast(UIEventType.ON_GET_ROLEINFO, playerDetailInfo);
        }
        else
        {
            if (!FriendModel.Instance.CheckIsIgnoreTip(proto.TargetName))
            {
                ToolManager.Instance.ShowTipLineByLanguageId("TeamMsgError_12");
            }            
            UIMgr.Instance.Broadcast(UIEventType.ON_GET_ROLEINFO_Null, proto.TargetName);
        }
    }
    /// <summary>
    /// Every NPC re-evaluates its visibility after a task change, and a broadcast follows for each.
    /// A final broadcast with id 0 covers all listeners at once.
    /// </summary>
    private void OnTaskStateUpdate(object obj)
    {
        List<Entity> npcs = CharManager.Instance.GetAllNpc();
        for (int i = 0; i < npcs.Count; i++)
        {
            Entity npc = npcs[i];
            npc.GetComponent<ComNpc>().UpdataShowNpc();
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnCharUpdate, new UIEventParm.CharUpdate(UIEventParm.CharUpdate.OptType.Update, npc.objId));
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnCharUpdate, new UIEventParm.CharUpdate(UIEventParm.CharUpdate.OptType.Update, 0));
    }

    public void RemoveObstacle(string id)
    {
        // Id是实例化的对象的Instance.GetInstanceID()，但是后台下发的只能是Transform.GetInstanceID().客户端无法移除
    }

    /// <summary>
    /// Type 2 removes the obstacle whose id parses as uint; any other type creates it from the
    /// block table using the id parsed as int. A non-numeric id makes the parse throw.
    /// </summary>
    private void OnObstacleAppear(IMessage message)
    {
        ObstacleAppear proto = message as NetCmd.ObstacleAppear;
        if (proto != null)
        {
            if (proto.Type == 2)
            {
                MonoSingleton<CharManager>.Instance.RemoveObstacle(uint.Parse(proto.Id));
            }
            else
            {
                MapDynamicBlockMeta obsMeta = (MapDynamicBlockMeta)Singleton<DaoManager>.Instance.Query(DBName.MapDynamicBlockDB, int.Parse(proto.Id));
                MonoSingleton<CharManager>.Instance.CreateObstacle(obsMeta);
            }
        }
    }

    /// <summary>
    /// Applies each entry with the same remove-or-create rule as the single-obstacle handler.
    /// </summary>
    private void OnObstacleAppearList(IMessage message)
    {
        ObstacleAppearList proto = message as NetCmd.ObstacleAppearList;
        if (proto != null)
        {
            for (int i = 0; i < proto.List.Count; i++)
            {
                ObstacleAppear data = proto.List[i];
                if (data.Type == 2)
                {
                    MonoSingleton<CharManager>.Instance.RemoveObstacle(uint.Parse(data.Id));
                }
                else
                {
                    MapDynamicBlockMeta obsMeta = (MapDynamicBlockMeta)Singleton<DaoManager>.Instance.Query(DBName.MapDynamicBlockDB, int.Parse(data.Id));
                    MonoSingleton<CharManager>.Instance.CreateObstacle(obsMeta);
                }
            }
        }
    }

    /// <summary>
    /// The three handlers for revive positions only forward their messages to CharModel, which owns
    /// the list.
    /// </summary>
    private void OnDeletePlayerPos(IMessage message)
    {
        PlayerPos proto = message as NetCmd.PlayerPos;
        Singleton<CharModel>.Instance.RemovePlayerPos(proto);
    }

    private void OnGetPlayerPosList(IMessage message)
    {
        PlayerPosList proto = message as NetCmd.PlayerPosList;
        Singleton<CharModel>.Instance.SetPlayerPosList(proto);
    }

    private void OnGetPlayerPos(IMessage message)
    {
        PlayerPos proto = message as NetCmd.PlayerPos;
        Singleton<CharModel>.Instance.AddPlayerPos(proto);
    }

    /// <summary>
    /// The action type travels as a bare uint inside the generic UINT_32 wrapper.
    /// </summary>
    public void SendSetAction(EnumAttrActionType actionType)
    {
        UINT_32 uint32 = new NetCmd.UINT_32();
        uint32.Uint32Value = (uint)actionType;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_SET_ACTION, uint32);
    }
}
