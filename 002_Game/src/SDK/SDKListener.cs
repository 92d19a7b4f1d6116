/*
 * Bridges SDKManager callbacks to game code. Init subscribes to the login-success, logout and pay
 * events, and forwards login and logout to LoginModule. A login-fail handler is attached through
 * reflection, and only when SDKManager exposes a public field of that name.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace SDK
{
    public class SDKListener : MonoSingleton<SDKListener>
    {
        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Init()
        {
            MonoSingleton<SDKManager>.Instance.OnLoginSuccess_cb += LoginSuccessCB;
            MonoSingleton<SDKManager>.Instance.OnLogoutCall_cb += LogoutCB;
            MonoSingleton<SDKManager>.Instance.OnPayCall_cb += PayCB;
            // GetField without binding flags finds only a public field; if none exists, no fail
            // handler is attached, and if one does, SetValue replaces whatever handler it held.
            FieldInfo fInfo = typeof(SDKManager).GetField("OnLoginFail_cb");
            if (fInfo != null) fInfo.SetValue(MonoSingleton<SDKManager>.Instance, new Action(LoginFailCB));
        }

        /// <summary>
        /// 释放
        /// </summary>
        public override void Dispose()
        {
        }

        public void LoginSuccessCB(string channeluserid_token_userid)
        {
            MonoSingleton<LoginModule>.Instance.LoginSuccessCB(channeluserid_token_userid);
        }

        public void LoginFailCB()
        {
            Logger.Log("LoginFailCB");
            // A login failure is only broadcast, with a null payload, to EventEnum.LoginSDKFail
            // listeners.
            EventCenter.Instance.Broadcast(EventEnum.LoginSDKFail, null);
        }

        public void PayCB(string sRet)
        {

        }

        public void LogoutCB(string sRet)
        {
            MonoSingleton<LoginModule>.Instance.LogoutCB();
        }
    }
}
