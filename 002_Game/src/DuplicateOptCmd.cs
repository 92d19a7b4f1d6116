public enum DuplicateOptCmd
{
    Member_Call = 8, // the members call GuildFightPrepareView sends as opt 8 (same authority check, same LasCllTime cooldown)
}
