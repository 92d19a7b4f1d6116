/*
 * Drives the login screen. OnCreate sizes the background and wires the buttons and list renderers,
 * and each OnShow subscribes to event-center callbacks that OnHide removes again. Server groups
 * arrive through RefreshServer, which fills the group and server lists and picks a default server
 * via GetDefaultServerInfo; OnSelectServer stores the choice in GlobalVar.serverInfo and saves its
 * display name in PlayerPrefs for the next session. With developer mode on, group 0 shows the
 * built-in developer servers after its own ones. Login checks the account and agreement, then runs
 * the update check, an optional Android file copy, UI package preload and the game connection, in
 * that order.
 */
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using LitJson;
using LGame;
using SDK;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using System;
using System.Linq;

public class LoginView : UIPanelBase
{
    /// <summary>
    /// Wrapper around the panel's FairyGUI view; it is created in OnInitUIMid and every other
    /// method reaches its widgets through it.
    /// </summary>
    private MidLoginView _uiMid;
    private CommonVideoCom _comVideo;

    private GTextField _updateTitle;
    private GProgressBar _barUpdate;
    /// <summary>
    /// Notice groups delivered by GET_NOTICE_BACK; each entry needs "name" and "msg" keys. It
    /// starts empty, so the notice button shows nothing before data arrives.
    /// </summary>
    List<Dictionary<string, object>> _allNoticeGroup = new List<Dictionary<string, object>>();
    /// <summary>
    /// Holds the result of the SDK login started in OnShow; false reveals the manual account field.
    /// </summary>
    private bool _isSDKLogin;
    /// <summary>
    /// Groups from LoginModel, kept index-aligned with the servergroup list; null until
    /// RefreshServer runs.
    /// </summary>
    private List<ServerGroupInfo> _listServerGroupInfo;
    private ServerGroupInfo _curServerGroupInfo;
    /// <summary>
    /// Click counters for the hidden developer toggle and the editor-only record replay.
    /// </summary>
    private int _devCount;
    private int _recordCount;
    
    // 一些默认开发服，需求：开发服列表的指定id对应登录的账号id
    private readonly List<ServerInfo> _listDeveloperServerInfo = new List<ServerInfo>{
        new ServerInfo{id = 1,  showName = "开发服",   serverId = 254004, ip = "203.0.113.1", port = 8700},
        new ServerInfo{id = 2,  showName = "开发服2",  serverId = 254006, ip = "203.0.113.2", port = 8700},
        new ServerInfo{id = 3,  showName = "Dev03", serverId = 254001, ip = "192.168.2.185", port = 8700},
        new ServerInfo{id = 4,  showName = "Dev04",serverId = 254052, ip = "192.168.2.149", port = 8700},
        new ServerInfo{id = 5,  showName = "Dev05",serverId = 254054, ip = "192.168.2.123", port = 8700},
        new ServerInfo{id = 6,  showName = "Dev06",  serverId = 254055, ip = "192.168.2.223", port = 8700},
        new ServerInfo{id = 7,  showName = "Dev07", serverId = 254005, ip = "192.168.2.222", port = 8700},
        new ServerInfo{id = 8,  showName = "Dev08",    serverId = 254059, ip = "192.168.2.178", port = 8700},
        new ServerInfo{id = 9,  showName = "Dev09", serverId = 254007, ip = "192.168.2.131", port = 8700},
        new ServerInfo{id = 10,  showName = "Dev10",   serverId = 254008, ip = "192.168.2.231", port = 8700},
        new ServerInfo{id = 11,  showName = "Dev11",serverId = 254009, ip = "192.168.2.136", port = 8700},
        new ServerInfo{id = 12,  showName = "Dev12", serverId = 254010, ip = "192.168.2.199", port = 8700},
        new ServerInfo{id = 13,  showName = "Dev13", serverId = 254053, ip = "192.168.2.86", port = 8700},
        new ServerInfo{id = 14,  showName = "Dev14", serverId = 254012, ip = "192.168.2.206", port = 8700},
        new ServerInfo{id = 15,  showName = "Dev15",   serverId = 254013, ip = "192.168.2.209", port = 8700},
        new ServerInfo{id = 16,  showName = "Dev16",    serverId = 254014, ip = "192.168.2.96", port = 8700},
        new ServerInfo{id = 17,  showName = "Dev17",    serverId = 254056, ip = "192.168.2.145", port = 8700},
        new ServerInfo{id = 18,  showName = "Dev18", serverId = 254016, ip = "192.168.2.148", port = 8700},
        new ServerInfo{id = 19,  showName = "Dev19",   serverId = 254028, ip = "192.168.2.78", port = 8700},
        new ServerInfo{id = 20,  showName = "Dev20",  serverId = 254057, ip = "192.168.2.222", port = 8700},
        new ServerInfo{id = 21,  showName = "Dev21",serverId = 254058, ip = "192.168.2.116", port = 8700},
        new ServerInfo{id = 22,  showName = "Dev22", serverId = 254060, ip = "192.168.2.248", port = 8700},
        new ServerInfo{id = 23,  showName = "Dev23", serverId = 254061, ip = "192.168.2.186", port = 8700},
        new ServerInfo{id = 24,  showName = "Dev24",   serverId = 254002, ip = "172.16.30.164", port = 8700},
    };

