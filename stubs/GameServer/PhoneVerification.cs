// Stand-in for the SDK web API of the phone binding (the client's GlobalVar.sdkUrl,
// /Api/NewQuery/PhoneVerification/CheckPhone.htm, SendSms.htm, BindPhone.htm), served beside the center server.
// A plain stand-in, not a sign-in service: it sends no SMS (the code it makes is written to the console) and
// checks no signature; it keeps in memory which user bound which phone.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.Json;

namespace GameServer
{
    public class PhoneVerification
    {
        public const string Path = "/Api/NewQuery/PhoneVerification/";

        private readonly Dictionary<string, string> _codes = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _phones = new Dictionary<string, string>();
        private readonly Random _random = new Random();

        /// <summary>The last code sent to this phone (null if none).</summary>
        public string Code(string phone)
        {
            lock (_codes)
            {
                return _codes.TryGetValue(phone, out string code) ? code : null;
            }
        }

        /// <summary>Answers one request of the API: {"success":...,"message":...}, CheckPhone with "binded".</summary>
        public string Answer(string name, NameValueCollection args)
        {
            string phone = args["phone"] ?? "";
            string userId = args["user_id"] ?? "";
            lock (_codes)
            {
                switch (name)
                {
                    case "CheckPhone.htm":
                        return Reply(true, "", _phones.ContainsKey(userId));
                    case "SendSms.htm":
                        if (phone.Length == 0)
                            return Reply(false, "手机号为空");
                        _codes[phone] = _random.Next(100000, 1000000).ToString();
                        Console.WriteLine($"[sdk] sms code for {phone}: {_codes[phone]}");
                        return Reply(true, "");
                    case "BindPhone.htm":
                        if (_phones.ContainsKey(userId))
                            return Reply(false, "已经绑定手机号");
                        if (!_codes.TryGetValue(phone, out string code) || code != args["code"])
                            return Reply(false, "验证码错误");
                        _codes.Remove(phone);
                        _phones[userId] = phone;
                        return Reply(true, "");
                    default:
                        return null;
                }
            }
        }

        private static string Reply(bool success, string message, bool? binded = null)
        {
            var json = new Dictionary<string, object> { { "success", success }, { "message", message } };
            if (binded != null)
                json.Add("binded", binded.Value);
            return JsonSerializer.Serialize(json);
        }
    }
}
