/// <summary>
/// String constants for task subtypes, held in a struct with no instance fields and read as
/// TaskSubType.Name. The values do not share one casing: some are PascalCase, such as
/// "Conversation", and others are all lowercase, such as "dup", "finishtask" and "fish". A
/// constant's name can also differ in case from its value, as Partikillmonster holds
/// "PartiKillMonster" and Dup holds "dup". String equality with == is case-sensitive, so a
/// comparison must use the exact value. Because these are const, each value is compiled into every
/// caller, so changing one requires those callers to be rebuilt.
/// </summary>
public struct TaskSubType
{     
    public const string Conversation = "Conversation" ;//对话;
    public const string Level = "Level" ;//等级;
    public const string KillMonster = "KillMonster" ;//击杀怪物;
    public const string Partikillmonster = "PartiKillMonster" ;//怪物Boss击杀;
    public const string CollectItem = "CollectItem" ;//收集物品;
    public const string Letter = "Letter" ;//信件;
    public const string Function = "Function" ;//功能;
    public const string Arriveatpostion = "Arriveatpostion" ;//到达位置;
    public const string Deadbymonsterkill = "Deadbymonsterkill" ;//死亡;
    public const string ChangeJob = "ChangeJob" ;//切换职业;
    public const string ClientEvent = "ClientEvent" ;//客户端事件
	public const string Dup = "dup" ;//副本
	public const string Finishtask = "finishtask" ;//完成任务
	public const string UseCurrency = "usecurrency" ;//消耗货币
	public const string Vrconversation = "Vrconversation" ;//3D对话
    public const string JoinGuild = "joinguild";  // 加入公会
    public const string GuildDinner = "guilddinner";  // 公会宴会
    public const string EquipBuild = "equipbuild";//装备锻造制造
    public const string KillTypeMonster = "killtypemonster";//击杀类型怪物
    public const string Quality = "quality"; //gem制造
    public const string Refine = "refine"; //gem精炼
    public const string Gve = "gve"; // gve 击杀怪物
    public const string Tower = "tower"; // 爬塔击杀
    public const string Strengthen = "strengthen"; // 强化
    public const string BuyNpcItem = "buynpcitem"; // 购买Npc物品
    public const string UseItem = "useitem"; // 使用物品
    public const string Extraaction = "extraaction"; // 提取物品提取
    public const string Combat = "combat"; // 战力达成
    public const string GiveItem = "giveitem"; // 赠送
    public const string Growuptask = "Growuptask" ;//成长任务
    public const string Clicklike = "Clicklike" ;//功能任务 -点赞
    public const string MultiPVP = "MultiPVP" ;//玩家间战斗杀敌任务
    public const string Hunting = "Hunting" ;//凶徒猎杀
    public const string Goldegg = "Goldegg" ;//幸运金蛋
    public const string Cardcollect = "Cardcollect" ;//主界面扭蛋
    public const string Skilllv = "Skilllv" ;
    public const string Cardfusion = "Cardfusion" ;
    public const string OficialAcount = "OficialAcount" ;
    public const string Fish = "fish"  ;


}
