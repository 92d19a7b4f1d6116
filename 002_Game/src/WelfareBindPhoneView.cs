/*
 * A welfare page that binds a phone number to the account through HTTP posts to the SDK server.
 * Get-code posts the phone and starts a countdown during which the button cannot be touched. Bind
 * posts phone, code and user id; on success or an already-bound reply it disables both buttons and
 * asks the game server for the one-time reward. Both requests are signed with a lowercase MD5 of
 * the fields plus the app key. They run as coroutines and dispose their request. OnShow fills the
 * reward list and sets the buttons from the login module's bind flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using LGame;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

public class WelfareBindPhoneView : UIPanelBase
{
    private MidWelfareBindPhoneView _uiMid;
    private List<ItemInfo> _listItemInfo;
    private Timer _timer;
    /// <summary>
    /// Both URLs are built once at construction from GlobalVar.sdkUrl.
    /// </summary>
    private string _reqCodeUrl = GlobalVar.sdkUrl + "/Api/NewQuery/PhoneVerification/SendSms.htm";
    private string _bindPhoneUrl = GlobalVar.sdkUrl + "/Api/NewQuery/PhoneVerification/BindPhone.htm";
    public override void OnInitUIMid()
    {
        _uiMid = new MidWelfareBindPhoneView(view);
    }

    public override void OnCreate(object obj = null)
    {
        GlobalMeta globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
        _listItemInfo = globalMeta.GetOneTimeRewardItemInfo(EnumOneTimeRewardType.BindPhone);

        _uiMid.btnGetCode.onClick.Set(OnClickGetCode);
        _uiMid.btnBind.onClick.Set(OnClickBind);
    }

    private void OnClickBind(EventContext context)
    {
        // The code is checked before the phone, so with both empty only BindPhone_1 shows.
        if (string.IsNullOrEmpty(_uiMid.inputCode.text))
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("BindPhone_1");
            return;
        }

        if (string.IsNullOrEmpty(_uiMid.inputPhoneNum.text))
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("BindPhone_3");
            return;
        }

        MonoSingleton<CoroutineSystem>.Instance.CreatCoroutine(SendBind());
    }

    private void OnClickGetCode()
    {
        if (string.IsNullOrEmpty(_uiMid.inputPhoneNum.text))
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("BindPhone_3");
            return;
        }
        MonoSingleton<CoroutineSystem>.Instance.CreatCoroutine(GetCode());
        
        // Any running countdown is ended first, so two timers never write the button title at
        // once.
        StopTimer();
        _uiMid.btnGetCode.touchable = false;
        // Each tick writes the remaining time, cast to int, into BindPhone_2; the end tick
        // restores the button through StopTimer.
        _timer = Singleton<TimeManager>.Instance.StartTimer(60, 1, this.OnTimer);
    }

    private void OnTimer(float delta, bool isEnd)
    {
        if (isEnd)
        {
            StopTimer();
            return;
        }
        
        _uiMid.btnGetCode.title = LanguageManager.GetFormat("BindPhone_2", (int)delta);
    }

    private IEnumerator GetCode()
    {
        string appId = GlobalVar.GameID.ToString();
        string phone = _uiMid.inputPhoneNum.text;
        string appKey = GlobalVar.AppKey;
        
        // The key is hashed into sign but is never posted as a field, and the field order in this
        // string is fixed with key last.
        string rawStr = $"app_id={appId}&phone={phone}&key={appKey}";
        WWWForm form = new WWWForm();
        form.AddField("app_id", appId);
        form.AddField("phone", phone);
        form.AddField("sign", MD5Util.GetMD5HashFromString(rawStr).ToLower());

        var request = UnityWebRequest.Post(_reqCodeUrl, form);
        request.SendWebRequest();
        // WaitUntil checks isDone each frame, so the coroutine resumes only after the request
        // finishes or fails.
        yield return new WaitUntil(() => request.isDone);

        // An empty error counts as success. The reply is only logged, and the user sees no
        // message.
        if (string.IsNullOrEmpty(request.error))
        {
            Logger.LogDebug("获取验证码 rsp = " + request.downloadHandler.text);
            request.Dispose();
        }
        else
        {
            request.Dispose();
            Logger.LogError("获取验证码失败 error = " + request.error);
        }
    }

    private IEnumerator SendBind()
    {
        string appId = GlobalVar.GameID.ToString();
        string code = _uiMid.inputCode.text;
        string phone = _uiMid.inputPhoneNum.text;
        string appKey = GlobalVar.AppKey;
        string userId = MonoSingleton<LoginModule>.Instance.USER_ID;
        
        // Same signing scheme as GetCode, with code and user_id added in this order before key.
        string rawStr = $"app_id={appId}&code={code}&phone={phone}&user_id={userId}&key={appKey}";
        WWWForm form = new WWWForm();
        form.AddField("app_id", appId);
        form.AddField("code", code);
        form.AddField("phone", phone);
        form.AddField("user_id", userId);
        form.AddField("sign", MD5Util.GetMD5HashFromString(rawStr).ToLower());

        var request = UnityWebRequest.Post(_bindPhoneUrl, form);
        request.SendWebRequest();
        yield return new WaitUntil(() => request.isDone);

        if (string.IsNullOrEmpty(request.error))
        {
            // The reply JSON fills BindPhoneRsp by its field names success and message.
            var jsonData = JsonMapper.ToObject<BindPhoneRsp>(request.downloadHandler.text);
            Logger.LogDebug("绑定手机号返回:" + jsonData.message + ";" + request.downloadHandler.text);
            if (jsonData.success)
            {
                // 请求领取服务器奖励
                Singleton<GameModule>.Instance.SendGetBindPhoneReward();
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("BindPhone_4");
                SetBindState(true);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowLineTip(jsonData.message);
                // A failure whose message contains the already-bound text is treated as bound.
                if (jsonData.message.Contains("已经绑定"))
                {
                    // The reward is requested only while the lowest bit of Attr_GetOneTimeReward
                    // is 0, matching OnShow: a value of 6 requests it, 7 does not.
                    SetBindState(true);
                    // 请求领取服务器奖励(以防已经绑定过手机号请求领取奖励)
                    if (((int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_GetOneTimeReward) & 1) == 0)
                    {
                        Singleton<GameModule>.Instance.SendGetBindPhoneReward();
                    }
                }
            }
            request.Dispose();
        }
        else
        {
            request.Dispose();
            Logger.LogError("获取验证码失败 error = " + request.error);
        }
    }

    // 设置绑定按钮状态
    private void SetBindState(bool isBind)
    {
        // This changes enabled, which is separate from the touchable flag the countdown clears, so
        // a running countdown still blocks get-code after SetBindState(false).
        if (isBind)
        {
            _uiMid.btnBind.title = LanguageManager.Get("BindPhone_6");
            _uiMid.btnBind.enabled = false;
            _uiMid.btnGetCode.enabled = false;
        }
        else
        {
            _uiMid.btnBind.title = LanguageManager.Get("BindPhone_7");
            _uiMid.btnBind.enabled = true;
            _uiMid.btnGetCode.enabled = true;
        }
    }
    

    public override void OnShow(object obj = null)
    {
        // With no configured reward items it returns before setting any button state, so the
        // buttons keep their last state.
        if(_listItemInfo == null || _listItemInfo.Count == 0)
            return;
        
        Singleton<UIHelper>.Instance.SetItemList(_uiMid.listReward, _listItemInfo);

        if (MonoSingleton<LoginModule>.Instance.HasBindPhone)
        {
            // 如果已经绑定则禁用按钮
            SetBindState(true);
            
            // 如果没有领取过则请求领取
            if (((int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_GetOneTimeReward) & 1) == 0)
            {
                Singleton<GameModule>.Instance.SendGetBindPhoneReward();
            }
        }
        else
        {
            SetBindState(false);
        }
    }

    private void StopTimer()
    {
        // Title and touchable are restored only when a timer exists, so calling it with none
        // changes nothing.
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
            _uiMid.btnGetCode.title = LanguageManager.Get("BindPhone_5");
            _uiMid.btnGetCode.touchable = true; 
        }
    }

    public override void OnHide()
    {
        // Hiding cancels the countdown and re-enables get-code at once.
        StopTimer();
    }
}

/// <summary>
/// Its field names match the JSON keys JsonMapper reads in SendBind.
/// </summary>
public class BindPhoneRsp
{
    public bool success;
    public string message;
}
