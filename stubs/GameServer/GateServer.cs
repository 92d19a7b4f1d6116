// Stand-in for the game's gateway and game server (TCP): the client's CliGgProto framing (login, roles,
// heartbeat) and the protobuf game messages wrapped in CLI_GG_GS_MSG / GS_GG_CLI_MSG, answered from
// servers.json and the roles in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Google.Protobuf;
using NetCmd;

namespace GameServer
{
    /// <summary>
    /// Accepts TCP clients on the configured host and gate port, one background thread and Session
    /// per connection. Each Session reads frames of a 6-byte header (big-endian id and length, then
    /// two bytes it ignores) plus the body, and answers gateway requests and game messages wrapped
    /// in CLI_GG_GS_MSG. Roles live in the Accounts lists shared by all sessions, keyed by account
    /// and server id, and are locked while read or changed; the selected role is per session.
    /// CONFIRM_ON_LOGIN pushes the EnterWorld messages only after SelectRole has set a role, built
    /// from ServerData's hero start values and that role's fields.
    /// </summary>
    public class GateServer
    {
        // Gateway ids (CliGgProto.MessageID): requests 20..34 even, acks odd.
        private const int CLI_GG_Login_REQ = 20, GG_CLI_Login_ACK = 21;
        private const int CLI_GG_SelectRole_REQ = 22, GG_CLI_SelectRole_ACK = 23;
        private const int CLI_GG_CreateRole_REQ = 24, GG_CLI_CreateRole_ACK = 25;
        private const int CLI_GG_DelRole_REQ = 26, GG_CLI_DelRole_ACK = 27;
        private const int CLI_GG_ReselRole_REQ = 28, GG_CLI_ReselRole_ACK = 29;
        private const int CLI_GG_UnDelRole_REQ = 30, GG_CLI_UnDelRole_ACK = 31;
        private const int CLI_GG_GS_MSG = 35, GS_GG_CLI_MSG = 36;
        private const int HEART_BEAT = 20000, HEART_BEAT_ECHO = 20001;

        // Game message ids (ClientCmdDef / ServerCmdDef)
        private const int CONFIRM_ON_LOGIN = 0x65, QUIT = 0x66, C_SERVER_TIME_REQ = 0x106;
        private const int BILLBOARD = 100, HERO_DATA_INFO = 101, ENTER_GS_NOTIFY = 102, APPEAR_MAP_PROPERTY = 103;
        private const int OBJ_APPEAR = 104, ALL_TASK = 120, S_QUIT_ACK = 184, PACKAGEITEM = 200, S_SERVER_TIME_ACK = 267, S_SEASON_INFO = 1461, S_FIRST_CHARGE_REWARD_STATE = 904;
        private const int S_SKILL_LIST = 300, S_SKILL_SCHEME_ALL = 308, S_AUTORECYCLING_SETTINGS = 1624, S_PET_LIST = 1170;
        private const int S_FRAGMENTINLAY_ALLDATA = 1834, S_MONSTER_INVADE_INFO = 1432;

        // Fixed string widths of CliGgProto
        private const int ROLENAME = 32, TIME = 20, PLAYERID = 21, PTID = 33, ACCOUNT = 33, PASSWORD = 33, INVITE = 12, EQUIP = 1024;
        private const int ROLE_MAX = 10, ERR_FAILED = 1, VAL_TYPE_STRING = 8;

        /// <summary>
        /// The PropCode members servers.json and the hero data use.
        /// </summary>
        private static readonly Dictionary<string, int> PropCodes = new Dictionary<string, int>
        {
            { "Attr_ObjType", 2 }, { "Attr_DisplayName", 5 }, { "Attr_Level", 101 }, { "Attr_CurHp", 113 },
            { "Attr_SpeedRate", 154 }, { "Attr_CurMp", 509 }, { "Attr_PlayerID", 1001 }, { "Attr_Sex", 1002 },
            { "Attr_HairColor", 1004 }, { "Attr_Job", 1009 }, { "Attr_Face", 400026 }, { "Attr_Hair", 400027 },
            { "Attr_MaxHp", 109 }, { "Attr_MaxMp", 361 }, { "Attr_StatusPoint", 1013 }, { "Attr_MaxPackage", 1048 },
            { "Attr_Dura", 8007 }, { "Attr_ItemIdx", 8013 }, { "Attr_MilitaryRankLevel", 1412 },
        };

        private readonly ServerData _data;
        private readonly Accounts _accounts;
        private readonly TcpListener _listener;

