using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// http请求的数据包
/// </summary>
public class HttpInfo
{
    /// <summary>
    /// 请求的url
    /// </summary>
    public string url;
    /// <summary>
    /// 请求类型
    /// </summary>
    public HTTP_TYPE type;

    /// <summary>
    /// 字典形式的表单数据
    /// </summary>
    public Dictionary<string, string> formData;

    /// <summary>
    /// 请求超时时间
    /// </summary>
    public float timeOut = 10;

    /// <summary>
    /// byte形式的表单数据
    /// </summary>
    public byte[] byteData;

    /// <summary>
    /// 回调指向 WWW 类型的接收数据的委托函数
    /// </summary>
    public Action<WWW> callbackDel;
}
