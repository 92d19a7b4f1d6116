/// <summary>
/// Members take implicit values counted from 0, starting with DebugMainMiniMap, and each member is
/// one more than the member above it. Inserting, removing or reordering a member shifts the value
/// of every later member. Anything that stores, logs or compares these numbers would then see
/// different values, so new members go at the end to keep existing ones stable. Region blocks,
/// summaries and blank lines do not affect the numbering.
/// </summary>
public enum UIEventType
{
    #region GM
    /// <summary>
    /// 显示GM面板
    /// </summary>
    DebugMainMiniMap,
    #endregion
    #region 主场景
    /// <summary>
    /// 玩家自动战斗改变
    /// </summary>
    MainAutoFight,
    /// <summary>
    /// 主场景显示大标题
    /// </summary>
    MainBigTitle,
    /// <summary>
    /// 主场景显示大标题(GO场景)
    /// </summary>
    MainBigTitle2,
    /// <summary>
    /// 改名成功
    /// </summary>
    RenameSuccess,
    /// <summary>
    /// 一些界面开关照相模式
    /// </summary>
    GlobalUpdatePhotoMode,
    /// <summary>
    /// 技能(商家物品)数据缓存变化
    /// </summary>
    UpdateSkillCache,
    #endregion

    #region 玩家与角色
    /// <summary>
    /// 角色（玩家）死亡
    /// </summary>
    OnHeroDie,
    /// <summary>
    /// 怪物或则人物死亡
    /// </summary>
    OnCharDie,
    #endregion
    #region 资源
    /// <summary>
    /// 资源开始更新
    /// </summary>
    ResUpdate_Start,
    /// <summary>
    /// 更新加载进度条
    /// </summary>
    UpdateLoadingPrg,
    /// <summary>
    /// 更新热更新进度条
    /// </summary>
    UpdateHotUpdatePrg,
    #endregion
    #region 视频相关
    /// <summary>
    /// 视频播放结束
    /// </summary>
    Video_Play_Finish,
    #endregion
    #region 场景一般事件
    /// <summary>
    /// 场景将要切换
    /// </summary>
    OnSceneChangeBegin,
    /// <summary>
    /// 场景切换完毕
    /// </summary>
    OnSceneChangeFinish,
    #endregion
    #region 玩家角色
    /// <summary>
    /// 角色更新
    /// </summary>
    OnCharUpdate,
    /// <summary>
    /// 寻路点更新
    /// </summary>
    OnFindPathUpdate,
    /// <summary>
    /// 寻路特效改变
    /// </summary>
    OnFindPathEffChange,
    /// <summary>
    /// 快捷键技能 更新
    /// </summary>
    OnPadSkillChange,
    #endregion

    #region 货币物品
    /// <summary>
    /// 玩家货币变化
    /// </summary>
    OnMoneysChange,
    /// <summary>
    /// 玩家背包物品较大的变化,包括初始化
    /// </summary>
    OnBagChange,
    /// <summary>
    /// 背包中的物品个数发生变化
    /// </summary>
    OnBagCountChange,
    /// <summary>
    /// 玩家背包物品初始化
    /// </summary>
    OnBagInit,
    /// <summary>
    /// 玩家增加件物品的时候
    /// </summary>
    OnBagItemAdd,
    /// <summary>
    /// 药品cd
    /// </summary>
    OnBagDrugCd,
    /// <summary>
    /// 玩家物品锁定发生变化
    /// </summary>  
    OnItemLock,

    /// <summary>
    /// 装备穿戴与卸下
    /// </summary>
    OnEquipChange,

    /// <summary>
    /// 装备穿戴激活失败
    /// </summary>
    OnUseEquipFailure,

    /// <summary>
    /// 玩家背包物品较大的变化,包括初始化
    /// </summary>
    OnWarehouseChange,


    /// <summary>
    /// 仓库物品整理完成后 滚动条滚动到最顶部
    /// </summary>
    OnWarehouseArrangeSuccess,

    /// <summary>
    /// 提交信息反馈
    /// </summary>
    OnAllotPoint,

    #endregion

    #region 道具商城
    /// <summary>
    /// 商城 出售装备反馈
    /// </summary>
    OnItemDecomposeAck,
    /// <summary>
    /// 装备强化反馈
    /// </summary>
    OnEquipStrengthAck,
    /// <summary>
    /// 商城购买反馈
    /// </summary>
    OnMallBuyShopAck,
    /// <summary>
    /// 回购商店反馈
    /// </summary>
    OnBuyShopRet,
    #endregion

    #region 系qq
    #endregion

    #region 头部系统
    /// <summary>
    /// Npc任务状态改变
    /// </summary>
    OnNpcTaskStateUpdate,

    /// <summary>
    /// 主角任务状态改变
    /// </summary>
    OnTaskStateUpdate,
    /// <summary>
    /// 小地图左键焦点改变
    /// </summary> 
    OnMiniMapPointFocusChange,
    /// <summary>
    /// 失败全部寻路，如遇阻挡
    /// </summary>
    OnStopFindPath,
    /// <summary>
    /// 切换职业，UI初始化
    /// </summary> 
    ReSetUI,
    /// <summary>
    /// 左下技能面板切换模式，单双排
    /// </summary>
    JoyStickChange,
    /// <summary>
    /// 显示主界面称号跟随人物显示状态改变
    /// </summary>
    SettingShowTitleChanged,
    /// <summary>
    /// 载具状态改变
    /// </summary>
    RidingStateChanged,
    /// <summary>
    /// 更新师徒数据
    /// </summary>
    OnMasterUpdata,

