// Stand-in for the game's servers (center server and game gateway): the data file servers.json (ports,
// server list, notices, the hero's start values) and the accounts and roles kept in memory while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
    public class ServerData
    {
        public string Host { get; set; } = "127.0.0.1";
        public int CenterPort { get; set; } = 9001;
        public int GatePort { get; set; } = 8700;
        public int GameId { get; set; } = 729;
        public int TimeZoneOffset { get; set; } = 28800;
        public List<string> WhiteList { get; set; } = new List<string>();
        public List<GroupData> Groups { get; set; } = new List<GroupData>();
        public List<NoticeData> Notices { get; set; } = new List<NoticeData>();
        public HeroStart Hero { get; set; } = new HeroStart();
        public SeasonStart Season { get; set; } = new SeasonStart();

        public static ServerData Load(string path)
        {
            var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            return JsonSerializer.Deserialize<ServerData>(File.ReadAllText(path), options);
        }

        public ServerEntry FindServer(int serverId)
        {
            foreach (var group in Groups)
                foreach (var server in group.Servers)
                    if (server.ServerId == serverId)
                        return server;
            return null;
        }
    }

    public class GroupData
    {
        public int GroupId { get; set; }
        public string GroupName { get; set; } = "";
        public int Tag { get; set; }
        public List<ServerEntry> Servers { get; set; } = new List<ServerEntry>();
    }

    public class ServerEntry
    {
        public int ServerId { get; set; }
        public string ShowName { get; set; } = "";
        public int Status { get; set; }
        public string GrayscaleVersion { get; set; } = "";
        /// <summary>"yyyy-MM-dd HH:mm:ss" in the server's time zone</summary>
        public string OpenTime { get; set; } = "";
        public int Tag { get; set; }
        public int WhiteLogin { get; set; }

        public uint OpenTimeUnix(int timeZoneOffset)
        {
            if (!DateTime.TryParse(OpenTime, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var local))
                return 0;
            return (uint)new DateTimeOffset(local, TimeSpan.FromSeconds(timeZoneOffset)).ToUnixTimeSeconds();
        }
    }

    public class NoticeData
    {
        public int Tag { get; set; }
        public string Name { get; set; } = "";
        public string Msg { get; set; } = "";
    }

    public class HeroStart
    {
        public string MapCode { get; set; } = "1001";
        public string MapName { get; set; } = "";
        public int X { get; set; }
        public int Y { get; set; }
        public int H { get; set; }
        public int Rotation { get; set; }
        public short Level { get; set; } = 1;
        /// <summary>property name (PropCode member) → value</summary>
        public Dictionary<string, long> Props { get; set; } = new Dictionary<string, long>();
        /// <summary>job → the skill ids the hero starts with (level 1, in the first skill scheme)</summary>
        public Dictionary<int, List<int>> Skills { get; set; } = new Dictionary<int, List<int>>();
        /// <summary>job → the starting skills deployed on the skill pad, in slot order from slot 1 (group 1 of the first scheme)</summary>
        public Dictionary<int, List<int>> SkillPad { get; set; } = new Dictionary<int, List<int>>();
        /// <summary>the items in the hero's bag at login (PACKAGEITEM)</summary>
        public List<BagItem> Bag { get; set; } = new List<BagItem>();
        /// <summary>the hero's quests at entry (ALL_TASK): accepted, with their targets</summary>
        public List<TaskStart> Tasks { get; set; } = new List<TaskStart>();
        /// <summary>the quests the hero can accept at entry (ALL_TASK)</summary>
        public List<TaskStart> CanAcceptTasks { get; set; } = new List<TaskStart>();
        /// <summary>fragment inlay type (1 equipment, 2 accessories) → equipment position → its unlocked holes (S_FRAGMENTINLAY_ALLDATA)</summary>
        public Dictionary<int, Dictionary<int, List<int>>> FragmentInlay { get; set; } = new Dictionary<int, Dictionary<int, List<int>>>();
        /// <summary>the first-charge reward state per day at login (S_FIRST_CHARGE_REWARD_STATE); nothing charged yet</summary>
        public List<int> FirstChargeDays { get; set; } = new List<int>();
        /// <summary>the treasure workshop's slots at login, TreasureWorkshopDB ids: four normal, four privilege (S_MONSTER_INVADE_INFO)</summary>
        public List<int> TreasureWorkshop { get; set; } = new List<int>();
    }

    /// <summary>
    /// One quest of ALL_TASK (PerTask): its TaskDB id and type, and per step its progress and target.
    /// </summary>
    public class TaskStart
    {
        public int TaskId { get; set; }
        public int TaskType { get; set; }
        public List<TaskTargetStart> Targets { get; set; } = new List<TaskTargetStart>();
    }

    public class TaskTargetStart
    {
        public int Cur { get; set; }
        public int Total { get; set; }
    }

    /// <summary>
    /// One item of the hero's bag: its object id, ItemDB id and count
    /// </summary>
    public class BagItem
    {
        public uint ObjId { get; set; }
        public int ItemIdx { get; set; }
        public int Count { get; set; } = 1;
    }

    /// <summary>
    /// The season the server is in (the SeasonDB/SeasonStageDB rows it names)
    /// </summary>
    public class SeasonStart
    {
        public int SeasonId { get; set; } = 1;
        public int StageId { get; set; } = 1;
    }

    /// <summary>
    /// One role as the gateway lists it (the fields of the client's SRoleBasicInfo).
    /// </summary>
    public class Role
    {
        public string Name = "";
        public byte Job;
        public byte Hair;
        public int Color;
        public short Level;
        public byte Sex;
        public string DeleteTime = "0";
        public byte Delete;
        public int ServerId;
        public string PlayerId = "";
        public string CreateTime = "";
        public string Equip = "";
        public string ExpireTime = "";
        public byte Face;
        public uint ObjId;
    }

    /// <summary>
    /// Accounts and their roles, per account and server, in memory only.
    /// </summary>
    public class Accounts
    {
        private readonly Dictionary<string, List<Role>> _roles = new Dictionary<string, List<Role>>();
        private uint _nextObjId = 10000;

        public List<Role> Roles(string account, int serverId)
        {
            lock (_roles)
            {
                string key = account + "|" + serverId;
                if (!_roles.TryGetValue(key, out var list))
                {
                    list = new List<Role>();
                    _roles[key] = list;
                }
                return list;
            }
        }

        /// <summary>
        /// playerId → serverId of every role the account has (the center server's login info)
        /// </summary>
        public Dictionary<string, string> RoleServers(string account)
        {
            var result = new Dictionary<string, string>();
            lock (_roles)
            {
                foreach (var pair in _roles)
                {
                    if (!pair.Key.StartsWith(account + "|", StringComparison.Ordinal))
                        continue;
                    foreach (var role in pair.Value)
                        result[role.PlayerId] = role.ServerId.ToString();
                }
            }
            return result;
        }

        public uint NextObjId()
        {
            lock (_roles)
            {
                return ++_nextObjId;
            }
        }
    }
}
