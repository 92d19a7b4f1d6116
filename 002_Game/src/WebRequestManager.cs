/*
 * Wraps UnityWebRequest.Get in a coroutine that polls isDone each frame against a 10-second limit.
 * Only one of onSuccess, onError or onTimeout fires, and the request is disposed in every case.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 网络/本地文件请求：完成、出错、超时分别回调
/// </summary>
public class WebRequestManager : MonoSingleton<WebRequestManager>
{
    /// <summary>
    /// 超时秒数
    /// </summary>
    public const float TIMEOUT = 10f;

    /// <summary>
    /// 请求一个地址；没有协议头的本地路径按文件读取
    /// </summary>
    public void Load(string path, Action<UnityWebRequest> onSuccess, Action<string> onError, Action onTimeout)
    {
        if (!path.Contains("://"))
        {
            path = "file://" + path;
        }
        StartCoroutine(CoLoad(path, onSuccess, onError, onTimeout));
    }

    private IEnumerator CoLoad(string url, Action<UnityWebRequest> onSuccess, Action<string> onError, Action onTimeout)
    {
        UnityWebRequest request = UnityWebRequest.Get(url);
        request.SendWebRequest();
        // realtimeSinceStartup ignores timeScale, so the timeout still runs while the game is
        // paused.
        float startTime = Time.realtimeSinceStartup;
        while (!request.isDone)
        {
            if (Time.realtimeSinceStartup - startTime > TIMEOUT)
            {
                request.Dispose();
                onTimeout?.Invoke();
                yield break;
            }
            yield return null;
        }
        if (string.IsNullOrEmpty(request.error))
        {
            // The request is disposed right after onSuccess returns, so its data must be read
            // inside the callback.
            onSuccess?.Invoke(request);
        }
        else
        {
            onError?.Invoke(request.error);
        }
        request.Dispose();
    }
}