    /// <summary>
    /// 添加任务红点
    /// </summary>
    RedAddTaskEvent,

    /// <summary>
    /// 任务操作包
    /// </summary>
    NtfUpdateTaskOpt,

    /// <summary>
    /// 接收放弃任务推送
    /// </summary>
    NtfTaskAbandon,

    /// <summary>
    /// 刷新任务赠送道具
    /// </summary>
    RefreshTaskGiveItem,

    /// <summary>
    /// 有新任务开启
    /// </summary>
    ON_NEW_TASK,

    /// <summary>
    /// 打开环式活动界面
    /// </summary>
    OnOpenRoundTaskView,
    /// <summary>
    /// 更新环式任务数据
    /// </summary>
    OnUpdateRoundTaskView,

    /// <summary>
    /// 聊天开关的变化
    /// </summary>
    OnChatSwitch,
    /// <summary>
    /// 聊天消息
    /// </summary>
    ChatViewOnChatMsg,
    /// <summary>
    /// 收到私聊消息
    /// </summary>
    OnPrivateChat,
    /// <summary>
    /// 通知更新主界面的滚动公告
    /// </summary>
    RefreshMainBroadcast,
    /// <summary>
    /// 通知主界面自动使用道具成功
    /// </summary>
    RefreshAutouseitem,

    /// <summary>
    /// 存储聊天记录成功
    /// </summary>
    ChatViewOnChatSave,

    /// <summary>
    /// 聊天室数据变化
    /// </summary>
    ChatRoomDataChange,

    /// <summary>
    /// 聊天室创建失败
    /// </summary>
    ChatRoomCreateFail,

    /// <summary>
    /// 聊天室显示
    /// </summary>
    ChatRoomShow,

    /// <summary>
    /// NPC说了一句话
    /// </summary>
    OnNpcTell,

    /// <summary>
    /// 角色穿戴道具  仅支持 头发/脸部/翅膀 类型
    /// </summary>
    OnWearEquip,

    /// <summary>
    /// 角色回归成功领取奖励
    /// </summary>
    RewardRetrievalUpdate,
    #endregion

    #region 好友
    /// <summary>
    /// 玩家选择了玩家
    /// </summary>
    FriendSelectPlayer,
    /// <summary>
    /// 搜索列表变化
    /// </summary>
    FriendFindListChange,
    /// <summary>
    /// 赞赏墙变化
    /// </summary>
    FriendPointListChange,
    /// <summary>
    /// 挚友列表变化
    /// </summary>
    FriendBestFriendListChange,
    /// <summary>
    /// 黑名单
    /// </summary>
    FriendBlackListChange,
    /// <summary>
    /// 申请列表
    /// </summary>
    FriendApplyListChange,
    /// <summary>
    /// 最近联系人
    /// </summary>
    FriendRecentlyListChange,
    /// <summary>
    /// 陌生人列表
    /// </summary>
    FriendStrangerListChange,
    /// <summary>
    /// 好友红点更新
    /// </summary>
    FriendRedChange,
    #endregion
    #region 装备融炼
    /// <summary>
    /// 装备融炼反馈
    /// </summary>
    OnComposeAck,
    /// <summary>
    /// 装备融炼消耗精力成功
    /// </summary>
    OnComposeUseEnergySuccess,
    #endregion
    #region 架设柜台
    /// <summary>
    /// 架设柜台日期变化,每天更换可溶炉和架设柜台内容
    /// </summary>
    OnDayChange,
    /// <summary>
    /// 功能开启变化
    /// </summary>
    OnFunOpenChange,
    /// <summary>
    /// 点击功能按钮
    /// </summary>
    OnClickFunBtn,
    // 点击主界面右上角sjwitch
    OnClickTopRightSwitch,
    /// <summary>
    /// 融炼等级发生变化
    /// </summary>
    ComposeLevelChange,
    #endregion
    #region 组队系统
    /// <summary>
    /// 组队数据发生变化
    /// </summary>
    TeamDataChange,
    /// <summary>
    /// 组队列表变化
    /// </summary>
    TeamAllListChange, 
    /// <summary>
    /// 组队列表变化
    /// </summary>
    TeamOneListChange,
    
