/*
 * Counts named function calls per frame and keeps two snapshots: the frame in progress and the one
 * before it. AddFrame advances the frame counter and rotates the snapshots, Begin records one call
 * into the current snapshot, and OutString formats both as text. The two snapshot fields and their
 * call lists are read and changed only inside the shared lock.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 钩子工具
/// </summary>
public static class HookUtils
{
    /// <summary>
    /// Guards both snapshot references and their call lists across AddFrame, Begin and OutString.
    /// </summary>
    static readonly object _locker = new object();

    /// <summary>
    /// Starts at 0, so a snapshot that Begin creates before any AddFrame is tagged frame 0.
    /// </summary>
    static long _frame = 0;
    static HookInfo _lastHookInfo;
    static HookInfo _curHookInfo;

    /// <summary>
    /// 帧数+1
    /// </summary>
    public static void AddFrame()
    {
        _frame++;
        lock (_locker)
        {
            // The finished frame becomes the previous one and the older previous snapshot is
            // dropped, so at most two frames are kept.
            _lastHookInfo = _curHookInfo;

            _curHookInfo = new HookInfo();
            _curHookInfo.frame = _frame;
        }
    }

    /// <summary>
    /// 获取帧数
    /// </summary>
    /// <returns></returns>
    public static long GetFrame()
    {
        return _frame;
    }

    /// <summary>
    /// 开始方法执行
    /// </summary>
    public static void Begin(string funcName)
    {
        lock (_locker)
        {
            // Begin can run before the first AddFrame, when no snapshot exists yet, so one is
            // created on demand with the current frame number.
            if (_curHookInfo == null)
            {
                _curHookInfo = new HookInfo();
                _curHookInfo.frame = _frame;
            }

            bool hasFunc = false;
            for (int i = 0; i < _curHookInfo.listFuncInfo.Count; i++)
            {
                if (_curHookInfo.listFuncInfo[i].name == funcName)
                {
                    _curHookInfo.listFuncInfo[i].count++;
                    // Appending the entry and then removing its old slot moves it to the end, so
                    // the list runs from least to most recently called: [A,B,C] with Begin("A")
                    // becomes [A,B,C,A], then [B,C,A], with A's count one higher.
                    _curHookInfo.listFuncInfo.Add(_curHookInfo.listFuncInfo[i]);
                    _curHookInfo.listFuncInfo.RemoveAt(i);
                    hasFunc = true;
                    break;
                }
            }

            // A name seen for the first time in this frame is appended with count 1.
            if (!hasFunc)
            {
                FuncInfo funcInfo = new FuncInfo();
                funcInfo.name = funcName;
                funcInfo.count = 1;
                _curHookInfo.listFuncInfo.Add(funcInfo);
            }
        }
    }

    /// <summary>
    /// 输出字符串
    /// </summary>
    public static string OutString()
    {
        lock (_locker)
        {
            StringBuilder sb = new StringBuilder();
            // Each snapshot present prints a header with its frame number and one "name  count"
            // line per entry; with neither snapshot the result is an empty string.
            if (_lastHookInfo != null)
            {
                sb.Append("上一帧(").Append(_lastHookInfo.frame).Append(")\n");
                for (int i = 0; i < _lastHookInfo.listFuncInfo.Count; i++)
                {
                    sb.Append(_lastHookInfo.listFuncInfo[i].name).Append("  ").Append(_lastHookInfo.listFuncInfo[i].count).Append("\n");
                }
            }
            if (_curHookInfo != null)
            {
                sb.Append("当前帧(").Append(_curHookInfo.frame).Append(")\n");
                for (int i = 0; i < _curHookInfo.listFuncInfo.Count; i++)
                {
                    sb.Append(_curHookInfo.listFuncInfo[i].name).Append("  ").Append(_curHookInfo.listFuncInfo[i].count).Append("\n");
                }
            }
            return sb.ToString();
        }
    }
    /// <summary>
    /// 方法信息
    /// </summary>
    class FuncInfo
    {
        public string name;
        public uint count;
    }
    /// <summary>
    /// 钩子信息
    /// </summary>
    class HookInfo
    {
        public long frame;
        public List<FuncInfo> listFuncInfo = new List<FuncInfo>();
    }
}
