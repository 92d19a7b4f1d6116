///<summary>
///功 能： GM模型
///文 件： GMModel.cs
///版 本： V1.0
///</summary>
using System.Collections.Generic;

/// <summary>
/// GM模型
/// </summary>
public class GMModel : Singleton<GMModel>
{
    private const int MAX_LOG_COUNT = 100;
    /// <summary>
    /// Main log buffer. AddMsg trims only this list to MAX_LOG_COUNT, so its size never grows past
    /// 100; the error list below is not trimmed by AddMsg.
    /// </summary>
    private List<string> _listLog = new List<string>();
    /// <summary>
    /// Error messages are written here and also to _listLog, so an error shows up in both views.
    /// </summary>
    private List<string> _listLogError = new List<string>();
    /// <summary>
    /// Loaded from GMDB on first access by GetGMMetaCount or GetGMMetaByIndex, and queried again
    /// whenever it is still null or empty.
    /// </summary>
    private List<IMeta> _listGMMeta;
    
    public bool isGetItemByClick;

    /// <summary>
    /// 清空所有
    /// </summary>
    public void Clear()
    {
        _listLog.Clear();
        // Each list has its own UI event, so the general log is refreshed here and ClearError then
        // refreshes the error view.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GM_UpdateLog);

        ClearError();
    }

    /// <summary>
    /// 清空错误日志
    /// </summary>
    public void ClearError()
    {
        _listLogError.Clear();
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GM_UpdateLogError);
    }

    /// <summary>
    /// 添加日志
    /// </summary>
    public void AddMsg(string msg, bool isError)
    {
        // When the log is full the oldest entry is dropped first; for example, with 100 entries
        // stored the 101st message removes index 0, so the count stays at 100.
        if (_listLog.Count >= MAX_LOG_COUNT)
        {
            _listLog.RemoveAt(0);
        }
        _listLog.Add(msg);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GM_UpdateLog);

        if (isError)
        {
            _listLogError.Add(msg);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GM_UpdateLogError);
        }
    }

    /// <summary>
    /// 返回日志数量
    /// </summary>
    public int GetMsgCount()
    {
        return _listLog.Count;
    }

    /// <summary>
    /// 获取日志文本
    /// </summary>
    public string GetMsgTextByIndex(int index)
    {
        // An index that is negative or past the end gives an empty string instead of an exception.
        if (_listLog.Count > index && index >= 0)
        {
            return _listLog[index];
        }
        return "";
    }
    
    /// <summary>
    /// 返回错误日志数量
    /// </summary>
    public int GetErrorMsgCount()
    {
        return _listLogError.Count;
    }

    /// <summary>
    /// 获取错误日志文本
    /// </summary>
    public string GetErrorMsgTextByIndex(int index)
    {
        if (_listLogError.Count > index && index >= 0)
        {
            return _listLogError[index];
        }
        return "";
    }

    public int GetGMMetaCount()
    {
        // Until GMDB returns rows, every call runs the query again.
        if (_listGMMeta == null || _listGMMeta.Count == 0)
        {
            _listGMMeta = Singleton<DaoManager>.Instance.QueryAll(DBName.GMDB);
        }
        
        return _listGMMeta.Count;
    }
    
    public GMMeta GetGMMetaByIndex(int index)
    {
        if (_listGMMeta == null || _listGMMeta.Count == 0)
        {
            _listGMMeta = Singleton<DaoManager>.Instance.QueryAll(DBName.GMDB);
        }

        // Unlike the log getters, this index is not range-checked, so callers should keep it below
        // GetGMMetaCount(); the as cast gives null for an entry that is not a GMMeta.
        return _listGMMeta[index] as GMMeta;
    }
    
    public override void Dispose()
    {
    }
}
