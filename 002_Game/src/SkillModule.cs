/*
 * Client-side state for the player's skills, kept as a singleton. Server replies arrive through
 * the protocol listeners registered in Init and update several shared maps: learned skills, normal
 * attacks, cooldown end times, skill schemes (attribute points, upgrade levels and per-group slot
 * deployments) and the eight auto-battle buttons. After each change, OnSkillSchemeChange or
 * RefashDictMySkillData merges the normal attacks into _dictMySkillData and rebuilds the
 * auto-battle buttons from the current scheme's group. The Req methods only send messages; local
 * state changes when the matching reply is handled. Gameplay code also queries it for the next
 * normal-attack combo step and whether a skill may be cast or queued.
 */
using System.Collections.Generic;
using Google.Protobuf;
using UnityEngine;
using System.Linq;
using NetCmd;


/// <summary>
/// Used as Singleton&lt;SkillModule&gt;.Instance. GetAutoSkillSaveList and DictMySkillSchemeData
/// return the live dictionaries, so callers see every later in-place edit made here.
/// </summary>
public class SkillModule : Singleton<SkillModule>
{
    /// <summary>
    /// 玩家拥有的技能及等级<技能编号，数据>
    /// </summary>
    private Dictionary<int, SkillData> _dictInitSkillData = new Dictionary<int, SkillData>();
    /// <summary>
    /// 玩家已解锁技能及等级<技能编号，数据>
    /// </summary>
    private Dictionary<int, SkillData> _dictMySkillData = new Dictionary<int, SkillData>();
    /// <summary>
    /// 技能cd<技能id，服务器结束时间>
    /// </summary>
    private Dictionary<int, double> _dictSkillCd = new Dictionary<int, double>();
    /// <summary>
    /// 保存自动战斗技能设置列表
    /// </summary>
    private Dictionary<int, SkillAutoData> _skillSaveList = new Dictionary<int, SkillAutoData>();
    /// <summary>
    /// 自动战斗技能间隔设置列表
    /// </summary>
    private Dictionary<int, int> _skillIntervalSaveList = new Dictionary<int, int>();

    /// <summary>
    /// The getter has a side effect. When the map requires scheme 4 and no scheme 4 exists locally,
    /// it sends an unlock request and a rename request, then still returns the dictionary without
    /// key 4. Key 4 only appears after OnGetSkillSchemeOpt handles the unlock reply.
    /// </summary>
    public Dictionary<int, SkillSchemeData> DictMySkillSchemeData
    {
        get
        {
            if (Singleton<MapModel>.Instance.IsUseSkillScheme4() &&
                !_dictMySkillSchemeData.ContainsKey(4))
            {
                // The requests are throttled by server seconds. If the last send set
                // _nextScheme4OptTime to 1005, reads at 1003 through 1005 give a difference of 0
                // or less and send nothing; the first read at 1006 sends again.
                if (Singleton<TimeManager>.Instance.ServerTimeSecInt - _nextScheme4OptTime > 0)
                {
                    _nextScheme4OptTime = Singleton<TimeManager>.Instance.ServerTimeSecInt + 5;
                    ReqUnLockSkillSchemeOpt(4);
                    // The rename goes out right after the unlock without waiting for its reply.
                    // The OptReName branch of OnGetSkillSchemeOpt renames only a scheme already
                    // present locally.
                    ReqReNameSkillSchemeOpt(4, LanguageManager.Get("Skill_36"));
                }
            }
            return _dictMySkillSchemeData;
        }
    }
    /// <summary>
    /// 技能方案
    /// </summary>
    private Dictionary<int, SkillSchemeData> _dictMySkillSchemeData = new Dictionary<int, SkillSchemeData>();


    /// <summary>
    /// Normal attacks grouped by the first weapon type in their meta, each list sorted by skill id.
    /// InitNormalSkills rebuilds it, and GetNextNormalSkillId and InNormalSkillCD read it.
    /// </summary>
    private Dictionary<EnumWeaponType, List<SkillData>> _dictNormalSkill = new Dictionary<EnumWeaponType, List<SkillData>>();

    /// <summary>
    /// Reusable query argument, cleared before each use in SetCommonSkillCD and GetSkillEle.
    /// Because it is shared, a query must finish before another of those calls refills it.
    /// </summary>
    private GameData gd = new GameData();
    /// <summary>
    /// Server second after which DictMySkillSchemeData may send the scheme 4 requests again.
    /// </summary>
    private int _nextScheme4OptTime = 0;

    /// <summary>
    /// Set by OnWeaponChange and set back to None by Reset. InitNormalSkills uses this equipped
    /// value, not the transfiguration override, when it picks the posture slot.
    /// </summary>
    private EnumWeaponType _curWeaponType = EnumWeaponType.None;

    /// <summary>
    /// When the hero's job has an entry in Constant.TransfigurationWeaponId, that weapon type
    /// overrides the equipped one. Normal-attack lookup and the release and cache checks all use
    /// this overridden value.
    /// </summary>
    public EnumWeaponType CurWeaponType
    {
        get
        {
            if (Constant.TransfigurationWeaponId.TryGetValue(Singleton<HeroModel>.Instance.GetJob(), out var weaponType))
            {
                //变身状态返回武器变身ID
                return weaponType;
            }
            return _curWeaponType;
        }
    }

    /// <summary>
    /// 普攻装备职业；变球变幻 除外
    /// </summary>
    public EnumWeaponType EquipWeaponType
    {
        // Returns the raw equipped weapon type and ignores the transfiguration override that
        // CurWeaponType applies.
        get { return _curWeaponType;}
    }