    /// <summary>
    /// 组队申请列表变化
    /// </summary>
    TeamApplyListChange,
    /// <summary>
    /// 组队邀请列表变化
    /// </summary>
    TeamInviteListChange,
    /// <summary>
    /// 组队被邀请列表变化
    /// </summary>
    TeamBeInviteListChange,
    /// <summary>
    /// 被邀请有 新被邀的，移除队伍被邀请
    /// 收到邀请
    /// 被其他人接受了
    /// 被自己拒绝了
    /// 时间到了
    /// 队伍人数超过最大数量
    /// </summary>
    TeamBeInviteOp,
    #endregion
    #region 复活
    /// <summary>
    /// 关闭  副本复活界面
    /// </summary>
    ReliveHide,
    /// <summary>
    /// 复活请求应答
    /// </summary>
    ReliveAck,
    #endregion
    #region 装饰
    /// <summary>
    /// 装饰刷新所有内容
    /// </summary>
    OrnamentRefreshDataAll,
    /// <summary>
    /// 装饰刷新某装饰包内容
    /// </summary>
    OrnamentRefreshData,
    /// <summary>
    /// 装饰阶段变化
    /// </summary>
    OrnamentChange,
    /// <summary>
    /// 装饰包合成成功
    /// </summary>
    OrnamentComposite,
    /// <summary>
    /// 装饰包穿戴成功
    /// </summary>
    OrnamentPutOn,
    /// <summary>
    /// 装饰包脱下成功
    /// </summary>
    OrnamentTackOff,
    #endregion
    #region 祝灵
    /// <summary>
    /// 祝灵刷新所有内容
    /// </summary>
    GuardRefreshDataAll,
    /// <summary>
    /// 祝灵刷新某装饰包内容
    /// </summary>
    GuardRefreshData,
    /// <summary>
    /// 祝灵阶段变化
    /// </summary>
    GuardChange,
    /// <summary>
    /// 祝灵包合成成功
    /// </summary>
    GuardComposite,
    /// <summary>
    /// 祝灵包穿戴成功
    /// </summary>
    GuardPutOn,
    /// <summary>
    /// 祝灵包脱下成功
    /// </summary>
    GuardTackOff,
    #endregion
    #region 宠物相关
    /// <summary>
    /// 刷新整个宠物数据
    /// </summary>
    RefreshPetData,
    /// <summary>
    /// 宠物进阶
    /// </summary>
    PetAdvanced,
    /// <summary>
    /// 改变宠物锁的状态
    /// </summary>
    PetChangeLock,
    /// <summary>
    /// 还原宠物
    /// </summary>
    PetRevert,
    /// <summary>
    /// 升级宠物
    /// </summary>
    PetLevelUp,
    /// <summary>
    /// 宠物技能升级刷新
    /// </summary>
    PetSkillLevelUp,
    /// <summary>
    /// 阵型发生变化
    /// </summary>
    PetFormation,
    /// <summary>
    /// 宠物辅助阵型
    /// </summary>
    PetAssistFormation,
    /// <summary>
    /// 一切位置发生变化
    /// </summary>
    PetChangeFormation,
    /// <summary>
    /// 宠物技能进阶
    /// </summary>
    RefreshPetSkillData,
    /// <summary>
    /// 宠物列表宠物选中
    /// </summary>
    PetListSelUpdata,
    /// <summary>
    /// 宠物右键召出
    /// </summary>
    PetFight,
    /// <summary>
    /// 进化右键召出
    /// </summary>
    PetSelStepCost,

    /// <summary>
    /// 快捷键技能发生变化 更新
    /// </summary>
    OnPadSkillUpdata,
    OnPetSelectionMainOK,      // 选中的宠物超过9个，一体化选择完成
    OnPetSelectionSecondaryOK,    // 休息宠物选中的宠物超过15个，一体化选择完成
    /// <summary>
    /// This is a different value from PetAdvanced in the same region, even though both comments
    /// describe pet advancement.
    /// </summary>
    OnPetEvolution,     // 宠物进阶成功
    /// <summary>
    /// 宠物图鉴经验变化
    /// </summary>
    OnPetBookExpChanged,
    /// <summary>
    /// 宠物图鉴等级变化
    /// </summary>
    OnPetBookLevelChanged,

    /// <summary>
    /// 控制宠物 攻击
    /// </summary>
    OnPetSelAttack,

    /// <summary>
    /// 宠物出战状态发生变化
    /// 0表示攻击 1 表示防御
    /// </summary>
    OnPetAttackChange,

    #endregion
    #region 公会信息
    /// <summary>
    /// 公会列表发生变化
    /// </summary>
    GuildListChange,
    /// <summary>
    /// 公会申请列表
    /// </summary>
    GuildApplyChange,
    /// <summary>
    /// 公会查找到公会信息
    /// </summary>
    GuildFindGuildChange,
    /// <summary>
    /// 我的公会信息
    /// </summary>
    GuildMyGuildInfoChange,
    /// <summary>
    /// 我的公会会员信息
    /// </summary>
    GuildMyGuildMebChange,
    /// <summary>
    /// 我的公会事件
    /// </summary>
    GuildMyGuildEventChange,
    /// <summary>
    /// 我的公会申请信息
    /// </summary>
    GuildMyGuildApplyChange,  
    /// <summary>
    /// 我的公会会长信息
    /// </summary>
    GuildMyGuildChiefChange,
    /// <summary>
    /// 我的公会GVG信息
    /// </summary>
    GuildGvgInfoChange,
    /// <summary>
    /// 进入GVG地图全局状态
    /// </summary>
    GuildGvgEnterMapChange,
    /// <summary>
    /// 我的公会祭坛祈福
    /// </summary>
    GuildPrayerRefresh,
    /// <summary>
    /// 我删除或退出自己的公会
    /// </summary>
    GuildMyGuildDelete,
    /// <summary>
    /// 公会精英怪活动状态刷新
    /// </summary>
    GuildGveStatusRefresh,
    /// <summary>
    /// 公会召唤CD改变
    /// </summary>
    GuildCallCdChange,
    /// <summary>
    /// 公会宴会技能变化
    /// </summary>
    GuildDinnerSkillChange,
    /// <summary>
    /// 玩家确认
    /// </summary>
    GuildConfirmEnter,
    /// <summary>
    /// 战争城堡状态改变
    /// </summary>
    GuildGVGStatusChange,
    /// <summary>
    ///  刷新商店
    /// </summary>
    RefreshGuildStore,

