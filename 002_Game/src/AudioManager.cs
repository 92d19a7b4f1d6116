using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 音频管理类 用于 背景音乐播放 短暂音效播放 长音频播放
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    /// <summary>
    /// adMusic is kept apart from the effect pool. The pool only grows, and idle sources are reused
    /// rather than destroyed.
    /// </summary>
    private AudioEffect adMusic;
    private List<AudioEffect> adSoundList = new List<AudioEffect>();
    private float volMusic = 0.5f;
    private float volSound = 0.5f;
    private float minDistance = 1f;//最小距离音量保持最大 1米内
    private float maxDistance = 30f;//最大距离音量保持最小 30米后
    private string _curMusicPath;
    private Dictionary<string, AudioClip> _dictAudioClip = new Dictionary<string, AudioClip>();
    public override void Dispose()
    {
    }

    /// <summary>
    /// 声音可听最大距离
    /// </summary>
    public float MaxDistance
    {
        get { return maxDistance; }
    }

    private GameObject _objListener;

    public Transform AdListener
    {
        get { return _objListener.transform; }
    }

    protected override void Init()
    {
        // Saved volumes are read from PlayerPrefs, falling back to 0.5 on first run.
        volMusic = PlayerPrefs.GetFloat("volMusic", volMusic);
        volSound = PlayerPrefs.GetFloat("volSound", volSound);

        GameObject musicObj = new GameObject("objMusic");
        musicObj.transform.SetParent(transform);
        adMusic = musicObj.AddComponentWithLog<AudioEffect>();
        // Init makes the source 3D; PlayMusic's SetParm switches it to 2D before playing.
        adMusic.Init(volMusic, minDistance, maxDistance);

        _objListener = new GameObject("objListener");
        _objListener.transform.SetParent(transform);
        _objListener.AddComponentWithLog<AudioListener>();
    }

    /// <summary>
    /// A cached clip plays at once. Otherwise the clip loads asynchronously and the source stays
    /// marked in use until the callback. If two loads of one path overlap, the first result is
    /// cached.
    /// </summary>
    public void Play(AudioEffect adEff, string path, float delay, bool isCache)
    {
        if (_dictAudioClip.TryGetValue(path, out var clip))
        {
            adEff.Play(clip, delay);
        }
        else
        {
            adEff.SetIsUsing(true);
            ResourcesManager.Instance.LoadAsync<AudioClip>(path, (ac) =>
            {
                if (!_dictAudioClip.ContainsKey(path))
                {
                    _dictAudioClip.Add(path, ac);
                }
                // Stop clears the source's path, and a later request sets another one, so a
                // stopped or replaced request does not start when its clip arrives.
                if (adEff.IsSamePath(path))
                {
                    adEff.Play(ac, delay);
                }
                adEff.SetIsUsing(false);
            });
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="path">资源加载路径、资源名字</param>
    /// <param name="delay">延迟播放做 秒 0代表立即播放</param>
    /// <param name="isCache">是否持久化 不切换场景不销毁</param>
    /// <param name="isLoop">是否 循环播放</param>
    /// <param name="is3D">播放是否 3D效果  若不是则为 2D效果</param>
    /// <param name="pos">位置坐标 is3D有效</param>
    /// <param name="cb">声音播放完毕</param>
    public AudioEffect Play3DSound(string path, float delay, bool isCache, bool isLoop, bool is3D, Vector3 pos, Action cb = null, float speed = 1f)
    {
        // Returns null when the path is empty or sound is turned off in settings. The callback
        // then never runs, so callers must handle null.
        if (string.IsNullOrEmpty(path) || Singleton<SettingModel>.Instance.GetBoolApp(SystemType.Sound) == false)
        {
            return null;
        }
        //如果 是循环 并 有闲置的音源 可用 则 直接 使用
        for (int i = 0; i < adSoundList.Count; i++)
        {
            //如果 是循环 并 有闲置的的音源 可用 则 直接使用
            if (adSoundList[i].IsPlayFinish())
            {
                //播放完毕 则直接使用空余的
                adSoundList[i].SetParm(isLoop, is3D, pos, cb, path, speed);
                // The first idle source in list order is reused.
                Play(adSoundList[i], path, delay, isCache);
                return adSoundList[i];
            }
            else if (adSoundList[i].IsPlayIngClip(path))//如果正在播放 相同音效
            {
                // A looping request for a clip that already plays once turns that source into a
                // loop without restarting it. If the clip is already looping, or the request does
                // not loop, the scan goes on and may end by creating a new source.
                if (isLoop)//如果 是循环 那么如果由非循环的 则 重始设置 使用 
                {
                   
                    if (adSoundList[i].GetIsLoop() == false)
                    {
                        adSoundList[i].SetParm(isLoop, is3D, pos, cb, path, speed);
                        return adSoundList[i];
                    }
                }
            }
        }
        // No idle source, so a new one joins the pool with the current sound volume and distances.
        GameObject objSound = new GameObject("objSound");
        objSound.transform.SetParent(transform);
        AudioEffect adEff = objSound.AddComponentWithLog<AudioEffect>();
        adSoundList.Add(adEff);
        adEff.Init(volSound, minDistance, maxDistance);
        adEff.SetParm(isLoop, is3D, pos, cb, path, speed);
        Play(adEff, path, delay, isCache);
        return adEff;
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="path">资源加载路径、资源名字</param>
    /// <param name="delay">延迟播放做 秒 0代表立即播放</param>
    /// <param name="isCache">是否持久化 不切换场景不销毁</param>
    /// <param name="isLoop">是否 循环播放</param>
    /// <param name="cb">声音播放完毕</param>
    public AudioEffect Play2DSound(string path, float delay = 0f, bool isCache = true, bool isLoop = false, Action cb = null)
    {
        if (string.IsNullOrEmpty(path) || Singleton<SettingModel>.Instance.GetBoolApp(SystemType.Sound) == false)
        {
            return null;
        }
        return Play3DSound(path, delay, isCache, isLoop, false, UnityEngine.Vector3.zero, cb);
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="path"></param>
    /// <param name="delay"></param>
    /// <param name="isCache"></param>
    public AudioEffect PlayMusic(string path, float delay, bool isCache)
    {
        if (string.IsNullOrEmpty(path) || Singleton<SettingModel>.Instance.GetBoolApp(SystemType.Music) == false)
        {
            return null;
        }
        // The same path keeps playing without a restart. StopMusic and ClearCache reset the path
        // so the same track can start again.
        if (path.Equals(_curMusicPath))
        {
            return adMusic;
        }
        _curMusicPath = path;
        adMusic.SetParm(true, false, Vector3.zero, null, path);
        Play(adMusic, path, delay, isCache);
        return adMusic;
    }

    /// <summary>
    /// 停止背景音乐
    /// </summary>
    public void StopMusic()
    {
        adMusic.Stop();
        _curMusicPath = "";
    }

    /// <summary>
    /// 暂停背景音乐
    /// </summary>
    public void PauseMusic()
    {
        adMusic.Pause();
    }

    /// <summary>
    /// 恢复背景音乐
    /// </summary>
    public void ContinueMusic()
    {
        // Resumes the map's track if it is still on the source; otherwise starts it fresh.
        string path = Singleton<MapModel>.Instance.mapmeta.MusicId;
        if (adMusic.IsSamePath(path))
        {
            adMusic.Continue();
        }
        else
        {
            PlayMusic(path, 0, true);
        }
    }

    /// <summary>
    /// 设置音乐音量
    /// </summary>
    /// <param name="vol"></param>
    public void SetMusicVolume(float vol)
    {
        volMusic = vol;
        // Each call writes PlayerPrefs to disk, so the volume survives a restart.
        PlayerPrefs.SetFloat("volMusic", vol);
        PlayerPrefs.Save();
        adMusic.SetAudioVolumn(volMusic);
    }

    /// <summary>
    /// 设置音效音量
    /// </summary>
    /// <param name="vol"></param>
    public void SetSoundVolumn(float vol)
    {
        volSound = vol;
        PlayerPrefs.SetFloat("volSound", vol);
        PlayerPrefs.Save();
        for (int i = 0; i < adSoundList.Count; i++)
        {
            adSoundList[i].SetAudioVolumn(volSound);
        }
    }

    /// <summary>
    /// 设置音效 最大距离
    /// </summary>
    /// <param name="maxDis"></param>
    public void SetMaxDistance(float maxDis)
    {
        // Only pooled effects get the new distance; the music source keeps its own.
        maxDistance = maxDis;
        for (int i = 0; i < adSoundList.Count; i++)
        {
            adSoundList[i].SetMaxDistance(maxDistance);
        }
    }

    /// <summary>
    /// 设置音效 最大音量时的 最小距离 距离小于该值 都会以最大音量播放
    /// </summary>
    /// <param name="minDis"></param>
    public void SetMinDistance(float minDis)
    {
        minDistance = minDis;
        for (int i = 0; i < adSoundList.Count; i++)
        {
            adSoundList[i].SetMinDistance(minDistance);
        }
    }


    /// <summary>
    /// 获取音乐音量
    /// </summary>
    /// <returns></returns>
    public float GetMusicVolume()
    {
        return volMusic;
    }

    /// <summary>
    /// 获取音效音量
    /// </summary>
    /// <returns></returns>
    public float GetSoundVolume()
    {
        return volSound;
    }

    /// <summary>
    /// 清除资源
    /// </summary>
    public void ClearCache()
    {
        adMusic.Stop();
        _curMusicPath = "";
        for (int i = 0; i < adSoundList.Count; i++)
        {
            adSoundList[i].Stop();
        }
        // Sources are stopped first, then the clip references are dropped. Later plays load the
        // clips again.
        _dictAudioClip.Clear();
    }
    /// <summary>
    /// 播放界面开启或者关闭声音
    /// </summary>
    public void PlayWindowOpenOrClose()
    {
        Play2DSound("Audio/ui/win_open.wav",0,true,false,null);
    }


    public void ResetListenerParent(Vector3 localPos)
    {
        // Moves the listener back under the manager; SetListenerPos then positions it relative to
        // whatever parent it has.
        _objListener.transform.parent = transform;
        _objListener.transform.localPosition = localPos;
    }

    public void SetListenerPos(Vector3 pos)
    {
        _objListener.transform.localPosition = pos;
    }
}