    /// <summary>
    /// 设置技能CD时
    /// </summary>
    /// <param name="isSucceed"></param>
    /// <param name="skillId"></param>
    public void SetCommonSkillCD(bool isSucceed = true, int skillId = 0)
    {
        if (isSucceed)
        {
            //出招成功设置普通cd
            SkillMeta skillMeta = null;
            // When skillId is 0, no row is queried and skillMeta stays null, so the derivant check
            // is skipped. Since 0 / 100 % 10 is 0, id 0 also counts as a normal attack, so the
            // default call SetCommonSkillCD() sets the 0.15 s deadline.
            if (skillId != 0)
            {
                gd.Clear();
                gd["skillId"] = skillId;
                gd["level"] = 1;
                // Looks up the level-1 row. Only its SpecialType, Type and SpecialTypeArg are read
                // afterwards.
                skillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, gd, true) as SkillMeta;
            }
            //流星火雨之变身召唤物技能不设置CD
            if (skillMeta != null && skillMeta.SpecialType == EnumSkillSpecialType.Derivant && skillMeta.Type == EnumSkillType.Player)
            {
                // The Type == Player test just above is what makes this cast to SkillPlayerMeta
                // valid.
                if ((skillMeta as SkillPlayerMeta).SpecialTypeArg == null)
                {
                    return;
                }
            }
            
            // A pose of -1 checks only the hundreds digit, so every normal attack, of any pose,
            // gets the short deadline.
            if (IsNormalAttackSkillId(skillId,-1))
            {
                // 普攻设置0.15CD
                _commonSkillCanUseTime = Time.realtimeSinceStartup + 0.15f;
                return;
            }
            
            // GlobalDB is queried with key 0, the same row used for all global settings in this
            // class. MagicPublicCD is added as seconds.
            GlobalMeta globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0, true) as GlobalMeta;
            _commonSkillCanUseTime = Time.realtimeSinceStartup + globalMeta.MagicPublicCD;
        }
        else
        {
            //出招不成功设置短暂cd
            _commonSkillCanUseTime = Time.realtimeSinceStartup + CommonSkillCD;
        }
    }

    /// <summary>
    /// Delay, in seconds, applied after a cast that did not succeed.
    /// </summary>
    private const float CommonSkillCD = 1;

    /// <summary>
    /// Measured against Time.realtimeSinceStartup, which Unity does not scale with Time.timeScale.
    /// Because of that, the common cooldown also runs while the game is slowed or paused.
    /// </summary>
    private float _commonSkillCanUseTime;

    /// <summary>
    /// 是否处于公共CD中
    /// </summary>
    /// <returns></returns>
    public bool IsInCommonSkillCD()
    {
        // The comparison is strict, so at exactly the deadline the common cooldown is already
        // over.
        return Time.realtimeSinceStartup < _commonSkillCanUseTime;
    }

    /// <summary>
    /// 方案id
    /// </summary>
    private int _nowSchemeId = 0;

    /// <summary>
    /// With the value 1, GetChangeDeployment returns the page unchanged and GetDeploymentSubInPage
    /// reduces to clamping the group to 1 through 3.
    /// </summary>
    private const int groupCount = 1;

    /// <summary>
    /// Changed only by server replies: the full scheme list, and the unlock, select and use
    /// results.
    /// </summary>
    public int NowSchemeId
    {
        get {return _nowSchemeId; }
    }

    /// <summary>
    /// Returns null when the current id has no scheme, for example before the scheme list arrives
    /// or after Reset. ReqResetNowAddScheme, GetOptPoint, OnGetSkillUpgrade, GetDeploymentSubInPage
    /// and GetChangeDeploymentSub read it without a null check, so they need a loaded scheme.
    /// </summary>
    public SkillSchemeData NowSkillSchemeData
    {
        get
        {
            if (_dictMySkillSchemeData.ContainsKey(_nowSchemeId))
            {
                return _dictMySkillSchemeData[_nowSchemeId];
            }
            return null;
        }
    }
    /// <summary>
    /// 是否是普攻技能
    /// </summary>
    /// <returns></returns>
    public bool IsNormalAttackSkillId(int skillId ,int pose = -1)
    {
        bool isNormal = skillId / 100 % 10 == 0;
        if (pose >= 0)
        {
            bool isPose = skillId / 10 % 10 == pose;
            return isNormal && isPose;
        }
        return isNormal;
    }

    
    public override void Dispose()
    {
    }

    /// <summary>
    /// Hooks the module up to server commands, own-property changes, the role-info event and two
    /// red-point checks. All later state changes come through the handlers registered here, so this
    /// must run before any skill message is handled.
    /// </summary>
    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_SKILL_LIST, OnGetSkillList);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_SKILL_UPGRADE, OnGetSkillUpgrade);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_SKILL_Reset, OnGetSkillReset);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_SKILL_LEARN, OnGetSkillLearn);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_SKILL_DELETE, OnGetSkillDelete);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_SKILL_PROPERTY_CHANGE, OnGetSkillPropertyChange);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_SKILL_SCHEME_OPT, OnGetSkillSchemeOpt);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_SKILL_SCHEME_ALL, OnGetSkillSchemeAll);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_SKILL_SCHEME_ONE, OnGetSkillSchemeOne);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_SKILL_DEPLOYMENT, OnGetSkillDeployment);

        // A weapon appearance change re-derives the weapon type and normal attacks. It also
        // restarts every skill's cooldown when the property value actually changed.
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_WeaponFashion, OnWeaponChange);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_StatusPoint, OnSkillStatusPoint);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_SkillPoint, OnSkillPoint);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_Level, OnLevelChange);


        // Role info runs the same weapon refresh with a null property, so it never restarts
        // cooldowns.
        Singleton<EventCenter>.Instance.AddListener(EventEnum.GET_ROLE_INFO, OnGetRoleInfo);

        //技能属性点红点
        Singleton<RedManager>.Instance.AddRedPointFun((int)FunctionRedPointType.BagBtn, () =>
        {
            // _isOptSkillStatusPoint latches the result to false. It is set here the first time no
            // status points remain, or by ReqMultAllotStatuspoint when an allotment is sent, and
            // cleared only by OnLevelChange or Reset. For example, with 3 points the dot shows;
            // after an allotment request the dot hides even before the property drops.
            if (_isOptSkillStatusPoint) return false;
            if (Singleton<HeroModel>.Instance.heroData.GetIntValue(PropCode.Attr_StatusPoint) > 0)
            {
                return true;
            }
            _isOptSkillStatusPoint = true;
            return false;
        }, EnumFunctionId.Bag);

        //技能升级红点
        Singleton<RedManager>.Instance.AddRedPointFun((int)FunctionRedPointType.SkillViewOptBtn,
            () =>
            {
                // The dot shows when the hero has a spare skill point and some job skill row is
                // exactly one level above the current scheme's level for that skill. The hero must
                // also meet its level and faction mastery needs. Public-faction rows, GlobalWay
                // rows below SkillSchemeUnlockFactionLevel, passive rows, Attack-kind rows, and
                // dragon rows not matching the current form are skipped.
                if (_dictMySkillSchemeData.Count == 0)
                    return false;

                // If there is no hero agent, the null-conditional chain yields null and the hero
                // is treated as not transformed.
                var playerAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent()?.GetComponent<ComPlayer>();
                bool isCanOpt = false;
                bool playerIsTransform = false;
                if (playerAgent != null && playerAgent.IsTransChangeToDragon())
                {
                    playerIsTransform = true;
                }

                if (Singleton<HeroModel>.Instance.GetSkillPoint() > 0)
                {
                    // Mastery for factions 1 and 2. The test at the end compares NeedMastery with
                    // focFaction1 when the row's faction is 1 and with focFaction2 for any other
                    // faction.
                    int focFaction1 = (int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Faction1);
                    int focFaction2 = (int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Faction2);

                    int level = (int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Level);
                    GlobalMeta globalMeta =
                        Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0, true) as GlobalMeta;

                    // GetJobAllSkill scans the whole skill table each time this check runs,
                    // returning a row for every level of every job skill.
                    List<SkillPlayerMeta> list = GetJobAllSkill((EnumJob) (int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Job));
                    foreach (SkillPlayerMeta meta in list) //显示红点
                    {
                        if (meta.Faction == (int) SkillFactionType.Public)
                        {
                            continue;
                        }

                        if (Singleton<HeroModel>.Instance.GetLevel() < globalMeta.SkillSchemeUnlockFactionLevel &&
                            meta.Faction == (int) SkillFactionType.GlobalWay)
                        {
                            continue;
                        }

                        // A skill missing from the scheme's upgrade map has level 0, so its Lv 1
                        // row qualifies. If the scheme already has level 2, only the Lv 3 row is
                        // considered.
                        if (GetSkillLevel(meta.SkillID) + 1 == meta.Lv)
                        {
                            if (level >= meta.NeedLv)
                            {
                                if (meta.TriggerType == SkillTriggerType.Passive)
                                {
                                    continue;
                                }

                                if (meta.Kind == SkillKind.Attack)
                                {
                                    continue;
                                }

                                if (meta.SpecialType == EnumSkillSpecialType.DragonTransfiguration)
                                {
                                    // SkillID / 100 % 100 takes the thousands and hundreds digits;
                                    // for 10310 it gives 3. Rows where it is 3 count only while
                                    // transformed, and all other dragon rows count only while not
                                    // transformed.
                                    if (playerIsTransform && meta.SkillID / 100 % 100 != 3 ||
                                        (!playerIsTransform && meta.SkillID / 100 % 100 == 3))
                                    {
                                        continue;
                                    }
                                }

                                // For example, with faction 2, NeedMastery 5 and faction-2 mastery
                                // 6, the row qualifies. The loop stops at the first qualifying
                                // row.
                                if (meta.NeedMastery <= (meta.Faction == 1 ? focFaction1 : focFaction2))
                                {
                                    isCanOpt = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                return isCanOpt;
            }, EnumFunctionId.Skill);
    }

    #region ReqSkill

    /// <summary>
    /// 发送技能解锁方案
    /// </summary>
    /// <param name="schemeId">解锁索引</param>
    /// <param name="factionId">派系ID</param>
    public void ReqUnLockSkillSchemeOpt(int schemeId, int factionId = 0)
    {
        var msg = new NetCmd.SkillSchemeOpt()
        {
            Opt = (int)SkillSchemeOptType.OptUnlock,
            SchemeId = schemeId
        };
        if (factionId > 0)
        {
            msg.FactionId = factionId;
        }

        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_SKILL_SCHEME_OPT, msg);
    }

    /// <summary>
    /// 发送技能方案选择请求
    /// </summary>
    /// <param name="schemeId">选择的方案ID</param>
    public void ReqSelSkillSchemeOpt(int schemeId)
    {
        // Scheme 4 is refused on the client with a tip whenever the current map does not use it,
        // so no request is sent.
        if (!Singleton<MapModel>.Instance.IsUseSkillScheme4() &&
            schemeId == 4)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("eSkillError_125"));
            return;
        }

        var msg = new NetCmd.SkillSchemeOpt()
        {
            Opt = (int) SkillSchemeOptType.OptSel,
            SchemeId = schemeId
        };
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_SKILL_SCHEME_OPT, msg);
    }

    /// <summary>
    /// 发送技能方案重命名请求
    /// </summary>
    /// <param name="schemeId">重命名的方案ID</param>
    /// <param name="schemeName">新的方案名</param>
    public void ReqReNameSkillSchemeOpt(int schemeId, string schemeName)
    {
        // Sends the name without any local check. The reply renames only a scheme already present
        // in _dictMySkillSchemeData.
        var msg = new NetCmd.SkillSchemeOpt()
        {
            Opt = (int) SkillSchemeOptType.OptReName,
            SchemeId = schemeId,
            SchemeName = schemeName
        };
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_SKILL_SCHEME_OPT, msg);
    }


    public void ReqSkillSchemeOpt(int schemeId, int factionId)
    {
    }

    /// <summary>
    /// 重置添加属性点
    /// </summary>
    private void ReqResetAddScheme(int schemeId)
    {
        // Only sends the OptReset request. The reply handler rebuilds the scheme entry from its
        // name, the reply's group and the faction.
        var msg = new NetCmd.SkillSchemeOpt()
        {
            Opt = (int)SkillSchemeOptType.OptReset,
            SchemeId = schemeId,
        };
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_SKILL_SCHEME_OPT, msg);
    }

    /// <summary>
    /// 重置当前添加属性方案
    /// </summary>
    public void ReqResetNowAddScheme()
    {
        if (Singleton<HeroModel>.Instance.GetTransformation() != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Skill_08"));
            return;
        }
        
        GlobalMeta globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0, true) as GlobalMeta;

        bool isSend = true;
        // This reads NowSkillSchemeData directly, so it throws if no current scheme is loaded.
        if (NowSkillSchemeData.factionId == 0 &&
            NowSkillSchemeData.dictAttr.Count == 0 && 
            NowSkillSchemeData.dictSkillUpgradeMap.Count == 0)
        {
            isSend = false;
        }

        string message;
        List<ItemPropertyData> items = new List<ItemPropertyData>();

        //等级判断
        if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Level) >= globalMeta.ResetSchemeCostLevel)
        {
            if (Singleton<MapModel>.Instance.IsUseSkillScheme4() && NowSchemeId == 4)
            {
                ReqResetAddScheme(NowSchemeId);
                return;
            }

            //扣除物品判断
            if (Singleton<MapModel>.Instance.IsUseSkillScheme4() && NowSchemeId != 4)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Skill_35");
                return;
            }

            // ResetSchemeCost has the form "itemId:count". For example "5:3" means item 5, count
            // 3. A value without a colon or with non-numeric parts throws in int.Parse.
            string[] cost = globalMeta.ResetSchemeCost.Split(':');
            ItemMeta item =
                Singleton<DaoManager>.Instance.Query(DBName.ItemDB, int.Parse(cost[0]), true) as ItemMeta;
            if (items == null || items.Count == 0)
            {
               
                message = string.Format(LanguageManager.Get("SkillView_SkillFactionResetDesc2"), item.Name,cost[1]);
            }
            else
            {
                message = string.Format(LanguageManager.Get("SkillView_SkillFactionResetDesc4"), item.Name,cost[1]);
            }

            Singleton<ToolManager>.Instance.ShowCheck("", message, () =>
            {
                // The reset request is sent only from inside CheckItemCount's callback, after the
                // confirmation. isSend was captured before the dialog opened.
                Singleton<ItemModel>.Instance.CheckItemCount(int.Parse(cost[0]), int.Parse(cost[1]), () =>
                {
                    if (isSend)
                    {
                        ReqResetAddScheme(NowSchemeId);

                        return;
                    }

                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Skill_01"));
                }, null, true);
            }, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, "", 0, "", null,
                items);
        }
        else //不进行等级判断 
        {
            if (items == null || items.Count == 0)
            {
                message = LanguageManager.Get("SkillView_SkillFactionResetDesc1");
            }
            else
            {
                message = LanguageManager.Get("SkillView_SkillFactionResetDesc3");
            }

            Singleton<ToolManager>.Instance.ShowCheck("", message, () =>
            {
                if (isSend)
                {
                    ReqResetAddScheme(NowSchemeId);
                }
                else
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Skill_01"));
                }
            }, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, "", 0, "", null,
                items);
        }
    }