    /// <summary>
    /// 公会科技技能学习后刷新
    /// </summary>
    GuildSkillChange,
    /// <summary>
    /// This member has no summary, but it still takes the next value after GuildSkillChange, like
    /// every member here.
    /// </summary>
    GuildBuffChange,
    /// <summary>
    /// 公会解散
    /// </summary>
    GuildDissolveAck,
    #endregion

    #region 选择角色

    /// <summary>
    /// 刷新选择角色ui
    /// </summary>
    UpdateSelectRoleIndex,
    /// <summary>
    /// 刷新选择角色ui里面得我的公会
    /// </summary>
    GuildMyGuildInfoInit,

    #endregion 

    #region 技能
    /// <summary>
    /// 刷新技能操作红点
    /// </summary>
    SkillViewRefashOpt,
    /// <summary>
    /// 技能丢弃
    /// </summary>
    SkillDelete,
    /// <summary>
    /// 技能学习或升级
    /// </summary>
    SkillUpgrade,
    /// <summary>
    /// 技能学习或升级
    /// </summary>
    SkillLearn,
    /// <summary>
    /// 重置技能
    /// </summary>
    SkillReset,
    /// <summary>
    /// 属性变化
    /// </summary>
    SkillPropertyChange,
    SkillDeployment,
    /// <summary>
    /// 战斗状态发生变化刷新dps开关
    /// </summary>
    SkillDpsState,
    /// <summary>
    /// dps save data发生变化
    /// </summary>
    SkillDpsChange,
    #endregion


    #region 主界面日程指引相关
    /// <summary>
    /// 悬赏任务红点
    /// </summary>
    REFRESH_BOUNTYTASK_EVENT,
    /// <summary>
    /// 日程指引
    /// </summary>
    REFRESH_DAILYGUIDANCE,
    /// <summary>
    /// 限时活动
    /// </summary>
    REFRESH_ACTIVITYDAILYG,
    /// <summary>
    /// 日程指引红点
    /// </summary>
    REFRESH_REDDAILYGUIDE,
    /// <summary>
    /// 日程指引奖励按钮状态刷新
    /// </summary>
    REFRESH_DAILYAWARD,
    /// <summary>
    /// 限时活动奖池
    /// </summary>
    Fun_Open_Prize,
    #endregion

    #region 积分竞技
    /// <summary>
    /// 积分竞技
    /// </summary>
    UpdateRankResult,
    /// <summary>
    /// 竞技图前三玩家
    /// </summary>
    RankOnrankAck,
    /// <summary>
    /// 白虎神殿 竞技 图前三玩家
    /// </summary>
    RankOnrankAckLastboss,
    /// <summary>
    /// 刷新世界boss进入地图中的数据
    /// </summary>
    WorldbossResetdata,
    #endregion
    #region 挑战极限
    /// <summary>
    /// 挑战极限快速完成
    /// </summary>
    TOWER_QUICKFINISH_REFRESH,
    /// <summary>
    /// 怪物入侵npc收到的怪物数量发生变化
    /// </summary>
    MonsterInvadeNpcCount,
    /// <summary>
    ///  怪物入侵状态
    /// </summary>
    MonsterInvadeNpcInfo,
    #endregion
    #region GM
    //更新挑战
    GM_UpdateLog,
    /// <summary>
    /// 服务器上报挑战服务器发现错误log
    /// </summary>
    GM_UpdateLogError,
    #endregion
    /// <summary>
    /// 关卡地图，属性
    /// </summary>
    Dungeon_UpdateInfo,
    /// <summary>
    /// It sits outside any region. Its value is Dungeon_UpdateInfo plus one.
    /// </summary>
    Dungeon_UpdateHurtInfo,
    /// <summary>
    /// 关卡即将要被加载
    /// </summary>
    OnDungeonReady,

    /// <summary>
    /// 关卡操作状态改变
    /// </summary>
    DungeonStatusChange,
    /// <summary>
    /// 关闭主界面弹出的二级界面
    /// </summary>
    CloseMainChildmenu,
    //显示评价任务界面
    ShowTaskMain,


    /// <summary>
    /// 玩家点击一些ui 记录步骤
    /// </summary>
    OnClickUi,
    /// <summary>
    /// 玩家点击一些ui 来激活一些开始普通引导的按钮
    /// </summary>
    OnClickOrToggleBeginOrdinaryUi,

    
    #region 引导
    /// <summary>
    /// 引导打开界面
    /// </summary>
    UserguildOpenpanel,
    /// <summary>
    /// 引导发送指令
    /// </summary>
    UserguildSelectCmd,
    //首次充值
    FirstCharge,
    #endregion

