/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumGuildFriendOptType
{
    Delete = 0,
    Search = 1,
    NotifyApply = 2,
    Agree = 3,
    SearchGuild = 4,
    Invite = 5,
}