        /// <summary>This server's clock: the times it sends (login, the time request). A test sets its own.</summary>
        public Func<DateTimeOffset> Clock { get; set; } = () => DateTimeOffset.UtcNow;

        public GateServer(ServerData data, Accounts accounts)
        {
            _data = data;
            _accounts = accounts;
            _listener = new TcpListener(IPAddress.Parse(data.Host), data.GatePort);
        }

        public void Start()
        {
            _listener.Start();
            new System.Threading.Thread(Run) { IsBackground = true }.Start();
        }

        private void Run()
        {
            while (true)
            {
                TcpClient client = _listener.AcceptTcpClient();
                new System.Threading.Thread(() => new Session(this, client).Run()) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// One client connection: its account, server and selected role.
        /// </summary>
        private class Session
        {
            private readonly GateServer _gate;
            private readonly TcpClient _client;
            private readonly NetworkStream _stream;
            private string _account = "";
            private int _serverId;
            private Role _role;

            public Session(GateServer gate, TcpClient client)
            {
                _gate = gate;
                _client = client;
                _stream = client.GetStream();
            }

            public void Run()
            {
                Console.WriteLine("[gate] connected " + _client.Client.RemoteEndPoint);
                try
                {
                    var head = new byte[6];
                    while (ReadFull(head))
                    {
                        int id = (head[0] << 8) | head[1];
                        int len = (head[2] << 8) | head[3];
                        var body = new byte[len];
                        if (!ReadFull(body))
                            break;
                        Handle(id, new Reader(body));
                    }
                }
                catch (Exception e)
                {
                    if (!(e is IOException))
                        Console.WriteLine("[gate] " + e);
                }
                Console.WriteLine("[gate] closed " + _account);
                _client.Close();
            }

            private bool ReadFull(byte[] buffer)
            {
                int read = 0;
                while (read < buffer.Length)
                {
                    int n = _stream.Read(buffer, read, buffer.Length - read);
                    if (n <= 0)
                        return false;
                    read += n;
                }
                return true;
            }

            private void Handle(int id, Reader r)
            {
                if (id != HEART_BEAT && id != CLI_GG_GS_MSG)
                    Console.WriteLine($"[gate] recv {id}");
                switch (id)
                {
                    case HEART_BEAT:
                        Send(HEART_BEAT_ECHO, new Writer());
                        break;
                    case CLI_GG_Login_REQ:
                        Login(r);
                        break;
                    case CLI_GG_CreateRole_REQ:
                        CreateRole(r);
                        break;
                    case CLI_GG_SelectRole_REQ:
                        SelectRole(r.String(ROLENAME));
                        break;
                    case CLI_GG_DelRole_REQ:
                        DeleteRole(r.String(ROLENAME), r.Byte());
                        break;
                    case CLI_GG_UnDelRole_REQ:
                        RecoverRole(r.String(ROLENAME));
                        break;
                    case CLI_GG_ReselRole_REQ:
                        _role = null;
                        Send(GG_CLI_ReselRole_ACK, RoleList(new Writer().Byte(1)));
                        break;
                    case CLI_GG_GS_MSG:
                        r.Byte();
                        int innerId = (ushort)r.Short();
                        int len = (ushort)r.Short();
                        HandleGame(innerId, r.Bytes(len));
                        break;
                }
            }

            private void Login(Reader r)
            {
                _account = r.String(ACCOUNT);
                r.String(PASSWORD);
                r.Short();
                r.Int();
                r.Short();
                _serverId = r.Int();
                var w = new Writer().Byte(1).String(_account, PTID);
                // LoginData: data length, se, ba, ch, two reserved 128-byte buffers
                w.Short(0).Byte(0).Byte(0).Byte(0).String("", 128).String("", 128);
                Send(GG_CLI_Login_ACK, RoleList(w));
            }

            private void CreateRole(Reader r)
            {
                var role = new Role
                {
                    Name = r.String(ROLENAME),
                    Hair = r.Byte(),
                    Job = r.Byte(),
                    Sex = r.Byte(),
                    Color = r.Int(),
                };
                r.String(INVITE);
                role.Face = r.Byte();
                var roles = _gate._accounts.Roles(_account, _serverId);
                lock (roles)
                {
                    if (role.Name == "" || roles.Count >= ROLE_MAX || roles.Exists(x => x.Name == role.Name))
                    {
                        Send(GG_CLI_CreateRole_ACK, new Writer().Byte(0).Short(ERR_FAILED));
                        return;
                    }
                    role.Level = _gate._data.Hero.Level;
                    role.ServerId = _serverId;
                    role.ObjId = _gate._accounts.NextObjId();
                    role.PlayerId = _serverId.ToString() + role.ObjId.ToString("D8");
                    role.CreateTime = Now();
                    roles.Add(role);
                }
                Console.WriteLine($"[gate] created role {role.Name} ({role.PlayerId})");
                Send(GG_CLI_CreateRole_ACK, RoleList(new Writer().Byte(1)));
            }

            private void SelectRole(string name)
            {
                _role = Find(name);
                bool ok = _role != null && _role.Delete == 0;
                Send(GG_CLI_SelectRole_ACK, new Writer().Short((short)(ok ? 1 : 0)));
                if (ok)
                    SendGame(BILLBOARD, new Billboard());
            }

            private void DeleteRole(string name, byte delType)
            {
                var roles = _gate._accounts.Roles(_account, _serverId);
                var role = Find(name);
                if (role != null)
                {
                    lock (roles)
                    {
                        if (delType == 1)
                        {
                            roles.Remove(role);
                        }
                        else
                        {
                            role.Delete = 1;
                            role.DeleteTime = Now();
                        }
                    }
                }
                Send(GG_CLI_DelRole_ACK, new Writer().Byte((byte)(role != null ? 1 : 0)).Short((short)(role != null ? 0 : ERR_FAILED)).Byte(delType));
            }

            private void RecoverRole(string name)
            {
                var role = Find(name);
                if (role != null)
                {
                    role.Delete = 0;
                    role.DeleteTime = "0";
                }
                Send(GG_CLI_UnDelRole_ACK, new Writer().Byte((byte)(role != null ? 1 : 0)).Short((short)(role != null ? 0 : ERR_FAILED)));
            }

            private Role Find(string name)
            {
                var roles = _gate._accounts.Roles(_account, _serverId);
                lock (roles)
                {
                    return roles.Find(x => x.Name == name);
                }
            }

            /// <summary>
            /// SRoleList: select, count, then each role's SRoleBasicInfo
            /// </summary>
            private Writer RoleList(Writer w)
            {
                var roles = _gate._accounts.Roles(_account, _serverId);
                lock (roles)
                {
                    w.Byte(0).Byte((byte)roles.Count);
                    foreach (var role in roles)
                    {
                        w.String(role.Name, ROLENAME).Byte(role.Job).Byte(role.Hair).Int(role.Color).Short(role.Level).Byte(role.Sex)
                            .Short(0).String(role.DeleteTime, TIME).Byte(role.Delete).Int(role.ServerId).String(role.PlayerId, PLAYERID)
                            .String(role.CreateTime, TIME).String(role.Equip, EQUIP).String(role.ExpireTime, TIME).Byte(role.Face);
                    }
                }
                return w;
            }

            private void HandleGame(int id, byte[] body)
            {
                if (id != C_SERVER_TIME_REQ)
                    Console.WriteLine($"[gate] game msg {id}");
                switch (id)
                {
                    case CONFIRM_ON_LOGIN:
                        if (_role != null)
                            EnterWorld();
                        break;
                    case C_SERVER_TIME_REQ:
                        SendGame(S_SERVER_TIME_ACK, new ServerTime { Time = (ulong)_gate.Clock().ToUnixTimeMilliseconds() });
                        break;
                    case QUIT:
                        SendGame(S_QUIT_ACK, null);
                        break;
                }
            }

            /// <summary>
            /// The pushes after the login confirm: server time, the season, hero data, the hero's bag and its auto-recycle settings, skill schemes and skills, fragment inlay holes, the treasure workshop's slots, the map, the hero appearing on it, its quests, its first-charge state.
            /// </summary>
            private void EnterWorld()
            {
                var data = _gate._data;
                var hero = data.Hero;
                SendGame(ENTER_GS_NOTIFY, new EnterGsNotify
                {
                    ServerTime = (ulong)_gate.Clock().ToUnixTimeMilliseconds(),
                    ServerOpenTime = data.FindServer(_serverId)?.OpenTime ?? Now(),
                    MerServerCount = 1,
                    ServerId = (uint)_serverId,
                    KfServerId = (uint)_serverId,
                    TimeZoneOffset = data.TimeZoneOffset,
                    Clientip = "127.0.0.1",
                });
                var server = data.FindServer(_serverId);
                SendGame(S_SEASON_INFO, new SeasonInfo
                {
                    SeasonId = (uint)data.Season.SeasonId,
                    SeasonStageId = (uint)data.Season.StageId,
                    BeginTime = server?.OpenTimeUnix(data.TimeZoneOffset) ?? 0,
                });
                var props = HeroProps();
                var heroData = new ObjProperty { ObjID = _role.ObjId };
                heroData.Objprops.Add(props);
                SendGame(HERO_DATA_INFO, heroData);
                var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
                foreach (var item in hero.Bag)
                {
                    var obj = new ObjProperty { ObjID = item.ObjId };
                    obj.Objprops.Add(new PerProperty { ProperCode = PropCodes["Attr_ItemIdx"], IntValue = item.ItemIdx });
                    obj.Objprops.Add(new PerProperty { ProperCode = PropCodes["Attr_Dura"], IntValue = item.Count });
                    bag.PakageItem_.Add(obj);
                }
                SendGame(PACKAGEITEM, bag);
                SendGame(S_AUTORECYCLING_SETTINGS, new AutoRecyclingSettings()); // the bag's auto-recycle: off, no quality chosen
                SendGame(S_PET_LIST, new PetList()); // the role's pets (the client never asks for them): none yet

                // the job's starting skills: the first scheme (the client builds the skill pad from it), then the skill list
                var scheme = new OneSkillScheme { SchemeId = 1, FactionId = 1, CurSkillGroup = 1 };
                var skills = new AllSkillData();
                if (hero.Skills.TryGetValue(_role.Job, out var skillIds))
                {
                    foreach (int skillId in skillIds)
                    {
                        scheme.SkillUpgradeMap[skillId] = 1;
                        skills.Skills.Add(new OneSkillData { SkillId = skillId, SkillLevel = 1 });
                    }
                }
                if (hero.SkillPad.TryGetValue(_role.Job, out var padIds))
                {
                    for (int i = 0; i < padIds.Count; i++)
                        scheme.SkillDeploymentList.Add(new SkillDeploymentUnit { GroupId = 1, SkillId = padIds[i], SlotId = i + 1 });
                }
                var schemes = new AllSkillScheme { CurSchemeID = 1 };
                schemes.SchemeList.Add(scheme);
                SendGame(S_SKILL_SCHEME_ALL, schemes);
                SendGame(S_SKILL_LIST, skills);
                // every equipment position's fragment holes, by inlay type (the client never asks for them)
                var inlay = new FragmentInlayAllData();
                foreach (var type in hero.FragmentInlay)
                {
                    var typeData = new FragmentInlayTypeData();
                    foreach (var pos in type.Value)
                    {
                        var posData = new FragmentInlayPosData();
                        foreach (int hole in pos.Value)
                            posData.UnlockMap.Add(hole, true);
                        typeData.PosMap.Add(pos.Key, posData);
                    }
                    inlay.TypeMap.Add(type.Key, typeData);
                }
                SendGame(S_FRAGMENTINLAY_ALLDATA, inlay);
                // the treasure workshop's slots (the client never asks for them): TreasureWorkshopDB ids, none unlocked yet
                var workshop = new TreasureWorkshopList();
                foreach (int slot in hero.TreasureWorkshop)
                    workshop.List.Add(new TreasureWorkshopInfo { Id = slot });
                SendGame(S_MONSTER_INVADE_INFO, workshop);
                SendGame(APPEAR_MAP_PROPERTY, new AppearMapProperty { MapCode = hero.MapCode, MapName = hero.MapName });
                var appear = new ObjAppear { ObjID = _role.ObjId, ObjType = 0, Rotation = hero.Rotation, X = hero.X, Y = hero.Y, H = hero.H };
                appear.Objprops.Add(props);
                SendGame(OBJ_APPEAR, appear);
                var tasks = new AllTask();
                foreach (var task in hero.Tasks)
                    tasks.Tasks.Add(Task(task));
                foreach (var task in hero.CanAcceptTasks)
                    tasks.CanAcceptTasks.Add(Task(task));
                SendGame(ALL_TASK, tasks);
                // the first-charge state: no charge yet (the billing stand-in credits none), each day's reward state
                var firstCharge = new FirstChargeDirPurDate();
                for (int i = 0; i < hero.FirstChargeDays.Count; i++)
                    firstCharge.List.Add(new FirstChargeDirPur { Gears = i + 1, State = hero.FirstChargeDays[i] });
                SendGame(S_FIRST_CHARGE_REWARD_STATE, firstCharge);
            }

            private static PerTask Task(TaskStart task)
            {
                var perTask = new PerTask { TaskID = task.TaskId, TaskType = task.TaskType };
                for (int i = 0; i < task.Targets.Count; i++)
                    perTask.TaskTarget.Add(new PerTaskTarget { TaskSubID = i + 1, CurStatus = task.Targets[i].Cur, TotalTaskState = task.Targets[i].Total });
                return perTask;
            }

            private List<PerProperty> HeroProps()
            {
                var values = new Dictionary<string, long>(_gate._data.Hero.Props)
                {
                    ["Attr_ObjType"] = 0, ["Attr_Level"] = _role.Level, ["Attr_Job"] = _role.Job, ["Attr_Sex"] = _role.Sex,
                    ["Attr_Hair"] = _role.Hair, ["Attr_HairColor"] = _role.Color, ["Attr_Face"] = _role.Face,
                };
                var list = new List<PerProperty>();
                foreach (var pair in values)
                    list.Add(new PerProperty { ProperCode = PropCodes[pair.Key], IntValue = pair.Value });
                list.Add(new PerProperty { ProperCode = PropCodes["Attr_PlayerID"], ValType = VAL_TYPE_STRING, StrValue = ByteString.CopyFromUtf8(_role.PlayerId) });
                list.Add(new PerProperty { ProperCode = PropCodes["Attr_DisplayName"], ValType = VAL_TYPE_STRING, StrValue = ByteString.CopyFromUtf8(_role.Name) });
                return list;
            }

            private static string Now()
            {
                return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }

            /// <summary>
            /// GS_GG_CLI_MSG: a byte, the inner id, the body length, the protobuf body
            /// </summary>
            private void SendGame(int id, IMessage message)
            {
                byte[] body = message == null ? new byte[0] : message.ToByteArray();
                Console.WriteLine($"[gate] send game msg {id} ({body.Length} bytes)");
                Send(GS_GG_CLI_MSG, new Writer().Byte(0).Short((short)id).Short((short)body.Length).Bytes(body));
            }

            /// <summary>
            /// Frame: id, body length (both big-endian shorts), two zero bytes, body
            /// </summary>
            private void Send(int id, Writer body)
            {
                byte[] data = body.ToArray();
                var frame = new Writer().Short((short)id).Short((short)data.Length).Byte(0).Byte(0).Bytes(data).ToArray();
                if (id != HEART_BEAT_ECHO && id != GS_GG_CLI_MSG)
                    Console.WriteLine($"[gate] send {id} ({data.Length} bytes)");
                _stream.Write(frame, 0, frame.Length);
            }
        }

        /// <summary>
        /// Big-endian integers and zero-padded fixed-width UTF-8 strings, as the client's ExByteBuffer writes them.
        /// </summary>
        public class Writer
        {
            private readonly MemoryStream _stream = new MemoryStream();

            public Writer Byte(byte value) { _stream.WriteByte(value); return this; }
            public Writer Short(short value) { return Byte((byte)(value >> 8)).Byte((byte)value); }
            public Writer Int(int value) { return Short((short)(value >> 16)).Short((short)value); }
            public Writer Bytes(byte[] bytes) { _stream.Write(bytes, 0, bytes.Length); return this; }

            public Writer String(string value, int width)
            {
                var fixedBytes = new byte[width];
                byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
                Array.Copy(bytes, fixedBytes, Math.Min(bytes.Length, width));
                return Bytes(fixedBytes);
            }

            public byte[] ToArray() { return _stream.ToArray(); }
        }

        public class Reader
        {
            private readonly byte[] _data;
            private int _pos;

            public Reader(byte[] data) { _data = data; }

            public byte Byte() { return _data[_pos++]; }
            public short Short() { return (short)((Byte() << 8) | Byte()); }
            public int Int() { return (Short() << 16) | (ushort)Short(); }

            public byte[] Bytes(int len)
            {
                var bytes = new byte[len];
                Array.Copy(_data, _pos, bytes, 0, len);
                _pos += len;
                return bytes;
            }

            public string String(int width)
            {
                int count = 0;
                while (count < width && _data[_pos + count] != 0)
                    count++;
                string value = Encoding.UTF8.GetString(_data, _pos, count);
                _pos += width;
                return value;
            }
        }
    }
}
