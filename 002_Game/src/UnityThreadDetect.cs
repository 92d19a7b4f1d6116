/*
 * A background watchdog thread. AddFrame, called on the main thread each frame, bumps a counter
 * with Interlocked, and Detect samples that counter once a second, counting consecutive seconds
 * without change. Start does nothing while already running. Stop clears the flag, and the thread
 * exits after its current sleep.
 */
using System.Threading;

/// <summary>
/// 主线程卡顿检测：后台线程每秒检查一次帧计数，主线程超过 5 秒没有走帧时记录错误日志
/// </summary>
public static class UnityThreadDetect
{
    /// <summary>
    /// 判定卡死的秒数
    /// </summary>
    private const int BLOCK_SECONDS = 5;

    private static int _frameCount;
    private static Thread _thread;
    /// <summary>
    /// volatile so the detect thread sees Stop's write at its next loop check.
    /// </summary>
    private static volatile bool _isRunning;

    /// <summary>
    /// 开始检测
    /// </summary>
    public static void Start()
    {
        if (_isRunning)
        {
            return;
        }
        _isRunning = true;
        _thread = new Thread(Detect);
        _thread.IsBackground = true;
        _thread.Start();
    }

    /// <summary>
    /// 停止检测
    /// </summary>
    public static void Stop()
    {
        _isRunning = false;
        _thread = null;
    }

    /// <summary>
    /// 主线程每帧调用
    /// </summary>
    public static void AddFrame()
    {
        Interlocked.Increment(ref _frameCount);
    }

    private static void Detect()
    {
        int lastFrameCount = _frameCount;
        int blockSeconds = 0;
        while (_isRunning)
        {
            Thread.Sleep(1000);
            int frameCount = _frameCount;
            if (frameCount == lastFrameCount)
            {
                blockSeconds++;
                // Logs once per stall, at exactly the fifth unchanged sample; later samples log
                // nothing until frames move again and the count resets.
                if (blockSeconds == BLOCK_SECONDS)
                {
                    LGame.Logger.LogError($"主线程已 {BLOCK_SECONDS} 秒没有刷新");
                }
            }
            else
            {
                blockSeconds = 0;
                lastFrameCount = frameCount;
            }
        }
    }
}
