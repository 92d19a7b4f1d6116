public enum EnumGuildFriendOptType
{
    Delete = 0,
    Search = 1,
    NotifyApply = 2,
    Agree = 3,
    SearchGuild = 4,
    Invite = 5,
}
