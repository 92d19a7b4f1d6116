/// <summary>
/// The raw ChatInfo.ChatType, the same number the client sends as (int)ChatType, so a name that ChatType
/// also has takes its number (World, Private, Recruit, System), and WarTip is the War channel that the
/// WarChat setting shields. No code, table or message fixes the others; they take numbers ChatType does
/// not use, so they catch no player channel.
/// </summary>
public enum EnumNetCmdChatType
{
    EnumChatType_TipLine = 0,
    EnumChatType_WarTip = 15,
    EnumChatType_Private = 3,
    EnumChatType_Recruit = 6,
    EnumChatType_System = 8,
    EnumChatType_BroadcastList = 16,
    EnumChatType_BroadcastGuild = 17,
    EnumChatType_BroadcastGuildGroup = 18,
    EnumChatType_MasterMentor = 19,
    EnumChatType_World = 1,
}
