/*
 * Holds a guild's id, its base and territory lists, and a raw JSON property bag that the two
 * getters read by key, returning 0 or an empty string when the key is absent.
 */
using System.Collections.Generic;
using LitJson;

namespace Module.Guild
{
    /// <summary>
    /// 公会信息类
    /// </summary>
    public class BaseGuildInfo
    {
        public BaseGuildData BaseData;
    }

    public class BaseGuildData
    {
        /// <summary>
        /// 公会id
        /// </summary>
        public uint GuildId;

        public JsonData Property;
        
        public List<GuildBaseId> BaseIdList; //我的公会据点列表
        public List<uint> TerritoryList;

        public long GetIntValue(string key)
        {
            if (Property.ContainsKey(key))
            {
                // Property must be set before either getter runs, and the value is read as a long.
                return (long)Property[key];
            }
            return 0;
        }
        
        public string GetStrValue(string key)
        {
            if (Property.ContainsKey(key))
            {
                return (string)Property[key];
            }
            return "";
        }
    }

    public class GuildBaseId
    {
        public uint id;
    }
}
