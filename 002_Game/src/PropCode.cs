public enum PropCode
{
	/// <summary>
	/// This is default(PropCode). Unset fields read as None, and a failed Enum.TryParse also yields
	/// None. No member has code 1.
	/// </summary>
	None = 0,
	/// <summary>
	/// 对象类型，目前包括：玩家，怪物，NPC，物件等
	/// </summary>
	Attr_ObjType = 2,
	/// <summary>
	/// 子对象类型：怪物物种
	/// </summary>
	Attr_SubObjType = 3,
	/// <summary>
	/// 显示名称（昵称、对象显示名）
	/// </summary>
	Attr_DisplayName = 5,
	/// <summary>
	/// 名字显示颜色
	/// </summary>
	Attr_NameColor = 6,
	/// <summary>
	/// 状态标志（如：死亡，穿戴，开启）
	/// </summary>
	Attr_Status = 7,
	/// <summary>
	/// 表现值
	/// </summary>
	Attr_Appr = 8,
	/// <summary>
	/// 动作
	/// </summary>
	Attr_Action = 9,
	/// <summary>
	/// (以废弃)外观特效（如：击飞）
	/// </summary>
	Attr_AppearEffect = 10,
	/// <summary>
	/// 诸如召唤对象，出生时可能依附主的ID
	/// </summary>
	Attr_MasterID = 11,
	/// <summary>
	/// 等级
	/// </summary>
	Attr_Level = 101,
	/// <summary>
	/// Declared among the 101–163 block, but its value of 154 places it between
	/// Attr_AddResumeHPValue (152) and Attr_MpLikeHpPer (155).
	/// </summary>
	Attr_SpeedRate = 154,
	/// <summary>
	/// 典型种族
	/// </summary>
	Attr_Race = 163,
	/// <summary>
	/// 力量（基础）
	/// </summary>
	Attr_Str = 102,
	/// <summary>
	/// 敏捷（基础）
	/// </summary>
	Attr_Agi = 103,
	/// <summary>
	/// 体质（基础）
	/// </summary>
	Attr_Vit = 104,
	/// <summary>
	/// 智力（基础）
	/// </summary>
	Attr_Int = 105,
	/// <summary>
	/// 精神（基础）
	/// </summary>
	Attr_Dex = 106,
	/// <summary>
	/// 幸运（基础）
	/// </summary>
	Attr_Luk = 107,
	/// <summary>
	/// 废弃
	/// </summary>
	Attr_CurHp_Old = 108,
	/// <summary>
	/// 最大HP（计算）
	/// </summary>
	Attr_HpMax = 109,
	/// <summary>
	/// 周围生物对象ID（服务器关注）
	/// </summary>
	Attr_ObjIndex = 110,
	/// <summary>
	/// 变形
	/// </summary>
	ChangeFigure = 111,
	/// <summary>
	/// 物理攻击（叠加计算层）
	/// </summary>
	Attr_PhysicalAttack = 112,
	/// <summary>
	/// 当前HP（不能包含万分比表现在登陆服和Game通信中。表现端需乘以万分比）
	/// </summary>
	Attr_CurHp = 113,
	/// <summary>
	/// 物理防御（减法）
	/// </summary>
	Attr_PhysicalSubDefense = 114,
	/// <summary>
	/// 物理防御（乘法）
	/// </summary>
	Attr_PhysicalMulDefense = 115,
	/// <summary>
	/// 魔法攻击（最低）
	/// </summary>
	Attr_MinMagicAttack = 116,
	/// <summary>
	/// 魔法攻击（最高）
	/// </summary>
	Attr_MaxMagicAttack = 117,
	/// <summary>
	/// 魔法防御（减法）
	/// </summary>
	Attr_MagicSubDefense = 118,
	/// <summary>
	/// 魔法防御（乘法）
	/// </summary>
	Attr_MagicMulDefense = 119,
	/// <summary>
	/// 命中值（通用命中）
	/// </summary>
	Attr_Hit = 120,
	/// <summary>
	/// 闪避值（通用闪避）
	/// </summary>
	Attr_Flee = 121,
	/// <summary>
	/// 暴击值（通用暴击）
	/// </summary>
	Attr_Critical = 122,
	/// <summary>
	/// 攻速（受限攻速）
	/// </summary>
	Attr_Aspd = 123,
	/// <summary>
	/// 力量（计算）
	/// </summary>
	Attr_AddStr = 124,
	/// <summary>
	/// 敏捷（计算）
	/// </summary>
	Attr_AddAgi = 125,
	/// <summary>
	/// 体质（计算）
	/// </summary>
	Attr_AddVit = 126,
	/// <summary>
	/// 智力（计算）
	/// </summary>
	Attr_AddInt = 127,
	/// <summary>
	/// 精神（计算）
	/// </summary>
	Attr_AddDex = 128,
	/// <summary>
	/// 幸运（计算）
	/// </summary>
	Attr_AddLuk = 129,
	/// <summary>
	/// HP增加值（固定）
	/// </summary>
	Attr_AddHpMaxValue = 130,
	/// <summary>
	/// HP增加值（万分比）
	/// </summary>
	Attr_AddHpMaxPer = 131,
	/// <summary>
	/// HP回复倍率
	/// </summary>
	Attr_AddResumeHpPer = 132,
	/// <summary>
	/// 绝对闪避
	/// </summary>
	Attr_AbsFleePer = 136,
	/// <summary>
	/// 绝对闪避概率
	/// </summary>
	Attr_AddAbsFleePer = 137,
	/// <summary>
	/// The first four fixed-value bonuses sit 18 above their stat: Attr_Hit 120 → 138, and
	/// Attr_Aspd 123 → 141. The rest do not keep that offset (Attr_PhysicalAttack 112 → 142), so
	/// pair these by name, not by arithmetic.
	/// </summary>
	Attr_AddHitValue = 138,
	Attr_AddFleeValue = 139,
	Attr_AddCriticalValue = 140,
	Attr_AddAspdValue = 141,
	Attr_AddPhysicalAttackValue = 142,
	Attr_AddPoJiaAttackValue = 143,
	Attr_AddPhysicalSubDefenseValue = 144,
	Attr_AddPhysicalMulDefenseValue = 145,
	Attr_AddMinMagicAttackValue = 146,
	Attr_AddMaxMagicAttackValue = 147,
	Attr_AddMagicSubDefenseValue = 148,
	Attr_AddMagicMulDefenseValue = 149,
	Attr_ResumeHP = 150,
	Attr_AddResumeHPValue = 152,
	/// <summary>
	/// MP百分比
	/// </summary>
	Attr_MpLikeHpPer = 155,
	/// <summary>
	/// 伤害加成万分比
	/// </summary>
	Attr_AddDamagePer = 156,
	/// <summary>
	/// 伤害削减万分比
	/// </summary>
	Attr_SubDamagePer = 157,
	/// <summary>
	/// 跳过自动咏唱概率
	/// </summary>
	Attr_AddSkipChantRate = 158,
	/// <summary>
	/// 扩展外观（面部）
	/// </summary>
	Attr_AppearExtendId = 159,
	/// <summary>
	/// 元素属性
	/// </summary>
	Attr_ElementProperty = 160,
	/// <summary>
	/// 元素属性等级
	/// </summary>
	Attr_ElementLevel = 161,
	/// <summary>
	/// 体型
	/// </summary>
	Attr_Somatotype = 162,
	Attr_BattleStatus = 164,
	Attr_BattleStatusEnterTime = 165,
	/// <summary>
	/// 魔法攻击
	/// </summary>
	Attr_MagicAttack = 166,
	Attr_AddMagicAttackValue = 167,
	Attr_AddResistCriticalValue = 168,
	Attr_AddChantValue = 169,
	Attr_AddAspdPer = 170,
	/// <summary>
	/// 副手物理攻击
	/// </summary>
	Attr_AddLhandValue = 171,
	/// <summary>
	/// 魔导力
	/// </summary>
	Attr_AddMagicPowerValue = 172,
	/// <summary>
	/// 物理攻击%
	/// </summary>
	Attr_AddPhysicalAttackUpPer = 173,
	/// <summary>
	/// 魔法攻击%
	/// </summary>
	Attr_AddMagicAttackUpPer = 174,
	/// <summary>
	/// 输出总伤%
	/// </summary>
	Attr_AddTotalDamageUpPer = 175,
	/// <summary>
	/// 暴击加成万分比
	/// </summary>
	Attr_AddCriticalPer = 176,
	/// <summary>
	/// 暴击伤害万分比
	/// </summary>
	Attr_AddCriDamagePer = 177,
	/// <summary>
	/// 暴击伤害减免万分比
	/// </summary>
	Attr_AddCriDamageReducPer = 178,
	/// <summary>
	/// 物理伤害(%)
	/// </summary>
	Attr_AddPhysicalDamageUpPer = 179,
	/// <summary>
	/// 魔法伤害(%)
	/// </summary>
	Attr_AddMagicDamageUpPer = 180,
	/// <summary>
	/// 物理伤害（受伤）
	/// </summary>
	Attr_AddPhysicalDamageDownPer = 181,
	/// <summary>
	/// 魔法伤害（受伤）
	/// </summary>
	Attr_AddMagicDamageDownPer = 182,
	/// <summary>
	/// 总伤害（受伤）
	/// </summary>
	Attr_AddTotalDamageDownPer = 183,
	/// <summary>
	/// 抵抗暴击
	/// </summary>
	Attr_ResistCritical = 184,
	/// <summary>
	/// 魔导力
	/// </summary>
	Attr_MagicPower = 185,
	/// <summary>
	/// 攻击无属性
	/// </summary>
	Attr_ElementDamagePer_1 = 186,
	/// <summary>
	/// 攻击火属性
	/// </summary>
	Attr_ElementDamagePer_2 = 187,
	/// <summary>
	/// 攻击水属性
	/// </summary>
	Attr_ElementDamagePer_3 = 188,
	/// <summary>
	/// 攻击土属性
	/// </summary>
	Attr_ElementDamagePer_4 = 189,
	/// <summary>
	/// 攻击风属性
	/// </summary>
	Attr_ElementDamagePer_5 = 190,
	/// <summary>
	/// 攻击暗属性
	/// </summary>
	Attr_ElementDamagePer_6 = 191,
	/// <summary>
	/// 攻击念属性
	/// </summary>
	Attr_ElementDamagePer_7 = 192,
	/// <summary>
	/// 攻击神圣属性
	/// </summary>
	Attr_ElementDamagePer_8 = 193,
	/// <summary>
	/// 攻击幻属性
	/// </summary>
	Attr_ElementDamagePer_9 = 194,
	/// <summary>
	/// 受到无属性
	/// </summary>
	Attr_ElementDamageReducPer_1 = 195,
	/// <summary>
	/// 受到火属性
	/// </summary>
	Attr_ElementDamageReducPer_2 = 196,
	/// <summary>
	/// 受到水属性
	/// </summary>
	Attr_ElementDamageReducPer_3 = 197,
	/// <summary>
	/// 受到土属性
	/// </summary>
	Attr_ElementDamageReducPer_4 = 198,
	/// <summary>
	/// 受到风属性
	/// </summary>
	Attr_ElementDamageReducPer_5 = 199,
	/// <summary>
	/// 受到暗属性
	/// </summary>
	Attr_ElementDamageReducPer_6 = 200,
	/// <summary>
	/// 受到念属性
	/// </summary>
	Attr_ElementDamageReducPer_7 = 201,
	/// <summary>
	/// 受到神圣属性
	/// </summary>
	Attr_ElementDamageReducPer_8 = 202,
	/// <summary>
	/// 受到幻属性
	/// </summary>
	Attr_ElementDamageReducPer_9 = 203,
	Attr_ElementPropertyExtend = 204,
	Attr_ElementLevelExtend = 205,
	/// <summary>
	/// 咏唱优化
	/// </summary>
	Attr_ChantValue = 206,
	/// <summary>
	/// 生活（增益效果）
	/// </summary>
	Attr_BuffEffectPer_1 = 207,
	/// <summary>
	/// 言灵（增益效果）
	/// </summary>
	Attr_BuffEffectPer_2 = 208,
	/// <summary>
	/// 力增幅（增益效果）
	/// </summary>
	Attr_BuffEffectPer_3 = 209,
	/// <summary>
	/// 智增幅（增益效果）
	/// </summary>
	Attr_BuffEffectPer_4 = 210,
	/// <summary>
	/// 速增幅（增益效果）
	/// </summary>
	Attr_BuffEffectPer_5 = 211,
	/// <summary>
	/// 生（增益效果）
	/// </summary>
	Attr_BuffEffectPer_6 = 212,
	/// <summary>
	/// 技（增益效果）
	/// </summary>
	Attr_BuffEffectPer_7 = 213,
	/// <summary>
	/// 幸运气息（增益效果）
	/// </summary>
	Attr_BuffEffectPer_8 = 214,
	/// <summary>
	/// The whole run is code = 206 + n for n 1–10, so Attr_BuffEffectPer_10 is 216. The matching
	/// reduction run starts at 217, giving code = 216 + n.
	/// </summary>
	Attr_BuffEffectPer_9 = 215,
	Attr_BuffEffectPer_10 = 216,
	Attr_BuffEffectReducPer_1 = 217,
	Attr_BuffEffectReducPer_2 = 218,
	Attr_BuffEffectReducPer_3 = 219,
	Attr_BuffEffectReducPer_4 = 220,
	Attr_BuffEffectReducPer_5 = 221,
	Attr_BuffEffectReducPer_6 = 222,
	Attr_BuffEffectReducPer_7 = 223,
	Attr_BuffEffectReducPer_8 = 224,
	Attr_BuffEffectReducPer_9 = 225,
	Attr_BuffEffectReducPer_10 = 226,
	/// <summary>
	/// 物理反弹
	/// </summary>
	Attr_ATKRebound = 227,
	/// <summary>
	/// 魔法反弹
	/// </summary>
	Attr_MATKRebound = 228,
	/// <summary>
	/// Indices are 1-based: code = 228 + n, so Attr_RacePer_3 is 231. Attr_RaceReducPer_n is 238 +
	/// n, so its index 1 is 239.
	/// </summary>
	Attr_RacePer_1 = 229,
	Attr_RacePer_2 = 230,
	Attr_RacePer_3 = 231,
	Attr_RacePer_4 = 232,
	Attr_RacePer_5 = 233,
	Attr_RacePer_6 = 234,
	Attr_RacePer_7 = 235,
	Attr_RacePer_8 = 236,
	Attr_RacePer_9 = 237,
	Attr_RacePer_10 = 238,
	Attr_RaceReducPer_1 = 239,
	Attr_RaceReducPer_2 = 240,
	Attr_RaceReducPer_3 = 241,
	Attr_RaceReducPer_4 = 242,
	Attr_RaceReducPer_5 = 243,
	Attr_RaceReducPer_6 = 244,
	Attr_RaceReducPer_7 = 245,
	Attr_RaceReducPer_8 = 246,
	Attr_RaceReducPer_9 = 247,
	Attr_RaceReducPer_10 = 248,
	/// <summary>
	/// 物理吸血
	/// </summary>
	Attr_ATKSuck = 249,
	/// <summary>
	/// 魔法吸血
	/// </summary>
	Attr_MATKSuck = 250,
	/// <summary>
	/// Three size indices: Attr_SomatoPer_n = 250 + n, and Attr_SomatoReducPer_n = 253 + n.
	/// </summary>
	Attr_SomatoPer_1 = 251,
	Attr_SomatoPer_2 = 252,
	Attr_SomatoPer_3 = 253,
	Attr_SomatoReducPer_1 = 254,
	Attr_SomatoReducPer_2 = 255,
	Attr_SomatoReducPer_3 = 256,
	/// <summary>
	/// Attr_MVPTypePer_n = 256 + n, and Attr_MVPTypeReducPer_n = 259 + n, for n 1–3.
	/// </summary>
	Attr_MVPTypePer_1 = 257,
	Attr_MVPTypePer_2 = 258,
	Attr_MVPTypePer_3 = 259,
	Attr_MVPTypeReducPer_1 = 260,
	Attr_MVPTypeReducPer_2 = 261,
	Attr_MVPTypeReducPer_3 = 262,
	Attr_AddPoJiaAttackParam = 263,
	Attr_AddPhysicalSubDefenseParam = 264,
	Attr_AddMagicSubDefenseParam = 265,
	/// <summary>
	/// 破甲（物理攻击%）
	/// </summary>
	Attr_SubPhysicalAttackUpPer = 266,
	/// <summary>
	/// 魔法破甲（魔法攻击%）
	/// </summary>
	Attr_SubMagicAttackUpPer = 267,
	/// <summary>
	/// Debuff力量破甲
	/// </summary>
	Attr_SubStr = 268,
	/// <summary>
	/// Debuff敏捷破甲
	/// </summary>
	Attr_SubAgi = 269,
	/// <summary>
	/// Debuff体质破甲
	/// </summary>
	Attr_SubVit = 270,
	/// <summary>
	/// Debuff智力破甲
	/// </summary>
	Attr_SubInt = 271,
	/// <summary>
	/// The debuff stats 268–273 keep the Str, Agi, Vit, Int, Dex, Luk order of 102–107, so each is
	/// its base code plus 166: Str 102 → 268, and Luk 107 → 273. The computed stats 124–129 use the
	/// same order at plus 22.
	/// </summary>
	Attr_SubDex = 272,
	Attr_SubLuk = 273,
	Attr_SubHpMaxPer = 274,
	Attr_SubMpMaxPer = 275,
	Attr_AddCurWalkSpeed = 276,
	Attr_SubCurWalkSpeed = 277,
	Attr_SubPoJiaAttackParam = 278,
	Attr_SubPhysicalSubDefenseParam = 279,
	Attr_SubMagicSubDefenseParam = 280,
	Attr_AddFirstratio = 281,
	Attr_AddSecondratio = 282,
	Attr_WeapenAspEffectPer = 283,
	Attr_ElementPropertyExtendAttack = 284,
	Attr_ElementLevelExtendAttack = 285,
	/// <summary>
	/// +1000%的HP恢复
	/// </summary>
	Attr_MedicineHp = 286,
	Attr_MedicineHpPer = 287,
	/// <summary>
	/// +1000%的MP恢复
	/// </summary>
	Attr_MedicineMp = 288,
	Attr_MedicineMpPer = 289,
	Attr_AddFollowerNum = 290,
	/// <summary>
	/// +10吃药次数
	/// </summary>
	Attr_FixCombat = 291,
	Attr_NeedMpParam = 292,
	Attr_MonsterSizeDmgPer_Small = 293,
	Attr_MonsterSizeDmgPer_Middle = 294,
	Attr_MonsterSizeDmgPer_Big = 295,
	Attr_DmgResumeMp = 296,
	Attr_BeDmgResumeMp = 297,
	/// <summary>
	/// 攻击普通属性
	/// </summary>
	Attr_ElementDamagePer_0 = 298,
	/// <summary>
	/// 受到普通属性
	/// </summary>
	Attr_ElementDamageReducPer_0 = 299,
	/// <summary>
	/// The four ignore-percentages run resist-critical, flee, physical defence, then magic defence.
	/// </summary>
	Attr_IgnoreResistCriticalPer = 300,
	Attr_IgnoreFleePer = 301,
	Attr_IgnorePhysicalDefensePer = 302,
	Attr_IgnoreMagicDefensePer = 303,
	/// <summary>
	/// 无敌
	/// </summary>
	Attr_WuDi = 304,
	/// <summary>
	/// 增加造成伤害恢复MP额度（万分比）
	/// </summary>
	Attr_DmgResumeMpMaxPer = 307,
	/// <summary>
	/// 增加受到伤害恢复MP额度（万分比）
	/// </summary>
	Attr_BeDmgResumeMpMaxPer = 308,
	/// <summary>
	/// 增加对无形种族的暴击加成
	/// </summary>
	Attr_RaceCritical_1 = 309,
	/// <summary>
	/// 增加对人型种族的暴击加成
	/// </summary>
	Attr_RaceCritical_2 = 310,
	/// <summary>
	/// 增加对鱼族种族的暴击加成
	/// </summary>
	Attr_RaceCritical_3 = 311,
	/// <summary>
	/// 增加对昆虫种族的暴击加成
	/// </summary>
	Attr_RaceCritical_4 = 312,
	/// <summary>
	/// 增加对爬虫种族的暴击加成
	/// </summary>
	Attr_RaceCritical_5 = 313,
	/// <summary>
	/// 增加对兽族种族的暴击加成
	/// </summary>
	Attr_RaceCritical_6 = 314,
	/// <summary>
	/// 增加对龙族种族的暴击加成
	/// </summary>
	Attr_RaceCritical_7 = 315,
	/// <summary>
	/// 增加对非生命族种族的暴击加成
	/// </summary>
	Attr_RaceCritical_8 = 316,
	/// <summary>
	/// 增加对植物族种族的暴击加成
	/// </summary>
	Attr_RaceCritical_9 = 317,
	/// <summary>
	/// 增加对天魔族种族的暴击加成
	/// </summary>
	Attr_RaceCritical_10 = 318,
	/// <summary>
	/// 真实伤害
	/// </summary>
	Attr_RealDmg = 319,
	/// <summary>
	/// 真实伤害追加攻击力（万分比）
	/// </summary>
	Attr_RealDmgAttPer = 320,
	/// <summary>
	/// 真实伤害追加伤害加成（万分比）
	/// </summary>
	Attr_RealDmgDmgPer = 321,
	/// <summary>
	/// 攻速加成（万分比）永久
	/// </summary>
	Attr_AddLastAspdPer = 322,
	/// <summary>
	/// 攻速加成（万分比）永久生效的降低
	/// </summary>
	Attr_DecLastAspdPer = 323,
	/// <summary>
	/// 总伤害上升（万分比）永久存在的伤害削弱
	/// </summary>
	Attr_AddUnderatkTotalDamageUpPer = 324,
	/// <summary>
	/// This family runs 0–9 without a break, so code = 325 + n, and index 2 is 327. The older
	/// attack and received element families do not: index 1–9 is at 185 + n and 194 + n (186–194
	/// and 195–203), while index 0 was placed at 298 and 299. Applying 185 + n to index 0 gives
	/// 185, which is Attr_MagicPower.
	/// </summary>
	Attr_TargetElementDamagePer_0 = 325,
	Attr_TargetElementDamagePer_1 = 326,
	Attr_TargetElementDamagePer_2 = 327,
	Attr_TargetElementDamagePer_3 = 328,
	Attr_TargetElementDamagePer_4 = 329,
	Attr_TargetElementDamagePer_5 = 330,
	Attr_TargetElementDamagePer_6 = 331,
	Attr_TargetElementDamagePer_7 = 332,
	Attr_TargetElementDamagePer_8 = 333,
	Attr_TargetElementDamagePer_9 = 334,
	/// <summary>
	/// 种族无视防御
	/// </summary>
	Attr_RaceIgnorePhysicalDefensePer_1 = 335,
	/// <summary>
	/// Index 1 is 335, so code = 334 + n for n 1–10, and index 10 is 344.
	/// </summary>
	Attr_RaceIgnorePhysicalDefensePer_2 = 336,
	Attr_RaceIgnorePhysicalDefensePer_3 = 337,
	Attr_RaceIgnorePhysicalDefensePer_4 = 338,
	Attr_RaceIgnorePhysicalDefensePer_5 = 339,
	Attr_RaceIgnorePhysicalDefensePer_6 = 340,
	Attr_RaceIgnorePhysicalDefensePer_7 = 341,
	Attr_RaceIgnorePhysicalDefensePer_8 = 342,
	Attr_RaceIgnorePhysicalDefensePer_9 = 343,
	Attr_RaceIgnorePhysicalDefensePer_10 = 344,
	/// <summary>
	/// 种族无视魔防
	/// </summary>
	Attr_RaceIgnoreMagicDefensePer_1 = 345,
	/// <summary>
	/// Continues straight after the physical run: code = 344 + n for n 1–10, from 345 to 354.
	/// </summary>
	Attr_RaceIgnoreMagicDefensePer_2 = 346,
	Attr_RaceIgnoreMagicDefensePer_3 = 347,
	Attr_RaceIgnoreMagicDefensePer_4 = 348,
	Attr_RaceIgnoreMagicDefensePer_5 = 349,
	Attr_RaceIgnoreMagicDefensePer_6 = 350,
	Attr_RaceIgnoreMagicDefensePer_7 = 351,
	Attr_RaceIgnoreMagicDefensePer_8 = 352,
	Attr_RaceIgnoreMagicDefensePer_9 = 353,
	Attr_RaceIgnoreMagicDefensePer_10 = 354,
	/// <summary>
	/// 最低 物理攻击
	/// </summary>
	Attr_MinPhysicalAttack = 355,
	/// <summary>
	/// 最高物理攻击
	/// </summary>
	Attr_MaxPhysicalAttack = 356,
	/// <summary>
	/// 最低 物理攻击值加成（固定值）
	/// </summary>
	Attr_AddMinPhysicalAttackValue = 357,
	/// <summary>
	/// 最高物理攻击值加成（固定值）
	/// </summary>
	Attr_AddMaxPhysicalAttackValue = 358,
	/// <summary>
	/// 精神（基础）
	/// </summary>
	Attr_Spi = 359,
	/// <summary>
	/// 增加技能防御
	/// </summary>
	Attr_SkillDefense = 360,
	/// <summary>
	/// MP值
	/// </summary>
	Attr_MpMax = 361,
	/// <summary>
	/// 圣灵值（最大值）
	/// </summary>
	Attr_EnergyMax = 362,
	/// <summary>
	/// 护盾值
	/// </summary>
	Attr_SdMax = 363,
	/// <summary>
	/// 百分比MP回复
	/// </summary>
	Attr_AddResumeMpPer = 364,
	/// <summary>
	/// MP的值回复
	/// </summary>
	Attr_ResumeMP = 365,
	/// <summary>
	/// 百分比圣灵回复
	/// </summary>
	Attr_AddResumeEnergyPer = 366,
	/// <summary>
	/// 圣灵的值回复
	/// </summary>
	Attr_ResumeEnergy = 367,
	/// <summary>
	/// 属性加成
	/// </summary>
	Attr_AllAttr = 368,
	Attr_AllAttack = 369,
	Attr_AllSubDefense = 370,
	/// <summary>
	/// 全属性%
	/// </summary>
	Attr_AddAllAttackUpPer = 371,
	/// <summary>
	/// 全抗性%
	/// </summary>
	Attr_AddAllSubDefenseUpper = 372,
	/// <summary>
	/// 技能增伤
	/// </summary>
	Attr_AddSkillDamagePer = 373,
	/// <summary>
	/// 技能减伤
	/// </summary>
	Attr_AddSkillDamageOnMePer = 374,
	/// <summary>
	/// 普攻增伤
	/// </summary>
	Attr_AddBasicAttackDamagePer = 375,
	/// <summary>
	/// 普攻减伤
	/// </summary>
	Attr_AddBasicAttackDamageOnMePer = 376,
	/// <summary>
	/// 忽视物理防御
	/// </summary>
	Attr_IgnorePhysicalDefenseValue = 377,
	/// <summary>
	/// 忽视魔法防御
	/// </summary>
	Attr_IgnoreMagicDefenseValue = 378,
	/// <summary>
	/// 技能Mp消耗
	/// </summary>
	Attr_AddNeedMpParam = 379,
	Attr_SubNeedMpParam = 380,
	/// <summary>
	/// 技能能量消耗
	/// </summary>
	Attr_AddNeedEnergyParam = 381,
	Attr_SubNeedEnergyParam = 382,
	/// <summary>
	/// 精神（计算）
	/// </summary>
	Attr_AddSpi = 383,
	/// <summary>
	/// 加强技能CD
	/// </summary>
	Attr_SkillCD = 384,
	/// <summary>
	/// 控制命中
	/// </summary>
	Attr_ControlHit = 385,
	/// <summary>
	/// 控制无视
	/// </summary>
	Attr_ControlFree = 386,
	/// <summary>
	/// 攻击水
	/// </summary>
	Attr_WaterAttack = 387,
	/// <summary>
	/// 攻击风
	/// </summary>
	Attr_WindAttack = 388,
	/// <summary>
	/// 攻击地
	/// </summary>
	Attr_GroundAttack = 389,
	/// <summary>
	/// 攻击火
	/// </summary>
	Attr_FireAttack = 390,
	/// <summary>
	/// 攻击暗
	/// </summary>
	Attr_DarkAttack = 391,
	/// <summary>
	/// 攻击神圣
	/// </summary>
	Attr_SacredAttack = 392,
	/// <summary>
	/// 全属性法攻
	/// </summary>
	Attr_AllElementAttack = 393,
	/// <summary>
	/// Attr_SpDecay takes 394 between the attack run (387–393) and the resistance run (395–401).
	/// Each resistance is its attack code plus 8 (Water 387 → 395, AllElement 393 → 401). Both runs
	/// use the order water, wind, ground, fire, dark, sacred, all.
	/// </summary>
	Attr_SpDecay = 394,
	Attr_WaterReduc = 395,
	Attr_WindReduc = 396,
	Attr_GroundReduc = 397,
	Attr_FireReduc = 398,
	Attr_DarkReduc = 399,
	Attr_SacredReduc = 400,
	Attr_AllElementReduc = 401,
	Attr_SpDecaySpeed = 402,
	/// <summary>
	/// 护盾恢复
	/// </summary>
	Attr_ResumeShield = 403,
	/// <summary>
	/// 护盾恢复速度
	/// </summary>
	Attr_ResumeShieldSpeed = 404,
	/// <summary>
	/// 百分比物防
	/// </summary>
	Attr_AddPhysicalSubDefensePer = 405,
	/// <summary>
	/// 百分比魔防
	/// </summary>
	Attr_AddMagicSubDefensePer = 406,
	/// <summary>
	/// 百分比魔导力
	/// </summary>
	Attr_AddMagicPowerPer = 407,
	/// <summary>
	/// 全属性（绝对值）
	/// </summary>
	Attr_AddAllAttrValue = 408,
	/// <summary>
	/// 全属性（百分比）
	/// </summary>
	Attr_AddAllAttrPer = 409,
	/// <summary>
	/// 力量（百分比）
	/// </summary>
	Attr_AddStrPer = 410,
	/// <summary>
	/// 敏捷（百分比）
	/// </summary>
	Attr_AddAgiPer = 411,
	/// <summary>
	/// 体质（百分比）
	/// </summary>
	Attr_AddVitPer = 412,
	/// <summary>
	/// 智力（百分比）
	/// </summary>
	Attr_AddIntPer = 413,
	/// <summary>
	/// The percentage stats 410–414 go Str, Agi, Vit, Int, Spi, which differs from the order of the
	/// *Base codes at 511–515.
	/// </summary>
	Attr_AddSpiPer = 414,
	/// <summary>
	/// 全属性攻击（绝对值）
	/// </summary>
	Attr_AddAllAttackValue = 415,
	Attr_AddAllSubDefenseValue = 416,
	/// <summary>
	/// 技能防御（绝对值）
	/// </summary>
	Attr_AddSkillDefenseValue = 417,
	Attr_AddSkillDefensePer = 418,
	/// <summary>
	/// MP上限（绝对值）
	/// </summary>
	Attr_AddMpMaxValue = 419,
	Attr_AddMpMaxPer = 420,
	/// <summary>
	/// 圣灵上限（绝对值）
	/// </summary>
	Attr_AddEnergyMaxValue = 421,
	Attr_AddEnergyMaxPer = 422,
	/// <summary>
	/// 护盾（绝对值）
	/// </summary>
	Attr_AddSdMaxValue = 423,
	/// <summary>
	/// 护盾（百分比）
	/// </summary>
	Attr_AddSdMaxPer = 424,
	/// <summary>
	/// MP恢复（绝对值）
	/// </summary>
	Attr_AddResumeMpValue = 425,
	/// <summary>
	/// 圣灵恢复（绝对值）
	/// </summary>
	Attr_AddResumeEnergyValue = 426,
	/// <summary>
	/// 无视防御（百分比）
	/// </summary>
	Attr_AddIgnorePhysicalDefensePer = 427,
	/// <summary>
	/// Each ignore-defence pair places physical first and magic at the next code: 427/428 for
	/// percentages and 429/430 for fixed values.
	/// </summary>
	Attr_AddIgnoreMagicDefensePer = 428,
	/// <summary>
	/// 无视防御（绝对值）
	/// </summary>
	Attr_AddIgnorePhysicalDefenseValue = 429,
	Attr_AddIgnoreMagicDefenseValue = 430,
	/// <summary>
	/// 技能伤害（百分比）
	/// </summary>
	Attr_SkillDamagePer = 431,
	/// <summary>
	/// In 431–434, each damage-increase code is followed directly by the matching damage-taken
	/// code, once for skills and once for basic attacks.
	/// </summary>
	Attr_SkillDamageOnMePer = 432,
	/// <summary>
	/// 普通攻击伤害（百分比）
	/// </summary>
	Attr_BasicAttackDamagePer = 433,
	Attr_BasicAttackDamageOnMePer = 434,
	/// <summary>
	/// 爆伤（百分比）
	/// </summary>
	Attr_CriDamage = 435,
	Attr_CriDamageReduc = 436,
	/// <summary>
	/// 技能圣灵消耗（绝对值）
	/// </summary>
	Attr_AddSubNeedEnergyParam = 437,
	/// <summary>
	/// 攻击水（绝对值）
	/// </summary>
	Attr_AddWaterAttackValue = 438,
	/// <summary>
	/// 攻击水（百分比）
	/// </summary>
	Attr_AddWaterAttackPer = 439,
	/// <summary>
	/// 攻击风（绝对值）
	/// </summary>
	Attr_AddWindAttackValue = 440,
	/// <summary>
	/// 攻击风（百分比）
	/// </summary>
	Attr_AddWindAttackPer = 441,
	/// <summary>
	/// 攻击地（绝对值）
	/// </summary>
	Attr_AddGroundAttackValue = 442,
	/// <summary>
	/// 攻击地（百分比）
	/// </summary>
	Attr_AddGroundAttackPer = 443,
	/// <summary>
	/// 攻击火（绝对值）
	/// </summary>
	Attr_AddFireAttackValue = 444,
	/// <summary>
	/// 攻击火（百分比）
	/// </summary>
	Attr_AddFireAttackPer = 445,
	/// <summary>
	/// 攻击暗（绝对值）
	/// </summary>
	Attr_AddDarkAttackValue = 446,
	/// <summary>
	/// 攻击暗（百分比）
	/// </summary>
	Attr_AddDarkAttackPer = 447,
	/// <summary>
	/// 攻击神圣（绝对值）
	/// </summary>
	Attr_AddSacredAttackValue = 448,
	/// <summary>
	/// 攻击神圣（百分比）
	/// </summary>
	Attr_AddSacredAttackPer = 449,
	/// <summary>
	/// 全属性攻击（绝对值）
	/// </summary>
	Attr_AddAllElementAttackValue = 450,
	/// <summary>
	/// 全属性攻击（百分比）
	/// </summary>
	Attr_AddAllElementAttackPer = 451,
	/// <summary>
	/// 技能冷却（绝对值）
	/// </summary>
	Attr_AddSkillCdValue = 452,
	/// <summary>
	/// 加强技能控制命中（绝对值）
	/// </summary>
	Attr_AddControlHitValue = 453,
	/// <summary>
	/// 加强技能控制无视（绝对值）
	/// </summary>
	Attr_AddControlFreeValue = 454,
	/// <summary>
	/// 物理伤害上升（万分比）
	/// </summary>
	Attr_PhysicalDamageUp = 455,
	/// <summary>
	/// 魔法伤害上升（万分比）
	/// </summary>
	Attr_MagicDamageUp = 456,
	/// <summary>
	/// 物理伤害下降（万分比）永久存在的伤害削弱
	/// </summary>
	Attr_PhysicalDamageDown = 457,
	/// <summary>
	/// 魔法伤害下降（万分比）永久存在的伤害削弱
	/// </summary>
	Attr_MagicDamageDown = 458,
	/// <summary>
	/// 水抗性
	/// </summary>
	Attr_AddWaterReducValue = 459,
	/// <summary>
	/// Resistances come as value/percentage pairs: value = 459 + 2k and percentage = 460 + 2k, with
	/// k going water 0, wind 1, ground 2, fire 3, dark 4, sacred 5, all 6. Fire is therefore
	/// 465/466, and all is 471/472. The attack pairs at 438–451 use the same layout, starting from
	/// 438.
	/// </summary>
	Attr_AddWaterReducPer = 460,
	/// <summary>
	/// 风抗性
	/// </summary>
	Attr_AddWindReducValue = 461,
	Attr_AddWindReducPer = 462,
	/// <summary>
	/// 地抗性
	/// </summary>
	Attr_AddGroundReducValue = 463,
	Attr_AddGroundReducPer = 464,
	/// <summary>
	/// 火抗性
	/// </summary>
	Attr_AddFireReducValue = 465,
	Attr_AddFireReducPer = 466,
	/// <summary>
	/// 暗抗性
	/// </summary>
	Attr_AddDarkReducValue = 467,
	Attr_AddDarkReducPer = 468,
	/// <summary>
	/// 神圣抗性
	/// </summary>
	Attr_AddSacredReducValue = 469,
	Attr_AddSacredReducPer = 470,
	/// <summary>
	/// 全抗性
	/// </summary>
	Attr_AddAllElementReducValue = 471,
	Attr_AddAllElementReducPer = 472,
	/// <summary>
	/// Four parallel runs of seven use the same k as the resistance pairs: damage-up is 473 + k,
	/// its added value is 480 + k, damage-down is 487 + k, and its added value is 494 + k. For
	/// fire, k = 3 gives 476, 483, 490 and 497.
	/// </summary>
	Attr_WaterAttackDamageUp = 473,
	Attr_WindAttackDamageUp = 474,
	Attr_GroundAttackDamageUp = 475,
	Attr_FireAttackDamageUp = 476,
	Attr_DarkAttackDamageUp = 477,
	Attr_SacredAttackDamageUp = 478,
	Attr_AllElementAttackDamageUp = 479,
	Attr_AddWaterAttackDamageUpValue = 480,
	Attr_AddWindAttackDamageUpValue = 481,
	Attr_AddGroundAttackDamageUpValue = 482,
	Attr_AddFireAttackDamageUpValue = 483,
	Attr_AddDarkAttackDamageUpValue = 484,
	Attr_AddSacredAttackDamageUpValue = 485,
	Attr_AddAllElementAttackDamageUpValue = 486,
	Attr_WaterAttackDamageDown = 487,
	Attr_WindAttackDamageDown = 488,
	Attr_GroundAttackDamageDown = 489,
	Attr_FireAttackDamageDown = 490,
	Attr_DarkAttackDamageDown = 491,
	Attr_SacredAttackDamageDown = 492,
	Attr_AllElementAttackDamageDown = 493,
	Attr_AddWaterAttackDamageDownValue = 494,
	Attr_AddWindAttackDamageDownValue = 495,
	Attr_AddGroundAttackDamageDownValue = 496,
	Attr_AddFireAttackDamageDownValue = 497,
	Attr_AddDarkAttackDamageDownValue = 498,
	Attr_AddSacredAttackDamageDownValue = 499,
	Attr_AddAllElementAttackDamageDownValue = 500,
	/// <summary>
	/// 洛奇怪物额外伤害
	/// </summary>
	Attr_LuckyMonsterExtraDamage = 501,
	/// <summary>
	/// HP恢复速度
	/// </summary>
	Attr_ResumeHpSpeed = 502,
	/// <summary>
	/// MP恢复速度
	/// </summary>
	Attr_ResumeMpSpeed = 504,
	Attr_ResumeEnergySpeed = 505,
	Attr_ResumeAllSpeed = 506,
	Attr_AddResumeShieldPer = 507,
	/// <summary>
	/// 护盾恢复（绝对值）
	/// </summary>
	Attr_AddResumeShieldValue = 508,
	Attr_CurMp = 509,
	Attr_CurSd = 510,
	/// <summary>
	/// The base primary stats run Str, Vit, Int, Spi, Agi at 511–515, so Agi is 515, not 512. This
	/// order does not match 102–107 or 410–414.
	/// </summary>
	Attr_StrBase = 511,
	/// <summary>
	/// 体质（基础）
	/// </summary>
	Attr_VitBase = 512,
	/// <summary>
	/// 智力（基础）
	/// </summary>
	Attr_IntBase = 513,
	Attr_SpiBase = 514,
	/// <summary>
	/// 敏捷（基础）
	/// </summary>
	Attr_AgiBase = 515,
	/// <summary>
	/// 全属性（基础）
	/// </summary>
	Attr_AllAttrBase = 516,
	Attr_PhysicalAttackBase = 517,
	/// <summary>
	/// 最低物理攻击力（总基础）
	/// </summary>
	Attr_MinPhysicalAttackBase = 518,
	/// <summary>
	/// 最高物理攻击力（总基础）
	/// </summary>
	Attr_MaxPhysicalAttackBase = 519,
	/// <summary>
	/// 魔法攻击力（总基础）
	/// </summary>
	Attr_MagicAttackBase = 520,
	Attr_MinMagicAttackBase = 521,
	Attr_MaxMagicAttackBase = 522,
	Attr_AllAttackBase = 523,
	/// <summary>
	/// 魔导力（总基础）
	/// </summary>
	Attr_MagicPowerBase = 524,
	/// <summary>
	/// 物防（总基础）
	/// </summary>
	Attr_PhysicalSubDefenseBase = 525,
	/// <summary>
	/// 魔防（总基础）
	/// </summary>
	Attr_MagicSubDefenseBase = 526,
	/// <summary>
	/// 全属性抗性值（总基础）
	/// </summary>
	Attr_AllSubDefenseBase = 527,
	/// <summary>
	/// 技防值（总基础）
	/// </summary>
	Attr_SkillDefenseBase = 528,
	/// <summary>
	/// 攻击速度（总基础）
	/// </summary>
	Attr_AspdBase = 529,
	/// <summary>
	/// HP上限（总基础）
	/// </summary>
	Attr_HpMaxBase = 530,
	/// <summary>
	/// MP上限（总基础）
	/// </summary>
	Attr_MpMaxBase = 531,
	/// <summary>
	/// 圣灵上限（总基础）
	/// </summary>
	Attr_EnergyMaxBase = 533,
	Attr_SdMaxBase = 534,
	/// <summary>
	/// HP恢复（总基础）
	/// </summary>
	Attr_ResumeHPBase = 535,
	/// <summary>
	/// MP恢复（总基础）
	/// </summary>
	Attr_ResumeMPBase = 536,
	/// <summary>
	/// 圣灵恢复（总基础）
	/// </summary>
	Attr_ResumeEnergyBase = 538,
	/// <summary>
	/// 无视物防（总基础）
	/// </summary>
	Attr_IgnorePhysicalDefenseValueBase = 539,
	Attr_IgnoreMagicDefenseValueBase = 540,
	/// <summary>
	/// 技能伤害增幅（总基础）
	/// </summary>
	Attr_SkillDamagePerBase = 541,
	/// <summary>
	/// 技能伤害减免（总基础）
	/// </summary>
	Attr_SkillDamageOnMePerBase = 542,
	/// <summary>
	/// 普攻增幅（总基础）
	/// </summary>
	Attr_BasicAttackDamagePerBase = 543,
	/// <summary>
	/// Codes 541–544 are the base forms of 431–434, each 110 higher: Attr_SkillDamagePer 431 → 541,
	/// and Attr_BasicAttackDamageOnMePer 434 → 544.
	/// </summary>
	Attr_BasicAttackDamageOnMePerBase = 544,
	Attr_AddDamagePerBase = 545,
	Attr_SubDamagePerBase = 546,
	/// <summary>
	/// 无视物防百分比（总基础）
	/// </summary>
	Attr_IgnorePhysicalDefensePerBase = 547,
	Attr_IgnoreMagicDefensePerBase = 548,
	/// <summary>
	/// 命中值（总基础）
	/// </summary>
	Attr_HitBase = 549,
	/// <summary>
	/// 闪避值（总基础）
	/// </summary>
	Attr_FleeBase = 550,
	/// <summary>
	/// 暴击值（总基础）
	/// </summary>
	Attr_CriticalBase = 551,
	/// <summary>
	/// 抵抗暴击值（总基础）
	/// </summary>
	Attr_ResistCriticalBase = 552,
	/// <summary>
	/// 暴击伤害（总基础）
	/// </summary>
	Attr_CriDamageBase = 553,
	/// <summary>
	/// 暴击减免（总基础）
	/// </summary>
	Attr_CriDamageReducBase = 554,
	/// <summary>
	/// 圣灵消耗（总基础）
	/// </summary>
	Attr_SubNeedEnergyParamBase = 555,
	/// <summary>
	/// 技能冷却（总基础）
	/// </summary>
	Attr_SkillCDBase = 556,
	Attr_ControlHitBase = 557,
	Attr_ControlFreeBase = 558,
	/// <summary>
	/// Codes 559–562 are the base forms of 455–458, each 104 higher: Attr_PhysicalDamageUp 455 →
	/// 559, and Attr_MagicDamageDown 458 → 562.
	/// </summary>
	Attr_PhysicalDamageUpBase = 559,
	Attr_MagicDamageUpBase = 560,
	Attr_PhysicalDamageDownBase = 561,
	Attr_MagicDamageDownBase = 562,
	/// <summary>
	/// The element base runs use the order sacred, dark, water, fire, wind, ground, all, which
	/// differs from the water-first order of 387–393. Water attack 387 maps to 565 and fire 390 to
	/// 566, so no single offset converts between the two. The base runs for resistance (570),
	/// damage-up (577) and damage-down (584) keep this same sacred-first order.
	/// </summary>
	Attr_SacredAttackBase = 563,
	Attr_DarkAttackBase = 564,
	Attr_WaterAttackBase = 565,
	Attr_FireAttackBase = 566,
	Attr_WindAttackBase = 567,
	Attr_GroundAttackBase = 568,
	Attr_AllElementAttackBase = 569,
	Attr_SacredReducBase = 570,
	Attr_DarkReducBase = 571,
	Attr_WaterReducBase = 572,
	Attr_FireReducBase = 573,
	Attr_WindReducBase = 574,
	Attr_GroundReducBase = 575,
	Attr_AllElementReducBase = 576,
	Attr_SacredAttackDamageUpBase = 577,
	Attr_DarkAttackDamageUpBase = 578,
	Attr_WaterAttackDamageUpBase = 579,
	Attr_FireAttackDamageUpBase = 580,
	Attr_WindAttackDamageUpBase = 581,
	Attr_GroundAttackDamageUpBase = 582,
	Attr_AllElementAttackDamageUpBase = 583,
	Attr_SacredAttackDamageDownBase = 584,
	Attr_DarkAttackDamageDownBase = 585,
	Attr_WaterAttackDamageDownBase = 586,
	Attr_FireAttackDamageDownBase = 587,
	Attr_WindAttackDamageDownBase = 588,
	Attr_GroundAttackDamageDownBase = 589,
	Attr_AllElementAttackDamageDownBase = 590,
	/// <summary>
	/// 洛奇额外伤害(总基础)
	/// </summary>
	Attr_LuckyMonsterExtraDamageBase = 591,
	/// <summary>
	/// 速度加成
	/// </summary>
	Attr_SpeedRateBase = 592,
	/// <summary>
	/// 无敌(总基础)
	/// </summary>
	Attr_WuDiBase = 593,
	Attr_SpDecayBase = 594,
	/// <summary>
	/// 降值速度（总基础）
	/// </summary>
	Attr_SpDecaySpeedBase = 595,
	/// <summary>
	/// 护盾恢复（总基础）
	/// </summary>
	Attr_ResumeShieldBase = 596,
	/// <summary>
	/// 护盾恢复速度（总基础）
	/// </summary>
	Attr_ResumeShieldSpeedBase = 597,
	/// <summary>
	/// These are the recovery-speed codes 502 and 504–506 plus 96: 502 → 598, 504 → 600, and 506 →
	/// 602. No member uses 599, just as none uses 503.
	/// </summary>
	Attr_ResumeHpSpeedBase = 598,
	Attr_ResumeMpSpeedBase = 600,
	Attr_ResumeEnergySpeedBase = 601,
	Attr_ResumeAllSpeedBase = 602,
	/// <summary>
	/// 咏唱优化(总基础)
	/// </summary>
	Attr_ChantValueBase = 603,
	/// <summary>
	/// 护盾CD百分比
	/// </summary>
	Attr_ShieldRegenCdReduction = 625,
	/// <summary>
	/// 气囊持续时间
	/// </summary>
	Attr_LiftTime = 626,
	/// <summary>
	/// 气囊持续时间(总基础)
	/// </summary>
	Attr_LiftTimeBase = 627,
	/// <summary>
	/// 气囊持续时间值
	/// </summary>
	Attr_LiftTimeValue = 628,
	/// <summary>
	/// 玩家ID
	/// </summary>
	Attr_PlayerID = 1001,
	/// <summary>
	/// 性别
	/// </summary>
	Attr_Sex = 1002,
	Attr_HairColor = 1004,
	/// <summary>
	/// 转生等级
	/// </summary>
	Attr_RebornLv = 1005,
	/// <summary>
	/// 技能点
	/// </summary>
	Attr_SkillPoint = 1006,
	/// <summary>
	/// 当前经验
	/// </summary>
	Attr_CurExp = 1007,
	/// <summary>
	/// 经验上限
	/// </summary>
	Attr_ExpMax = 1008,
	/// <summary>
	/// 职业
	/// </summary>
	Attr_Job = 1009,
	/// <summary>
	/// 属性点
	/// </summary>
	Attr_StatusPoint = 1013,
	/// <summary>
	/// 元宝
	/// </summary>
	Attr_YuanBao = 1014,
	/// <summary>
	/// 绑钻
	/// </summary>
	Attr_BindYuanBao = 1015,
	/// <summary>
	/// 金币
	/// </summary>
	Attr_JinBi = 1016,
	Attr_RegisterTime = 1030,
	/// <summary>
	/// 所属公会名字
	/// </summary>
	Attr_GuildName = 1032,
	/// <summary>
	/// 所属公会Id
	/// </summary>
	Attr_GuildId = 1033,
	/// <summary>
	/// 申请公会数量
	/// </summary>
	Attr_GuildApplyCount = 1034,
	/// <summary>
	/// 公会内职务（弃用，使用公会站位系统）
	/// </summary>
	Attr_GuildDuty = 1035,
	/// <summary>
	/// 退会惩罚时间
	/// </summary>
	Attr_QuitGuildTime = 1036,
	/// <summary>
	/// 公会内自定义职务
	/// </summary>
	Attr_GuildDutyName = 1037,
	/// <summary>
	/// 队伍id
	/// </summary>
	Attr_TeamId = 1038,
	/// <summary>
	/// 包裹上限
	/// </summary>
	Attr_MaxPackage = 1048,
	/// <summary>
	/// 仓库上限
	/// </summary>
	Attr_MaxStorage = 1049,
	/// <summary>
	/// 代金券
	/// </summary>
	Attr_Voucher = 1519,
	/// <summary>
	/// 冠军赛竞猜积分
	/// </summary>
	Attr_ChampionshipPoints = 1525,
	/// <summary>
	/// 头发ID
	/// </summary>
	Attr_Appr_Hair = 1003,
	/// <summary>
	/// 面部ID
	/// </summary>
	Attr_Appr_Face = 1358,
	/// <summary>
	/// The slot item IDs run helm, shoulder, shirt, chest, weapon, hand, belt, pants, boots.
	/// </summary>
	Attr_HelmItemID = 1058,
	Attr_ShoulderItemID = 1059,
	Attr_ShirtItemID = 1060,
	Attr_ChestItemID = 1061,
	Attr_WeaponItemID = 1062,
	Attr_HandItemID = 1063,
	Attr_BeltItemID = 1064,
	Attr_PantsItemID = 1065,
	Attr_BootsItemID = 1066,
	/// <summary>
	/// 龙爪
	/// </summary>
	Attr_DragonClawID = 1067,
	/// <summary>
	/// 黄金装备框（弃用，已分部位强化）
	/// </summary>
	Attr_SpecialBItemID = 1068,
	/// <summary>
	/// 挑战装备框（弃用，已分部位强化）
	/// </summary>
	Attr_SpecialCItemID = 1069,
	/// <summary>
	/// Only six of the nine slots have a strengthen level, always in the order helm, chest, weapon,
	/// hand, pants, boots. The gold run (1443–1448) and the challenger run (1498–1503) repeat that
	/// order. With the weapon at index 2, the three codes are 1072, 1445 and 1500.
	/// </summary>
	Attr_HelmStrengthenLevel = 1070,
	Attr_ChestStrengthenLevel = 1071,
	Attr_WeaponStrengthenLevel = 1072,
	Attr_HandStrengthenLevel = 1073,
	Attr_PantsStrengthenLevel = 1074,
	Attr_BootsStrengthenLevel = 1075,
	/// <summary>
	/// 龙爪强化等级
	/// </summary>
	Attr_DragonClawStrengthenLevel = 1076,
	/// <summary>
	/// 每日第一次登录调整
	/// </summary>
	Attr_DailyFlag = 1078,
	Attr_RelivePointIdx = 1079,
	/// <summary>
	/// 聊天头像
	/// </summary>
	Attr_ChatHeadIcon = 1080,
	/// <summary>
	/// 聊天头像框
	/// </summary>
	Attr_ChatHeadFrameIcon = 1081,
	/// <summary>
	/// 当前登录的gs通讯频道
	/// </summary>
	Attr_CurGsChannel = 1088,
	Attr_FashionTotalBodyID = 1089,
	Attr_FashionHelmID = 1090,
	Attr_FashionChestID = 1091,
	Attr_FashionHandID = 1092,
	Attr_FashionPantsID = 1093,
	Attr_FashionBootsID = 1094,
	Attr_FashionWeaponID = 1095,
	Attr_FashionEffectID = 1096,
	/// <summary>
	/// 指引任务
	/// </summary>
	Attr_FulfilTaskID = 1101,
	/// <summary>
	/// 历练值
	/// </summary>
	Attr_HangingValue = 1103,
	/// <summary>
	/// 登录和离线时逻辑gs保存角色游戏数据
	/// </summary>
	Attr_SelfSaveData = 1118,
	/// <summary>
	/// 通天塔最大层数
	/// </summary>
	Attr_TowerStoreyMax = 1126,
	/// <summary>
	/// 公会祈福次数
	/// </summary>
	Attr_NewGuildPrayNum = 1128,
	/// <summary>
	/// 公会捐献次数
	/// </summary>
	Attr_NewGuildDonateNum = 1129,
	/// <summary>
	/// 公会金币
	/// </summary>
	Attr_GuildMoney = 1130,
	/// <summary>
	/// 公会每日商店商品
	/// </summary>
	Attr_GuildShopDayItem = 1132,
	/// <summary>
	/// 公会周商店商品
	/// </summary>
	Attr_GuildShopWeekItem = 1133,
	/// <summary>
	/// 公会技能
	/// </summary>
	Attr_GuildSkills = 1134,
	/// <summary>
	/// 公会buff
	/// </summary>
	Attr_GuildBuffs = 1135,
	/// <summary>
	/// 公会旗帜ID
	/// </summary>
	Attr_GuildFlagIdx = 1141,
	/// <summary>
	/// 公会旗帜颜色
	/// </summary>
	Attr_GuildFlagColor = 1142,
	/// <summary>
	/// 晚宴准备次数
	/// </summary>
	Attr_GuildFreeDinnerPrepareCount = 1143,
	/// <summary>
	/// 晚宴头衔
	/// </summary>
	Attr_GuildDinnerTitle = 1144,
	/// <summary>
	/// 晚宴Food次数
	/// </summary>
	Attr_GuildDinner_FoodCount = 1145,
	/// <summary>
	/// 晚宴drink次数
	/// </summary>
	Attr_GuildDinner_DrinkCount = 1146,
	/// <summary>
	/// 晚宴踩踏次数
	/// </summary>
	Attr_GuildDinner_DanceCount = 1147,
	Attr_SignDayReplenish = 1151,
	Attr_SignDayRefresh = 1152,
	Attr_PrizeOnlineTime = 1158,
	Attr_OnlinePrizeCount = 1159,
	/// <summary>
	/// 登录时间戳
	/// </summary>
	Attr_LoginTimestamp = 1160,
	Attr_Back_To_Town_Time = 1166,
	Attr_Energy = 1175,
	Attr_DailyRechargeRMB = 1193,
	/// <summary>
	/// 累加充值RMB
	/// </summary>
	Attr_RechargeTotalRMB = 1198,
	Attr_WeChatScoreStatus = 1222,
	/// <summary>
	/// 特级贵族状态
	/// </summary>
	Attr_Privilege_Pro = 1223,
	Attr_Title_Wear = 1232,
	/// <summary>
	/// 贵族状态
	/// </summary>
	Attr_PrivilegeV3 = 1249,
	/// <summary>
	/// 自动回收标记
	/// </summary>
	Attr_AutoRecyclingBits = 1250,
	/// <summary>
	/// 吃药次数备份
	/// </summary>
	Attr_FixCombatMax = 1260,
	/// <summary>
	/// 贵族奖励领取标记
	/// </summary>
	Attr_PrivilegeV3_GetPrize = 1266,
	/// <summary>
	/// 每日挂机历练领取次数
	/// </summary>
	Attr_HangingDailyValue_GetNum = 1267,
	/// <summary>
	/// 通天塔完美通过的层数
	/// </summary>
	Attr_TowerPerfectStep = 1268,
	/// <summary>
	/// 招财猫每日兑换次数
	/// </summary>
	Attr_ZhaoCaiMaoDailyExchangeCount = 1275,
	/// <summary>
	/// 招财猫每日领奖标记
	/// </summary>
	Attr_ZhaoCaiMaoDailyGetAwardFlag = 1276,
	/// <summary>
	/// 通天塔经验
	/// </summary>
	Attr_TowerExp = 1278,
	/// <summary>
	/// 招财猫免费次数
	/// </summary>
	Attr_ZhaoCaiMaoFreeTime = 1281,
	/// <summary>
	/// 糖果数量（双十一活动）
	/// </summary>
	Attr_CandyNum = 1303,
	Attr_WeekTurnTableDayAddupV2 = 1454,
	Attr_WeekTurnTableTotalTimesV2 = 1455,
	Attr_GoodMoonActID = 1456,
	/// <summary>
	/// 本周已领奖总次数和阶次
	/// </summary>
	Attr_TotalRewardInfoV2 = 1457,
	Attr_WeekTurnTableDayTimesV2 = 1458,
	/// <summary>
	/// 下次跟随队长的时间
	/// </summary>
	Attr_NextFollowTeamCaptainTime = 1459,
	/// <summary>
	/// 套套乐出现的套套乐类型ID
	/// </summary>
	Attr_TaoTaoLeAppr = 1326,
	/// <summary>
	/// 拥有的套套乐单件列表
	/// </summary>
	Attr_TaoTaoLeList = 1327,
	/// <summary>
	/// 免费使用套套乐次数
	/// </summary>
	Attr_TaoTaoLeFree = 1328,
	/// <summary>
	/// 是否第一次使用套套乐标志
	/// </summary>
	Attr_TaoTaoLeNewVersion = 1329,
	/// <summary>
	/// 使用套套乐积分
	/// </summary>
	Attr_TaoTaoLeIntegral = 1330,
	/// <summary>
	/// 每日已喷绘次数总数
	/// </summary>
	Attr_FontanaDiTotalCount = 1331,
	Attr_FontanaDiCount = 1334,
	/// <summary>
	/// 每日亲密度
	/// </summary>
	Attr_DailyFriendlyPoint = 1341,
	Attr_WearBubbleId = 1344,
	Attr_BubbleIdList = 1345,
	/// <summary>
	/// 留下远古测试需要的问卷信息（共300个）
	/// </summary>
	Attr_Faction1 = 1354,
	Attr_Faction2 = 1355,
	Attr_BinGoPeriod = 1353,
	Attr_HelmetShowState = 1356,
	/// <summary>
	/// 声望数量
	/// </summary>
	Attr_Repute = 1362,
	/// <summary>
	/// 战令数据
	/// </summary>
	Attr_WarOrderData = 1363,
	/// <summary>
	/// 战令等级
	/// </summary>
	Attr_WarOrderLevel = 1364,
	/// <summary>
	/// 当天得分（结算默认扣20%）
	/// </summary>
	Attr_MonInvScores = 1367,
	/// <summary>
	/// 个人cd
	/// </summary>
	Attr_MonInvCdTime = 1368,
	/// <summary>
	/// 当天护送怪次数
	/// </summary>
	Attr_MonInvNormalTimes = 1369,
	/// <summary>
	/// 当天捕捉怪次数
	/// </summary>
	Attr_MonInvEliteTimes = 1370,
	/// <summary>
	/// 击杀Boss次数
	/// </summary>
	Attr_MonInvBossTimes = 1371,
	/// <summary>
	/// 自己当前宝箱等级
	/// </summary>
	Attr_MonInvSmallBossRewardSet = 1372,
	/// <summary>
	/// 自己当前宝箱等级
	/// </summary>
	Attr_MonInvMidBossRewardSet = 1373,
	/// <summary>
	/// 自己当前宝箱等级
	/// </summary>
	Attr_MonInvBigBossRewardSet = 1374,
	/// <summary>
	/// 每日转生收集次数
	/// </summary>
	Attr_TreasureWorkshopOpenTimes = 1377,
	/// <summary>
	/// 紫名剩余时间s
	/// </summary>
	Attr_PurpleNameTime = 1378,
	Attr_PkExp = 1379,
	/// <summary>
	/// 个人等级
	/// </summary>
	Attr_MilitaryRankLevel = 1412,
	/// <summary>
	/// 区域模式
	/// </summary>
	Attr_BattleAreaType = 1413,
	/// <summary>
	/// 可额外增加的技能释放距离
	/// </summary>
	Attr_AddSkillDistance = 1414,
	/// <summary>
	/// 退出公会cd (分钟)
	/// </summary>
	Attr_QuitGuildTimeNew = 1420,
	/// <summary>
	/// 宠物饱食度
	/// </summary>
	Attr_PetHunger = 1421,
	/// <summary>
	/// 离开领地战地图的时间戳
	/// </summary>
	Attr_LeaveTerritoryWarMapTime = 1422,
	/// <summary>
	/// 能复活的时间戳
	/// </summary>
	Attr_CanReliveTime = 1423,
	/// <summary>
	/// 限时活动ID
	/// </summary>
	Attr_TimeLimitActID = 1441,
	/// <summary>
	/// 累加充值
	/// </summary>
	Attr_RechargeNum = 1442,
	/// <summary>
	/// The same six-slot order as 1070–1075 applies, starting at 1443.
	/// </summary>
	Attr_GoldEquipHelmetStrengthenLevel = 1443,
	Attr_GoldEquipArmorStrengthenLevel = 1444,
	Attr_GoldEquipWeaponStrengthenLevel = 1445,
	Attr_GoldEquipGlovesStrengthenLevel = 1446,
	Attr_GoldEquipLeggingsStrengthenLevel = 1447,
	Attr_GoldEquipBootsStrengthenLevel = 1448,
	/// <summary>
	/// 紫币奖励（用的是双十一的糖果ID）
	/// </summary>
	Attr_SeasonCurrencySp = 1463,
	/// <summary>
	/// 奇卡
	/// </summary>
	Attr_QikasData = 1472,
	/// <summary>
	/// 奇卡正义分
	/// </summary>
	Attr_QikasScore = 1479,
	Attr_MonInvRewardSet = 1482,
	/// <summary>
	/// 多成就点数
	/// </summary>
	Attr_ChallengerPoints = 1494,
	/// <summary>
	/// 挑战者积分
	/// </summary>
	Attr_ChallengerCoin = 1495,
	/// <summary>
	/// 挑战组队经验
	/// </summary>
	Attr_ChallengerTeamExp = 1496,
	/// <summary>
	/// 挑战装备
	/// </summary>
	Attr_ChallengerEquipData = 1497,
	/// <summary>
	/// The same six-slot order as 1070–1075 applies, starting at 1498.
	/// </summary>
	Attr_ChallengerEquipHelmetStrengthenLevel = 1498,
	Attr_ChallengerEquipArmorStrengthenLevel = 1499,
	Attr_ChallengerEquipWeaponStrengthenLevel = 1500,
	Attr_ChallengerEquipGlovesStrengthenLevel = 1501,
	Attr_ChallengerEquipLeggingsStrengthenLevel = 1502,
	Attr_ChallengerEquipBootsStrengthenLevel = 1503,
	Attr_WingID = 1505,
	/// <summary>
	/// 挑战组队组号
	/// </summary>
	Attr_ChallengerTeamIndex = 1506,
	Attr_BingGoScore = 1508,
	Attr_BingGoRandNums = 1509,
	Attr_WingLusterID = 1530,
	/// <summary>
	/// 变身
	/// </summary>
	Attr_Transformation = 1380,
	/// <summary>
	/// 史诗每日完成次数
	/// </summary>
	Attr_EpicDupRewardTimes = 1381,
	/// <summary>
	/// 史诗每日开启次数
	/// </summary>
	Attr_EpicDupOpenTimes = 1382,
	/// <summary>
	/// 勋章替换次数
	/// </summary>
	Attr_BadgeReplaceNum = 1385,
	/// <summary>
	/// 神器已激活的星之印
	/// </summary>
	Attr_ConstellationStarInfos = 1386,
	/// <summary>
	/// 神器当前呼出的星之印ID
	/// </summary>
	Attr_ConstellationCallOutID = 1387,
	/// <summary>
	/// 已点亮火之塔的层
	/// </summary>
	Attr_FireTowerLayers = 1388,
	/// <summary>
	/// 已点亮水之塔的层
	/// </summary>
	Attr_WaterTowerLayers = 1389,
	/// <summary>
	/// 已点亮地之塔的层
	/// </summary>
	Attr_EarthTowerLayers = 1390,
	/// <summary>
	/// 已点亮风之塔的层
	/// </summary>
	Attr_WindTowerLayers = 1391,
	/// <summary>
	/// 0表示未挑战过属性塔，不为0表示属性塔占具的Index
	/// </summary>
	Attr_ElementTowerRaiding = 1392,
	Attr_AttackMode = 1393,
	/// <summary>
	/// 微信公众号二维码获取状态
	/// </summary>
	Attr_WeChatOfficialCodeStatus = 1395,
	/// <summary>
	/// 赛季ID
	/// </summary>
	Attr_SeasonId = 1396,
	/// <summary>
	/// 赛季PVE积分
	/// </summary>
	Attr_SeasonPveScore = 1397,
	/// <summary>
	/// 赛季PVP积分
	/// </summary>
	Attr_SeasonPvpScore = 1398,
	/// <summary>
	/// 赛季PVP公会积分(弃用)
	/// </summary>
	Attr_SeasonGuildMoneyTop = 1399,
	/// <summary>
	/// 赛季PVE排名
	/// </summary>
	Attr_SeasonPveScoreTop = 1400,
	/// <summary>
	/// 赛季PVP排名
	/// </summary>
	Attr_SeasonPvpScoreTop = 1401,
	/// <summary>
	/// 技能熟练度
	/// </summary>
	Attr_PassiveSkillExp = 1402,
	Attr_PetExpPoint = 1406,
	/// <summary>
	/// 是否收到了收藏奖励
	/// </summary>
	Attr_IsGetShouHu = 1408,
	/// <summary>
	/// 转盘任务的追踪次数
	/// </summary>
	Attr_RollTaskTimes = 1410,
	/// <summary>
	/// 战技等级变更切换CD
	/// </summary>
	Attr_SwitchingSchemeCD = 1417,
	/// <summary>
	/// 宝箱等级（每日累积，通过社交获取）
	/// </summary>
	Attr_TreasureBoxLevel = 1418,
	/// <summary>
	/// 领取宝箱经验的时间
	/// </summary>
	Attr_GetTreasureBoxRewardTime = 1419,
	/// <summary>
	/// 领取过得特殊新手礼包数量
	/// </summary>
	Attr_SpecialGiftNum = 1432,
	/// <summary>
	/// 金牌管家礼包兑换码信息
	/// </summary>
	Attr_CDKInfo = 1435,
	/// <summary>
	/// 吃buff的数量
	/// </summary>
	Attr_PrivilegeV3_GotBuffNum = 1436,
	/// <summary>
	/// 历练任务每日生成完成的数量
	/// </summary>
	Attr_PrivilegeV3_FinishRollTaskNum = 1437,
	/// <summary>
	/// 王者贵族免费复活次数
	/// </summary>
	Attr_FreeReliveNum = 1439,
	/// <summary>
	/// 升阶宝箱：等级
	/// </summary>
	Attr_UpgradeTreasureLevel = 1450,
	/// <summary>
	/// 升阶宝箱：当天剩余开启次数
	/// </summary>
	Attr_UpgradeTreasureDayUpgradeTimes = 1451,
	/// <summary>
	/// 升阶宝箱：当天已开启次数
	/// </summary>
	Attr_UpgradeTreasureDayOpenTimes = 1452,
	/// <summary>
	/// 升阶宝箱：宝箱经验
	/// </summary>
	Attr_UpgradeTreasureCurExp = 1453,
	/// <summary>
	/// 坐骑书经验
	/// </summary>
	Attr_RidingBookExp = 1464,
	Attr_FashionBackID = 1468,
	/// <summary>
	/// 当日世界聊天次数
	/// </summary>
	Attr_DailyWorldChatTimes = 1473,
	/// <summary>
	/// 己完成匹配赛
	/// </summary>
	Attr_FinishPurifyOklaTaskNum = 1486,
	/// <summary>
	/// 净化奥克匹配赛积分
	/// </summary>
	Attr_PurifyOklaScore = 1488,
	/// <summary>
	/// 今日赛季匹配赛胜利积分
	/// </summary>
	Attr_DailyPurifyOklaScore = 1489,
	/// <summary>
	/// 已完成的任务
	/// </summary>
	Attr_PurifyOklaFulfillTasks = 1490,
	/// <summary>
	/// 爱丽丝赠品信息
	/// </summary>
	Attr_AliceGiftInfo = 1493,
	Attr_TerritoryWarBuff = 1511,
	Attr_AddSkillPoint = 1512,
	/// <summary>
	/// 飞行状态，飞免费状态，问答
	/// </summary>
	Attr_FlyStatus = 1517,
	/// <summary>
	/// 翅膀书经验
	/// </summary>
	Attr_WingBookExp = 1518,
	Attr_Observe = 1522,
	Attr_RideFlyStatus = 1524,
	/// <summary>
	/// 翅膀技能点
	/// </summary>
	Attr_WingSkillPoint = 1526,
	Attr_Liftoff = 1527,
	/// <summary>
	/// 宠物书经验
	/// </summary>
	Attr_PetBookExp = 1528,
	/// <summary>
	/// 宠物书阶数
	/// </summary>
	Attr_PetBook = 1529,
	Attr_WingEquipChooseResonance = 1533,
	Attr_GetOneTimeReward = 1534,
	Attr_PetSkillCombo = 1536,
	Attr_PetSwitchingSchemeCD = 1537,
	/// <summary>
	/// 冠军赛支持冷却时间
	/// </summary>
	Attr_ChampionshipSupportTime = 1539,
	Attr_MonsterInvadeReliveCd = 1540,
	/// <summary>
	/// 当日已经签到/补签的天数：bingo
	/// </summary>
	Attr_BingoDayNum = 1541,
	Attr_PetSkillComboCD = 1542,
	/// <summary>
	/// 赛季成就点数量
	/// </summary>
	Attr_SeasonAchievementPoint = 1543,
	/// <summary>
	/// 赛季成就积分
	/// </summary>
	Attr_SeasonAchievementScore = 1544,
	/// <summary>
	/// 勋章装饰数据
	/// </summary>
	Attr_MedalDecorateData = 1549,
	Attr_GameBoxFirstReward = 1550,
	Attr_GameBoxDailyReward = 1551,
	Attr_GameBoxWeekData = 1552,
	/// <summary>
	/// 下一次可以传送的时间
	/// </summary>
	Attr_WingFlyRouteCD = 1555,
	/// <summary>
	/// 贪婪天平的免费抽奖次数
	/// </summary>
	Attr_GreedScalesFreeCount = 1556,
	/// <summary>
	/// 当前拥有多少次抽奖次数
	/// </summary>
	Attr_GreedScalesDrawCount = 1560,
	/// <summary>
	/// 怪物IDX
	/// </summary>
	Attr_MonsterIdx = 5001,
	/// <summary>
	/// 剩余时间(毫秒)(vm服务器用)
	/// </summary>
	Attr_EscapeTime = 5056,
	/// <summary>
	/// 宠物IDX
	/// </summary>
	Attr_Pet_Idx = 6001,
	/// <summary>
	/// Pet fields run from 6001 to 6030 with gaps: no member uses 6016–6019 or 6021–6028.
	/// </summary>
	Attr_Pet_Stage = 6002,
	Attr_Pet_Level = 6003,
	Attr_Pet_Exp = 6004,
	Attr_Pet_Skill = 6005,
	Attr_Pet_Lock = 6006,
	Attr_Pet_FormationPos = 6007,
	Attr_Pet_AssistFormationPos = 6008,
	Attr_Pet_PhysicalAttackQuality = 6009,
	Attr_Pet_MagicAttackQuality = 6010,
	Attr_Pet_HitQuality = 6011,
	Attr_Pet_AddQuality = 6012,
	Attr_Pet_Combat = 6013,
	Attr_Pet_Id = 6014,
	Attr_Pet_Fight = 6015,
	Attr_Pet_OwnSkillLevel = 6020,
	Attr_Pet_Hunger = 6029,
	Attr_Pet_AutoSkill = 6030,
	/// <summary>
	/// NPCId
	/// </summary>
	Attr_NpcId = 7004,
	/// <summary>
	/// 物件的耐久
	/// </summary>
	Attr_Dura = 8007,
	/// <summary>
	/// 物件的绑定属性
	/// </summary>
	Attr_Bound = 8009,
	/// <summary>
	/// 物件的ID
	/// </summary>
	Attr_ItemId = 8011,
	/// <summary>
	/// 物件在玩家身上的IDX
	/// </summary>
	Attr_ItemIdx = 8013,
	/// <summary>
	/// 物件的品级
	/// </summary>
	Attr_Quality = 8017,
	/// <summary>
	/// 物件的其他信息（金币，物件的拓展属性）
	/// </summary>
	Attr_SavePos = 8021,
	/// <summary>
	/// 物件创建时间
	/// </summary>
	Attr_CreateTime = 8026,
	/// <summary>
	/// 物件Tips显示
	/// </summary>
	Attr_TipsFlag = 8031,
	/// <summary>
	/// 物件所有者
	/// </summary>
	Attr_ItemOwner = 8042,
	/// <summary>
	/// 物件鉴定信息
	/// </summary>
	Attr_Identify = 8055,
	/// <summary>
	/// 物件星级
	/// </summary>
	Attr_Star = 8076,
	/// <summary>
	/// 强化等级
	/// </summary>
	Attr_EquipStrengthenLv = 8094,
	/// <summary>
	/// 强化附加起始等级
	/// </summary>
	Attr_AddNeedLv = 8095,
	/// <summary>
	/// 装备星级
	/// </summary>
	Attr_EquipStar = 8096,
	Attr_EquipAddToLevel = 8097,
	/// <summary>
	/// 初始化阶数
	/// </summary>
	Attr_TierInit = 8099,
	/// <summary>
	/// 黄金装备觉醒数据
	/// </summary>
	Attr_GoldEquipAwakenAttrData = 8101,
	/// <summary>
	/// 黄金装备精炼数据
	/// </summary>
	Attr_GoldEquipRefineAttrData = 8102,
	/// <summary>
	/// 挑战装备觉醒数据
	/// </summary>
	Attr_ChallengerEquipAwakenAttrData = 8105,
	/// <summary>
	/// 挑战装备精炼数据
	/// </summary>
	Attr_ChallengerEquipRefineAttrData = 8106,
	Attr_StarLevel = 8107,
	/// <summary>
	/// Total, helm and chest sit exactly 10000 above their fashion slot codes (1089 → 11089, 1091 →
	/// 11091). The right hand and right boots codes line up the same way with 1092 and 1094. The
	/// left-side codes 11096 and 11097 are not a hand or boots code plus 10000.
	/// </summary>
	Attr_FashionTotalEffectID = 11089,
	Attr_FashionHelmEffectID = 11090,
	Attr_FashionChestEffectID = 11091,
	Attr_FashionRightHandEffectID = 11092,
	Attr_FashionRightBootsEffectID = 11094,
	Attr_FashionLeftHandEffectID = 11096,
	Attr_FashionLeftBootsEffectID = 11097,
	Attr_MonsterIdx1 = 12001,
	/// <summary>
	/// 收集道具的目标对象OBJID
	/// </summary>
	Attr_CatchObjId = 12002,
	/// <summary>
	/// 提示范围x
	/// </summary>
	Attr_ObjRangX = 12003,
	/// <summary>
	/// 提示范围y
	/// </summary>
	Attr_ObjRangY = 12004,
	/// <summary>
	/// 组队位置
	/// </summary>
	Attr_ObjPosType = 12005,
	/// <summary>
	/// 队伍BUFF
	/// </summary>
	Attr_ObjSkillId = 12006,
	/// <summary>
	/// 队伍BUFF消失时效果（弃用）
	/// </summary>
	Attr_ObjEffect = 12007,
	/// <summary>
	/// These are the appearance codes plus 20000: Attr_Appr_Hair 1003 → 21003, and Attr_Appr_Face
	/// 1358 → 21358.
	/// </summary>
	Attr_Appr_HairClient = 21003,
	Attr_Appr_FaceClient = 21358,
	/// <summary>
	/// Each Try_ code is its fashion slot code plus 20000: 1089 → 21089, and Attr_FashionBackID
	/// 1468 → 21468.
	/// </summary>
	Attr_Try_FashionTotalBodyID = 21089,
	Attr_Try_FashionHelmID = 21090,
	Attr_Try_FashionChestID = 21091,
	Attr_Try_FashionHandID = 21092,
	Attr_Try_FashionPantsID = 21093,
	Attr_Try_FashionBootsID = 21094,
	Attr_Try_FashionWeaponID = 21095,
	Attr_Try_FashionEffectID = 21096,
	Attr_Try_FashionBackID = 21468,
	/// <summary>
	/// Each Try_ effect code is its 11xxx effect code plus 20000: 11089 → 31089, and 11097 → 31097.
	/// </summary>
	Attr_Try_FashionTotalEffectID = 31089,
	Attr_Try_FashionHelmEffectID = 31090,
	Attr_Try_FashionChestEffectID = 31091,
	Attr_Try_FashionRightHandEffectID = 31092,
	Attr_Try_FashionRightBootsEffectID = 31094,
	Attr_Try_FashionLeftHandEffectID = 31096,
	Attr_Try_FashionLeftBootsEffectID = 31097,
	/// <summary>
	/// 表现变化完成
	/// </summary>
	Attr_Appr_ChangeFinish = 299999,
	/// <summary>
	/// 角色头顶属性值变更
	/// </summary>
	Attr_CharOnUIClient = 399999,
	Attr_ForwardDamageAdd = 400000,
	Attr_HitDamageAdd = 400001,
	Attr_HpMaxRatio = 400002,
	Attr_MpMaxRatio = 400003,
	Attr_FactionCountOne = 400004,
	Attr_FactionCountTwo = 400005,
	Attr_CombatAbility = 400006,
	Attr_TotalAttr = 400007,
	Attr_BuffAbility = 400008,
	Attr_Gold = 400009,
	Attr_Exp = 400010,
	Attr_EnergyValue = 400011,
	Attr_SkillCombiCDTime = 400012,
	Attr_WearTitleIDs = 400013,
	Attr_Scores = 400014,
	Attr_Credits = 400015,
	Attr_Coins = 400016,
	Attr_WeaponThread = 400017,
	Attr_CoatShoulder = 400018,
	PA_Wing = 400019,
	Attr_Weapon = 400020,
	Attr_Helm = 400021,
	Attr_Chest = 400022,
	Attr_Hand = 400023,
	Attr_Pants = 400024,
	Attr_Boots = 400025,
	Attr_Face = 400026,
	Attr_Hair = 400027,
	Attr_Back = 400028,
	Attr_VehiclesSkin = 400029,
	Attr_BodyManifestation = 400030,
	Attr_ConstellationCallOut = 400031,
	Attr_RunSpeedRate = 400032,
	Attr_WingEquip = 400033,
	Attr_WingFlight = 400034,
	Attr_WingLuster = 400035,
	Attr_Tili = 400036,
	Attr_Lev = 400037,
	Attr_GuildDinnerExp = 400038,
	Attr_CharHpNow = 400039,
	Attr_MonsterEscapeTime = 400040,
	Attr_FactionPointA = 400041,
	Attr_FactionPointB = 400042,
	ItemConut = 400043,
	ArmAttr_DragonArmStrenth_Level = 400044,
	Attr_ReduceBattleAreaType = 400045,
	Attr_Ob_DuplicationId = 400046,
	Status = 400047,
	Exp = 400048,
	MaxExp = 400049,
	ObMod = 400050,
	Attr_PetSkillCD = 400051,
	IsActivationPrivilegeV3 = 400052,
	HasBuyAttributionPrivilege = 400053,
	Attr_DailyRechargeLunNum = 400054,
	Attr_StageTotalReward = 400055,
	Attr_CurSp = 400056,
	Attr_MaxHp = Attr_HpMax,
	Attr_MaxSd = Attr_SdMax,
	Attr_MaxMp = Attr_MpMax,
	FightScore = 400060,
	Attr_PvPScore = 400061,
	Attr_MilitaryLeve = 400062,
	Attr_Metamorphif_skill = 400063,
	Attr_FactionPoint1 = 400064,
	Attr_FactionPoint2 = 400065,
	Attr_WeaponFashion = 400066,
	Attr_UserNameInfo = 400067,
	Attr_FakeUserID = 400068,
	Attr_ActorChannel = 400069,
	Attr_DeviceBench = 400070,
	Attr_Title_GuildGrage = 400071,
}
