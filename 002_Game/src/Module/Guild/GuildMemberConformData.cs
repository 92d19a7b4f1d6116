/*
 * A plain field bag describing one applicant to the guild, with public fields and no behavior.
 */
namespace Module.Guild
{
    /// <summary>
    /// 公会入会申请信息
    /// </summary>
    public class GuildMemberConformData
    {
        public string PlayerId;
        public int Job;
        public int Level;
        public int Combat;
        public int ExpireTime;
        public string Name;
        public int Sex;
        public int Hair;
    }
}