    public override void OnInitUIMid()
    {
        // The wrapper must exist first because every later lookup goes through _uiMid. The update
        // title and bar are fetched by child name, so renaming those children in the UI package
        // would leave these fields null.
        _uiMid = new MidLoginView(view);
        _comVideo = new CommonVideoCom(_uiMid.comVideo);
        _updateTitle = _uiMid.updateCom.GetChild("title") as GTextField;
        _barUpdate = _uiMid.updateCom.GetChild("barUpdate") as GProgressBar;

        // Under iOS audit the bar is only hidden; OnResUpdateStart and OnPrgChange still write its
        // value.
        if (SDKManager.Instance.IsIOSAudit())
            _barUpdate.visible = false;

        _uiMid.groupCN.visible = true;
        _uiMid.txtTips.text = "本网络游戏适合年满16周岁以上的用户使用，\r\n为了您的健康，请合理控制游戏时间。\r\n抵制不良游戏，拒绝盗版游戏。注意自我保护，谨防受骗上当。\r\n适度游戏益脑，沉迷游戏伤身。合理安排时间，享受健康生活。";
    }

    // 是否显示协议区域
    private bool IsShowBtnToggle()
    {
        // The agreement checkbox and its linked text appear only in channel-store builds.
        // OnClickLogin uses the same test to decide whether ticking it is required.
        return GlobalVar.isChannelStore;
    }

    public override void OnCreate(object obj = null)
    {
        // Fits a 2400x1080 background to the screen. Wider than 2400/1080 (about 2.22), the width
        // matches the view and the height keeps the ratio, so a 2400x1000 view gives 2400x1080.
        // Narrower than about 1.78, the height matches and the width grows, so 1600x1200 gives
        // about 2666.7x1200. Ratios in between leave the image as authored.
        if (view.width/view.height > 2.2222223f)
        {
            _uiMid.imgBg.width = view.width;
            _uiMid.imgBg.height = _uiMid.imgBg.width / 2400f * 1080f;
        }
        else if(view.width/view.height < 1.7777778f)
        {
            _uiMid.imgBg.width  = view.height / 1080f * 2400f;
            _uiMid.imgBg.height = view.height;
        }
        
        if(IsShowBtnToggle())
        {
            _uiMid.btnToggle.visible = true;
            // Restores the checkbox from the stored agreement flag, which OnClickLogin writes as 0
            // or 1.
            _uiMid.btnToggle.selected = PlayerPrefs.GetInt("UserAgreement", 0) != 0;
            _uiMid.txtToggle.visible = true;
            _uiMid.txtToggle.text = string.Format("我已详细阅读并同意[url={0}]用户协议[/url]和[url={1}]隐私政策[/url]", GlobalVar.userAgreementUrl, GlobalVar.privacyPolicyUrl);
            // Set replaces any earlier link handler rather than adding a second one.
            _uiMid.txtToggle.onClickLink.Set(OnClickLinkBtnToggle);
        }
        _uiMid.txtPublish.text = GlobalVar.txtPublish;
        _uiMid.txtPublish.onClickLink.Add(onClickLink);
        _uiMid.txtPublish.onClick.Add(onClickPublish);
        _uiMid.btnLoginSDK.onClick.Set(OnClickLoginSDK);
        _uiMid.btnLogin.onClick.Set(OnClickLogin);
        _uiMid.btnSelectServer.onClick.Set(OnClickSelectServer);
        _uiMid.btnClose.onClick.Set(OnClickClose);
        _uiMid.graphServerMask.onClick.Set(OnClickClose);
        _uiMid.btnRepair.onClick.Set(OnClickRepair);
        _uiMid.btnNotice.onClick.Set(OnClickNotice);
        _uiMid.btnAge.onClick.Set(OnClickBtnAge);
        // Both renderers read _listServerGroupInfo, so numItems must not be set before
        // RefreshServer has loaded it.
        _uiMid.servergroup.itemRenderer = RenderServerGroupItem;
        _uiMid.servergroup.onClickItem.Add(OnClickItem);
        _uiMid.serverlist.itemRenderer = RenderServerListItem;
        _uiMid.serverlist.foldInvisibleItems = true;

        _barUpdate.value = 0;
        _barUpdate.max = 1;
        // Prefills the last account saved by OnClickLogin. The field stays hidden until core
        // packages are preloaded in OnShow and no SDK login is in use.
        _uiMid.txtAccount.text = PlayerPrefs.GetString("muAccount", "");
        _uiMid.txtAccount.visible = false;
        _uiMid.accbg.visible = false;
        _uiMid.btnShowDevServer.onClick.Set(OnClickBtnShowDevServer);
        _uiMid.btnPlayRecord.onClick.Set(OnClickBtnPlayRecord);
    }

