/*
 * Drives the client's account login: the local version check, SDK login, token exchange with the
 * center server, the server list, the resource update, the game-server connection, and role
 * create, select, delete and recover, plus reconnecting after a dropped socket. Each HTTP call to
 * the center server runs as a coroutine that waits on UnityWebRequest.isDone and then hands its
 * result to a callback. Game-server replies arrive through the proto listeners registered in Init.
 * Shared fields carry state between steps: USER_ID and CHECK_TOKEN feed the server list and the
 * login request, GlobalVar.serverInfo holds the chosen server's ip, port and grayscale version,
 * and the remembered account and role names let a reconnect log in again and reselect the same
 * role. A "Login" UI lock mask is shown during the update and connect steps and hidden again by
 * the branches that finish or abort them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using Google.Protobuf;
using LGame;
using LitJson;
using Networks;
using Newtonsoft.Json;
using Proto;
using SDK;
using UnityEngine;
using UnityEngine.Networking;
using Module.Info;

//登录,选服,连接服务器,创角,选角,删除角色等
public class LoginModule : MonoSingleton<LoginModule>
{
    //返回游戏值
    private bool _isInEnter;

    /// <summary>
    /// Plain read/write wrapper over _isInEnter; no other code in this class reads or writes the
    /// field.
    /// </summary>
    public bool isInEnter
    {
        set => _isInEnter = value;
        get => _isInEnter;
    }

    /// <summary>
    /// Set only by CheckHasBindPhone after a successful query, so it stays false until that query
    /// answers.
    /// </summary>
    private bool _hasBindPhone;

    public bool HasBindPhone => _hasBindPhone;

    /// <summary>
    /// SetSubArea invokes this if it is non-null; no code in this class assigns it.
    /// </summary>
    private Action _chooseAreaCallback;

    /// <summary>
    /// Registers the ack handlers for every game-server request this class sends, so each request
    /// method depends on these listeners to see its reply.
    /// </summary>
    protected override void Init()
    {
        HallConnector.Instance.AddProtoListener(LoginEvent.Login_ACK, LoginAck);
        HallConnector.Instance.AddProtoListener(LoginEvent.SelectRole_ACK, SelectRoleAck);
        HallConnector.Instance.AddProtoListener(LoginEvent.CreateRole_ACK, CreateRoleAck);
        HallConnector.Instance.AddProtoListener(LoginEvent.DelRole_ACK, DeleteRoleAck);
        HallConnector.Instance.AddProtoListener(LoginEvent.UnDelRole_ACK, RecoverRoleAck);
        HallConnector.Instance.AddProtoListener(LoginEvent.ReselRole_ACK, ReselRoleAck);
        // The video-finish event drives selection of a freshly created role; see
        // OnVideoPlayFinish.
        UIMgr.Instance.AddListener(UIEventType.Video_Play_Finish,OnVideoPlayFinish);
    }

    #region 登录流程

    // 登录步骤0：读取本地版本号
    public void LoadLocalVersion(Action finishCallback)
    {
        Logger.LogDebug("登录步骤0：读取本地版本号");
        // With updates skipped, the version config is never loaded and the callback runs at once.
        if (DeveloperMode.isSkipUpdate)
        {
            finishCallback();
            return;
        }

        // If the local version config fails to load, the only choice offered is a dialog whose
        // single button quits the application.
        StartCoroutine(GameVersionManager.LoadConfig(GlobalVar.Package_Version, (isSuccess) =>
        {
            if (isSuccess)
            {
                finishCallback?.Invoke();
            }
            else
            {
                ToolManager.Instance.ShowCheck(null, LanguageManager.Get("NewHotUpdate_2"),
                    ()=>{
                        Application.Quit();
                    },
                    null, UIParamTipCheck.CtType.OnlyOk, LanguageManager.Get("Global_Quit"));
            }
        }));
    }

    // 登录步骤1：登录SDK
    public bool SDKLogin()
    {
        Logger.LogDebug("登录步骤1：登录SDK");

        // The SDK receives the negation of GlobalVar.isSDKLogin.
        bool bRet = SDKManager.Instance.Login(!GlobalVar.isSDKLogin);
        return bRet;
    }

    /// <summary>
    /// 登录SDK成功回调
    /// </summary>
    public void LoginSuccessCB(string channeluserid_token_userid)
    {
        Logger.LogDebug("登录步骤1.1：登录SDK成功");
        
        // The SDK result is one '|'-separated string; for example "c1|tk|u9|2" gives channel user
        // id c1, token tk, user id u9 and, on Android, cp server id 2.
        var split = channeluserid_token_userid.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        var channel_userid = split[0];
        var jvhe_token = split[1];
        var jvhe_userid = split[2];

        // 设置渠道服参数
        if (Application.platform == RuntimePlatform.Android)
        {
            // Only Android reads a fourth part; GetChannelName later maps this cp server id to a
            // channel name.
            SDKManager.Instance.SetCpServerId(split[3]);
        }

        // Both values are kept on the instance: USER_ID is sent with the server-list and
        // bind-phone requests, and TOKEN is cleared on logout.
        TOKEN = jvhe_token;
        USER_ID = jvhe_userid;
        ByteDanceLogManager.Instance.SetUserId(USER_ID);
        
        // This branch skips the center-server login, so CHECK_TOKEN keeps its previous value and
        // LoginReq swaps in its fixed auth string when that value is empty.
        if (Application.isEditor || !GlobalVar.isSDKLogin)
        {
            GetServers(USER_ID);
            StartCoroutine(CoGetNotice());
            StartCoroutine(CheckHasBindPhone());
        }
        else
        {
            // 第三方登录
            StartCoroutine(CoThirdLogin(GlobalVar.GameID, channel_userid, jvhe_token, jvhe_userid));
            // The notice and bind-phone queries start alongside the login coroutine and do not
            // wait for it to finish.
            StartCoroutine(CoGetNotice());
            StartCoroutine(CheckHasBindPhone());
        }
    }

    /// <summary>
    /// 选择子地区
    /// </summary>
    private void ChooseSubArea(Action callback)
    {
    }

    // 设置子地区,切换tw目录
    public void SetSubArea(EnumSubArea subArea, bool isSave)
    {
        // Stores the chosen sub area, maps it to a channel and optionally saves it.
        Logger.LogDebug($"切换地区:{subArea}");
        GlobalVar.subArea = subArea;
        // Only NA and EU change GlobalVar.CHANNEL; any other value leaves the current channel as
        // it is.
        if (subArea == EnumSubArea.NA)
        {
            GlobalVar.CHANNEL = "sun_na_prd";
        }
        else if (subArea == EnumSubArea.EU)
        {
            GlobalVar.CHANNEL = "sun_eu_prd";
        }

        Logger.LogDebug("设置渠道id:" + GlobalVar.CHANNEL);
        if (isSave)
        {
            // Saved as an int under "Area", so the enum's numeric values must stay stable for
            // saved choices to read back correctly.
            PlayerPrefs.SetInt("Area", (int)subArea);
        }

        _chooseAreaCallback?.Invoke();
    }

    #endregion

    #region 登出

    /// <summary>
    /// Clears the SDK token and then either returns to the login view or lets GameModule quit the
    /// running game.
    /// </summary>
    public void LogoutCB()
    {
        TOKEN = "";
        // An empty scene id or "52" means the client is not in a game scene, so the hall
        // connection is closed here and only the login panel is shown again.
        if (LoadSceneManager.Instance.sceneId == "" ||
            LoadSceneManager.Instance.sceneId == "52")
        {
            HallConnector.Instance.Close();
            UIMgr.Instance.HideAll();
            UIMgr.Instance.ShowPanel(UIDefine.LoginView);
        }
        else
        {
            GameModule.Instance.QuitGame();
        }
    }

    #endregion

    /// <summary>
    /// 连接中心机验证
    /// </summary>
    IEnumerator CoThirdLogin(int app_id, string channel_userid, string juhe_token, string juhe_userid)
    {
        // Exchanges the SDK token for the center server's CHECK_TOKEN and whitelist flag, then
        // requests the server list; builds a GET query from a Hashtable.
        Logger.LogDebug("登录步骤1.2：登录中心机");
        string url = GlobalVar._G_CENTER_URL + "/player/login?";
        Hashtable hashtable = new Hashtable();
        hashtable.Add("token", juhe_token);
        hashtable.Add("channel_userid", channel_userid);
        hashtable.Add("juhe_userid", juhe_userid);
        hashtable.Add("app_id", app_id);
        hashtable.Add("payment_key", GlobalVar.SIGN_KEY);
        hashtable.Add("channel", GetChannelName());
        Logger.LogDebug(
            $"登录中心机 channel = {hashtable["channel"]}, channel_userid = {hashtable["channel_userid"]}, juhe_userid = {hashtable["juhe_userid"]}");
        // UrlStr joins the entries as key=value pairs; the Hashtable gives no fixed order, so
        // parameter order in the URL may vary.
        string urlStr = UrlStr(hashtable);
        url += urlStr;
        UnityWebRequest request = UnityWebRequest.Get(url);
        request.SendWebRequest();
        yield return new WaitUntil(() => request.isDone); // 联网上传不会阻塞UI，需这样写
        if (string.IsNullOrEmpty(request.error))
        {
            Logger.LogDebug("登录中心机 rsp = " + request.downloadHandler.text);

            // The reply is JSON with an integer "code" and a "data" object; a missing key throws
            // from the dictionary indexer.
            Dictionary<string, object> dict = JsonConvert.DeserializeObject<Dictionary<string, object>>(request.downloadHandler.text);
            int code = Convert.ToInt32(dict["code"]);
            if (code == 0)
            {
                // "data" comes back as a nested object, so its ToString text is deserialized a
                // second time to read the fields.
                Dictionary<string, object> dictdata =
                    JsonConvert.DeserializeObject<Dictionary<string, object>>(dict["data"].ToString());
                // This token later becomes the auth string in LoginReq when the game server is
                // joined.
                CHECK_TOKEN = dictdata["token"].ToString();
                // isWhite has to be set before GetServers, because OnGetServersSuccessed uses it
                // to drop whitelist-only servers.
                GlobalVar.isWhite = Convert.ToInt32(dictdata["isWhiteList"]) == 1;

                Singleton<EventCenter>.Instance.Broadcast(EventEnum.REFRESH_ACCOUNT_BACK, juhe_userid);
                // 刷新版本和cdn
                if (GlobalVar.isWhite)
                    GameLaunch.InitCdnRootPath();

                // The server list is requested only after a successful center login on this path.
                GetServers(USER_ID);
            }
            else
            {
                // A non-zero code is only logged; no retry and no dialog follow.
                Logger.LogDebug("第三方登录失败");
            }

            request.Dispose();
        }
        else
        {
            request.Dispose();
            Logger.LogError("第三方登录失败 error = " + request.error);
        }
    }

    /// <summary>
    /// Concatenates each entry's ToString key and value as key=value, separated by '&amp;'; for
    /// example two entries give "a=1&amp;b=2", and an empty table gives "".
    /// </summary>
    private string UrlStr(System.Collections.Hashtable hashtable)
    {
        string resultStr = "";
        int index = 0;
        int count = hashtable.Count;
        foreach (DictionaryEntry de in hashtable)
        {
            index++;
            // The index count detects the final entry, which gets no trailing '&'.
            if (count == index)
            {
                resultStr = resultStr + de.Key + "=" + de.Value;
            }
            else
            {
                resultStr = resultStr + de.Key + "=" + de.Value + "&";
            }
        }

        return resultStr;
    }

    /// <summary>
    /// Resolves the channel sent to the center server: cp server id 1 or 2 picks a fixed channel,
    /// and anything else falls back to GlobalVar.CHANNEL.
    /// </summary>
    public string GetChannelName()
    {
        string cpServerIdStr = SDKManager.Instance.GetCpServerId();
        if (!string.IsNullOrEmpty(cpServerIdStr))
        {
            // Convert.ToInt32 throws FormatException if the cp server id is set but not numeric.
            int cpServerId = Convert.ToInt32(cpServerIdStr);
            if (cpServerId == 1)
            {
                return "sun_cn_androidsh";
            }
            if (cpServerId == 2)
            {
                return "sun_cn_sh";
            }
        }
        // A null channel is normalized to an empty string so callers never put null into a URL or
        // form.
        if (string.IsNullOrEmpty(GlobalVar.CHANNEL))
        {
            GlobalVar.CHANNEL = "";
        }
        return GlobalVar.CHANNEL;
    }
    
    #region 服务器列表
    /// <summary>
    /// SDK token from LoginSuccessCB; LogoutCB clears it.
    /// </summary>
    public string TOKEN = "";

    /// <summary>
    /// SDK user id, sent as user_id in the server-list and bind-phone requests.
    /// </summary>
    public string USER_ID = "";

    /// <summary>
    /// Token returned by the center login and sent as the auth string in LoginReq.
    /// </summary>
    public string CHECK_TOKEN = "";

    /// <summary>
    /// 获取服务器列表
    /// </summary>
    private void GetServers(string juhe_userid)
    {
        // The juhe_userid argument goes unused; the request sends the USER_ID field.
        Logger.LogDebug("登录步骤2.1：从中心机获取服务器列表");
        StartCoroutine(CoGetServers(USER_ID,
            OnGetServersSuccessed, OnGetServersFailed));
    }

    #region 获取服务器列表

    /// <summary>
    /// Turns the center server's protobuf reply into ServerGroupInfo lists: a pinned group of
    /// servers where the account has roles, then one group per server group, all sorted by tag in
    /// descending order.
    /// </summary>
    private void OnGetServersSuccessed(GameDataCmd serverData)
    {
        List<ServerGroupInfo> groupInfos = new List<ServerGroupInfo>();
        // Tag 99999 makes this role group sort first unless a real group carries a larger tag.
        ServerGroupInfo tmpServerGroupInfo = new ServerGroupInfo();
        tmpServerGroupInfo.tag = 99999;
        tmpServerGroupInfo.groupId = 0;
        tmpServerGroupInfo.groupName = LanguageManager.Get("Server_1");
        tmpServerGroupInfo.listServerInfo = new List<ServerInfo>();
        groupInfos.Add(tmpServerGroupInfo);
        // On a null reply the pinned group is built but never stored, so LoginModel keeps its old
        // server info.
        if (serverData != null)
        {
            Logger.LogDebug("获取服务器列表 serverData = " + serverData.ToString());
            var roleDic = new Dictionary<string, string>();
            // LoginInfo is JSON keyed by game id; the value under GlobalVar.GameID maps entries to
            // server id strings, and only those values are checked.
            if (!string.IsNullOrEmpty(serverData.LoginInfo))
            {
                var loginInfoJson =
                    JsonConvert.DeserializeObject<Dictionary<string, object>>(serverData.LoginInfo);
                // A missing game-id key throws KeyNotFoundException from the indexer.
                if (loginInfoJson != null)
                    roleDic = JsonConvert.DeserializeObject<Dictionary<string, string>>(loginInfoJson[GlobalVar.GameID.ToString()].ToString());
            }
            ServerListCmd serverList = ServerListCmd.Parser.ParseFrom(serverData.ServerList);
            foreach (var groupInfo in serverList.GroupInfos)
            {
                if (Application.isEditor)
                {
                    Logger.LogDebug($"大区({groupInfo.GroupId}):{HallConnector.ConvertJsonString(groupInfo.ToString())}");
                }

                ServerGroupInfo serverGroupInfo = new ServerGroupInfo();
                // A tag of 0 becomes 1, so untagged groups sort below tagged ones but above none.
                serverGroupInfo.tag = groupInfo.Tag == 0 ? 1 : groupInfo.Tag;
                serverGroupInfo.groupId = groupInfo.GroupId;
                serverGroupInfo.groupName = groupInfo.GroupName;

                List<ServerInfo> hideServer = new List<ServerInfo>();
                var tempCount = 0;
                foreach (var serverInfo in groupInfo.ServerInfos)
                {
                    // Whitelist-only servers are skipped unless the account is whitelisted or
                    // developer mode is on; skipped servers use up no id.
                    if (serverInfo.WhiteLogin == 1 && !GlobalVar.isWhite && !DeveloperMode.isEnable)
                        continue;
                    
                    // id is a 1-based position among the kept servers of this group; for example,
                    // with the second of three servers skipped, the ids are 1 and 2.
                    tempCount++;
                    ServerInfo tempServerInfo = new ServerInfo();
                    tempServerInfo.id = tempCount;
                    tempServerInfo.status = serverInfo.Status;
                    tempServerInfo.showName = serverInfo.ShowName;
                    tempServerInfo.serverId = serverInfo.ServerId;
                    tempServerInfo.grayscaleVersion = serverInfo.GrayscaleVersion;
                    tempServerInfo.startTime = serverInfo.StartTime;
                    tempServerInfo.showTime = serverInfo.ShowTime;
                    tempServerInfo.tag = serverInfo.Tag == 0 ? 1 : serverInfo.Tag;
                    long nowTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    // A server enters its group's list only if its show time or its start time is
                    // already earlier than now, in Unix seconds.
                    if (serverInfo.ShowTime < nowTime || serverInfo.StartTime < nowTime)
                    {
                        hideServer.Add(tempServerInfo);
                    }

                    // A server where the account has a role is also added to the pinned group, as
                    // the same ServerInfo object, whether or not it passed the time check.
                    if (roleDic.ContainsValue(serverInfo.ServerId.ToString()))
                    {
                        groupInfos[0].listServerInfo.Add(tempServerInfo);
                    }
                }

                // b.tag - a.tag sorts in descending order; for example, tags 1, 5, 3 become 5, 3,
                // 1. List.Sort is not stable, so the order of equal tags may change.
                if (hideServer.Count > 1)
                {
                    hideServer.Sort(delegate(ServerInfo a, ServerInfo b)
                    {
                        return b.tag - a.tag;
                    });
                }

                serverGroupInfo.listServerInfo = hideServer;
                groupInfos.Add(serverGroupInfo);
            }

            // The same descending sort keeps the pinned 99999 group ahead of the real groups.
            if (groupInfos.Count > 1)
            {
                groupInfos.Sort(delegate(ServerGroupInfo a, ServerGroupInfo b)
                {
                    return b.tag - a.tag;
                });
            }

            Singleton<LoginModel>.Instance.SetServerInfo(groupInfos);
        }
    }

    /// <summary>
    /// The only button restarts the server-list coroutine with the same callbacks, so a repeated
    /// failure brings the dialog up again.
    /// </summary>
    private void OnGetServersFailed()
    {
        ToolManager.Instance.ShowCheck("", LanguageManager.Get("Server_2"),
            () =>
            {
                StartCoroutine(CoGetServers(USER_ID,
                    OnGetServersSuccessed, OnGetServersFailed));
            },
            null, UIParamTipCheck.CtType.OnlyOk);
    }

    #endregion

    #region 获取服务器列表

    /// <summary>
    /// 连接中心机获取服务器列表
    /// </summary>
    IEnumerator CoGetServers(string juhe_userid, Action<GameDataCmd> successCallback, Action failCallback)
    {
        // Posts user_id and channel to the center server and parses the binary reply as a protobuf
        // GameDataCmd; a transport error calls failCallback instead.
        string url = GlobalVar._G_CENTER_URL + "/player/gamelist?";
        WWWForm form = new WWWForm();

        if (string.IsNullOrEmpty(juhe_userid))
        {
            // A null user id is sent as an empty field value.
            juhe_userid = "";
        }

        form.AddField("user_id", juhe_userid);
        form.AddField("channel", GetChannelName());

        UnityWebRequest request = UnityWebRequest.Post(url, form);
        request.SendWebRequest();
        yield return new WaitUntil(() => request.isDone);
        if (string.IsNullOrEmpty(request.error))
        {
            // ParseFrom throws InvalidProtocolBufferException on malformed bytes, and neither
            // callback runs in that case.
            GameDataCmd gameData = GameDataCmd.Parser.ParseFrom(request.downloadHandler.data);
            successCallback?.Invoke(gameData);
            request.Dispose();
        }
        else
        {
            failCallback?.Invoke();
            request.Dispose();
        }
    }

    #endregion

    #endregion

    #region 获取公告

    /// <summary>
    /// Each notice is a dictionary with "tag", "name" and "msg"; CoGetNotice clears and refills
    /// this same list on every successful fetch.
    /// </summary>
    public List<Dictionary<string, object>> noticeGroup = new List<Dictionary<string, object>>();

    /// <summary>
    /// 连接中心机获取公告
    /// </summary>
    IEnumerator CoGetNotice()
    {
        // Fetches the notice list for this game, channel and package name.
        var url = GlobalVar._G_CENTER_URL + "/player/noticelist?";
        var packageName = SDKManager.Instance.GetAppName();

        var channel = GetChannelName();

        Logger.LogDebug($"从中心机获取公告 url:{url} game_id:{GlobalVar.GameID} channel:{channel} package_name:{packageName}");
        WWWForm form = new WWWForm();
        form.AddField("game_id", GlobalVar.GameID);
        form.AddField("channel", channel);
        form.AddField("package_name", packageName);
        UnityWebRequest request = UnityWebRequest.Post(url, form);
        request.SendWebRequest();
        yield return new WaitUntil(() => request.isDone);
        if (string.IsNullOrEmpty(request.error))
        {
            // Cleared before parsing, so a successful reply with no notices leaves the list empty.
            noticeGroup.Clear();
            NoticeDataCmd noticeData = NoticeDataCmd.Parser.ParseFrom(request.downloadHandler.data);
            if (noticeData != null)
            {
                // The notice list is a protobuf nested as bytes inside NoticeDataCmd and needs a
                // second parse.
                NoticeListCmd noticeList = NoticeListCmd.Parser.ParseFrom(noticeData.NoticeList);
                if (noticeList != null)
                {
                    foreach (var noticeInfo in noticeList.NoticeInfos)
                    {
                        Dictionary<string, object> _noticeInfo = new Dictionary<string, object>();
                        _noticeInfo.Add("tag", noticeInfo.NoticeTag);
                        _noticeInfo.Add("name", noticeInfo.NoticeName);
                        _noticeInfo.Add("msg", noticeInfo.NoticeMsg);
                        noticeGroup.Add(_noticeInfo);
                    }

                    // Listeners receive the shared noticeGroup instance, not a copy, so the next
                    // fetch changes what they hold.
                    Singleton<EventCenter>.Instance.Broadcast(EventEnum.GET_NOTICE_BACK, noticeGroup);
                }
            }

            request.Dispose();
        }
        else
        {
            Logger.LogDebug("从中心机获取公告失败 error:" + request.error);
            // The dialog's only button restarts this coroutine; the failed request is disposed
            // either way.
            ToolManager.Instance.ShowCheck("", LanguageManager.Get("Server_3"),
                () =>
                {
                    StartCoroutine(CoGetNotice());
                },
                null, UIParamTipCheck.CtType.OnlyOk);
            request.Dispose();
        }
    }

    #endregion

    #region 检查资源更新

    /// <summary>
    /// True while a download-failure dialog is showing, so further failure callbacks show no second
    /// dialog.
    /// </summary>
    private bool _isWaitRetryUpdateRes;

    // 登录步骤3：检查资源更新
    public void CheckUpdate(Action noUpdateCallback)
    {
        // Checks for resource updates against the selected server's grayscale version and calls
        // noUpdateCallback once nothing needs downloading.
        Logger.LogDebug("登录步骤3：检查更新");
        // Shows a "Login" lock mask that each outcome branch below hides again, except when the
        // refreshed server list does not contain the current server.
        UIMgr.Instance.ShowUILockMask("Login", 10);
        if (DeveloperMode.isSkipUpdate)
        {
            UIMgr.Instance.HideUILockMask("Login");
            noUpdateCallback();
            return;
        }

        // Without a grayscale version the server config decides the target version; otherwise the
        // server list is fetched again so the latest grayscale version of the current server is
        // used.
        if (string.IsNullOrEmpty(GlobalVar.serverInfo.grayscaleVersion))
        {
            GameVersionManager.LoadServerConfig(() => { StartUpdateRes(noUpdateCallback); });
        }
        else
        {
            StartCoroutine(CoGetServers(USER_ID,
                (GameDataCmd serverData) =>
                {
                    if (serverData == null)
                    {
                        Logger.LogDebug("重新获取服务器列表失败：获取到服务器列表为空");
                        UIMgr.Instance.HideUILockMask("Login");
                        return;
                    }
                    
                    ServerListCmd serverList = ServerListCmd.Parser.ParseFrom(serverData.ServerList);
                    for (int i = 0; i < serverList.GroupInfos.Count; i++)
                    {
                        for (int j = 0; j < serverList.GroupInfos[i].ServerInfos.Count; j++)
                        {
                            if (serverList.GroupInfos[i].ServerInfos[j].ServerId ==
                                GlobalVar.serverInfo.serverId)
                            {
                                // The fresh version overwrites serverInfo, and the version manager
                                // receives it before the update check starts.
                                GlobalVar.serverInfo.grayscaleVersion =
                                    serverList.GroupInfos[i].ServerInfos[j].GrayscaleVersion;
                                Logger.LogDebug($"服务器资源版本号:{GlobalVar.serverInfo.grayscaleVersion}");
                                GameVersionManager.SetServerGameVersion(GlobalVar.serverInfo.grayscaleVersion);
                                StartUpdateRes(noUpdateCallback);
                                return;
                            }
                        }
                    }
                    
                    // When the current server is missing from the list, the mask is hidden and the
                    // login flow stops without calling noUpdateCallback.
                    Logger.LogDebug("重新获取服务器列表失败：获取到的服务器列表不包含当前服务器");
                    UIMgr.Instance.HideUILockMask("Login");
                },
                () =>
                {
                    Logger.LogDebug("重新获取服务器列表失败：获取服务器列表失败");
                    UIMgr.Instance.HideUILockMask("Login");
                }));
        }
    }

    /// <summary>
    /// Runs the resource check with three outcomes: a full package is needed, a download size is
    /// known, or an error occurred.
    /// </summary>
    private void StartUpdateRes(Action noUpdateCallback)
    {
        // First callback, a full package download is needed: the dialog's only button quits the
        // application.
        ResUpdateManager.Instance.CheckUpdateRes(GameLaunch.coreResFileNames, () =>
            {
                Logger.LogDebug("需要整包更新");
                ToolManager.Instance.ShowCheck(null, LanguageManager.Get("NewHotUpdate_1"),
                    ()=>{
                        Application.Quit();
                    },
                    null, UIParamTipCheck.CtType.OnlyOk, LanguageManager.Get("Global_Quit"));
                UIMgr.Instance.HideUILockMask("Login");
            },
            (size) =>
            {
                // A size of 0 means resources are current, so the login continues; a positive size
                // leads to a download.
                if (size > 0)
                {
                    Logger.LogDebug($"需要热更新 size:{size}");
                    var reachable = SDKManager.Instance.GetNetworkReachability();
                    Logger.LogDebug($"networkReachability:{reachable}");
                    // On a local-area connection or an Android emulator the download starts
                    // without asking; otherwise the user confirms a dialog showing the size.
                    if (reachable == NetworkReachability.ReachableViaLocalAreaNetwork ||
                        SDKManager.Instance.IsAndroidEmulator())
                    {
                        ConfirmUpdateRes();
                    }
                    else
                    {
                        ToolManager.Instance.ShowCheck(
                            null,
                            LanguageManager.GetFormat("NewHotUpdate_3", SizeToString(size)),
                            () => { ConfirmUpdateRes(); },
                            null, UIParamTipCheck.CtType.OnlyOk);
                    }
                }
                else
                {
                    Logger.LogDebug("无需更新");
                    noUpdateCallback();
                }

                // The mask is hidden on every size outcome, including while the confirm dialog is
                // still open.
                UIMgr.Instance.HideUILockMask("Login");
            },
            (error) =>
            {
                Logger.LogDebug($"检查资源更新发生错误 error:{error}");
                ToolManager.Instance.ShowCheck(null, LanguageManager.Get("NewHotUpdate_2"),
                    () =>
                    {
                        Application.Quit();
                    }, null,
                    UIParamTipCheck.CtType.OnlyOk, LanguageManager.Get("Global_Quit"));
                UIMgr.Instance.HideUILockMask("Login");
            });
    }

    /// <summary>
    /// Starts the download and turns its progress, verification-failure and download-failure
    /// callbacks into UI broadcasts and dialogs.
    /// </summary>
    private void ConfirmUpdateRes()
    {
        UIMgr.Instance.Broadcast(UIEventType.ResUpdate_Start);
        ResUpdateManager.Instance.ConfirmUpdateRes(((curSize, totalSize) =>
            {
                // Progress is a fraction; for example, 5 MB of 20 MB gives 0.25.
                var prog = (float)(curSize / (double)totalSize);
                string format;
                if (GlobalVar.isChannelBanshu)
                {
                    format = "正在更新资源{0}%({1}兆/{2}兆)";
                }
                else
                {
                    format = LanguageManager.Get("HotUpdate_5");
                }

                // The format gets a percentage, the current size and the total size in MB, each
                // with two decimals; for example "25.00", "5.00", "20.00".
                string info = string.Format(format, (curSize / (double)totalSize * 100).ToString("f2"),
                    (curSize / 1024.0 / 1024.0).ToString("f2"), (totalSize / 1024.0 / 1024.0).ToString("f2"));

                UIMgr.Instance.Broadcast(UIEventType.UpdateHotUpdatePrg, new UIEventParm.UpdatePrg(prog, info));
            }),
            () =>
            {
                // 资源文件校验失败的回调
                ToolManager.Instance.ShowCheck(null, LanguageManager.Get("HotUpdate_4"),
                    ()=>{
                        // A failed file verification offers only a client restart.
                        SDKManager.Instance.RestartClient();
                    },
                    null, UIParamTipCheck.CtType.OnlyOk);
            },
            (error) =>
            {
                // 下载失败的回调
                if (_isWaitRetryUpdateRes)
                {
                    return;
                }

                // Marked before the dialog opens, so errors reported while the dialog is open are
                // dropped.
                _isWaitRetryUpdateRes = true;
                string errorInfo;
                // ERROR_4 gets its own message text; every other download error shares one.
                if (error == EnumResUpdateError.ERROR_4)
                {
                    errorInfo = LanguageManager.Get("NewHotUpdate_5");
                }
                else
                {
                    errorInfo = LanguageManager.Get("NewHotUpdate_4");
                }

                ToolManager.Instance.ShowCheck(null, errorInfo, 
                    () =>
                    {
                        // The flag is cleared before retrying, so a failure during the retry can
                        // open a new dialog.
                        _isWaitRetryUpdateRes = false;
                        ResUpdateManager.Instance.RetryUpdateRes();
                    },
                    null, UIParamTipCheck.CtType.OnlyOk);
            });
    }

    /// <summary>
    /// Converts bytes to MB with two decimals; for example, 1572864 gives "1.50M", or "1.50兆" on
    /// the banshu channel.
    /// </summary>
    private string SizeToString(long size)
    {
        string str;
        if (GlobalVar.isChannelBanshu)
        {
            str = $"{(size / 1024.0 / 1024.0).ToString("f2")}兆";
        }
        else
        {
            str = $"{(size / 1024.0 / 1024.0).ToString("f2")}M";
        }

        return str;
    }

    #endregion

    #region 连接游戏服

    /// <summary>
    /// Account from the last connect attempt; OnClosed uses it for the reconnect dialog.
    /// </summary>
    private string _account;

    /// <summary>
    /// Connects to the selected game server, first fetching its address when no ip is known yet.
    /// </summary>
    public void TryStartConnectGame(string account)
    {
        Logger.LogDebug("登录步骤4：连接游戏服");
        UIMgr.Instance.ShowUILockMask("Login", 10);
        // With no selected server, only the mask is shown and nothing else happens.
        if (GlobalVar.serverInfo != null)
        {
            if (string.IsNullOrEmpty(GlobalVar.serverInfo.ip))
            {
                GetHostIP(() => { StartConnectGame(account); });
            }
            else
            {
                StartConnectGame(account);
            }
        }
    }
    /// <summary>
    /// 如果ip不存在，需要先获取ip
    /// </summary>
    public void GetHostIP(Action cb)
    {
        Logger.LogDebug("登录步骤4.1：请求服务器地址");
        // Looks up the selected server's ip and port, then calls cb; on failure it hides the mask
        // and shows a tip instead.
        StartCoroutine(TryGetHostIP(cb));
    }
    IEnumerator TryGetHostIP(Action cb)
    {
        // The query identifies the channel, the game and the selected server.
        var url = $"{GlobalVar._G_CENTER_URL}/player/serverurl?channel={GetChannelName()}&game_id={GlobalVar.GameID}&server_id={GlobalVar.serverInfo.serverId}";
        Logger.LogDebug("[TryGetHostIP]url = " + url);
        UnityWebRequest request = UnityWebRequest.Get(url);
        request.SendWebRequest();
        yield return new WaitUntil(() => request.isDone);
        if (!string.IsNullOrEmpty(request.error))
        {
            UIMgr.Instance.HideUILockMask("Login");
            Logger.LogError("获取服务器地址失败:error = " + request.error);
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("Login_1"));
            yield break;
        }
        Logger.LogDebug("[TryGetHostIP]request.downloadHandler.text = " + request.downloadHandler.text);
        JsonData json = JsonMapper.ToObject(request.downloadHandler.text);
        // A non-zero code aborts just like a transport error; cb is not called.
        int code = (int)json["code"];
        if (code != 0)
        {
            UIMgr.Instance.HideUILockMask("Login");
            Logger.LogError("获取服务器地址失败:code = " + code);
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("Login_1"));
            yield break;
        }
        {
            JsonData data = json["data"];
            GlobalVar.serverInfo.ip = (string)data["ip"];

            // The port field is a comma-separated list; for example "8701,8702" picks one of the
            // two at random, which spreads clients across ports.
            string portArr = (string)data["port"];
            var listInt = ToolManager.Instance.ConvertStringToListInt(portArr, ",");
            if (listInt.Count > 0)
            {
                System.Random rd = new System.Random();
                GlobalVar.serverInfo.port = listInt[rd.Next(0, listInt.Count)];
            }
            else
            {
                // Port 8700 is used when the list parses to no ports.
                GlobalVar.serverInfo.port = 8700;
            }
            cb?.Invoke();
        }

    }

    private void StartConnectGame(string account)
    {
        Logger.LogDebug("连接游戏服:" + GlobalVar.serverInfo.showName);
        // The account is remembered so a later disconnect can reconnect with it.
        _account = account;
        ConnectServer(GlobalVar.serverInfo.ip, GlobalVar.serverInfo.port,
            () =>
            {
                Logger.LogDebug("连接游戏服成功");

                // With an empty account, the socket connects but no login request is sent.
                if (!string.IsNullOrEmpty(account))
                {
                    LoginReq(false, account, CHECK_TOKEN, GlobalVar.serverInfo.serverId, GlobalVar.GameID,
                        GetChannelName());
                }
            },
            () =>
            {
                UIMgr.Instance.HideUILockMask("Login");
                ToolManager.Instance.ShowLineTip(LanguageManager.Get("Login_2"));
            }, OnClosed);
    }

    /// <summary>
    /// Handles a socket close: outside a game scene it returns to login, and inside one it stops
    /// automated play and offers a reconnect.
    /// </summary>
    private void OnClosed(EnumSocketError errorCode)
    {
        // ERROR_4 closes are ignored entirely.
        if (errorCode == EnumSocketError.ERROR_4)
            return;
        Logger.LogDebug($"与服务器断开连接({errorCode})");
        // The same scene test as LogoutCB: an empty id or "52" counts as not being in a game
        // scene.
        if (LoadSceneManager.Instance.sceneId == "" || LoadSceneManager.Instance.sceneId == "52")
        {
            HallConnector.Instance.Close();
            UIMgr.Instance.HideAll();
            UIMgr.Instance.ShowPanel(UIDefine.LoginView);
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("Login_7"));
            UIMgr.Instance.HideUILockMask("Login");
        }
        else
        {
            Logger.LogDebug("弹出断线重连");
            // Auto attack, auto fight, follow and pathfinding are stopped so nothing keeps acting
            // while the connection is down.
            AIManager.Instance.StopAutoAttack();
            AIManager.Instance.StopAutoFight();
            AIManager.Instance.StopFollow();
            AIFindPathModel.Instance.StopFindPath();
            ShowNetClosedCheck(_account);
        }

        // The loading progress is set to 1/1 on both branches.
        UIMgr.Instance.Broadcast(UIEventType.UpdateLoadingPrg, new UIEventParm.LoadingPrg(1,1));
    }

    /// <summary>
    /// Modal choice after a disconnect: OK tries to reconnect, Cancel quits the game back to login.
    /// </summary>
    private void ShowNetClosedCheck(string account)
    {
        ToolManager.Instance.ShowCheck("", LanguageManager.Get("Login_7"),
            () =>
            {
                // 尝试重连
                Logger.LogDebug("用户点击断线重连");
                TryReConnectServer(account);
            },
            () =>
            {
                // 返回登录
                GameModule.Instance.QuitGame();
            },
            UIParamTipCheck.CtType.OkAndCancel, LanguageManager.Get("Login_8"), LanguageManager.Get("Login_9"),0,UIParamTipCheck.KeepType.Cancel,"",0,"",null,null);
    }

    /// <summary>
    /// Decides whether a reconnect is allowed: no network fails at once, and otherwise the server
    /// list is checked again so a reconnect never joins a server under maintenance or running a
    /// different grayscale version.
    /// </summary>
    private void TryReConnectServer(string account)
    {
        if (SDKManager.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
        {
            // 无网络
            Logger.LogDebug("重连失败：未连接网络");
            OnReConnectServerFailed(account);
            return;
        }

        // The separate "ReConnect" mask is hidden on every branch below before leaving or
        // retrying.
        UIMgr.Instance.ShowUILockMask("ReConnect", 1);
        
        // With updates skipped or no grayscale version, there is no version to compare, so the
        // reconnect starts directly.
        if (DeveloperMode.isSkipUpdate)
        {
            ReConnectServer(account);
        }
        else if (string.IsNullOrEmpty(GlobalVar.serverInfo.grayscaleVersion))
        {
            ReConnectServer(account);
        }
        else
        {
            StartCoroutine(CoGetServers(USER_ID,
                (GameDataCmd serverData) =>
                {
                    if (serverData == null)
                    {
                        Logger.LogDebug("重连失败：获取到服务器列表为空");
                        UIMgr.Instance.HideUILockMask("ReConnect");
                        GameModule.Instance.QuitGame();
                        return;
                    }
                    
                    ServerListCmd serverList = ServerListCmd.Parser.ParseFrom(serverData.ServerList);
                    for (int i = 0; i < serverList.GroupInfos.Count; i++)
                    {
                        for (int j = 0; j < serverList.GroupInfos[i].ServerInfos.Count; j++)
                        {
                            if (serverList.GroupInfos[i].ServerInfos[j].ServerId ==
                                GlobalVar.serverInfo.serverId)
                            {
                                // Status 2, which the log text calls maintenance, sends the player
                                // back to login instead.
                                if (serverList.GroupInfos[i].ServerInfos[j].Status == 2)
                                {
                                    Logger.LogDebug("服务器维护中，返回登录");
                                    UIMgr.Instance.HideUILockMask("ReConnect");
                                    GameModule.Instance.QuitGame();
                                }
                                else
                                {
                                    // A changed grayscale version also forces a return to login,
                                    // where CheckUpdate can fetch the new resources.
                                    if (GlobalVar.serverInfo.grayscaleVersion !=
                                        serverList.GroupInfos[i].ServerInfos[j].GrayscaleVersion)
                                    {
                                        Logger.LogDebug("有新版本，返回登录 " + GlobalVar.serverInfo.grayscaleVersion + " => " +
                                                        serverList.GroupInfos[i].ServerInfos[j].GrayscaleVersion);
                                        UIMgr.Instance.HideUILockMask("ReConnect");
                                        GameModule.Instance.QuitGame();
                                    }
                                    else
                                    {
                                        ReConnectServer(account);
                                    }
                                }

                                // The first matching server ends the search, whatever branch it
                                // took.
                                return;
                            }
                        }
                    }
                    
                    // When the current server is missing from the list, the game quits to login.
                    Logger.LogDebug("重连失败：获取到的服务器列表不包含当前服务器");
                    UIMgr.Instance.HideUILockMask("ReConnect");
                    GameModule.Instance.QuitGame();
                },
                () =>
                {
                    Logger.LogDebug("重连失败：获取服务器列表失败");
                    UIMgr.Instance.HideUILockMask("ReConnect");
                    // A failed list fetch is treated as a failed reconnect, which shows the
                    // disconnect dialog again.
                    OnReConnectServerFailed(account);
                }));
        }
    }

    /// <summary>
    /// Reconnects the socket to the same ip and port and logs in as a relogin, so LoginAck
    /// reselects the previous role rather than showing role selection.
    /// </summary>
    private void ReConnectServer(string account)
    {
        ConnectServer(GlobalVar.serverInfo.ip, GlobalVar.serverInfo.port,
            () =>
            {
                UIMgr.Instance.HideUILockMask("ReConnect");
                // The short "ReConnect" mask is swapped for a "Login" mask that covers the
                // relogin.
                UIMgr.Instance.ShowUILockMask("Login", 1);
                GameManager.Instance.Clear();
                // isReLogin true makes LoginAck send SelectRoleReq with the remembered role name.
                LoginReq(true, account, CHECK_TOKEN, GlobalVar.serverInfo.serverId, GlobalVar.GameID,
                    GetChannelName());
                ToolManager.Instance.CheckUIOnReconnect();
                UIMgr.Instance.Broadcast(UIEventType.NetReconnect);
            },
            () =>
            {
                UIMgr.Instance.HideUILockMask("ReConnect");
                OnReConnectServerFailed(account);
            }, OnClosed);
    }

    private void OnReConnectServerFailed(string account)
    {
        ToolManager.Instance.ShowLineTip(LanguageManager.Get("Login_10"));
        ShowNetClosedCheck(account);
    }

    /// <summary>
    /// Shared by first connect and reconnect; the result reaches the caller only through the passed
    /// callbacks.
    /// </summary>
    private void ConnectServer(string ip, int port, Action onConnect, Action onConnectFailed, Action<EnumSocketError> onClosed)
    {
        Logger.LogDebug("登录步骤4.2：连接游戏服");
        // A configured dev server ip replaces the server's ip, while the port stays as given.
        if (!string.IsNullOrEmpty(GlobalVar.devServerIp))
        {
            ip = GlobalVar.devServerIp;
        }
        var type = SDKManager.Instance.GetNetworkReachability();
        // With no network, onConnectFailed runs synchronously and no socket is opened.
        if (type == NetworkReachability.NotReachable)
        {
            onConnectFailed?.Invoke();
        }
        else
        {
            HallConnector.Instance.Connect(ip, port, onConnect, onConnectFailed, onClosed);
        }
    }

    #endregion

    #region 请求登录游戏服

    /// <summary>
    /// Set by each LoginReq and read by LoginAck to choose between the first-login flow and
    /// reselecting the role.
    /// </summary>
    private bool _isReLogin;

    public bool IsReLogin => _isReLogin;

    /// <summary>
    /// 请求登录
    /// </summary>
    public void LoginReq(bool isReLogin, string szAuthAct, string szAuthStr, int dwServerID, int gameId,
        string channel)
    {
        // Builds and sends the game-server login packet; the reply comes to LoginAck.
        Logger.LogDebug("登录步骤5：请求登录游戏服");
        _isReLogin = isReLogin;
        PKG_CLI_GG_Login_REQ package = new PKG_CLI_GG_Login_REQ();
        package._szAuthAct = szAuthAct;
        // An empty check token is replaced by a fixed auth string before sending.
        if (string.IsNullOrEmpty(szAuthStr))
        {
            package._szAuthStr = "<TEST_AUTH_STR>"; //测试账号要用
        }
        else
        {
            package._szAuthStr = szAuthStr;
        }

        package._dwServerID = dwServerID;
        package._szGameId = gameId.ToString();
        package._szChannel = channel;
        // The message id is looked up by name in CliGgProto.MessageID, and the same name is passed
        // to the send call.
        byte[] sendBytes =
            CliGgProto.encode((short)CliGgProto.MessageID["CLI_GG_Login_REQ"], package);
        HallConnector.Instance.ExSendMessage("CLI_GG_Login_REQ", sendBytes);
    }

    /// <summary>
    /// On success it applies the connection parameters, then either enters the role scene on first
    /// login or reselects the role on relogin; on failure it hides the mask and shows a tip.
    /// </summary>
    public void LoginAck(IMessage data)
    {
        Logger.LogDebug("登录步骤6：请求登录游戏服返回");
        PKG_GG_CLI_Login_ACK package = (PKG_GG_CLI_Login_ACK)((CliData)data).package;
        if (package != null)
        {
            if (package._byResult == CliGgProto.PROTO_SUCCESS)
            {
                Logger.LogDebug("登录步骤6.1：请求登录游戏服返回成功");

                // Connection parameters from the login data are handed to HallConnector only when
                // the reply carries them.
                if (package._stReply != null && ((PKG_GG_CLI_Login_SUC)package._stReply)._stLoginData != null)
                {
                    LoginData tmpLoginData = ((PKG_GG_CLI_Login_SUC)package._stReply)._stLoginData;
                    HallConnector.Instance.SetParam(tmpLoginData._byBa, tmpLoginData._bySe, tmpLoginData._byCh);
                }

                // A first login refreshes the role list and moves to the role scene through a
                // loading view.
                if (!_isReLogin)
                {
                    Logger.LogDebug("登录步骤6.2：非重连");
                    Singleton<LoginModel>.Instance.RefreshData(((PKG_GG_CLI_Login_SUC)package._stReply)._stRoleList);
                    UIMgr.Instance.ShowPanel(UIDefine.LoadingView, 0, false, null, true, false,
                        () =>
                        {
                            // A 0.1-second one-shot timer runs after the loading panel opens, and
                            // only then are the login view and mask removed.
                            Timers.inst.Add(0.1f, 1, (args) =>
                            {
                                UIMgr.Instance.HidePanel(UIDefine.LoginView);
                                UIMgr.Instance.HideUILockMask("Login");
                                GameManager.Instance.GameInit(() =>
                                {
                                    // After GameInit, scene "52" is loaded and then either role
                                    // creation or role selection opens.
                                    LoadSceneManager.Instance.SwitchScene("52", () =>
                                    {
                                        // An empty role list sends the player to role creation;
                                        // otherwise role selection opens.
                                        if (Singleton<LoginModel>.Instance.GetRoleList().Count == 0)
                                        {
                                            Singleton<LoginModel>.Instance.EnterCreateRole();
                                        }
                                        else
                                        {
                                            Singleton<LoginModel>.Instance.EnterSelectRole();
                                        }
                                    }, false);
                                });
                            });
                        });
                }
                else
                {
                    Logger.LogDebug("登录步骤6.2：重连");
                    // A relogin skips role selection and reuses the last selected role name.
                    SelectRoleReq(_selectRoleName);
                }
            }
            else if (package._byResult == CliGgProto.PROTO_FAILURE)
            {
                // Results other than success or failure are ignored, which leaves the mask in
                // place.
                Logger.LogDebug("登录步骤6.1：请求登录游戏服返回失败");
                UIMgr.Instance.HideUILockMask("Login");
                ToolManager.Instance.ShowLineTip(LanguageManager.Get("Login_3"));
            }
        }
    }

    #endregion

    #region 请求创角

    /// <summary>
    /// Name of the last role creation request, read by the creation report and by
    /// OnVideoPlayFinish.
    /// </summary>
    private string _createRoleName;

    //尝试创角
    public void CreateRole(string roleName, int hair, int job, int sex, int color, string invite, int faceId)
    {
        Logger.LogDebug("登录步骤7.1：请求创角");

        _createRoleName = roleName;
        // Numeric fields are cast to byte, so values above 255 wrap around; for example, 300
        // becomes 44. The color is narrowed the same way.
        PKG_CLI_GG_CreateRole_REQ package = new PKG_CLI_GG_CreateRole_REQ();
        package._szRoleName = roleName;
        package._byHair = (byte)hair;
        package._byJob = (byte)job;
        package._bySex = (byte)sex;
        package._dwColor = (byte)color;
        package._szInvite = invite;
        package._byFace = (byte)faceId;
        byte[] sendBytes =
            CliGgProto.encode((short)CliGgProto.MessageID["CLI_GG_CreateRole_REQ"], package);
        HallConnector.Instance.ExSendMessage("CLI_GG_CreateRole_REQ", sendBytes);
    }

    /// <summary>
    /// On success it refreshes roles, reports the creation, then plays a video whose finish event
    /// selects the new role; on failure it shows a localized error.
    /// </summary>
    void CreateRoleAck(IMessage data)
    {
        Logger.LogDebug("登录步骤8.1：请求创角返回");
        PKG_GG_CLI_CreateRole_ACK package = (PKG_GG_CLI_CreateRole_ACK)((CliData)data).package;
        if (package != null)
        {
            if (package._byResult == CliGgProto.PROTO_SUCCESS)
            {
                Logger.LogDebug("创角成功");
                // On success the reply carries the updated role list, and LoginModel is refreshed
                // from it.
                Singleton<LoginModel>.Instance.RefreshData((SRoleList)package._stReply._stSucc);
                #region 上报数据-创角成功

                // The creation report is skipped while a recording is playing back.
                if (!DeveloperMode.isPlayingRecord)
                {
                    RoleData roleData = Singleton<LoginModel>.Instance.GetRoleDataByName(_createRoleName);
                    if (roleData != null)
                    {
                        // The report reads the new role from LoginModel by name, so it needs the
                        // refresh above to have run first.
                        SDKManager.Instance.DoJuHeSubmitGameDataCreate(
                            TimeManager.Instance.ConvertDateStringToTimestamp(roleData._szCreateTime, false).ToString(),
                            roleData._szPlayerID, roleData._wLevel.ToString(), roleData._szRoleName,
                            GlobalVar.serverInfo.serverId.ToString(),
                            GlobalVar.serverInfo.showName);
                    }
                    else
                    {
                        Logger.LogError("创建角色上报数据不存在");
                    }
                }
                #endregion

                AudioManager.Instance.StopMusic();

                // The video plays first, with the loading view opened from its callback; the role
                // is selected only when the video-finish event fires.
                UIMgr.Instance.ShowPanel(UIDefine.CommonVideoView, 0, false, null, true, false,
                    () => { UIMgr.Instance.ShowPanel(UIDefine.LoadingView); });
            }
            else if (package._byResult == CliGgProto.PROTO_FAILURE)
            {
                Logger.LogDebug("创角失败");
                // The error code picks the key ErrorCode_{code}; for example, 12 becomes
                // "ErrorCode_12". An empty translation falls back to Login_4 formatted with the
                // code.
                var error = ((SErrCode)package._stReply._stFail)._wErrCode;
                var offStr = LanguageManager.Get(string.Format("ErrorCode_{0}", error.ToString()));
                if (string.IsNullOrEmpty(offStr))
                {
                    ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("Login_4", error.ToString()));
                }
                else
                {
                    ToolManager.Instance.ShowLineTip(offStr);
                }
            }
        }
    }

    /// <summary>
    /// This runs on every Video_Play_Finish broadcast and always selects the last created role
    /// name.
    /// </summary>
    private void OnVideoPlayFinish(object obj)
    {
        SelectRoleReq(_createRoleName);
    }
    #endregion

    #region 选角

    /// <summary>
    /// Last selected role; LoginAck reselects it after a reconnect.
    /// </summary>
    private string _selectRoleName;

    public string selectRoleName => _selectRoleName;

    /// <summary>
    /// 请求选角
    /// </summary>
    public void SelectRoleReq(string name)
    {
        // Remembers and saves the role name, then asks the game server to enter with it.
        Logger.LogDebug("登录步骤7.2：请求选角");
        _selectRoleName = name;
        // Saved under "loginRoleName" and flushed at once with Save.
        PlayerPrefs.SetString("loginRoleName", _selectRoleName);
        PlayerPrefs.Save();
        PKG_CLI_GG_SelectRole_REQ package = new PKG_CLI_GG_SelectRole_REQ();
        package._szRoleName = name;
        package._loginType = 0;
        byte[] sendBytes =
            CliGgProto.encode((short)CliGgProto.MessageID["CLI_GG_SelectRole_REQ"], package);
        HallConnector.Instance.ExSendMessage("CLI_GG_SelectRole_REQ", sendBytes);
    }

    /// <summary>
    /// The reply payload is not read: any ack marks the game entered, closes the role views and
    /// shows loading.
    /// </summary>
    public void SelectRoleAck(IMessage data)
    {
        Logger.LogDebug("登录步骤8.2：请求选角返回");
        HallConnector.isEnterGame = true;
        UIMgr.Instance.HidePanel(UIDefine.SelectRoleView);
        UIMgr.Instance.HidePanel(UIDefine.CreateRoleView);
        UIMgr.Instance.ShowPanel(UIDefine.LoadingView, 0, false, null, true, false);
        #region 测试
        // Developer mode also opens the FPS panel, and the log panel too unless a recording is
        // playing back.
        if (DeveloperMode.isEnable)
        {
            UIMgr.Instance.ShowPanel(UIDefine.GMFPSView);
            if (!DeveloperMode.isPlayingRecord)
            {
                UIMgr.Instance.ShowPanel(UIDefine.GMLogView, 0, false, false);
            }
        }
        #endregion
    }

    #endregion

    #region 心跳包
    /// <summary>
    /// Sends the prebuilt heartbeat bytes with an empty message name and false as the third
    /// argument.
    /// </summary>
    public void sendBeatHeart()
    {
        byte[] sendBytes = CliGgProto.beatHeart();
        HallConnector.Instance.ExSendMessage("", sendBytes, false);
    }
    #endregion

    #region 删除/恢复角色

    /// <summary>
    /// The delete ack carries no index, so the request's index is kept here; a second delete before
    /// the reply overwrites it.
    /// </summary>
    private int _deleteIndex;

    /// <summary>
    /// delType is echoed back in the ack; 0 and 1 select the two deletion kinds handled in
    /// DeleteRoleAck.
    /// </summary>
    public void DeleteRoleReq(string name, int index, byte delType = 0)
    {
        Logger.LogDebug("请求删除角色:" + name);
        PKG_CLI_GG_DelRole_REQ package = new PKG_CLI_GG_DelRole_REQ();
        package._szRoleName = name;
        _deleteIndex = index;
        package._byDelType = delType;
        byte[] sendBytes =
            CliGgProto.encode((short)CliGgProto.MessageID["CLI_GG_DelRole_REQ"], package);
        HallConnector.Instance.ExSendMessage("CLI_GG_DelRole_REQ", sendBytes);
    }

    public void DeleteRoleAck(IMessage data)
    {
        PKG_GG_CLI_DelRole_ACK package = (PKG_GG_CLI_DelRole_ACK)((CliData)data).package;
        if (package != null)
        {
            if (package._byResult == CliGgProto.PROTO_SUCCESS)
            {
                // Type 0 removes the role from the normal list, and type 1, which the log calls
                // complete deletion, removes it from the recoverable list.
                if (package._byDelType == 0)
                {
                    Logger.LogDebug("删除角色成功");
                    Singleton<LoginModel>.Instance.DeleteRole(_deleteIndex);
                }
                else if (package._byDelType == 1)
                {
                    Logger.LogDebug("彻底删除角色成功");
                    Singleton<LoginModel>.Instance.DeleteRecoverableRole(_deleteIndex);
                }

                // The role views are told to refresh after either deletion type.
                Singleton<EventCenter>.Instance.Broadcast(EventEnum.UILOGIN_ON_REFRESH_ROLE_DATA, true);
            }
            else if (package._byResult == CliGgProto.PROTO_FAILURE)
            {
                Logger.LogDebug("删除角色失败");
                // Failure details come from _stReason here, unlike role creation, and fall back to
                // Login_5.
                var error = ((SErrCode)package._stReason)._wErrCode;
                var offStr = LanguageManager.Get(string.Format("ErrorCode_{0}", error.ToString()));
                if (string.IsNullOrEmpty(offStr))
                {
                    ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("Login_5", error.ToString()));
                }
                else
                {
                    ToolManager.Instance.ShowLineTip(offStr);
                }
            }
        }
    }

    /// <summary>
    /// Asks the game server to undelete a role by name; RecoverRoleAck handles the reply.
    /// </summary>
    public void RecoverRoleReq(string name)
    {
        Logger.LogDebug("请求恢复角色:" + name);
        PKG_CLI_GG_UnDelRole_REQ package = new PKG_CLI_GG_UnDelRole_REQ();
        package._szRoleName = name;
        byte[] sendBytes =
            CliGgProto.encode((short)CliGgProto.MessageID["CLI_GG_UnDelRole_REQ"], package);
        HallConnector.Instance.ExSendMessage("CLI_GG_UnDelRole_REQ", sendBytes);
    }

    public void RecoverRoleAck(IMessage data)
    {
        PKG_GG_CLI_UnDelRole_ACK package = (PKG_GG_CLI_UnDelRole_ACK)((CliData)data).package;
        if (package != null)
        {
            if (package._byResult == CliGgProto.PROTO_SUCCESS)
            {
                Logger.LogDebug("恢复角色成功");
                // RecoverRole receives no name or index from the reply; failures fall back to
                // Login_6.
                Singleton<LoginModel>.Instance.RecoverRole();
                Singleton<EventCenter>.Instance.Broadcast(EventEnum.UILOGIN_ON_REFRESH_ROLE_DATA, true);
            }
            else if (package._byResult == CliGgProto.PROTO_FAILURE)
            {
                Logger.LogDebug("恢复角色失败");
                var error = ((SErrCode)package._stReason)._wErrCode;
                var offStr = LanguageManager.Get(string.Format("ErrorCode_{0}", error.ToString()));
                if (string.IsNullOrEmpty(offStr))
                {
                    ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("Login_6", error.ToString()));
                }
                else
                {
                    ToolManager.Instance.ShowLineTip(offStr);
                }
            }
        }
    }

    #endregion

    #region 小退

    /// <summary>
    /// Callback for the one pending role-reselect request; it is cleared after any ack.
    /// </summary>
    private Action<bool> _reselRoleCallback;

    /// <summary>
    /// A second call before the ack replaces the callback, so only the newest caller is told the
    /// result.
    /// </summary>
    public void ReselRoleReq(string name, Action<bool> callback)
    {
        _reselRoleCallback = callback;
        PKG_CLI_GG_ReselRole_REQ package = new PKG_CLI_GG_ReselRole_REQ();
        package._szRoleName = name;
        byte[] sendBytes =
            CliGgProto.encode((short)CliGgProto.MessageID["CLI_GG_ReselRole_REQ"], package);
        HallConnector.Instance.ExSendMessage("CLI_GG_ReselRole_REQ", sendBytes);
    }

    /// <summary>
    /// Reports true with a refreshed role list on success and false on failure; other results or a
    /// null package invoke nothing.
    /// </summary>
    private void ReselRoleAck(IMessage data)
    {
        PKG_GG_CLI_ReselRole_ACK package = (PKG_GG_CLI_ReselRole_ACK)((CliData)data).package;
        if (package != null)
        {
            if (package._byResult == CliGgProto.PROTO_SUCCESS)
            {
                Logger.LogDebug("小退成功");
                Singleton<LoginModel>.Instance.RefreshData((SRoleList)package._stReply);
                _reselRoleCallback?.Invoke(true);
            }
            else if (package._byResult == CliGgProto.PROTO_FAILURE)
            {
                Logger.LogError("小退失败");
                _reselRoleCallback?.Invoke(false);
            }
        }

        // Cleared even when no callback ran, so a late duplicate ack invokes nothing.
        _reselRoleCallback = null;
    }

    #endregion

    #region 检查是否已绑定手机号

    /// <summary>
    /// Asks the SDK backend whether this user has bound a phone number and stores the answer in
    /// _hasBindPhone.
    /// </summary>
    IEnumerator CheckHasBindPhone()
    {
        // The sign is the lowercase MD5 of this query-style string, which includes the app key;
        // the key itself is not posted as a field.
        string key = $"app_id={GlobalVar.GameID}&user_id={USER_ID}&key={GlobalVar.AppKey}";
        WWWForm form = new WWWForm();
        form.AddField("app_id", GlobalVar.GameID);
        form.AddField("user_id", USER_ID);
        form.AddField("sign", MD5Util.GetMD5HashFromString(key).ToLower());
        string url = GlobalVar.sdkUrl + "/Api/NewQuery/PhoneVerification/CheckPhone.htm";
        UnityWebRequest request = UnityWebRequest.Post(url, form);
        request.SendWebRequest();
        yield return new WaitUntil(() => request.isDone);
        if (string.IsNullOrEmpty(request.error))
        {
            CheckBindPhoneRsp json = LitJson.JsonMapper.ToObject<CheckBindPhoneRsp>(request.downloadHandler.text);
            Logger.LogDebug("是否已绑定手机号查询返回:" + json.message + ";" + request.downloadHandler.text);
            // binded is stored only when the reply reports success; otherwise the previous value
            // stays.
            if (json.success)
            {
                _hasBindPhone = json.binded;
            }

            request.Dispose();
        }
        else
        {
            request.Dispose();
            Logger.LogError("获取验证码失败 error = " + request.error);
        }
    }

    #endregion
}