    #region 普通装备
    /// <summary>
    /// 点击装备
    /// </summary>
    ClickEquipItem,

    #region 黄金装备
    /// <summary>
    /// 点击了黄金装备
    /// </summary>
    ClickGoldEquipItem,
    /// <summary>
    /// 点击了黄金装备觉醒
    /// </summary>
    ClickGoldEquipAwakenItem,
    /// <summary>
    /// 点击了黄金装备精炼
    /// </summary>
    ClickGoldEquipRefineItem,
    #endregion
    #region 挑战者装备
    /// <summary>
    /// 点击了挑战者装备
    /// </summary>
    ClickChallengerEquipItem,
    /// <summary>
    /// 点击挑战者装备觉醒
    /// </summary>
    ClickChallengerEquipAwakenItem,
    /// <summary>
    /// 点击挑战者装备精炼
    /// </summary>
    ClickChallengerEquipRefineItem,
    #endregion
    #region 装备
    /// <summary>
    /// 装备强化
    /// </summary>
    EquipStrength,
    /// <summary>
    /// 装备的等级发生变化
    /// </summary>
    EquipLvup,
    /// <summary>
    /// 装备数据发生变化
    /// </summary>
    SetEquipData,
    /// <summary>
    /// 装备设置锁定发生变化
    /// </summary>
    SetEquipLock,
    #endregion
    #endregion
    #region 新的装备系统
    #region 1.0 黄金装备
    /// <summary>
    /// 金装强化
    /// </summary>
    GoldEquipStrength,
    /// <summary>
    /// 返回金装的全部部位装备的数据
    /// </summary>
    GoldEquipAllData,
    /// <summary>
    /// 穿上金装
    /// </summary>
    GoldEquipWear,
    /// <summary>
    /// 装备觉醒
    /// </summary>
    GoldEquipAwaken,
    /// <summary>
    /// 装备升阶
    /// </summary>
    GoldEquipIllusionUpgrade,
    /// <summary>
    /// 装备精炼（被动技能）
    /// </summary>
    GoldEquipRefine,
    /// <summary>
    /// 精炼被动技能替换
    /// </summary>
    GoldEquipRefineReplace,
    /// <summary>
    /// 精炼 - 红点
    /// </summary>
    GoldEquipRefineRedDot,
    /// <summary>
    /// 解锁部位
    /// </summary>
    GoldEquipUnLock,
    /// <summary>
    /// 最优被动技能 选择变化
    /// </summary>
    GoldEquipBestSelChange,
    /// <summary>
    /// 觉醒锁定属性发生变化
    /// </summary>
    GoldEquiqAwakenLockTipAttrChange,
    #endregion
    #region 2.0 挑战者装备
    /// <summary>
    /// 挑战者装备只有强化
    /// </summary>
    ChallengerEquipStrength,
    /// <summary>
    /// 挑占着装备只基础数据（包括强化和满足条件的开启是否可以开启）
    /// </summary>
    ChallengerEquipAllData,
    /// <summary>
    /// 挑战者装备所有的功能开启
    /// </summary>
    ChallengerEquipWear,
    /// <summary>
    /// 挑战者装备的觉醒
    /// </summary>
    ChallengerEquipAwaken,
    /// <summary>
    /// 挑战者装备进阶（也叫幻化）
    /// </summary>
    ChallengerEquipIllusionUpgrade,
    /// <summary>
    /// 挑战者装备的精炼
    /// </summary>
    ChallengerEquipRefine,
    /// <summary>
    /// 挑战者装备的精炼精炼被动技能替换
    /// </summary>
    ChallengerEquipRefineReplace,
    /// <summary>
    /// 挑战者装备的精炼技能红点
    /// </summary>
    ChallengerEquipRefineRedDot,

    /// <summary>
    /// 挑战装备的解锁
    /// </summary>
    ChallengerEquipUnLock,

    /// <summary>
    /// 最优被动技能 选择变化
    /// </summary>
    ChallengerEquipBestSelChange,
    /// <summary>
    /// 觉醒的锁定属性变化
    /// </summary>
    ChallengerEquipLockAttrChange,

    // 挑战者结算
    ChallengerResultUpdata,
    #endregion
    #endregion

    #region 挑战者限时礼包
    #endregion

    #region 邮件
    /// <summary>
    /// 刷新邮件列表
    /// </summary>
    REFRESH_MAIL_LIST,

    /// <summary>
    /// 返回邮件详细信息
    /// </summary>
    NET_MAIL_INFO,
    /// <summary>
    /// 回复邮件领取成功
    /// </summary>
    NET_MAIL_DRAW,

    #endregion

    #region 符文系统
    /// <summary>
    /// 符文服务器反馈操作符
    /// </summary>
    RuneOp,
    /// <summary>
    /// 符文合成成功
    /// </summary>
    OnRuneCompositeSucess,
    /// <summary>
    /// 符文合成失败
    /// </summary>
    OnRuneCompositeFailure,

    /// <summary>
    /// 符文成功镶嵌在部位上
    /// </summary>
    ClickRunePos,

    #endregion

    #region 排名
    /// <summary>
    /// This is a different value from UpdateRankResult in the ranking region above; the two names
    /// differ only in case and underscores.
    /// </summary>
    UPDATE_RANK_RESULT,
    #endregion

