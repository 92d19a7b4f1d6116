// Stand-in for the game's center server (HTTP, the client's GlobalVar._G_CENTER_URL): /player/login,
// /player/gamelist, /player/noticelist and /player/serverurl, answered from servers.json and the roles in memory;
// the phone binding's SDK web API (PhoneVerification) on the same port, as game.json's sdk_url names it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Web;
using Google.Protobuf;
using Proto;

namespace GameServer
{
    public class CenterServer
    {
        private readonly ServerData _data;
        private readonly Accounts _accounts;
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>The phone binding's SDK web API (GlobalVar.sdkUrl).</summary>
        public PhoneVerification Phones { get; } = new PhoneVerification();

        public CenterServer(ServerData data, Accounts accounts)
        {
            _data = data;
            _accounts = accounts;
            _listener.Prefixes.Add($"http://{data.Host}:{data.CenterPort}/");
        }

        public void Start()
        {
            _listener.Start();
            new System.Threading.Thread(Run) { IsBackground = true }.Start();
        }

        private void Run()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Console.WriteLine("[center] " + e);
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            NameValueCollection args = HttpUtility.ParseQueryString(request.Url.Query);
            if (request.HttpMethod == "POST")
            {
                using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
                args.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
            }
            string path = request.Url.AbsolutePath.TrimEnd('/');
            Console.WriteLine($"[center] {request.HttpMethod} {path} {args}");
            switch (path)
            {
                case "/player/login":
                    Reply(context, Login(args));
                    break;
                case "/player/gamelist":
                    Reply(context, GameList(args));
                    break;
                case "/player/noticelist":
                    Reply(context, NoticeList());
                    break;
                case "/player/serverurl":
                    Reply(context, ServerUrl(args));
                    break;
                case var phone when phone.StartsWith(PhoneVerification.Path, StringComparison.Ordinal)
                                    && Phones.Answer(phone.Substring(PhoneVerification.Path.Length), args) is string answer:
                    Reply(context, answer);
                    break;
                default:
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    break;
            }
        }

        /// <summary>
        /// {"code":0,"data":{"token":...,"isWhiteList":0|1}}: the token the client then hands to the gateway.
        /// </summary>
        private string Login(NameValueCollection args)
        {
            string userId = args["juhe_userid"] ?? "";
            var data = new Dictionary<string, object>
            {
                { "token", Guid.NewGuid().ToString("N") },
                { "isWhiteList", _data.WhiteList.Contains(userId) ? 1 : 0 },
            };
            return JsonSerializer.Serialize(new Dictionary<string, object> { { "code", 0 }, { "data", data } });
        }

        /// <summary>
        /// GameDataCmd: LoginInfo {"gameId": {playerId: serverId}} of the user's roles, ServerList the groups of servers.json.
        /// </summary>
        private byte[] GameList(NameValueCollection args)
        {
            var roles = _accounts.RoleServers(args["user_id"] ?? "");
            var loginInfo = new Dictionary<string, string> { { _data.GameId.ToString(), JsonSerializer.Serialize(roles) } };
            var list = new ServerListCmd();
            foreach (var group in _data.Groups)
            {
                var groupCmd = new GroupInfoCmd { GroupId = group.GroupId, GroupName = group.GroupName, Tag = group.Tag };
                foreach (var server in group.Servers)
                {
                    uint openTime = server.OpenTimeUnix(_data.TimeZoneOffset);
                    groupCmd.ServerInfos.Add(new ServerInfoCmd
                    {
                        ServerId = server.ServerId,
                        ShowName = server.ShowName,
                        Status = server.Status,
                        GrayscaleVersion = server.GrayscaleVersion,
                        StartTime = openTime,
                        ShowTime = openTime,
                        Tag = server.Tag,
                        WhiteLogin = server.WhiteLogin,
                    });
                }
                list.GroupInfos.Add(groupCmd);
            }
            return new GameDataCmd { LoginInfo = JsonSerializer.Serialize(loginInfo), ServerList = list.ToByteString() }.ToByteArray();
        }

        private byte[] NoticeList()
        {
            var list = new NoticeListCmd();
            foreach (var notice in _data.Notices)
                list.NoticeInfos.Add(new NoticeInfoCmd { NoticeTag = notice.Tag, NoticeName = notice.Name, NoticeMsg = notice.Msg });
            return new NoticeDataCmd { NoticeList = list.ToByteString() }.ToByteArray();
        }

        /// <summary>
        /// {"code":0,"data":{"ip":...,"port":"8700"}} for a listed server id, code 1 for another.
        /// </summary>
        private string ServerUrl(NameValueCollection args)
        {
            int.TryParse(args["server_id"], out int serverId);
            if (_data.FindServer(serverId) == null)
                return JsonSerializer.Serialize(new Dictionary<string, object> { { "code", 1 } });
            var data = new Dictionary<string, object> { { "ip", _data.Host }, { "port", _data.GatePort.ToString() } };
            return JsonSerializer.Serialize(new Dictionary<string, object> { { "code", 0 }, { "data", data } });
        }

        private static void Reply(HttpListenerContext context, string json)
        {
            context.Response.ContentType = "application/json; charset=utf-8";
            Reply(context, Encoding.UTF8.GetBytes(json));
        }

        private static void Reply(HttpListenerContext context, byte[] body)
        {
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
