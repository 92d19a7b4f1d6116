/// <summary>
/// SearchGuild aliases Search (1); the value 4 has no member, and Invite is 5.
/// </summary>
public enum EnumGuildFriendOptType
{
    Delete = 0,
    Search = 1,
    NotifyApply = 2,
    Agree = 3,
    SearchGuild = Search,
    Invite = 5,
}