    #region 称号
    ON_GET_ROLEINFO,
    /// <summary>
    /// This is a separate value from ON_GET_ROLEINFO, one higher. It is not a flag on that event.
    /// </summary>
    ON_GET_ROLEINFO_Null,
    REFRESH_LEVELREWARDVIEW,
    //获得称号列表
    TitleGetList,
    //称号佩戴
    TitleWear,
    //称号领取
    TitleGet,
    #endregion

    #region 签到
    REFRESH_SIGNIN_UI,
    #endregion

    #region 变身
    Main_TransformProgram_StopShow_Move,
    Main_TransformProgram_StopShow_Skill,
    Main_TransformProgramShow,
    #endregion

    #region 摄影
    Main_Photo_Click,
    #endregion

    #region

    //穿入副本 地图阶段发生变化
    StageUpdate,
    //与Npc交互内容发生变化
    NpcInteractiveChange,
    #endregion

    #region 月卡
    // 月卡
    CHARGE_MONTHCARD_REFRESH,
    #endregion

    #region 增加的充值活动
    /// <summary>
    /// The same region title appears again further down, over CHARGE_GROWTHFUND_REFRESH. Regions
    /// only group text, so the two members are far apart in value.
    /// </summary>
    REFRESH_RECHARGE_DATA,
    #endregion

    #region 在线礼包
    REFRESH_ONLINEREWARD,
    #endregion

    #region 战令
    BattlePassRefresh,
    BattlePassExpRefresh, // 只会刷新经验值用
    #endregion


    #region  挑战者

    /// <summary>
    /// ChallengerBornIdx below carries the same trailing comment, but its value is one higher than
    /// ChallengerStage.
    /// </summary>
    ChallengerStage,        // 5 挑战者当前轮数
    ChallengerBornIdx,        // 5 挑战者当前轮数
    ChallengerSafeRangeUpdata,  // 更新挑战者安全区域
    ChallengerFortressTeamUpdate,   // 更新阵型信息
    ChallengerFortressPlayerDataUpdate, // 更新玩家本局数据

    ChallengerNpcCount, // 挑战者某个关卡出的怪物数量
    #endregion

    #region 主场景里面入口图标
    MAIN_VIEW_CHECKICON,

    #endregion

    #region 服务器联通
    //网络重连
    NetReconnect,
    #endregion

    #region 百宝箱刷新消息
    // 选择 宝箱发送变化
    TreasureSelectBox,
    // 寻宝状态变化
    TreasureBoxOp,
    // 寻宝动画
    TreasureBoxEffect,
    #endregion

    #region 实体buff特效通知
    EntityBuffChange,
    #endregion
    #region 装备和衣柜战力
    // 换装以后需要刷新装备的战力
    REFRESH_EQUIP_FIGHT,
    #endregion


    #region 活动中的怪物怪物
    UpDateAcInfo,
    AcMonsterRefresh,
    #endregion

    #region 衣柜
    REFRESH_CLOTH_DATA,
    WARDROBEVIEW_REFRESHINEVALUE,
    WARDROBEVIEW_REFRESHDATA,
    #endregion
    #region 衣柜红点刷新
    CLOTHING_ENCHANT_RED,
    #endregion

    #region 龙装
    DragonEquipLevelUp,
    #endregion


    #region 赛季相关
    /// <summary>
    /// 返回服务器赛季信息
    /// </summary>
    OnSeasonInfo,
    /// <summary>
    /// 返回服务器商店信息
    /// </summary>
    OnSeasonShopInfo,

    //频道状况
    ON_CHANNELS_STATE,

    #endregion
    #region 历练
    UPDATE_STAR_UP,
    #endregion
    #region 界面按钮
    // 刷新界面按钮红点
    UpdateBtns,
    #endregion
    #region 日常采集
    //跳转到下个采集点
    REFRESH_MAIN_CAIJI,
    //采集剩余时间
    REFRESH_MAIN_CAIJITimer,
    #endregion
    #region 领地
    // 点击领地传送选项
    OnClickWorldMapItem,
    // 从领地的地图回到之前的区域 地图
    BackToNormalMap,
    // 侵入小怪的地图住会战斗状态查
    TerriLevy,
    //从之前的区域地图回到领地info 界面
    BackToTerriInfo,
    #endregion
    #region 角色界面
    UIModelLoaded,
    RoleMove,
    #endregion
    #region 右上角按钮
    OnClickRightFunBtn,
    #endregion

    /// <summary>
    /// These six members sit outside any region. Their values continue from OnClickRightFunBtn, so
    /// RecriteSucess is OnClickRightFunBtn plus 1 and HideFunOpenTipView is plus 6.
    /// </summary>
    RecriteSucess,
    OnMilitaryInfo,
    OnInitFunOpen,
    OnTerriInfo,
    OnDungeonRewardTimesChange,
    HideFunOpenTipView,

    #region 自动吃血窗口
    SelectAutoUseHpOrMp,
    #endregion

    #region 商家
    /// <summary>
    /// This has the same name as the TaskSubType.UseItem string constant but is a different type.
    /// One cannot stand in for the other.
    /// </summary>
    UseItem,

