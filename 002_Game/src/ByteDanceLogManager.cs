/*
 * Sends gameplay milestones (tutorial, chapter, quest, shop opened) as JSON conversion events over
 * HTTP POST, but only on iPhone builds when GlobalVar.isChannelPrd is set. SetUserId first fetches
 * a callback parameter for the user. Each Log method builds property fragments with CreateParam,
 * and SubmitByteDanceEvent wraps them in an envelope with that parameter and the server time
 * before posting. Events logged before the fetch succeeds are dropped, not queued. All network
 * work runs as coroutines on this component.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class ByteDanceLogManager : MonoSingleton<ByteDanceLogManager>
{
    /// <summary>
    /// Defaults to true so nothing is sent before Init decides the platform.
    /// </summary>
    bool _isSkipLog = true;
    /// <summary>
    /// Set only after a successful fetch; SubmitByteDanceEvent checks it before sending anything.
    /// </summary>
    bool _isInit;
    string callback_param;

    private readonly string post_url = "https://analytics.oceanengine.com/api/v2/conversion";
    protected override void Init()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer && GlobalVar.isChannelPrd)
        {
            _isSkipLog = false;
        }
        else
        {
            _isSkipLog = true;
        }
    }

    /// <summary>
    /// While false, responses and errors are never logged.
    /// </summary>
    readonly bool debugPrint = false;

    IEnumerator GetCallBackParam(string userId)
    {
        string url = $"https://api.gamestudio.example/game/toufang/getCallbackParam/gid/19342?user_id={userId}";



        UnityWebRequest request = UnityWebRequest.Get(url);
        yield return request.SendWebRequest();

        // On a failed request the parameter stays unset and _isInit stays false, and nothing
        // retries.
        if (request.error == null)
        {
            string responseText = request.downloadHandler.text;
            try
            {
                JsonData json = JsonMapper.ToObject(responseText);
                // A missing key or a value of the wrong type throws, and the catch swallows it,
                // leaving logging disabled.
                if ((int)json["status"] == 1)
                {

                    callback_param = (string)json["data"]["callback_param"];
                    _isInit = true;
                    if (debugPrint) Debug.Log(callback_param);
                }
            }
            catch (Exception e)
            {
                if (debugPrint) Debug.LogError("Err_GetCallBackParam:" + e);
            }
        }
    }

    /// <summary>
    /// 初始化完后计算上传补发log
    /// </summary>
    public void SetUserId(string userId)
    {
        if (_isSkipLog)
        {
            return;
        }
        // Each call starts a new fetch, and the last successful one sets callback_param.
        StartCoroutine(GetCallBackParam(userId));
    }

    public void LogTutorial()
    {
        if (_isSkipLog)
        {
            return;
        }

        // The bool overload quotes bool.ToString, so this yields "is_success":"True".
        string param = CreateParam("is_success", true);
        LogData("complete_tutorial", param);
    }

    public void LogSection(int mainSectionNo, int dungeonId, string dungeonName, int dungeonCount)
    {
        if (_isSkipLog)
        {
            return;
        }
        //"section_type": 章节类型 0-剧情章节,1-精英副本,
        //"main_section_no": 主线章节编号 仅在0章节中是必填,
        //"section_name": 章节名称，字符串，最大长度 100 字节,
        //"section_id": 章节编号,
        //"section_sum": 章节总数,
        var param = new System.Collections.Generic.List<string>
        {
            CreateParam("section_type", "0"),
            CreateParam("main_section_no", mainSectionNo),
            CreateParam("section_name", dungeonName),
            CreateParam("section_id", dungeonId),
            CreateParam("section_sum", dungeonCount),
        };

        // The list overload joins these five fragments with commas into the body of the properties
        // object.
        LogData("complete_section", param);
    }

    public void LogQuest(int taskType, string taskId)
    {
        if (_isSkipLog)
        {
            return;
        }

        // Out-of-range types are pinned, so 5 becomes 3 and -1 becomes 0, and the result is sent
        // as a quoted string.
        taskType = Mathf.Clamp(taskType, 0, 3);
        var param = new System.Collections.Generic.List<string>
         {
             CreateParam("quest_type", taskType.ToString()),
             CreateParam("quest_id", taskId),
         };

        LogData("quest", param);
    }

    public void LogOpenShop(string shopId)
    {
        if (_isSkipLog)
        {
            return;
        }

        string param = CreateParam("shop_id", shopId);
        LogData("open_shop", param);
    }


    //param
    #region param
    string CreateParam(string name, int value)
    {
        // Ints stay unquoted, so ("section_id", 12) gives "section_id":12.
        return $"\"{name}\":{value}";
    }
    string CreateParam(string name, string value)
    {
        // Strings are inserted between quotes as they are, so ("shop_id", "s1") gives
        // "shop_id":"s1".
        return "\"" + name + "\":\"" + value + "\"";
    }
    string CreateParam(string name, bool value)
    {
        return $"\"{name}\":\"{value}\"";
    }
    #endregion
    //logData
    void LogData(string eventName, System.Collections.Generic.IEnumerable<string> eventData)
    {
        // For example, "quest_type":"2" and "quest_id":"t1" join into
        // "quest_type":"2","quest_id":"t1".
        LogData(eventName, string.Join(',', eventData));
    }

    void LogData(string eventName, string eventData)
    {
        StartCoroutine(SubmitByteDanceEvent(eventName, eventData));
    }


    IEnumerator SubmitByteDanceEvent(string eventName, string eventData)
    {
        // Drops the event outright if the callback fetch has not succeeded yet.
        if (!_isInit || string.IsNullOrEmpty(callback_param))
        {
            yield break;
        }

        // The event time is in whole seconds from the server clock, not the device clock.
        int timestamp = TimeManager.Instance.ServerTimeSecInt;

        //layout
        string sendText = $"{{\"event_type\": \"{eventName}\",\"context\": {{\"ad\": {{\"callback\": \"{callback_param}\"}}}},\"properties\": {{{eventData}}},\"timestamp\":{timestamp}}}";

        // The envelope places the joined fragments inside the properties braces and the fetched
        // parameter under context.ad.callback, then sends it as UTF-8 bytes.
        byte[] data = System.Text.Encoding.UTF8.GetBytes(sendText);
        UnityWebRequest request = new UnityWebRequest(post_url, "POST");
        request.uploadHandler = new UploadHandlerRaw(data);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        yield return request.SendWebRequest();
        // The response body is only read and parsed when debugPrint is on.
        if (request.error == null)
        {
            if (debugPrint)
            {
                string responseText = request.downloadHandler.text;
                try
                {
                    JsonData json = JsonMapper.ToObject(responseText);
                    Debug.LogFormat($"SubmitByteDanceEvent_{eventName}_{(int)json["code"]}_{(string)json["message"]}");
                }
                catch (Exception e)
                {
                    Debug.LogError("Err_SubmitByteDanceEvent:" + e);
                }
            }
        }
        else if (debugPrint)
        {
            Debug.LogError("Err_SubmitByteDanceEvent:" + request.error);
        }
    }
}
