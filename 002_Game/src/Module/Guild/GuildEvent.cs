/*
 * Plain data holders: a guild event record with id, time and string parameters, and its
 * display-ready text row.
 */
using System.Collections.Generic;

namespace Module.Guild
{
    /// <summary>
    /// 公会事件记录
    /// </summary>
    public class GuildEvent
    {
        public int Id;
        public int Time;
        public List<string> Params;
    }

    /// <summary>
    /// 公会事件记录列表数据
    /// </summary>
    public class GuildEventItemData
    {
        public string Time;
        public string EventDes;
    }
}