    /// <summary>
    /// Renders one row of the currently selected group. In group 0 with developer mode on, indexes
    /// past the group's own servers map into the developer list: with 3 real servers, index 5 shows
    /// _listDeveloperServerInfo[2]. The row count set by OnClickItem and RefreshServer keeps index
    /// within range.
    /// </summary>
    void RenderServerListItem(int index, GObject obj)
    {
        var btn = obj as GButton;
        var state = btn.GetChild("labelServerState").asLabel;

        var groupIndex = _uiMid.servergroup.selectedIndex;
        var group      = _listServerGroupInfo[groupIndex];
        var list       = group.listServerInfo;
        ServerInfo info;
        if (groupIndex == 0 && DeveloperMode.isEnable && index >= list.Count)
        {
            info = _listDeveloperServerInfo[index - group.listServerInfo.Count];    // 开发者服列表
        }
        else
        {
            info = list[index];     // 普通服列表
        }
        btn.text = info.showName;
        // The lambda captures this row's info, and Set replaces the handler from any earlier
        // render of the same object, so a reused row keeps a single click handler.
        btn.onClick.Set(() =>
        {
            OnSelectServer(info);
        });
        // Statuses 1 to 4 each pick their own icon, and any other value falls back to the status-1
        // icon. OnSelectServer repeats the same mapping for the selected-server display.
        if (info.status == 1)
        {
            state.icon = "ui://Login/zt_lv";
        }
        else if (info.status == 2)
        {
            state.icon = "ui://Login/zt_hui";
        }
        else if (info.status == 3)
        {
            state.icon = "ui://Login/zt_huang";
        }
        else if (info.status == 4)
        {
            state.icon = "ui://Login/zt_hong";
        }
        else
        {
            state.icon = "ui://Login/zt_lv";
        }
    }
    void RenderServerGroupItem(int index, GObject obj)
    {
        var info = _listServerGroupInfo[index];
        obj.text = info.groupName;
    }

    /// <summary>
    /// A null or nameless server is ignored, but the picker still closes because ctShowServer is
    /// reset either way. The display name is saved because GetDefaultServerInfo finds the
    /// remembered server by showName, not by id.
    /// </summary>
    void OnSelectServer(ServerInfo serverInfo)
    {
        if (serverInfo != null && !string.IsNullOrEmpty(serverInfo.showName))
        {
            GlobalVar.serverInfo  = serverInfo;
            _uiMid.servername.text = serverInfo.showName;
            if (GlobalVar.serverInfo.status == 1)
            {
                _uiMid.serverstate.icon = "ui://Login/zt_lv";
            }
            else if (GlobalVar.serverInfo.status == 2)
            {
                _uiMid.serverstate.icon = "ui://Login/zt_hui";
            }
            else if (GlobalVar.serverInfo.status == 3)
            {
                _uiMid.serverstate.icon = "ui://Login/zt_huang";
            }
            else if (GlobalVar.serverInfo.status == 4)
            {
                _uiMid.serverstate.icon = "ui://Login/zt_hong";
            }
            else
            {
                _uiMid.serverstate.icon = "ui://Login/zt_lv";
            }

            PlayerPrefs.SetString("serverName", serverInfo.showName);
            PlayerPrefs.Save();
        }
        _uiMid.ctShowServer.selectedIndex = 0;
    }