    #endregion
    #region 招财猫
    LuckyCatUpdate,
    /// <summary>
    /// This is a separate value from LuckyCatUpdate, one higher, and not a state carried by that
    /// event.
    /// </summary>
    LuckyCatUpdate_Error,
    RefreshDailyRechargePage,
    /// <summary>
    /// The festival page event has its own value, one above RefreshDailyRechargePage.
    /// </summary>
    RefreshFestivalDailyRechargePage,
    #endregion

    /// <summary>
    /// These two sit outside any region. Their values follow RefreshFestivalDailyRechargePage.
    /// </summary>
    GuildDupBossHp,
    GuildDupDirectList,

    #region 点击任务快速传送回调
    QuickTransSuc,
    #endregion

    #region 增加的充值活动
    CHARGE_GROWTHFUND_REFRESH,
    #endregion

    #region 0元购
    OnZeroBuyInfoData,
    #endregion

    #region 试炼糖果
    CandyInfo,
    #endregion


    #region 夺岛活动
    CheckPlayerInfo,

    /// <summary>
    /// The order is hurt list, hate list, own hurt, own hate, then the two delayed lists.
    /// Reordering swaps the values of these paired events.
    /// </summary>
    UpdataHurtList,         // 更新列表数据
    UpdataHateList,         // 更新列表数据
    UpdataHurt,             // 更新自己的伤害值
    UpdataHate,             // 更新自己的仇恨值

    /// <summary>
    /// The delayed lists are separate values from the plain lists. UpdataHurtDelayList is
    /// UpdataHurtList plus 4, and UpdataHateDelayList is UpdataHateList plus 4.
    /// </summary>
    UpdataHurtDelayList,         // 更新列表数据
    UpdataHateDelayList,         // 更新列表数据

    UpdataHurtLine,

    OnInitTerriWarInfo,         // 初始化基础数据（启动、充值累计、我方得点、敌方得点）
    /// <summary>
    /// This is distinct from OnInitTerriWarInfo, one lower, and from OnTerriInfo outside this
    /// region.
    /// </summary>
    OnTerriWarInfo,             // 夺岛表现层反馈
    TerriWarDoorStateChange,    // 夺岛城门状态改变
    TerriWarEnd,                // 夺岛活动结束
    TerriWarNpcChange,          // 夺岛buff变化
    #endregion

    #region 形态
    Posture_Update,
    #endregion    

    #region 每日特惠礼包
    DailyGiftChange,
    /// <summary>
    /// The festival gift event has its own value, one above DailyGiftChange.
    /// </summary>
    FestivalDailyGiftChange,
    #endregion
    #region 
    OnSweepingDupEnd,
    #endregion

    #region 折扣礼包
    DiscountGiftChange,
    #endregion
    #region 主界面属性
    HideMainAddPoint,
    #endregion
    #region 限时1元购
    REFRESH_LIMITADDUPRECHARGE_DATA,
    SHOW_LIMITADDUP_RED,
    #endregion
    #region 周提取
    WEEK_EXTRACT_SUCCEEDBACK,
    WEEK_EXTRACT_NOEDRED,
    #endregion
    #region 特权下推
    PrivilgeInfoUpdate,
    #endregion
    #region 道具分解
    ResolveInfoUpdate,
    #endregion
    #region 背包整理
    ArrangeBagSuccess,
    #endregion
    #region 道具包
    TOTORO_TREASURY_UPDTAE,
    #endregion
    #region 表现层，限制消费状态
    LimitConsumption,
    #endregion
    #region 0元好礼能开启下个礼包
    UnLockNextBox,
    #endregion
    #region 形态改变
    /// <summary>
    /// This is a separate value from Posture_Update in the earlier region. The names differ only by
    /// the underscore and the ending.
    /// </summary>
    PostureUpdata,
    #endregion
    #region 公会信息面板红点
    UpdateGuildInfoPageRed,
    #endregion
    #region 挑战者翻牌
    RollStateChange,
    #endregion
    #region 桃桃乐五同
    REFRESH_TAOTAOLEDATA,
    ON_CLOSE_TAOTAOLE_UI,
    #endregion
    #region 【活动】世界首杀
    OnFirstServerTime,
    OnPlayerPosChange,
    #endregion
    #region 【活动】七日充值
    NewSevenDayRechargeChange,
    #endregion
    #region 【界面】载具
    /// <summary>
    /// The riding events here mirror the wing events further down, but each set has its own values.
    /// None of them are shared.
    /// </summary>
    OnGetRidingAllData,
    OnModelRidingGetMounts,
    OnRidingRideAckSucess,
    OnRidingUnRideAckSucess,
    OnRidingSetFreqentlyAckSuccess,
    OnRidingUpgradeAckSuccess,
    OnRidingBookUpgradeAckSuccess,
    OnRidingSetFlyStatus,
    #endregion
    #region 魔盒祈愿
    MagicBoxPrayDataChanged,
    MagicBoxPrayItemChanged,
    #endregion
    #region 【界面】开服冲榜
    OpenServerRushRank,
    #endregion
    #region 【界面】节日兑换
    FestivalExchangeDataChanged,
    FestivalLoginRewardsDataChanged,
    #endregion
    #region 【活动】节日七天累计
    FestivalActivityConChargChange,
    FestivalActivityQikasChanged,
    FestivalActivityQikasGetRewards,
    #endregion

