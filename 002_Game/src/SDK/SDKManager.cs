/*
 * Wraps the PlatformSDK Platform class. Login, Payment, the three SubmitGameData reports and
 * OpenURL call Platform and report back through the public callback fields; a callback left null
 * is skipped. Account login bypasses Platform and reports success built from the device id. App
 * name, iOS audit and emulator queries return fixed values. Network state comes from the .NET
 * NetworkInterface check, and both RestartClient and ExitApp quit the application.
 */
using System;
using System.Collections;
using System.Net.NetworkInformation;
using PlatformSDK;
using UnityEngine;

namespace SDK
{
    /// <summary>
    /// 平台 SDK 接口：登录、支付、数据上报、应用信息
    /// </summary>
    public class SDKManager : MonoSingleton<SDKManager>
    {
        /// <summary>
        /// SDK 登录成功回调，参数为 "渠道用户id|token|用户id[|cp服务器id]"
        /// </summary>
        public Action<string> OnLoginSuccess_cb;

        /// <summary>
        /// SDK 登录失败回调
        /// </summary>
        public Action OnLoginFail_cb;

        /// <summary>
        /// SDK 登出回调
        /// </summary>
        public Action<string> OnLogoutCall_cb;

        /// <summary>
        /// 支付结果回调，参数为支付结果
        /// </summary>
        public Action<string> OnPayCall_cb;

        /// <summary>
        /// 渠道服 id，"0" 表示非渠道服
        /// </summary>
        private string _cpServerId = "0";

        /// <summary>
        /// 初始化
        /// </summary>
        public IEnumerator Initialize()
        {
            // Ends at once, so waiting on it sets nothing up.
            yield break;
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="isAccountLogin">不走 SDK，使用输入的账号登录</param>
        /// <returns>是否走了 SDK 登录</returns>
        public bool Login(bool isAccountLogin)
        {
            if (isAccountLogin)
            {
                // 不走 SDK：以本机 id 回调登录成功（取服务器列表），账号由玩家输入
                string localId = SystemInfo.deviceUniqueIdentifier;
                // The device id fills the channel user id, token and user id fields, giving
                // "abc|abc|abc" for id abc, with no cp server id part.
                OnLoginSuccess_cb?.Invoke(localId + "|" + localId + "|" + localId);
                return false;
            }
            string loginInfo;
            // On success, SignIn's loginInfo is passed on unchanged; on failure, only
            // OnLoginFail_cb fires, and both this path and account login return false.
            if (Platform.SignIn(out loginInfo))
            {
                OnLoginSuccess_cb?.Invoke(loginInfo);
                return true;
            }
            OnLoginFail_cb?.Invoke();
            return false;
        }

        /// <summary>
        /// 支付
        /// </summary>
        public void Payment(string productName, string productId, string orderId, string price, string extra, string roleId, string roleName, string roleLevel, string serverId, string serverName)
        {
            // Platform.Pay returns its result directly; the result is logged and its ToString text
            // goes to OnPayCall_cb.
            PaymentResult result = Platform.Pay(productId, orderId, price);
            LGame.Logger.Log($"支付结果:{result} productId:{productId} orderId:{orderId}");
            OnPayCall_cb?.Invoke(result.ToString());
        }

        /// <summary>
        /// 创建角色上报
        /// </summary>
        public void DoJuHeSubmitGameDataCreate(string createTime, string roleId, string roleLevel, string roleName, string serverId, string serverName)
        {
            // The first argument names the event, "create", "login" or "levelup"; only login and
            // levelup also send guild name, combat and balance.
            Platform.SubmitGameData("create", createTime, roleId, roleLevel, roleName, serverId, serverName);
        }

        /// <summary>
        /// 登录上报
        /// </summary>
        public void DoJuHeSubmitGameDataLogin(string createTime, string roleId, string roleLevel, string roleName, string serverId, string serverName, string guildName, long combat, int balance)
        {
            Platform.SubmitGameData("login", createTime, roleId, roleLevel, roleName, serverId, serverName, guildName, combat, balance);
        }

        /// <summary>
        /// 升级上报
        /// </summary>
        public void DoJuHeSubmitGameDataLevelup(string createTime, string roleId, string roleLevel, string roleName, string serverId, string serverName, string guildName, long combat, int balance)
        {
            Platform.SubmitGameData("levelup", createTime, roleId, roleLevel, roleName, serverId, serverName, guildName, combat, balance);
        }

        /// <summary>
        /// 应用包名，没有安装包时为空
        /// </summary>
        public string GetAppName()
        {
            return "";
        }

        /// <summary>
        /// 渠道服 id
        /// </summary>
        public string GetCpServerId()
        {
            // Returns what SetCpServerId last stored, or "0" before any call.
            return _cpServerId;
        }

        /// <summary>
        /// 设置渠道服 id
        /// </summary>
        public void SetCpServerId(string cpServerId)
        {
            _cpServerId = cpServerId;
        }

        /// <summary>
        /// 是否 iOS 审核包（只有 iOS 包可能是）
        /// </summary>
        public bool IsIOSAudit()
        {
            return false;
        }

        /// <summary>
        /// 是否安卓模拟器
        /// </summary>
        public bool IsAndroidEmulator()
        {
            return false;
        }

        /// <summary>
        /// 网络状态
        /// </summary>
        public NetworkReachability GetNetworkReachability()
        {
            // Only whether some network interface is up is checked, so a working connection always
            // reports ReachableViaLocalAreaNetwork and never the carrier value.
            return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        }

        /// <summary>
        /// 打开网页
        /// </summary>
        public void OpenURL(string url)
        {
            Platform.OpenURL(url);
        }

        /// <summary>
        /// 重启客户端：没有平台重启时退出
        /// </summary>
        public void RestartClient()
        {
            // Makes the same call as ExitApp: after a resource update, the game must be started
            // again for the new files to load.
            Application.Quit();
        }

        /// <summary>
        /// 退出游戏
        /// </summary>
        public void ExitApp()
        {
            Application.Quit();
        }
    }
}