    /// <summary>
    /// Recomputes the row count when a group is clicked; it must stay in step with the index
    /// mapping in RenderServerListItem, and RefreshServer repeats the same calculation. For
    /// example, 3 servers in group 0 plus the 24 developer entries give 27 rows.
    /// </summary>
    void OnClickItem()
    {
        int groupIndex = _uiMid.servergroup.selectedIndex;
        _curServerGroupInfo = _listServerGroupInfo[groupIndex];
        if (groupIndex == 0 && DeveloperMode.isEnable)  // 开发者服务器列表
        {
            _uiMid.serverlist.numItems = _curServerGroupInfo.listServerInfo.Count + _listDeveloperServerInfo.Count;
        }
        else
        {
            _uiMid.serverlist.numItems = _curServerGroupInfo.listServerInfo.Count;
        }
    }

    /// <summary>
    /// Hides the login panel and switches cState to page 2; OnClickLoginSDK returns it to page 0
    /// before retrying.
    /// </summary>
    void OnLoginSDKFail(object data)
    {
        _uiMid.loginpanel.visible = false;
        _uiMid.cState.selectedIndex = 2;
    }

    private void OnClickSelectServer()
    {
        _uiMid.ctShowServer.selectedIndex = 1;
    }

    private void OnClickClose()
    {
        _uiMid.ctShowServer.selectedIndex = 0;
    }

    private void OnClickNotice()
    {
        ShowNotice(false);
    }

    /// <summary>
    /// Flattens the notice groups into parallel title and message lists by index; an entry without
    /// "name" or "msg" makes the dictionary lookup throw. isAuto is true when OnNoticeData opens
    /// the notice and false when the button does.
    /// </summary>
    private void ShowNotice(bool isAuto)
    {
        List<string> titleList = new List<string>();
        List<string> strMsg = new List<string>();
        for (int i = 0; i < _allNoticeGroup.Count; i++)
        {
            var dicNoticeInfo = _allNoticeGroup[i];
            titleList.Add(dicNoticeInfo["name"].ToString());
            strMsg.Add(dicNoticeInfo["msg"].ToString());
        }
        Singleton<ToolManager>.Instance.ShowNotice(isNoticeGroup: true, "", titleList, strMsg, isAuto);
    }

    //清除缓存
    private void OnClickRepair()
    {
        // Asks for confirmation first. Only on OK is the persistent data directory deleted, after
        // which a second, OK-only dialog restarts the client.
        Singleton<ToolManager>.Instance.ShowCheck(null, LanguageManager.Get("Login_Repair"), delegate
        {
            //清除缓存后提示
            IOUtil.DeleteDirectory(LGame.CommonPathUtils.PERSISTENT_DATA_ROOT_PATH);
            Singleton<ToolManager>.Instance.ShowCheck(null, LanguageManager.Get("Login_Repair_Finish"), delegate
            {
                SDKManager.Instance.RestartClient();
            }, null, UIParamTipCheck.CtType.OnlyOk);
        }, null, UIParamTipCheck.CtType.OkAndCancel);
    }
	
	/// <summary>
	/// Shows a fixed age-rating text in the help dialog.
	/// </summary>
	private void OnClickBtnAge() {
	    string text = "1）本游戏是一款角色扮演类游戏，适用于年满16周岁及以上的用户，建议未成年人在家长监护下使用游戏产品。\r\n" +
                      "2）本游戏以架空的异世界为背景，通过游戏环境内的交互、组队打怪、通关副本等推进剧情。游戏玩法注重策略和角色成长，鼓励玩家在虚拟世界中探索、成长和自我提升。游戏中有少量基于文字的陌生人社交系统，该社交系统遵循相关法律规定进行管理。\r\n" +
                      "3）游戏中有用户实名认证系统，认证为未成年人的用户将接受以下管理：\r\n" +
                      "游戏中部分玩法和道具需要付费。未满8周岁的用户不能付费；8周岁以上未满16周岁的未成年人用户，单次充值金额不得超过50元人民币，每月充值金额累计不得超过200元人民币；16周岁以上的未成年人用户，单次充值金额不得超过100元人民币，每月充值金额累计不得超过400元人民币。\r\n" +
                      "仅在周五、周六、周日和法定节假日的每日20时至21时，向未成年人提供1小时的网络游戏服务。在其他时间，即周一至周五以及法定节假日的非允许时间段内，不向未成年人提供网络游戏服务。\r\n" +
                      "4）本游戏是基于架空世界设计而来，人物设计和背景音乐等创作元素融合了多样化的文化特色，旨在为玩家提供丰富的视觉和听觉体验。游戏内设有组队模式，并通过日常副本和活动玩法，鼓励玩家之间的相互合作与交流，有助于培养玩家的团队协作精神和社交能力。";

	    Singleton<ToolManager>.Instance.ShowInterfaceHelpById(null, null, text, "适龄提示", true);
	}

