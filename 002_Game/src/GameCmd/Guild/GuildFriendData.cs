/*
 * Plain data holder pairing a guild id with its name.
 */
namespace GameCmd.Guild
{
	public class GuildFriendData
	{
		public uint guildId;
		public string guildName;
	}

}
