/*
 * Wraps one AudioSource as a reusable sound slot that knows whether it is idle, paused or waiting
 * for a clip, and fires a one-shot callback when playback ends. Init must run first because it
 * creates the source that most other methods use without a null check. SetParm arms a new request
 * by clearing isFinish and storing the callback and path. Play then starts the clip, and Update
 * polls isPlaying to notice the end. _isUsing marks a slot whose clip is still loading, so it is
 * neither finished nor free during that gap. Stop resets the slot so it can be picked again.
 */
using UnityEngine;
using System;
/// <summary>
/// 音效
/// </summary>
public class AudioEffect : MonoBehaviour
{
    /// <summary>
    /// Created once in Init and reused by every later request.
    /// </summary>
    private AudioSource adSource;
    private Action cBackFinish;//音效结束 回调
    /// <summary>
    /// Starts true so a new component counts as free until SetParm arms it.
    /// </summary>
    private bool isFinish = true;
    private bool isPause = false;
    private string _curPath;
    private bool _isUsing;

    private void Update()
    {
        // A paused source also reports isPlaying false, and a slot still loading its clip has not
        // started yet, so both are excluded to avoid firing the callback early.
        if (!isFinish && !isPause && !_isUsing && adSource != null && !adSource.isPlaying)
        {
            isFinish = true;
            cBackFinish?.Invoke();
            // Clearing the callback keeps it one-shot; a later poll cannot invoke it again.
            cBackFinish = null;
        }
    }

    /// <summary>
    /// 初始化音量
    /// </summary>
    /// <param name="volume"></param>
    public void Init(float volume, float minDistance, float maxDistance)
    {
        if (adSource == null)
        {
            adSource = gameObject.AddComponentWithLog<AudioSource>();
            adSource.playOnAwake = false;
        }
        // SetParm overrides this blend for each request, so Init only sets the starting value.
        adSource.spatialBlend = 1f;
        adSource.volume = volume;
        //最小声音距离
        adSource.minDistance = minDistance;
        //最大声音距离
        adSource.maxDistance = maxDistance;
        //声音衰减模式
        adSource.rolloffMode = AudioRolloffMode.Linear;
    }

    public void SetParm(bool isLoop, bool is3D, Vector3 pos, Action cbFinish, string path, float speed = 1f)
    {
        isFinish = false;
        cBackFinish = cbFinish;
        transform.position = pos;
        adSource.loop = isLoop;
        // 1 makes the sound fully positional at pos, and 0 plays it flat with no distance falloff.
        adSource.spatialBlend = is3D ? 1 : 0;
        // Kept for IsSamePath and IsPlayIngClip, which match a pending load or repeat request to
        // this slot.
        _curPath = path;
        // Pitch scales speed and pitch together, so 2 plays a clip twice as fast and an octave
        // higher.
        adSource.pitch = speed;
    }

    /// <summary>
    /// 设置 声音可听最大距离
    /// </summary>
    /// <param name="maxDistance"></param>
    public void SetMaxDistance(float maxDistance)
    {
        adSource.maxDistance = maxDistance;
    }

    /// <summary>
    /// 设置 声音最大音量时的 最小距离 距离小于该值 都会以最大音量播放
    /// </summary>
    /// <param name="minDistance"></param>
    public void SetMinDistance(float minDistance)
    {
        adSource.minDistance = minDistance;
    }

    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="delay"></param>
    public void Play(AudioClip clip, float delay)
    {
        adSource.clip = clip;
        adSource.PlayDelayed(delay);
    }

    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
        if (adSource)
        {
            adSource.Stop();
            // Marks the slot finished without invoking the callback; the stored callback stays
            // until the next SetParm replaces it.
            adSource.clip = null;
        }
        _curPath = null;
        isPause = false;
        isFinish = true;
    }

    /// <summary>
    /// 停止循环
    /// </summary>
    public void StopLoop()
    {
        if (!!adSource)
        {
            adSource.loop = false;
        }
    }

    /// <summary>
    /// 设置音量
    /// </summary>
    /// <param name="vol"></param>
    public void SetAudioVolumn(float vol)
    {
        adSource.volume = vol;
    }

    /// <summary>
    /// 暂停播放
    /// </summary>
    public void Pause()
    {
        // Pausing an idle source would leave isPause stuck true and block the finish check, so it
        // only happens while playing.
        if (adSource.isPlaying)
        {
            adSource.Pause();
            isPause = true;
        }
    }

    /// <summary>
    /// 继续播放
    /// </summary>
    public void Continue()
    {
        isPause = false;
        adSource.Play();
    }

    /// <summary>
    /// 是否播放完毕
    /// </summary>
    /// <returns></returns>
    public bool IsPlayFinish()
    {
        // A slot that is finished but still waiting on a load is not offered for reuse.
        return isFinish && !_isUsing;
    }

    /// <summary>
    /// 是否在播放指定音效
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public bool IsPlayIngClip(string path)
    {
        return adSource.isPlaying && _curPath == path;
    }

    /// <summary>
    /// 是否是同一个音频地址
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public bool IsSamePath(string path)
    {
        // A null path, as left by Stop, never matches, so a late-arriving load for a stopped slot
        // does not play.
        return _curPath != null && _curPath.Equals(path);
    }

    public void SetPos(Vector3 pos)
    {
        transform.position = pos;
    }

    public bool GetIsLoop()
    {
        return adSource.loop;
    }

    public void SetIsLoop(bool isLoop)
    {
        if (!!adSource)
        {
            adSource.loop = isLoop;
        }
    }

    /// <summary>
    /// 设置音频正在使用状态
    /// </summary>
    /// <param name="isUsing"></param>
    public void SetIsUsing(bool isUsing)
    {
        _isUsing = isUsing;
    }
}
