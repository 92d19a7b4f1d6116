/*
 * Runs work on the .NET thread pool, logging any exception it throws, and hands actions back to
 * Unity's main thread. RunMainThread appends to a locked list from any thread. Update then moves
 * that list into _runningActions under the lock and runs the actions after releasing it.
 */
using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// 线程调度：RunThread 在线程池执行，RunMainThread 交回主线程在下一帧 Update 执行
/// </summary>
public class ThreadManager : MonoSingleton<ThreadManager>
{
    private readonly List<Action> _mainThreadActions = new List<Action>();
    private readonly List<Action> _runningActions = new List<Action>();

    /// <summary>
    /// 在线程池执行
    /// </summary>
    public void RunThread(Action action)
    {
        ThreadPool.QueueUserWorkItem(_ =>
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                LGame.Logger.LogError("线程执行异常:" + e);
            }
        });
    }

    /// <summary>
    /// 交回主线程执行（可在任意线程调用）
    /// </summary>
    public void RunMainThread(Action action)
    {
        lock (_mainThreadActions)
        {
            _mainThreadActions.Add(action);
        }
    }

    private void Update()
    {
        lock (_mainThreadActions)
        {
            // Copying under the lock and running afterwards keeps other threads from blocking
            // while actions run; an action queued during the loop waits for the next frame.
            _runningActions.AddRange(_mainThreadActions);
            _mainThreadActions.Clear();
        }
        for (int i = 0; i < _runningActions.Count; i++)
        {
            _runningActions[i]();
        }
        _runningActions.Clear();
    }
}