    /// <summary>
    /// Hidden toggle that only works in the editor, in profiler mode or in the mother package.
    /// Every tenth click flips developer mode, saves it under "dev" and reloads the server lists so
    /// group 0 gains or loses the developer entries. The count then restarts from zero; turning the
    /// mode on opens the FPS and log panels, and turning it off closes them.
    /// </summary>
    private void OnClickBtnShowDevServer()
    {
        if (Application.isEditor || DeveloperMode.isProfiler || GlobalVar.IsMotherPackage())
        {
            _devCount++;
            if (_devCount == 10)
            {
                _devCount = 0;
                DeveloperMode.SetDeveloperMode(!DeveloperMode.isEnable);
                if (DeveloperMode.isEnable)
                {
                    PlayerPrefs.SetInt("dev", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("dev", 0);
                }
                PlayerPrefs.Save();
                // Passing null is fine because RefreshServer ignores its argument, but it reads
                // group 0, so LoginModel must supply at least one group.
                RefreshServer(null);

                if (DeveloperMode.isEnable)
                {
                    UIMgr.Instance.ShowPanel(UIDefine.GMFPSView);
                    UIMgr.Instance.ShowPanel(UIDefine.GMLogView, pageIdx:0, obj:false);
                    ToolManager.Instance.ShowLineTip("开发者模式开启");
                }
                else
                {
                    UIMgr.Instance.HidePanel(UIDefine.GMFPSView);
                    UIMgr.Instance.HidePanel(UIDefine.GMLogView);
                    ToolManager.Instance.ShowLineTip("开发者模式关闭");
                }
            }
        }
    }

    /// <summary>
    /// Editor only. The counter is never reset, so PlayRecord runs on the tenth click and not on
    /// any later one.
    /// </summary>
    private void OnClickBtnPlayRecord()
    {
        if(!Application.isEditor)
            return;
        _recordCount++;
        if (_recordCount == 10)
        {
            DeveloperMode.PlayRecord();
        }
    }

    /// <summary>
    /// Event callback that shows the account id sent with REFRESH_ACCOUNT_BACK.
    /// </summary>
    void RefreshAccount(object user_id)
    {
        _uiMid.txtAccount.text = user_id.ToString();
    }

    /// <summary>
    /// Handles REFRESH_SERVERS_BACK. It reloads the groups from LoginModel, selects group 0, sizes
    /// its server list as OnClickItem does, then picks and shows the default server before
    /// revealing the login panel. An empty group list makes the group-0 lookup throw.
    /// </summary>
    void RefreshServer(object obj)
    {
        _listServerGroupInfo    = Singleton<LoginModel>.Instance.GetServerInfo();
        _uiMid.servergroup.numItems = _listServerGroupInfo.Count;
        _uiMid.servergroup.selectedIndex = 0;
        
        int groupIndex = _uiMid.servergroup.selectedIndex;
        _curServerGroupInfo = _listServerGroupInfo[groupIndex];
        if (groupIndex == 0 && DeveloperMode.isEnable)  // 开发者服务器列表
        {
            _uiMid.serverlist.numItems = _curServerGroupInfo.listServerInfo.Count + _listDeveloperServerInfo.Count;
        }
        else
        {
            _uiMid.serverlist.numItems = _curServerGroupInfo.listServerInfo.Count;
        }
        
        var serverInfo = GetDefaultServerInfo();
        OnSelectServer(serverInfo);
        _uiMid.loginpanel.visible = true;
    }

    /// <summary>
    /// 查找默认服务器(未找到则返回0组下边第一个)
    /// </summary>
    /// <returns></returns>
    ServerInfo GetDefaultServerInfo()
    {
        // Fallback order: the remembered name in any group, then in the developer list when
        // enabled, then the first server of group 0, then the first developer server. After that
        // it takes the highest-tag server with a non-zero start time from groups 1 and up, and
        // returns null when nothing applies.
        if (_listServerGroupInfo == null || _listServerGroupInfo.Count == 0)
            return null;

        // Matching is by display name only, so when names repeat, the first match in group order
        // wins.
        string name        = PlayerPrefs.GetString("serverName");
        if (!string.IsNullOrEmpty(name))
        {
            for (int i = 0; i < _listServerGroupInfo.Count; i++)
            {
                for (int j = 0; j < _listServerGroupInfo[i].listServerInfo.Count; j++)
                {
                    if(_listServerGroupInfo[i].listServerInfo[j].showName == name)
                    {
                        return _listServerGroupInfo[i].listServerInfo[j];
                    }
                }
            }

            if (DeveloperMode.isEnable && _listDeveloperServerInfo != null && _listDeveloperServerInfo.Count > 0)   // 本地记住的服信息
            {
                for (int i = 0; i < _listDeveloperServerInfo.Count; i++)
                {
                    if(_listDeveloperServerInfo[i].showName == name)
                    {
                        return _listDeveloperServerInfo[i];
                    }
                }
            }
        }

        // 未找到本地记住的服，选第0组下边服务器列表的第一个
        if (_listServerGroupInfo[0].listServerInfo.Count > 0)
        {
            return _listServerGroupInfo[0].listServerInfo[0];   // 新区服
        }

        // 没有新区服，尝试选择开发服务器
        if (DeveloperMode.isEnable && _listDeveloperServerInfo != null && _listDeveloperServerInfo.Count > 0)   // 开发服务器
        {
            return _listDeveloperServerInfo[0];
        }

        // 开发服也找不到，选选取其他组里有开服时间的区服
        List<ServerInfo> tempServerInfoList = new List<ServerInfo>();
        // Group 0 is skipped here because reaching this point means it has no servers.
        for (int i = 1, c1 = _listServerGroupInfo.Count; i < c1; i++)
        {
            for (int j = 0, c2 = _listServerGroupInfo[i].listServerInfo.Count; j < c2 ; j++)
            {
                if(_listServerGroupInfo[i].listServerInfo[j].startTime != 0)
                    tempServerInfoList.Add(_listServerGroupInfo[i].listServerInfo[j]);
            }
        }
        if (tempServerInfoList.Count == 0)
            return null;

        if (tempServerInfoList.Count > 1)
        {
            // Sorts by tag, highest first: with tags 3 and 7, the tag-7 server is returned.
            tempServerInfoList.Sort((a, b) => b.tag - a.tag);   // 进一步根据tag排序
        }
        return tempServerInfoList[0];
    }

    /// <summary>
    /// Replaces the stored notice groups with the event payload, which must be a list of
    /// string-keyed dictionaries or the cast throws, then opens the notice automatically.
    /// </summary>
    void OnNoticeData(object noticeGroup)
    {
        _allNoticeGroup = (List<Dictionary<string, object>>)noticeGroup;
        ShowNotice(true);
    }
    
    //显示区服选择
    void OnShowChooseArea(object obj)
    {
        _uiMid.btnChangeArea.visible = true;
        _uiMid.btnChangeLang.visible = true;
        // A stored area of 0 means none has been chosen yet, so the area picker opens. Otherwise
        // the button shows the localized text for "HW_Area_" plus the stored number.
        var subArea = (EnumSubArea)PlayerPrefs.GetInt("Area", 0);
        Logger.LogDebug($"subArea:{subArea}");
        if (subArea == 0)
        {
            _uiMid.groupArea.visible = true;
        }
        else
        {
            _uiMid.btnChangeArea.text = LanguageManager.Get($"HW_Area_{(int) subArea}");
        }
    }
    
    /// <summary>
    /// Removes exactly the five listeners that OnShow adds; edit the two together, or a hidden
    /// panel keeps receiving events.
    /// </summary>
    public override void OnHide()
    {
        EventCenter.Instance.RemoveListener(EventEnum.LoginSDKFail, OnLoginSDKFail);
        EventCenter.Instance.RemoveListener(EventEnum.REFRESH_ACCOUNT_BACK, RefreshAccount);
        EventCenter.Instance.RemoveListener(EventEnum.REFRESH_SERVERS_BACK, RefreshServer);
        EventCenter.Instance.RemoveListener(EventEnum.GET_NOTICE_BACK, OnNoticeData);
        EventCenter.Instance.RemoveListener(EventEnum.LoginShowChooseArea, OnShowChooseArea);
        _comVideo.OnHide();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        MonoSingleton<AudioManager>.Instance.StopMusic();
       
        EventCenter.Instance.AddListener(EventEnum.LoginSDKFail, OnLoginSDKFail);
        EventCenter.Instance.AddListener(EventEnum.REFRESH_ACCOUNT_BACK, RefreshAccount);
        EventCenter.Instance.AddListener(EventEnum.REFRESH_SERVERS_BACK, RefreshServer);
        EventCenter.Instance.AddListener(EventEnum.GET_NOTICE_BACK, OnNoticeData);
        EventCenter.Instance.AddListener(EventEnum.LoginShowChooseArea, OnShowChooseArea);
        // Resets the panel on every show: picker closed, bar empty, login panel hidden until
        // RefreshServer runs, state page 0.
        _uiMid.ctShowServer.selectedIndex = 0;
        _barUpdate.value = 0;
        _uiMid.loginpanel.visible = false;
        _uiMid.cState.selectedIndex = 0;
        if (_uiMid.cLogo != null)
        {
            if (GlobalVar.isShowLogo)
            {
                _uiMid.cLogo.selectedIndex = 1;
            }
            else
            {
                _uiMid.cLogo.selectedIndex = 0;
            }
        }

        // The repair and notice buttons stay hidden until the core packages finish preloading in
        // the nested callback below.
        _uiMid.btnRepair.visible = false;
        _uiMid.btnNotice.visible = false;
        
        // The callbacks nest: local version load, then core package preload, then SDK login. The
        // account field appears only when SDKLogin returns false.
        LoginModule.Instance.LoadLocalVersion(() => {
            if (!string.IsNullOrEmpty(GameVersionManager.updateVersion.version))
            {
                _uiMid.txtVersion.text = string.Format("{0}:{1}", LanguageManager.Get("Global_Version"), GameVersionManager.updateVersion.version);
            }
            //为了先显示密码输入框隐藏这一步，做了界面预加载
            UIMgr.Instance.PreLoadCorePackages(() =>
            {
                _uiMid.btnRepair.visible = true;
                _uiMid.btnNotice.visible = true;
                _isSDKLogin              = LoginModule.Instance.SDKLogin();
                if (!_isSDKLogin)
                {
                    _uiMid.txtAccount.visible = true;
                    _uiMid.accbg.visible = true;
                }
            });
        });

        // The video starts at once, without waiting for the version callbacks.
        _comVideo.PlayVideo("Prefab/Misc/video_login.prefab", false);
    }
	
    private void OnClickLinkBtnToggle(EventContext context)
    {
        string url = (string) context.data;
        if(!string.IsNullOrEmpty(url))
        {
            SDKManager.Instance.OpenURL(url);
        }
    }

    /// <summary>
    /// Links in the publish text open on every platform except iPhone, where onClickPublish opens a
    /// fixed page on any click instead.
    /// </summary>
    private void onClickLink(EventContext context)
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            string url = (string) context.data;
            if(!string.IsNullOrEmpty(url))
            {
                SDKManager.Instance.OpenURL(url);
            }
        }
    }
    
    private void onClickPublish(EventContext context)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string url = "https://beian.miit.gov.cn/#/Integrated/recordQuery";
            SDKManager.Instance.OpenURL(url);
        }
    }

    /// <summary>
    /// Retries SDK login after a failure; setting cState back to page 0 undoes OnLoginSDKFail.
    /// </summary>
    private void OnClickLoginSDK()
    {
        _uiMid.cState.selectedIndex = 0;
        LoginModule.Instance.SDKLogin();
    }

    /// <summary>
    /// Without SDK login, or in the editor, an empty account stops here, and a non-empty one is
    /// saved as "muAccount" before the agreement check. When the agreement box is shown it must be
    /// ticked, and its state is stored either way. After the update check, Android may first copy
    /// core files to persistent storage; preload and connect then run from the copy's completion
    /// callback.
    /// </summary>
    void OnClickLogin()
    {
        if (Application.isEditor || !GlobalVar.isSDKLogin)
        {
            if (_uiMid.txtAccount.text == "")
            {
                ToolManager.Instance.ShowLineTip("请输入账号");
                return;
            }

            //记录已经登录成功的账户
            PlayerPrefs.SetString("muAccount", _uiMid.txtAccount.text);
            PlayerPrefs.Save();
        }
        
        if (IsShowBtnToggle())
        {
            if(!_uiMid.btnToggle.selected)
            {
                PlayerPrefs.SetInt("UserAgreement", 0);
                PlayerPrefs.Save();
                ToolManager.Instance.ShowLineTip("请先详细阅读并同意用户协议和隐私政策");
                return;
            }
            else
            {
                PlayerPrefs.SetInt("UserAgreement", 1);
                PlayerPrefs.Save();
            }
        }
        
        LoginModule.Instance.CheckUpdate(() => {
            bool startCopy = false;
            if (Application.platform == RuntimePlatform.Android)
            {
                startCopy = CopyFileUtil.CopyAllFile2Persistent(GameLaunch.coreResFileNames, null, () => {
                    // 尽量避免和CDN下载不同时进行
                    UIMgr.Instance.PreLoadNormalPackages();
                    LoginModule.Instance.TryStartConnectGame(_uiMid.txtAccount.text);
                });
            }
            // startCopy stays false on other platforms, or when CopyAllFile2Persistent reports no
            // copy started, and then preload and connect run immediately.
            if (!startCopy)
            {
                // 没有拷贝，直接下载UI包
                UIMgr.Instance.PreLoadNormalPackages();
                LoginModule.Instance.TryStartConnectGame(_uiMid.txtAccount.text);
            }
        });
    }

    /// <summary>
    /// These UI-event subscriptions are paired with the removals in OnRemoveUIListener.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.ResUpdate_Start, OnResUpdateStart);
        AddListener(UIEventType.UpdateHotUpdatePrg, OnPrgChange);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.ResUpdate_Start, OnResUpdateStart);
        RemoveListener(UIEventType.UpdateHotUpdatePrg, OnPrgChange);
    }

    /// <summary>
    /// Switches to update page 1 and kills any running progress tween on the bar, so only the
    /// values set by OnPrgChange move it.
    /// </summary>
    private void OnResUpdateStart(object data)
    {
        _uiMid.btnRepair.visible = false;
        _uiMid.cState.selectedIndex = 1;
        var tween = GTween.GetTween(_barUpdate, TweenPropType.Progress);
        if (tween != null)
        {
            tween.Kill();
        }
    }

    private void OnPrgChange(object data)
    {
        _uiMid.loginpanel.visible = false;
        _uiMid.cState.selectedIndex = 1;
        // The payload must be UIEventParm.UpdatePrg. prg is written straight to a bar whose max is
        // 1, so it is expected in the range 0 to 1; the title shows the tip and the server
        // version.
        UIEventParm.UpdatePrg prg = (UIEventParm.UpdatePrg)data;
        _barUpdate.value = prg.prg;
        _updateTitle.text = string.Format("{0}  {1}:{2}", prg.tip, LanguageManager.Get("Global_Version"), GameVersionManager.serverVersion.version);
    }
    
    private void OnClickBtnChangeArea()
    {
        _uiMid.groupArea.visible = true;
    }
    
    /// <summary>
    /// List indexes map to area numbers from 101, so index 0 gives 101 and index 2 gives 103. On a
    /// change, the cached server and its display are cleared before SetSubArea so no server from
    /// the old area stays selected; the picker closes either way.
    /// </summary>
    private void OnClickBtnSaveArea()
    {
        var area = (EnumSubArea)PlayerPrefs.GetInt("Area", 0);

        //PZ命名导致策划填的表数字对不上., 临时改成这样, 审图平台切区域
        var subArea = (EnumSubArea) (100 + _uiMid.listArea.selectedIndex + 1);

        if (area != subArea)
        {
            //换区时缓存的服信息也要重置
            GlobalVar.serverInfo                  = null;
            _uiMid.serverstate.icon       = "";
            _uiMid.servername.text        = "";
            _uiMid.btnChangeArea.text     = LanguageManager.Get($"HW_Area_{(int) subArea}");
            LoginModule.Instance.SetSubArea(subArea, true);
        }
        
        _uiMid.groupArea.visible = false;
    }
    
    private void OnClickBtnChangeLang()
    {
        _uiMid.groupLang.visible = true;
        // Language ids start at 1 while list indexes start at 0, so id 1 selects row 0;
        // OnClickBtnSaveLang adds the 1 back.
        _uiMid.listLang.selectedIndex = (int)CSLangManager.Instance.lang - 1;
    }
    
    private void OnClickBtnSaveLang()
    {
        EnumLang lang = (EnumLang) (_uiMid.listLang.selectedIndex + 1);
        CSLangManager.Instance.SetLangId(lang);
        _uiMid.groupLang.visible = false;
    }
}

/// <summary>
/// Carries reward ids and items for a lucky-bingo reward view. The constructor replaces the initial
/// empty lists with the caller's references, so a null argument leaves that field null.
/// </summary>
public class ParamLuckyBingoRewardView
{
    public List<int> _idList = new List<int>();
    public List<ItemInfo> _listItem = new List<ItemInfo>();
    public ParamLuckyBingoRewardView(List<int> idList, List<ItemInfo> listItem)
    {
        _idList = idList;
        _listItem = listItem;
    }
}
