/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumNetCmdChatType
{
    EnumChatType_TipLine = 0,
    EnumChatType_WarTip = 1,
    EnumChatType_Private = 2,
    EnumChatType_Recruit = 3,
    EnumChatType_System = 4,
    EnumChatType_BroadcastList = 5,
    EnumChatType_BroadcastGuild = 6,
    EnumChatType_BroadcastGuildGroup = 7,
    EnumChatType_MasterMentor = 8,
    EnumChatType_World = 9,
}