    #region 【活动】节日世界boss
    FestivalRefMonsterChanged,
    #endregion
    #region 场景切换由跨服场景转到普通场景
    ChangeSceneFromKFToNormal,
    #endregion

    #region 【功能】公会好友搜寻
    OnSearchGuildFriendAck,
    OnGuildFriendListInfo,
    #endregion

    #region 【功能】命核镶嵌
    /// <summary>
    /// Fragment events are spread over five regions down to OnFragmentInlayBagTidyPkg. Any search
    /// for them must cover all five.
    /// </summary>
    OnFragmentInlayAllData,
    OnFragmentInlayUnlockHoleSucess,
    OnFragmentInlayUnlockHoleFailure,
    OnFragmentInlayInlay,
    OnFragmentInlayUnmount,
    #endregion
    #region 【功能】命核融炼
    OnFragmentCompositeSucess,
    OnFragmentCompositeFailure,
    OnFragmentCompositePutOn,
    OnFragmentCompositePutOnAll,
    OnFragmentCompositeTakeOff,
    #endregion
    #region 【功能】命核 红点
    OnFragmentInlayRedPointUpdate,
    #endregion
    #region 【功能】命核 替换界面预览
    OnFragmentInlayPreview,
    #endregion
    #region 【功能】命核背包整理
    /// <summary>
    /// These mirror OnBagInit, OnBagItemAdd and OnBagChange in name only. They are separate values
    /// from the main bag events.
    /// </summary>
    OnFragmentInlayBagInit,
    OnFragmentInlayBagItemAdd,
    OnFragmentInlayBagChange,
    OnFragmentInlayBagRemove,
    OnFragmentInlayBagTidyPkg,
    #endregion
    #region 【功能】节日艾丽丝相关界面
    ALICE_GIFT_CHANGE,
    #endregion

    #region 【界面】群豪攻略
    OnStrategyInfo,
    #endregion

    #region 【界面】集字有礼
    OnBingoRandNum,
    OnBingoInfo,
    OnBingoAward,
    #endregion

    #region 【界面】翅膀
    /// <summary>
    /// Wing events are split between two places: these ten members, and five more plus
    /// OnWingSetFreqentlyAckSuccess in the season-privilege region below.
    /// </summary>
    OnGetWingAllData,
    OnModelWingGetMounts,
    OnWingAckSucess,
    OnWingUnAckSucess,
    OnWingUpgradeAckSuccess,
    OnWingBookUpgradeAckSuccess,
    OnWingSkillChange,
    OnWingLusterChooseChange,
    OnWingGetLusterNew,
    OnWingLusterUpStarSuccess,
    #endregion
    #region 【界面】比武积分统计
    OnTerriBuffInfo,
    #endregion
    #region 【界面】赛季特权
    OnSeasonPrivilegeInfo,
    OnStorageCountChange,
    /// <summary>
    /// These wing members sit in the season-privilege region, but their values simply follow
    /// OnStorageCountChange.
    /// </summary>
    OnWingUpStarAckSuccess,
    OnWingChooseResonanceAck,
    OnWingEquipUpgradeAckSuccess,
    OnWingEquipPutOnAckSuccess,
    OnWingEquipPackageInfo,
    // 翅膀
    OnWingSetFreqentlyAckSuccess,
    #endregion
    #region 【功能】锦标赛
    OnChampionshipsInfo,
    OnChampionshipsPlayerInfo,
    OnChampionshipsOver,
    OnChampionshipsStageChange,
    OnChampionshipsTeamInfoACK,
    OnChampionshipsSupportUpdate,
    /// <summary>
    /// This is a separate value from OnChampionshipsSupportUpdate, two members above.
    /// </summary>
    OnMyChampionshipsSupportUpdate,
    OnChampionshipsObserveUpdate,
    /// <summary>
    /// This is distinct from OnChampionshipsObserveUpdate, one lower.
    /// </summary>
    OnObserveChange,
    #endregion
    #region 天赋之印系统
    OnSeasonAchievementData,
    OnSeasonMedalTalentData,
    OnTalentResetSuccess,
    #endregion

    #region 宝箱app活动数据
    BoxAppDataUpdata,
    #endregion

    #region 【界面】拉霸机
    //拉霸机数据更新
    OnPddTurnTableUpdate,
    OnPddShopInfoUpdate,
    /// <summary>
    /// It is grouped with the slot-machine events only by position. Its value follows
    /// OnPddShopInfoUpdate.
    /// </summary>
    OnBuffHideChange,
    #endregion

    #region 【活动】天秤活动
    OnLibraActInfo,
    OnLibraActPoolItem,
    OnLibraActRewardEvent,
    OnLibraActDraw,
    #endregion

    #region GM
    /// <summary>
    /// Boss下降目标点
    /// </summary>
    DebugMainTarget, 
    #endregion
    #region 时装
    /// <summary>
    /// 选择时装
    /// </summary> 
    SelectFashion,
    /// <summary>
    /// 选择衣柜导航里面的类型
    /// </summary> 
    SelectFashionType,
    #endregion
}