/// <summary>
/// 修改技能方案当前组ID请求
/// </summary>
/// <param name="schemeId">方案ID</param>
/// <param name="groupId">技能组ID</param>
public void ReqSchemeSkillGroupChange(int schemeId, int groupId)
{
    // The reply (OptGroup) sets curskillGroup on that scheme, and OnSkillSchemeChange then
    // refreshes the pad and auto-battle buttons.
    var msg = new NetCmd.SkillSchemeOpt()
    {
        Opt = (int) SkillSchemeOptType.OptGroup,
        SchemeId = schemeId,
        CurSkillGroup = groupId
    };

    MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_SKILL_SCHEME_OPT, msg);
}

/// <summary>
/// 设置技能组的技能槽ID
/// </summary>
/// <param name="groupId"></param>
/// <param name="slotMap"></param>
public void ReqSkillDeployment(int groupId, Dictionary<int, SkillDeploymentData> slotMap)
{
    // Attr_SwitchingSchemeCD holds a server second. For example, with a value of 1010 at server
    // time 1005 the difference is 5, so the request is silently dropped.
    if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_SwitchingSchemeCD) -
        Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
    {
        return;
    }

    // Slot ids go out one-based: local slot 0 holding skill 2001 becomes SlotMap {1: 2001}. Empty
    // slots are left out. OnGetSkillDeployment clears the whole group before applying the reply,
    // so left-out slots end up empty.
    var msg = new SkillDeployment()
    {
        GroupId = groupId
    };
    foreach (KeyValuePair<int, SkillDeploymentData> data in slotMap)
    {
        if (data.Value.skillId > 0)
        {
            msg.SlotMap.Add(data.Value.slotId + 1, data.Value.skillId);
        }
    }

    MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_SKILL_DEPLOYMENT, msg);
}

    #region 技能系统

    /// <summary>
    ///请求分配技能点（多点加点）
    /// </summary>
    /// <param name="allType">字典（key：属性类型；value：加点数量）</param>
    public void ReqMultAllotStatuspoint(Dictionary<int, int> allType)
    {
        // Only positive amounts are sent, and nothing is sent when none remain. Sending sets the
        // status-point latch, so the bag red dot hides until the next level change or Reset.
        NetCmd.MultAllotStatusPoint pointType = new NetCmd.MultAllotStatusPoint();
        if (allType.Count == 0)
        {
            return;
        }

        foreach (var type in allType)
        {
            if (type.Value > 0)
            {
                NetCmd.PerAllotStatusPoint perType = new NetCmd.PerAllotStatusPoint();
                perType.AttType = (uint) type.Key;
                perType.Point = type.Value;
                pointType.AllType.Add(perType);
            }
        }

        if (pointType.AllType.Count == 0)
        {
            return;
        }

        _isOptSkillStatusPoint = true;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_MULT_ALLOT_STATUSPOINT, pointType);
    }

    public int GetOptPoint(SkillSchemeData schemeData)
    {
        // Gives the points available after switching from the current scheme to schemeData:
        // unspent points plus the current scheme's allocation minus the target's. For example, 4
        // unspent, 10 in the current scheme and 6 in the target gives 8; a null target gives 14.
        int optPoint = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_StatusPoint);
        foreach (var v in NowSkillSchemeData.dictAttr)
        {
            optPoint += v.Value;
        }

        if (schemeData != null)
        {
            foreach (var v in schemeData.dictAttr)
            {
                optPoint -= v.Value;
            }
        }

        return optPoint;
    }

    /// <summary>
    /// 请求升级技能
    /// </summary>
    /// <param name="skillId"></param>
    /// <param name="level"></param>
    public void ReqSkillUpgrade(int skillId, int level)
    {
        // Sends one entry. The reply can list several skills, and each is applied to the current
        // scheme.
        var msg = new NetCmd.SkillUpgrade();
        var one = new NetCmd.OneSkillUpgrade();
        one.Level = level;
        one.SkillId = skillId;
        msg.List.Add(one);
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_SKILL_UPGRADE, msg);
    }
    #endregion
    #endregion



    private void OnGetRoleInfo(object parm)
    {
        //通用处理
        OnWeaponChange();
    }
    
    private void OnWeaponChange(PropertyData.Property obj = null)
    {
        //记录当前装备武器职业
        var wId = Singleton<HeroModel>.Instance.heroData.GetApprId(EnumApprType.Weapon, out _, false, true);
        if (wId > 0)
        {
            // A weapon appearance id above 0 is mapped through the appearance table to its
            // WeaponType. If the row is missing, the error is logged and the previous weapon type
            // is kept.
            var appID = AppearanceDao.ConvertId(wId, (int)EnumApprType.Weapon);
            AppearanceMeta meta =
                Singleton<DaoManager>.Instance.Query(DBName.AppearanceDB, appID) as AppearanceMeta;
            if (meta != null)
            {
                _curWeaponType = meta.WeaponType;
            }
            else
            {
                Logger.LogError($"外观表未找到{wId}外观");
            }
        }
        else
        {
            // With no weapon appearance, the type is the job's enum value times ten. For example,
            // job value 3 gives weapon type value 30.
            _curWeaponType = (EnumWeaponType) ((int) Singleton<HeroModel>.Instance.heroData.GetJob() * 10);
        }

        // The normal attacks are rebuilt first because they depend on the weapon type just set.
        InitNormalSkills();
        // obj is null for role info, so cooldowns restart only on a real change of the weapon
        // property.
        if (obj != null && obj.intVal != obj.preIntVal )
        {
            //置cd
            foreach (var one in _dictMySkillData)
            {
                one.Value.ResetCD();
                // The stored end time is the restarted remaining seconds plus server now, which
                // matches the absolute-time format of _dictSkillCd.
                AddSkillRemainCD(one.Value.SkillId,
                    one.Value.GetRemainCD() + Singleton<TimeManager>.Instance.ServerTimeSecDouble);
            }
        }

        // Ends with a full refresh: re-merges skills, rebuilds the auto-battle buttons, updates
        // the skill red point and broadcasts the pad change.
        OnSkillSchemeChange();
        Singleton<RedManager>.Instance.UpdateRedType((int) FunctionRedPointType.MainViewWing);
    }

    /// <summary>
    /// 切换角色时
    /// </summary>
    public void Reset()
    {
        // Clears the per-character caches. Emptying _skillSaveList makes the next refresh reload
        // the auto-battle buttons from save data through InitSkillSaveData.
        _dictInitSkillData.Clear();
        _dictNormalSkill.Clear();
        _dictMySkillData.Clear();
        _skillSaveList.Clear();
        _dictMySkillSchemeData.Clear();
        _lastNormalSkillId = 0;
        _lastNormalSkillTime = 0;
        _curWeaponType = EnumWeaponType.None;
        _isOptSkillStatusPoint = false;
    }

    /// <summary>
    /// 初始化普攻列表
    /// </summary>
    public void InitNormalSkills()
    {
        // For each normal attack, the posture slot of the equipped weapon decides which pose, by
        // its tens digit, belongs in the combo. The kept attacks are grouped by their first weapon
        // type and sorted by id, so GetNextNormalSkillId cycles through them in ascending id
        // order.
        _dictNormalSkill.Clear();

        foreach (var kv in _dictInitSkillData)
        {
            // Every entry's Meta is cast to SkillPlayerMeta and WeaponType[0] is read, so each
            // normal attack needs at least one weapon type.
            var skillMeta = kv.Value.Meta as SkillPlayerMeta;
            var pose = Singleton<PostureModel>.Instance.GetActivePostureSkillSlot(_curWeaponType);
            //龙炎姿态2,炎对应术
            if (skillMeta.WeaponType[0] == EnumWeaponType.Dragon && _curWeaponType == EnumWeaponType.Spear)
            {
                // Dragon attacks under a spear shift the pose by 4. For example, posture slot 1
                // makes Dragon attacks with tens digit 5 match.
                pose += 4;
            }
            if (IsNormalAttackSkillId(kv.Key, pose))
            {
                var weaponType = skillMeta.WeaponType[0];
                if (!_dictNormalSkill.ContainsKey(weaponType))
                {
                    _dictNormalSkill.Add(weaponType, new List<SkillData>());
                }

                _dictNormalSkill[weaponType].Add(kv.Value);
            }
        }

        //排序
        foreach (var kv in _dictNormalSkill)
        {
            kv.Value.Sort((a, b) => { return a.SkillId.CompareTo(b.SkillId); });
        }
    }

    /// <summary>
    /// 添加所有学习的技能
    /// </summary>
    private void OnGetSkillList(IMessage obj)
    {
        // A full list replaces the normal attacks outright. Non-normal skills already known are
        // updated in place, keeping their SkillData objects; new ones are added; and ids no longer
        // sent are removed. Every listed skill's cooldown end is then recorded.
        _dictInitSkillData.Clear();

        NetCmd.AllSkillData data = obj as NetCmd.AllSkillData;
        bool cdRefresh = false;
        if (data != null)
        {
            // A snapshot of the known ids. Each id in the message is removed from it, so the ids
            // left at the end are skills the server stopped sending.
            List<int> skillIds = _dictMySkillData.Keys.ToList();
            foreach (var skill in data.Skills)
            {
                skillIds.Remove(skill.SkillId);
                if (IsNormalAttackSkillId(skill.SkillId, -1))
                {
                    SkillData initialSkillData =
                        new SkillData(skill.SkillId, skill.SkillLevel, skill.LastAttackCd, skill.SkillCd);
                    // The dictionary was cleared at the start, so a normal-attack id repeated
                    // within one message throws on Add.
                    _dictInitSkillData.Add(initialSkillData.SkillId, initialSkillData);
                }
                else
                {
                    //设置数据
                    if (_dictMySkillData.TryGetValue(skill.SkillId, out var mySkillData))
                    {
                        mySkillData.SetSkillLevel(skill.SkillLevel);
                        mySkillData.SetServerCD(skill.SkillCd);
                        // LastAttackCd is in milliseconds, so 2500 becomes 2.5 seconds.
                        mySkillData.SetRemainCD(skill.LastAttackCd * 0.001f);
                        cdRefresh = true;
                    }
                    else
                    {
                        _dictMySkillData.Add(skill.SkillId,
                            new SkillData(skill.SkillId, skill.SkillLevel, skill.LastAttackCd, skill.SkillCd));
                    }

                    //刷新方案数据
                    if (NowSkillSchemeData != null)
                    {
                        if (NowSkillSchemeData.dictSkillUpgradeMap.ContainsKey(skill.SkillId))
                        {
                            NowSkillSchemeData.dictSkillUpgradeMap[skill.SkillId] = skill.SkillLevel;
                        }
                        else
                        {
                            NowSkillSchemeData.dictSkillUpgradeMap.Add(skill.SkillId, skill.SkillLevel);
                        }
                    }
                }

                //添加cd
                AddSkillCd(skill.SkillId, skill.LastAttackCd);
            }

            for (int i = 0; i < skillIds.Count; i++)
            {
                if (_dictMySkillData.ContainsKey(skillIds[i]))
                {
                    // Removed normal attacks are added back by RefashDictMySkillData below, from
                    // the fresh _dictInitSkillData.
                    _dictMySkillData.Remove(skillIds[i]); //技能等级都为0时移除出技能表
                }
            }
        }

        InitNormalSkills();
        
        RefashDictMySkillData();

        // Choose between updating the existing buttons and loading them for the first time.
        if (_skillSaveList.Count > 0)
        {
            UpdateSkillBtnData();
        }
        else
        {
            InitSkillSaveData();
        }

        if (cdRefresh)
        {
            // Only when an existing skill's cooldown changed is the auto-attack queue rebuilt. New
            // skills reach it through the button refresh above.
            Singleton<AutoAttackModel>.Instance.UpdataQueueSkill();
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPadSkillChange);
    }

    /// <summary>
    /// 添加技能cd
    /// </summary>
    /// <param name="skillId"></param>
    /// <param name="lastAttackCd"></param>
    public void AddSkillCd(int skillId, int lastAttackCd)
    {
        // For example, at server time 1000.0 with 1500 ms left, the stored end is 1001.5.
        double serverCD = Singleton<TimeManager>.Instance.ServerTimeSecDouble + lastAttackCd * 0.001f;
        if (_dictSkillCd.ContainsKey(skillId))
        {
            _dictSkillCd[skillId] = serverCD;
        }
        else
        {
            _dictSkillCd.Add(skillId, serverCD);
        }
    }

    /// <summary>
    /// 添加技能cd
    /// </summary>
    /// <param name="skillId"></param>
    /// <param name="remainCd"></param>
    public void AddSkillRemainCD(int skillId, double remainCd)
    {
        // Stores the value unchanged. ResetCD and OnWeaponChange pass an absolute end time
        // (remaining seconds plus server now), not a duration.
        if (_dictSkillCd.ContainsKey(skillId))
        {
            _dictSkillCd[skillId] = remainCd;
        }
        else
        {
            _dictSkillCd.Add(skillId, remainCd);
        }
    }

    public double GetSkillCd(int skillId)
    {
        // Returns 0 for an id never recorded.
        return _dictSkillCd.ContainsKey(skillId) ? _dictSkillCd[skillId] : 0;
    }

    private void OnGetSkillUpgrade(IMessage obj)
    {
        // On failure, ShowGeneralErrorCode gets the result and the "eSkillError_{0}" key pattern,
        // and no state changes. On success, level 1 entries count as newly learned and higher
        // levels as upgrades; when both occur, only the upgrade tip is shown.
        NetCmd.SkillUpgrade data = obj as NetCmd.SkillUpgrade;
        if (data != null)
        {
            if (data.Result != (uint) NetCmd.ErrorCode.Success)
            {
                Singleton<ToolManager>.Instance.ShowGeneralErrorCode(data.Result, "eSkillError_{0}");
                return;
            }

            bool isGetLevel = false;
            bool isUpgrade = false;
            foreach (var one in data.List)
            {
                if (one.Level == 1)
                {
                    isGetLevel = true;
                    // Places the new skill on an auto-battle button. SaveSkillBtnBySkillId does
                    // nothing unless the skill is deployed in the current group.
                    SaveSkillBtnBySkillId(one.SkillId);
                }

                if (one.Level > 1)
                {
                    isUpgrade = true;
                }

                // Writes the new level into the current scheme, which must be loaded here. The
                // learned levels in _dictMySkillData change only with the next full skill list.
                if (NowSkillSchemeData.dictSkillUpgradeMap.ContainsKey(one.SkillId))
                {
                    NowSkillSchemeData.dictSkillUpgradeMap[one.SkillId] = one.Level;
                }
                else
                {
                    NowSkillSchemeData.dictSkillUpgradeMap.Add(one.SkillId, one.Level);
                }
            }

            if (isUpgrade)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Skill_04"));
            }
            else if (isGetLevel)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Skill_03"));
            }

            RefashDictMySkillData();
            Singleton<RedManager>.Instance.UpdateRedType((int) FunctionRedPointType.SkillViewOptBtn);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.SkillUpgrade);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPadSkillChange);
        }
    }

    private void OnGetSkillReset(IMessage obj)
    {
        // Does not read the message and changes no local state; it only shows the tip and notifies
        // the UI.
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Skill_01"));
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.SkillReset);
    }

    private void OnGetSkillLearn(IMessage obj)
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.SkillLearn);
    }

    private void OnGetSkillDelete(IMessage obj)
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.SkillDelete);
    }

    private void OnGetSkillPropertyChange(IMessage obj)
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.SkillPropertyChange);
    }

    /// <summary>
    /// 技能方案修改处理
    /// </summary>
    private void OnGetSkillSchemeOpt(IMessage obj)
    {
        // On failure it shows the error and still broadcasts the refresh event with the operation
        // type, so views get the event whatever the result.
        NetCmd.SkillSchemeOpt data = obj as NetCmd.SkillSchemeOpt;
        if (data != null)
        {
            if (data.Result != (uint) NetCmd.ErrorCode.Success)
            {
                Singleton<ToolManager>.Instance.ShowGeneralErrorCode(data.Result, "eSkillError_{0}");
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.SkillViewRefashOpt, (SkillSchemeOptType) data.Opt);
                return;
            }

            switch ((SkillSchemeOptType) data.Opt)
            {
                case SkillSchemeOptType.OptUnlock:
                    // Unlock overwrites any existing entry with a new scheme built from the reply
                    // and makes it current.
                    _dictMySkillSchemeData[data.SchemeId] = new SkillSchemeData(data.SchemeId, data.SchemeName,
                        data.CurSkillGroup, data.FactionId);
                    _nowSchemeId = data.SchemeId;

                    break;
                case SkillSchemeOptType.OptSel:
                    _nowSchemeId = data.SchemeId;
                    // Selecting only changes the current id. When the one-key-use function is
                    // open, a dialog offers to equip all items, and either choice closes the three
                    // skill panels; otherwise the panels stay open.
                    if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.BagOneKeyUse))
                    {
                        Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("SkillView_SkillFactionResetDesc6"),
                            () =>
                                //自动穿戴武器
                            {
                                Singleton<ItemModel>.Instance.UseAllEquip();
                                MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.SkillView);
                                MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.SkillOptView);
                                MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.SkillAddAttrView);
                            }, () =>
                            {
                                MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.SkillView);
                                MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.SkillOptView);
                                MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.SkillAddAttrView);
                            });
                    }

                    break;
                case SkillSchemeOptType.OptReName:
                    if (_dictMySkillSchemeData.TryGetValue(data.SchemeId, out var schemeData))
                    {
                        schemeData.schemeName = data.SchemeName;
                    }

                    break;
                case SkillSchemeOptType.OptUse:
                    // Use updates the faction of an existing scheme, or creates the scheme when
                    // missing, and makes it current. A stored group of 0 is raised to 1 so group
                    // lookups find a real group.
                    if (_dictMySkillSchemeData.TryGetValue(data.SchemeId, out var usedSchemeData))
                    {
                        usedSchemeData.factionId = data.FactionId;
                        if (usedSchemeData.curskillGroup == 0)
                        {
                            usedSchemeData.curskillGroup = 1; //old数据吧curskillGroup = 0 转换 1
                        }
                    }
                    else
                    {
                        _dictMySkillSchemeData[data.SchemeId] = new SkillSchemeData(data.SchemeId, data.SchemeName,
                            data.CurSkillGroup, data.FactionId);
                    }

                    _nowSchemeId = data.SchemeId;

                    break;
                case SkillSchemeOptType.OptReset:
                    //全部重置

                    var schemeMeta = _dictMySkillSchemeData[data.SchemeId];

                    // The indexer throws if the scheme is not known locally. The faction is kept
                    // unless the reply carries a nonzero one.
                    GlobalMeta globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0, true) as GlobalMeta;
                    int factionId = _dictMySkillSchemeData[data.SchemeId].factionId;
                    if (data.FactionId != 0)
                    {
                        factionId = data.FactionId;
                    }

                    // The scheme is replaced by a new SkillSchemeData built only from name, group
                    // and faction. The previous attribute, upgrade and deployment maps are not
                    // passed on.
                    _dictMySkillSchemeData[data.SchemeId] = new SkillSchemeData(data.SchemeId, schemeMeta.schemeName,
                        data.CurSkillGroup, factionId);
                    break;
                case SkillSchemeOptType.OptGroup:
                    if (_dictMySkillSchemeData.TryGetValue(data.SchemeId, out var groupSchemeData))
                    {
                        groupSchemeData.curskillGroup = data.CurSkillGroup;
                    }

                    break;
            }

            // Every successful operation refreshes skills, the auto-battle buttons, the red point
            // and the pad before the UI event.
            OnSkillSchemeChange();


            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.SkillViewRefashOpt, (SkillSchemeOptType) data.Opt);
        }
    }

    private void OnGetSkillSchemeAll(IMessage obj)
    {
        NetCmd.AllSkillScheme data = obj as NetCmd.AllSkillScheme;
        // Cleared before the null check, so a message of another type leaves no schemes at all.
        _dictMySkillSchemeData.Clear();
        if (data != null)
        {
            _nowSchemeId = data.CurSchemeID;
            // With an empty list, one default scheme is built from an empty OneSkillScheme that
            // carries only the current id. Its name, group and faction keep the protobuf defaults.
            if (data.SchemeList.Count == 0) //没有技能方案一个
            {
                var msg = new NetCmd.OneSkillScheme();
                msg.SchemeId = _nowSchemeId;
                // Each scheme is stored without its own refresh, and a single OnSkillSchemeChange
                // runs after all are in.
                SetSkillSchemeOne(msg, false);
            }
            else
            {
                foreach (NetCmd.OneSkillScheme schemeData in data.SchemeList)
                {
                    SetSkillSchemeOne(schemeData, false);
                }
            }

            OnSkillSchemeChange();
        }
    }

    /// <summary>
    /// 回包修改技能组的技能槽ID
    /// </summary>
    /// <param name="obj">GroupId：技能组ID，SlotMap（key:技能槽Id,value:技能Id）Lv：技能等级</param>
    private void OnGetSkillDeployment(IMessage obj)
    {
        NetCmd.SkillDeployment data = obj as NetCmd.SkillDeployment;
        if (data == null)
        {
            return;
        }

        if (data.Result != (uint) NetCmd.ErrorCode.Success)
        {
            // The error text comes from the "eSkillError_<result>" key. When no translation
            // exists, the key itself is shown.
            string scode = $"eSkillError_{data.Result.ToString()}";

            string msg = LanguageManager.Get(scode);

            if (string.IsNullOrEmpty(msg))
            {
                Singleton<ToolManager>.Instance.ShowLineTip(scode);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowLineTip(msg);
            }

            return;
        }


        // The reply is applied to the current scheme only. Its GroupId must already exist in that
        // scheme's deployment map.
        if (_dictMySkillSchemeData.TryGetValue(NowSchemeId, out var schemeData))
        {
            var skillMap = data.SlotMap;
            
            var skillDeploymentDatas = schemeData.skillDeploymentDatas[data.GroupId];
            
            foreach (var one in skillDeploymentDatas)
            {
                // Every slot of the group is emptied first, so slots left out of SlotMap end up
                // empty.
                one.Value.skillId = 0;
            }
            
            foreach (var kv in skillMap)
            {
                // Slots arrive one-based. For example, SlotMap {1: 2001, 3: 2005} fills local
                // slots 0 and 2.
                skillDeploymentDatas[kv.Key - 1].skillId = kv.Value;
            }
        }
        
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.SkillDeployment, data);
        OnSkillSchemeChange();
    }

    private void OnGetSkillSchemeOne(IMessage obj)
    {
        SetSkillSchemeOne(obj);
    }

   private void SetSkillSchemeOne(IMessage obj,bool isRerresh = true)
    {
        // Copies the protobuf maps into plain dictionaries and builds a fresh deployment table. It
        // then updates the existing scheme or adds a new one. The refresh runs only when isRerresh
        // is set and the scheme is the current one.
        NetCmd.OneSkillScheme data = obj as NetCmd.OneSkillScheme;
        //属性加点处理
        var attrDic = new Dictionary<int, int>();
        foreach (var one in data.AttrAddMap)
        {
            attrDic.Add(one.Key, one.Value);
        }

        //技能升级id设置
        var skillUpgradeDic = new Dictionary<int, int>();
        foreach (var one in data.SkillUpgradeMap)
        {
            skillUpgradeDic.Add(one.Key, one.Value);
        }

        //技能装配
        var rootmap = new Dictionary<int, Dictionary<int, SkillDeploymentData>>();
        // Builds groups 1 to 9, each with slots 0 to 7 and no skill: 72 entries. A deployment
        // whose group is outside 1 to 9, or whose slot is outside 1 to 8, throws
        // KeyNotFoundException when it is filled in below.
        for (int i = 1; i < 10; i++)
        {
            var groupMap = new Dictionary<int, SkillDeploymentData>();
            for (int j = 0; j < 8; j++)
            {
                groupMap.Add(j, new SkillDeploymentData(i, j, 0));
            }

            rootmap.Add(i, groupMap);
        }
        foreach (var one in data.SkillDeploymentList)
        {
            int groupId = one.GroupId;
            int slotId = one.SlotId - 1;
            int skillId = one.SkillId;
            rootmap[groupId][slotId].skillId = skillId;
        }

        //初始技能设置方案
        if (_dictMySkillSchemeData.TryGetValue(data.SchemeId, out var schemeData))
        {
            schemeData.schemeName = data.SchemeName;
            schemeData.curskillGroup = data.CurSkillGroup;
            schemeData.factionId = data.FactionId;
            schemeData.UpdataDictAttr(attrDic);
            schemeData.skillDeploymentDatas = rootmap;
            schemeData.dictSkillUpgradeMap = skillUpgradeDic;
        }
        else
        {
            SkillSchemeData newSchemeData = new SkillSchemeData(data.SchemeId, data.SchemeName,
                data.CurSkillGroup, data.FactionId, attrDic, rootmap, skillUpgradeDic);
            _dictMySkillSchemeData.Add(newSchemeData.schemeId, newSchemeData);
            // Rebuilding through OrderBy keeps the schemes in ascending id order but replaces the
            // dictionary instance.
            _dictMySkillSchemeData = _dictMySkillSchemeData.OrderBy(p => p.Key)
                .ToDictionary(o => o.Key, o => o.Value);
        }

        if (isRerresh && _nowSchemeId == data.SchemeId)
        {
            OnSkillSchemeChange();
        }
    }

   public void OnSkillSchemeChange()
    {
        // Normal attacks are merged in first, so the button refresh that follows can resolve
        // deployed normal attacks from _dictMySkillData.
        RefashDictMySkillData();

        if (_skillSaveList.Count > 0)
        {
            UpdateSkillBtnData();
        }
        else
        {
            InitSkillSaveData();
        }

        Singleton<RedManager>.Instance.UpdateRedType((int) FunctionRedPointType.SkillViewOptBtn);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPadSkillChange);
    }

    public List<SkillData> GetSkillFlyBattleList()
    {
        List<SkillData> flySkills = new List<SkillData>();
        // Every learned skill's Meta is cast to SkillPlayerMeta. Skills whose WingSubType is
        // FlyPositive or FlyTarget are kept.
        foreach (var skill in _dictMySkillData.Values)
        {
            var _ = skill.Meta.SpecialType;
            var type = (skill.Meta as SkillPlayerMeta).WingSubType;
            if (type is EnumSkillSpecialWingSubType.FlyPositive or EnumSkillSpecialWingSubType.FlyTarget)
            {
                flySkills.Add(skill);
            }
        }

        return flySkills;
    }

    public SkillData GetSkillFly()
    {
        SkillData skillData = null;
        // Returns the first WingFly skill in dictionary enumeration order, or null when none is
        // learned.
        foreach (var skill in _dictMySkillData.Values)
        {
            if (skill.Meta.SpecialType == EnumSkillSpecialType.WingFly)
            {
                skillData = skill;
                break;
            }
        }

        return skillData;
    }

    public SkillData GetSkillData(int skillId)
    {
        // Returns null for skills not in _dictMySkillData, including normal attacks not yet
        // merged.
        if (_dictMySkillData.TryGetValue(skillId, out var skill))
        {
            return skill;
        }

        return null;
    }

    public void ResetCD(int skillId)
    {
        // Unknown skills are ignored. Known ones restart their cooldown, and the new absolute end
        // time is recorded.
        var skill = GetSkillData(skillId);
        if (skill != null)
        {
            skill.ResetCD();
            AddSkillRemainCD(skillId, skill.GetRemainCD() + Singleton<TimeManager>.Instance.ServerTimeSecDouble);
        }
    }

    public void SetSkillRemainCD(int skillId, int cdRemain)
    {
        var skill = GetSkillData(skillId);
        if (skill != null)
        {
            // For example, 3000 gives 3 seconds remaining. The cooldown table is updated even for
            // skills not in _dictMySkillData.
            skill.SetRemainCD(cdRemain * 0.001f);
        } //服务器返回单位是ms

        //更新技能CD
        AddSkillCd(skillId, cdRemain);
    }

    /// <summary>
    /// Passes the time through unchanged to a known skill and ignores unknown ids.
    /// </summary>
    public void SetSkillAniEndTime(int skillId, double time)
    {
        var skill = GetSkillData(skillId);
        if (skill != null)
        {
            skill.SetSkillAniEndTime(time);
        }
    }

    /// <summary>
    /// 获取界面上显示的技能
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, SkillData> GetPadSkills()
    {
        Dictionary<int, SkillData> skills = new Dictionary<int, SkillData>();

        // While flying in battle, the pad shows fly skills keyed 0, 1, 2 and so on after sorting
        // by Order, not by slot id. Otherwise it shows the current group's deployed slots keyed by
        // slot id. Empty slots and skills not in _dictMySkillData are left out.
        if (Singleton<HeroModel>.Instance.IsBattleFlying())
        {
            List<SkillData> flySkills = GetSkillFlyBattleList();
            flySkills.Sort((a, b) =>
                (a.Meta as SkillPlayerMeta).Order.CompareTo((b.Meta as SkillPlayerMeta).Order));
            for (int i = 0; i < flySkills.Count; i++)
            {
                skills.Add(i, flySkills[i]);
            }
        }
        else
        {
            if (NowSkillSchemeData != null)
            {
                foreach (var one in NowSkillSchemeData.GetSkillDeploymentDatasByGroupId(
                    NowSkillSchemeData.curskillGroup))
                {
                    if (_dictMySkillData.TryGetValue(one.Value.skillId, out var skillData))
                    {
                        skills.Add(one.Value.slotId, skillData);
                    }
                }
            }
        }

        return skills;
    }

    /// <summary>
    /// Combo state: the last normal attack used and its realtimeSinceStartup timestamp.
    /// </summary>
    private int _lastNormalSkillId = 0;
    private float _lastNormalSkillTime = 0;

    public void SetNormalSkill(int skillId)
    {
        // Ignored unless the id is a normal attack present in _dictMySkillData.
        if (!IsNormalAttackSkillId(skillId,-1))
        {
            return;
        }

        var skill = GetSkillData(skillId);
        if (skill != null)
        {
            _lastNormalSkillId = skill.SkillId;
            _lastNormalSkillTime = Time.realtimeSinceStartup;
        }
    }

    public void CancelNormalSkill()
    {
        // Clears the combo, so the next call starts again from the first attack.
        _lastNormalSkillId = 0;
        _lastNormalSkillTime = 0;
    }

    public int GetNextNormalSkillId()
    {
        // Returns 0 while any normal attack of the weapon is cooling down. Otherwise, if the last
        // attack used is in the list and still within its ComTimeOut, the next one follows; if
        // not, the first. For [A, B, C], B used 0.3 s ago with a 1 s timeout gives C; after C,
        // index 3 % 3 gives A.
        if (_dictNormalSkill.ContainsKey(CurWeaponType))
        {
            if (InNormalSkillCD())
            {
                return 0;
            }

            var skillList = _dictNormalSkill[CurWeaponType];
            int index = 0;
            for (int i = 0; i < skillList.Count; i++)
            {
                var next = skillList[i];
                if (_lastNormalSkillId == next.SkillId &&
                    Time.realtimeSinceStartup - _lastNormalSkillTime < (next.Meta as SkillPlayerMeta).ComTimeOut)
                {
                    index = i + 1;
                    break;
                }
            }

            // Lists are only created when an attack is added to them, so Count is at least 1 and
            // the modulo cannot divide by zero.
            index = index % skillList.Count;
            return skillList[index].SkillId;
        }
        else
        {
            Logger.LogError("未找到普攻技能,武器类型->" + CurWeaponType);
            return 0;
        }
    }

    public bool InNormalSkillCD()
    {
        bool isInCd = false;
        // The indexer throws when the weapon has no list. GetNextNormalSkillId checks the key
        // before calling this.
        var list = _dictNormalSkill[CurWeaponType];

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].IsInCd())
            {
                isInCd = true;
                break;
            }
        }

        return isInCd;
    }

    /// <summary>
    /// Latch for the status-point red dot: true means do not show it. It is set on allotment or
    /// when no points remain, and cleared on level change or Reset.
    /// </summary>
    private bool _isOptSkillStatusPoint;

    public bool CheckSkillCanRelease(SkillData skill)
    {
        // A null skill passes. Checks run in this order: weapon mismatch (with a tip), the skill's
        // own or the common cooldown (silent), MP (with a tip), and for Restrict skills the HP
        // threshold (with a tip). The first failure returns false.
        if (skill != null)
        {
            if (skill.Meta.Type == EnumSkillType.Player && !(skill.Meta as SkillPlayerMeta).WeaponType.Contains(CurWeaponType))
            {
                //v1：自动屏蔽洞察状态下点击普攻显示魔法回复的误导
                if ((skill.Meta as SkillPlayerMeta).WeaponType.Contains(EnumWeaponType.Dragon))
                {
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SkillModule_2");
                }
                else
                {
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SkillModule_1");
                }
                return false;
            }

            if (skill.IsInCd() || IsInCommonSkillCD())
            {
                return false;
            }

            if (skill.Meta.Type == EnumSkillType.Player &&
                Singleton<HeroModel>.Instance.heroData.GetCurMp() < (skill.Meta as SkillPlayerMeta).NeedMp)
            {
                // GlobalVar.isChannelBanshu selects a fixed tip key. Otherwise the tip is
                // formatted with the hero's consume name.
                if (GlobalVar.isChannelBanshu)
                {
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SkillModule_3CN");
                }
                else
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("SkillModule_3", Singleton<HeroModel>.Instance.GetConsumeName()));
                }

                return false;
            }
            

            // Restrict skills need SpecialTypeArg[0] to hold the HP threshold parsed in
            // SkillRestrictCheck.
            if (skill.Meta.SpecialType == EnumSkillSpecialType.Restrict && skill.Meta.Type == EnumSkillType.Player
                                             && !SkillRestrictCheck(
                                                 (skill.Meta as SkillPlayerMeta).SpecialTypeArg, true))
            {
                return false;
            }
        }

        return true;
    }

    public bool CheckSkillCanCache(SkillData skill)
    {
        // Same checks as CheckSkillCanRelease, but without the common cooldown or HP restriction
        // and without tips, so a skill can be queued during the common cooldown.
        if (skill != null)
        {
            if (skill.Meta.Type == EnumSkillType.Player && !(skill.Meta as SkillPlayerMeta).WeaponType.Contains(CurWeaponType))
            {
                return false;
            }

            if (skill.IsInCd())
            {
                return false;
            }

            if (skill.Meta.Type == EnumSkillType.Player &&
                Singleton<HeroModel>.Instance.heroData.GetCurMp() < (skill.Meta as SkillPlayerMeta).NeedMp)
            {
                return false;
            }
        }

        return true;
    }

    public string GetSkillIconPath(string icon)
    {
        // For example, "fire" gives "UI/Skills/fire.png".
        return $"UI/Skills/{icon}.png";
    }

    public bool IsSelFaction()
    {
        if (_dictMySkillSchemeData.Count == 0)
            return false;
        // The indexer throws when schemes exist but none has the current id.
        var schemeData = _dictMySkillSchemeData[_nowSchemeId];
        return schemeData.factionId != 0;
    }


    /// <summary>
    /// 方案中技能等级（0等级未解锁）
    /// </summary>
    /// <param name="skillId"></param>
    /// <returns></returns>
    public int GetSkillLevel(int skillId, int schemeId = 0)
    {
        // A schemeId of 0 means the current scheme. The result is 0 when the scheme or skill is
        // missing, because TryGetValue writes 0 on a miss.
        if (schemeId == 0)
        {
            schemeId = NowSchemeId;
        }

        int level = 0;
        if (_dictMySkillSchemeData.TryGetValue(schemeId, out var schemeData))
        {
            schemeData.dictSkillUpgradeMap.TryGetValue(skillId, out level);
        }

        return level;
    }

    /// <summary>
    /// 玩家当前拥有技能等级
    /// </summary>
    public int GetSkillDataLevel(int skillId)
    {
        // Reads the learned level from the skill list, which can differ from the level in a
        // scheme.
        int level = 0;
        SkillData skill = GetSkillData(skillId);
        if (skill != null)
        {
            level = skill.SkillLevel;
        }

        return level;
    }


    /// <summary>
    /// 是否已经装配
    /// </summary>
    /// <param name="skillId"></param>
    /// <param name="groupId">默认为当前技能组</param>
    /// <returns></returns>
    public bool GetSkillIsDeployment(int skillId, int groupId = 0, int schemeId = 0)
    {
        // Slot 0 is a valid slot, so only -1 means not deployed.
        return GetSkillDeploymentSlot(skillId, groupId, schemeId) >= 0;
    }

    /// <summary>
    /// 获取技能的装配槽位
    /// </summary>
    /// <param name="skillId"></param>
    /// <param name="groupId"></param>
    /// <param name="schemeId"></param>
    /// <returns></returns>
    public int GetSkillDeploymentSlot(int skillId, int groupId = 0, int schemeId = 0)
    {
        // An id of 0 returns -1 at once, so empty slots, which hold skill 0, never match. A
        // groupId of 0 uses the scheme's current group, and the first matching slot is returned.
        if (skillId == 0)
        {
            return -1;
        }

        if (schemeId == 0)
        {
            schemeId = NowSchemeId;
        }

        if (_dictMySkillSchemeData.TryGetValue(schemeId, out var schemeData))
        {
            if (groupId == 0)
            {
                groupId = schemeData.curskillGroup;
            }

            foreach (var one in schemeData.GetSkillDeploymentDatasByGroupId(groupId))
            {
                if (one.Value.skillId == skillId)
                {
                    return one.Value.slotId;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// 方案
    /// </summary>
    /// <param name="schemeId"></param>
    /// <returns></returns>
    public SkillSchemeData GetSchemeById(int schemeId)
    {
        // A schemeId of 0 means the current scheme. Returns null when it is not loaded.
        if (schemeId == 0)
        {
            schemeId = NowSchemeId;
        }

        if (_dictMySkillSchemeData.TryGetValue(schemeId, out var schemeData))
        {
            return schemeData;
        }

        return null;
    }

    public string GetSchemeNameBySchemeId(int schemeId = 0)
    {
        if (schemeId == 0)
        {
            // Falls back to the plain default name, without the index suffix that GetSchemeName
            // adds.
            schemeId = NowSchemeId; //如果方案名称为空则获取方案ID获取方案名称
        }

        if (_dictMySkillSchemeData.TryGetValue(schemeId, out var schemeData))
        {
            return schemeData.schemeName;
        }

        return LanguageManager.Get("SkillView_SkillFactionDefaultName");
    }

    /// <summary>
    /// 根据page获取当前应该装配的槽ID
    /// </summary>
    /// <param name="page"></param>
    /// <returns></returns>
    public int GetChangeDeployment(int page)
    {
        // With groupCount 1 this is page * 1 - 1 + 1, so page 3 returns 3.
        return page * groupCount - groupCount + 1;
    }

    /// <summary>
    /// 分组后大类当前小组
    /// </summary>
    /// <param name="group"></param>
    /// <returns></returns>
    public int GetDeploymentSubInPage(int group = -1)
    {
        if (group == -1)
        {
            // A group of -1 reads the current scheme. With groupCount 1 the result is the group
            // clamped to 1 through 3: group 5 gives 3 and group 0 gives 1.
            group = NowSkillSchemeData.curskillGroup;
        }

        return Mathf.Clamp((int) Mathf.Ceil(group / (float) groupCount), 1, 3);
    }

    /// <summary>
    /// 当前技能组配置的页面
    /// </summary>
    /// <returns></returns>
    public int GetChangeDeploymentSub()
    {
        // Any integer modulo 1 is 0, so with groupCount 1 this returns curskillGroup itself.
        if (NowSkillSchemeData.curskillGroup % groupCount == 0)
        {
            return NowSkillSchemeData.curskillGroup - groupCount + 1;
        }
        else
        {
            return NowSkillSchemeData.curskillGroup + 1;
        }
    }

    public void RefashDictMySkillData()
    {
        // Drops every normal attack and copies the current ones from _dictInitSkillData.
        // Non-normal skills are untouched, and an existing key is not overwritten.
        List<int> skillIds = _dictMySkillData.Keys.ToList();
        for (int i = 0; i < skillIds.Count; i++)
        {
            if (IsNormalAttackSkillId(skillIds[i],-1))
            {
                _dictMySkillData.Remove(skillIds[i]);
            }
        }

        foreach (var data in _dictInitSkillData)
        {
            if (!_dictMySkillData.ContainsKey(data.Value.SkillId))
            {
                _dictMySkillData.Add(data.Value.SkillId, data.Value);
            }
        }
    }

    public List<SkillPlayerMeta> GetJobAllSkill(EnumJob job)
    {
        // Scans every row of SkillDB and keeps player skill rows whose Job contains the job's
        // integer as a decimal string. Each level of a skill is a separate row.
        List<IMeta> skills = Singleton<DaoManager>.Instance.QueryAll(DBName.SkillDB);
        List<SkillPlayerMeta> jobSkills = new List<SkillPlayerMeta>();
        for (int i = 0; i < skills.Count; i++)
        {
            var data = skills[i] as SkillPlayerMeta;
            if (data != null)
            {
                if (data.Job.Contains(((int)job).ToString()))
                {
                    jobSkills.Add(data);
                }
            }
        }

        return jobSkills;
    }
    

    /// <summary>
    /// 获取技能派系MATA（根据派系类型和职业类型）
    /// </summary>
    /// <param name="job">职业类型</param>
    /// <param name="skillFactionType">派系类型</param>
    /// <returns></returns>
    public SkillFactionMeta GetSkillFactionMeta(EnumJob job, SkillFactionType skillFactionType)
    {
        // Uses a new GameData instead of the shared gd field.
        GameData gd = new GameData();
        gd["Job"] = (int) job;
        gd["Faction"] = skillFactionType;
        return Singleton<DaoManager>.Instance.Query(DBName.SkillFactionDB, gd, true) as SkillFactionMeta;
    }

    /// <summary>
    /// 技能保存数据初始化
    /// </summary>
    public void InitSkillSaveData()
    {
        // Runs only while no buttons exist and a current scheme is loaded. For each of the 8
        // buttons it takes the saved slot, finds the skill deployed in that slot of the current
        // group and, if learned, attaches it with any saved interval.
        if (_skillSaveList.Count > 0)
        {
            return;
        }

        if (NowSkillSchemeData == null)
        {
            return;
        }

        string settingStr = GetSkillSettingStr();
        string intervalStr = GetSkillIntervalSettingStr();

        try
        {
            _skillIntervalSaveList =
                Singleton<ToolManager>.Instance.ConverStringToDicInt(intervalStr, "|", ",");

            //     "skillId|skillId"
            string[] skillIdStr = settingStr.Split('|');

            // ToDictionary throws on a repeated slot id. The catch below handles it with the
            // parsing errors.
            var dicDragonDeploymentSlotSkillIdAndSlotIdMap =
                NowSkillSchemeData.GetCurSkillDeploymentDatas().ToDictionary(item => item.Value.slotId,
                    item => item.Value.skillId);
            
            for (int i = 0; i < 8; i++)
            {
                // Throws when the saved string has fewer than 8 parts or a non-numeric one. For
                // example, the first-run default "0|-1|-1|-1|-1|-1|-1|-1" gives button 0 slot 0;
                // slot -1 matches no deployment, so those buttons get no skill.
                int slotId = int.Parse(skillIdStr[i]);
                SkillAutoData one = new SkillAutoData();
                one.slotId = slotId;

                _skillSaveList.Add(i, one);

                if (dicDragonDeploymentSlotSkillIdAndSlotIdMap.TryGetValue(slotId, out var skillId))
                {
                    if (_dictMySkillData.TryGetValue(skillId, out var skillData))
                    {
                        one.skillData = skillData;
                        if (_skillIntervalSaveList.TryGetValue(skillId, out var interval))
                        {
                            one.interval = interval;
                        }
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            // Any failure discards the saved intervals, rebuilds 8 blank buttons and writes them
            // back through SaveSkillBtnData.
            Logger.LogError("自动战斗技能设置存档数据异常,已初始化\n" + e.StackTrace);
            _skillIntervalSaveList = new Dictionary<int, int>();

            _skillSaveList.Clear();
            for (int i = 0; i < 8; i++)
            {
                var one = new SkillAutoData();
                _skillSaveList.Add(i, one);
            }

            SaveSkillBtnData();
        }

        // The auto-attack queue is rebuilt whether parsing succeeded or fell back to blanks.
        Singleton<AutoAttackModel>.Instance.UpdataQueueSkill();
    }

    /// <summary>
    /// 技能配置槽位发生变动时修改配置，但是普通攻击不会发生变动
    /// </summary>
    private void UpdateSkillBtnData()
    {
        // Keeps each button's slot id and re-resolves its skill and interval from the current
        // group. Buttons whose slot is empty or whose skill is not learned are cleared.
        // _skillSaveList must hold keys 0 to 7.
        if (_skillSaveList.Count == 0)
        {
            return;
        }

        if (NowSkillSchemeData == null)
        {
            return;
        }

        //技能ID
        var dicDragonDeploymentSlotSkillIdAndSlotIdMap =
            NowSkillSchemeData.GetCurSkillDeploymentDatas().ToDictionary(item => item.Value.slotId,
                item => item.Value.skillId);

        for (int i = 0; i < 8; i++)
        {
            bool reset = true;
            SkillAutoData saveData = _skillSaveList[i];
            if (dicDragonDeploymentSlotSkillIdAndSlotIdMap.TryGetValue(saveData.slotId, out var skillId))
            {
                if (_dictMySkillData.TryGetValue(skillId, out var skillData))
                {
                    saveData.skillData = skillData;
                    if (_skillIntervalSaveList.TryGetValue(skillId, out var interval))
                    {
                        saveData.interval = interval;
                    }

                    reset = false;
                }
            }

            if (reset)
            {
                saveData.skillData = null;
                saveData.interval = 0;
            }
        }

        Singleton<AutoAttackModel>.Instance.UpdataQueueSkill();
    }

    /// <summary>
    /// 修改保存技能配置
    /// </summary>
    public void SaveSkillBtnData()
    {
        // Writes the 8 slots as "s0|s1|...|s7", with any negative slot as -1, and the intervals as
        // "id,value" pairs joined by "|", keeping only positive values. For example, slots 0 and 2
        // on the first two buttons give "0|2|-1|-1|-1|-1|-1|-1".
        string settingStr = "";
        string intervalStr = "";
        for (int i = 0; i < 8; i++)
        {
            var oneSave = _skillSaveList[i];
            if (i == 0)
            {
                if (oneSave.slotId >= 0)
                {
                    settingStr = oneSave.slotId.ToString();
                }
                else
                {
                    settingStr = "-1";
                }
            }
            else
            {
                if (oneSave.slotId >= 0)
                {
                    settingStr += $"|{oneSave.slotId.ToString()}";
                }
                else
                {
                    settingStr += "|-1";
                }
            }
        }

        foreach (var one in _skillIntervalSaveList)
        {
            if (one.Value > 0)
            {
                string str = $"{one.Key},{one.Value}";
                if (string.IsNullOrEmpty(intervalStr))
                {
                    intervalStr = str;
                }
                else
                {
                    intervalStr += $"|{one.Key},{one.Value}";
                }
            }
        }

        Singleton<GameModule>.Instance.SetSaveData(SelfSaveDataType.Skill, settingStr, false);
        Singleton<GameModule>.Instance.SetSaveData(SelfSaveDataType.SkillInterval, intervalStr);
    }

    /// <summary>
    /// 获取一个空闲的自动战斗技能位置
    /// </summary>
    /// <returns></returns>
    public int GetNullSkillBtnData()
    {
        // Returns the first button whose slotId is 0 in enumeration order, or -1.
        foreach (var one in _skillSaveList)
        {
            if (one.Value.slotId == 0)
            {
                return one.Key;
            }
        }

        return -1;
    }

    /// <summary>
    /// 修改保存技能配置 
    /// </summary>
    /// <param name="index">自动战斗技能区域的显示位置(技能按钮位置)</param>
    /// <param name="soltId">实际技能槽ID 0代表清空 -1普攻</param>
    /// <param name="interval">间隔修改,大于0生效；间隔字典小于1的清除掉</param>
    public void SaveSkillBtn(int index, int soltId = 0, int interval = 0)
    {
        // An out-of-range index, including -1, returns without changes. The change is only in
        // memory; SaveSkillBtnData must be called to persist it.
        if (index < 0 || _skillSaveList.Count <= index)
        {
            return;
        }

        if (NowSkillSchemeData == null)
        {
            return;
        }

        var dicDragonDeploymentSlotSkillIdAndSlotIdMap =
            NowSkillSchemeData.GetCurSkillDeploymentDatas().ToDictionary(item => item.Value.slotId,
                item => item.Value.skillId);

        SkillAutoData one = _skillSaveList[index];
        one.slotId = soltId;
        
        bool reset = true;
        int setInterval = 0;
        if (dicDragonDeploymentSlotSkillIdAndSlotIdMap.TryGetValue(one.slotId, out var skillId))
        {
            if (_dictMySkillData.TryGetValue(skillId, out var skillData))
            {
                // Only Auxiliary skills get an interval, and it is never below the table cooldown
                // rounded. For Cd 7.6 the default is 8: a request of 5 gives 8 and 12 gives 12. A
                // request of 0 reuses the saved value, or stores the default when none exists.
                // Other kinds get interval 0.
                if ((skillData.Meta as SkillPlayerMeta).Kind == SkillKind.Auxiliary)
                {
                    int DefaultInterval = (int)Mathf.Round(skillData.Meta.Cd);
                    //配置辅助技能间隔
                    if (!_skillIntervalSaveList.TryGetValue(skillId, out var saveInterval) && interval == 0)
                    {
                        setInterval = DefaultInterval;
                        _skillIntervalSaveList.Add(skillId, setInterval);
                    }
                    else
                    {
                        if (interval != 0)
                        {
                            setInterval = Mathf.Max(DefaultInterval, interval); //间隔CD不能小于技能配置cd
                            _skillIntervalSaveList[skillId] = setInterval;
                        }
                        else
                        {
                            setInterval = saveInterval;
                        }
                    }
                }
                
                one.skillData = skillData;
                one.interval = setInterval;
                reset = false;
            }
        }

        if (reset)
        {
            one.skillData = null;
            one.interval = 0;
        }

        Singleton<AutoAttackModel>.Instance.UpdataQueueSkill();
    }

    /// <summary>
    /// 根据技能ID 保存槽数据
    /// </summary>
    /// <param name="skillId"></param>
    public void SaveSkillBtnBySkillId(int skillId)
    {
        int index = -1;
        int slot = GetSkillDeploymentSlot(skillId);
        // Does nothing unless the skill is deployed in the current group.
        if (slot == -1)
        {
            return;
        }

        for (int i = 0; i < _skillSaveList.Count; i++)
        {
            var one = _skillSaveList[i];
            if (one.slotId == slot)
            {
                // Any button already bound to this slot is cleared to slot -1, so the skill ends
                // up on one button only.
                SaveSkillBtn(i, -1); //清空原先设置
            }

            // This check runs after the clearing above, so a button just cleared for this slot can
            // be picked again. If no button is free, index stays -1: SaveSkillBtn ignores it, but
            // the save below still runs.
            if (index == -1)
            {
                if (one.slotId == -1 || one.skillData == null)
                {
                    index = i;
                }
            }
        }

        SaveSkillBtn(index, slot);
        SaveSkillBtnData();
    }

    public Dictionary<int, SkillAutoData> GetAutoSkillSaveList()
    {
        // Returns the live dictionary, not a copy.
        return _skillSaveList;
    }
    
    /// <summary>
    /// 技能搜索
    /// </summary>
    /// <returns></returns>
    public string GetSkillSettingStr()
    {
        string str;
        // On the first run it writes the default "0" followed by seven "|-1" parts, then marks the
        // setting as initialized so later calls read the save instead.
        if (Singleton<AutoAttackModel>.Instance.IsNotInitSkillSetting()) //第一次
        {
            str = "0";
            for (int i = 1; i < 8; i++)
            {
                str += "|-1";
            }

            Singleton<GameModule>.Instance.SetSaveData(SelfSaveDataType.Skill, str);
            Singleton<AutoAttackModel>.Instance.SetInitSkillSetting();
        }
        else
        {
            str = Singleton<GameModule>.Instance.GetSaveDataByType(SelfSaveDataType.Skill);
        }

        return str;
    }

    public string GetSkillIntervalSettingStr()
    {
        // Returns the raw saved string; InitSkillSaveData parses it.
        string str = Singleton<GameModule>.Instance.GetSaveDataByType(SelfSaveDataType.SkillInterval);
        return str;
    }

    private void OnSkillStatusPoint(PropertyData.Property property = null)
    {
       
        // Re-evaluates the bag red dot. The status-point latch may keep it off until the next
        // level change.
        Singleton<RedManager>.Instance.UpdateRedType((int) FunctionRedPointType.BagBtn);
    }

    private void OnSkillPoint(PropertyData.Property property = null)
    {
        Singleton<RedManager>.Instance.UpdateRedType((int) FunctionRedPointType.SkillViewOptBtn);
    }

    private void OnLevelChange(PropertyData.Property property = null)
    {
        // Clearing the latch lets the bag red dot check status points again.
        _isOptSkillStatusPoint = false; //可以重新检查

        Singleton<RedManager>.Instance.UpdateRedType((int) FunctionRedPointType.BagBtn);
        Singleton<RedManager>.Instance.UpdateRedType(
            (int) FunctionRedPointType.SkillViewOptBtn);
    }

    /// <summary>
    /// 根据技能Id获取技能属性
    /// </summary>
    /// <param name="skillId"></param>
    /// <returns></returns>
    public EnumElementProperty GetSkillEle(int skillId)
    {
        // An id of 0, or a missing level-1 row, gives None.
        if (skillId == 0)
        {
            return EnumElementProperty.None;
        }

        gd.Clear();
        gd["skillId"] = skillId;
        gd["level"] = 1;
        var skillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, gd) as SkillMeta;
        if (skillMeta == null)
        {
            return EnumElementProperty.None;
        }

        return skillMeta.ElementType;
    }


    /// <summary>
    /// 方案名称
    /// </summary>
    public string GetSchemeName(string name, int index)
    {
        // For example, an empty name at index 2 gives the default name followed by "2".
        if (string.IsNullOrEmpty(name))
        {
            return LanguageManager.Get("SkillView_SkillFactionDefaultName") + index.ToString();
        }

        return name;
    }

    /// <summary>
    /// 生命百分比低于配置值时技能不能释放
    /// </summary>
    public bool SkillRestrictCheck(string[] specialTypeArg, bool showTips = false)
    {
        bool canRelease = true;
        // The first argument is in ten-thousandths: 3000 becomes 0.3, compared directly with
        // GetHpPercent. Below it the skill is refused, with a tip when showTips is set.
        float percent = int.Parse(specialTypeArg[0]) * 0.0001f;
        if (Singleton<HeroModel>.Instance.heroData.GetHpPercent() < percent)
        {
            if (showTips)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillModule_4"));
            }

            canRelease = false;
        }

        return canRelease;
    }

    /// <summary>
    /// 技能方案当前是否可以使用
    /// </summary>
    /// <returns></returns>
    public bool IsCanUseSkillScheme()
    {
        bool isCanUse = false;
        // False only when the current scheme is 4 and the map does not use scheme 4.
        if (NowSchemeId != 4 ||
            (NowSchemeId == 4 && Singleton<MapModel>.Instance.IsUseSkillScheme4()))
        {
            isCanUse = true;
        }

        return isCanUse;
    }

    /// <summary>
    /// 获取主翅膀技能列表（目前只有翅膀协助）
    /// </summary>
    /// <returns></returns>
    public List<SkillPlayerMeta> GetMainWingSkillMetas()
    {
        List<SkillPlayerMeta> metas = new List<SkillPlayerMeta>();
        // Each row is cast to WingSkillMeta by the foreach. Level-1 main skills are resolved to
        // their level-1 skill rows, kept when the row's Job contains the hero's job, and sorted by
        // Order.
        foreach (WingSkillMeta meta in Singleton<DaoManager>.Instance.QueryAll(DBName.WingSkillDB))
        {
            //目前翅膀主技能都是协战翅膀
            if (meta.IsMainSkill && meta.Level == 1)
            {
                GameData _gd = new GameData();
                _gd["skillId"] = meta.SkillID;
                _gd["level"] = 1;

                SkillPlayerMeta skillMeta =
                    Singleton<DaoManager>.Instance.Query(DBName.SkillDB, _gd) as SkillPlayerMeta;
                
                if (skillMeta.Job.Contains(((int) Singleton<HeroModel>.Instance.GetJob()).ToString()))
                {
                    metas.Add(skillMeta);
                }
            }
        }

        metas.Sort((a, b) => { return a.Order.CompareTo(b.Order); });
        return metas;
    }

    public enum SkillDeploymentType
    {
        OptSel = 1,
        OptUnSel = 2,
    }

    /// <summary>
    /// Cast to int for the Opt field of SkillSchemeOpt messages and back again in
    /// OnGetSkillSchemeOpt, so these numeric values are part of the message format.
    /// </summary>
    public enum SkillSchemeOptType
    {
        OptUnlock = 1,
        OptSel = 2,
        OptReName = 3,
        OptUse = 4,
        OptReset = 5,
        OptGroup = 6,
    }
}
