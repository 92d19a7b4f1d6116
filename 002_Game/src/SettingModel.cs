/*
 * Keeps player settings as string values keyed by SystemType in two tables. One table is saved
 * through ClientDataManager's GetString/SetString and the other through its App variants, both
 * under the same key string. Init seeds defaults for both tables, overlays the saved app values
 * and applies sound and anti-aliasing; the other table only takes saved values when LoadData is
 * called. Readers convert the strings to bools (exactly "1") or ints, and each changed value
 * rewrites its whole table. A per-frame FPS sampler watches for a sustained low frame rate and can
 * offer once to lower the quality level.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Rendering;
using FairyGUI;

public class SettingModel : Singleton<SettingModel>
{
    readonly string System_Key = "System_Key";
    /// <summary>
    /// Settings saved through ClientDataManager.GetString/SetString; LoadData resets this table to
    /// the InitData defaults before overlaying the saved string.
    /// </summary>
    Dictionary<int, string> _systemData = new Dictionary<int, string>();
    /// <summary>
    /// Settings saved through the App variants of ClientDataManager; SetValueApp can add keys that
    /// InitDataApp did not seed.
    /// </summary>
    Dictionary<int, string> _systemDataApp = new Dictionary<int, string>();

    public override void Init()
    {
        // Defaults are seeded before LoadDataApp so saved values overwrite them, and keys missing
        // from the save keep their defaults.
        InitData();
        InitDataApp();
        LoadDataApp();

        // UpdateFps runs on every update tick from here on.
        Timers.inst.AddUpdate(UpdateFps);
    }

    int _frameCount = 0;
    float _timePassed = 0;
    float _FPS = 0;
    /// <summary>
    /// Set once the low-FPS prompt has been triggered; nothing in this class clears it, so the
    /// prompt fires at most once per instance.
    /// </summary>
    bool _isShowCheck = false;
    /// <summary>
    /// Counts consecutive one-second samples below 20 FPS.
    /// </summary>
    int _frameLowCount = 0; 
    void UpdateFps(object param)
    {
        _frameCount++;
        _timePassed += Time.unscaledDeltaTime;
        // FPS is averaged over windows of at least one second of unscaled time; for example, 45
        // frames in 1.02 s gives about 44.1.
        if (_timePassed >= 1.0f)
        {
            _FPS = _frameCount / _timePassed;
            _timePassed = 0;
            _frameCount = 0;
            // The streak is reset while the prompt has already fired, the player is outside the
            // game, a scene is loading or quality is already 0, so only low samples taken during
            // normal play count.
            if (_isShowCheck || !HallConnector.isEnterGame
                || MonoSingleton<LoadSceneManager>.Instance.isLoading
                || GetNumberApp(SystemType.Quality) == 0)
            {
                _frameLowCount = 0;
                return;
            }
            if (_FPS < 20)
            {
                _frameLowCount++;
                // Ten consecutive low windows, roughly ten seconds under 20 FPS, trigger the
                // prompt; any window at 20 or above resets the streak.
                if (_frameLowCount >= 10)
                {
                    _isShowCheck = true;
                    var quality = GetNumberApp(SystemType.Quality);
                    // The prompt offers one step down, from level 2 to 1 or from 1 to 0; for any
                    // other value _isShowCheck is still set but nothing is shown.
                    if (quality == 2)
                    {
                        Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("Setting_1"), () =>
                        {
                            // Runs only if the player confirms; SetQuality then applies and saves
                            // the new level.
                            SetQuality(1);
                        }, null);
                    }
                    else if (quality == 1)
                    {
                        Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("Setting_2"), () =>
                        {
                            SetQuality(0);
                        }, null);
                    }
                }
            }
            else
            {
                _frameLowCount = 0;
            }
        }
    }

    public override void Dispose()
    {
    }

    /// <summary>
    /// Clears and refills the non-App table with its defaults; GetValue and SetValue index this
    /// table directly, so only these keys can be read or changed through them.
    /// </summary>
    void InitData()
    {
        _systemData.Clear();
        _systemData[(int)SystemType.CrossServerChat] = "1";
        _systemData[(int)SystemType.GuildChat] = "1";
        _systemData[(int)SystemType.WarChat] = "1";
        _systemData[(int)SystemType.Action] = "1";
        _systemData[(int)SystemType.Joystick] = "1";
        _systemData[(int)SystemType.LockJoystick] = "0";
        _systemData[(int)SystemType.SkillConfig] = "1";
        _systemData[(int)SystemType.AutoSelect] = "1";
        _systemData[(int)SystemType.AutoChat] = "1";
        _systemData[(int)SystemType.AutoTop] = "1";
        _systemData[(int)SystemType.AutoSpear] = "1";
        _systemData[(int)SystemType.AutoReBirth] = "0";
        _systemData[(int)SystemType.PlayerName] = "0";
        _systemData[(int)SystemType.PlayerModel] = "1";
        _systemData[(int)SystemType.ShowTitle] = "1";
        _systemData[(int)SystemType.MonsterName] = "1";
        _systemData[(int)SystemType.Hierarchy] = "1";
        _systemData[(int)SystemType.HidePet] = "1";
        _systemData[(int)SystemType.AutoRide] = "0";
        _systemData[(int)SystemType.DungeonPrepare] = "0";
        _systemData[(int)SystemType.IgnoreRecruitInvite] = "0";
        _systemData[(int)SystemType.OpenShake] = "0";
        _systemData[(int)SystemType.AutoAcceptTeamInvit] = "0";
        _systemData[(int)SystemType.SwitchTarget] = "0";
        _systemData[(int)SystemType.EquipTipsNoPopup] = "0";
    }

    void InitDataApp()
    {
        _systemDataApp.Clear();
        _systemDataApp[(int)SystemType.Sound] = "1";
        _systemDataApp[(int)SystemType.Music] = "1";
        _systemDataApp[(int)SystemType.TeamVoice] = "0";
        _systemDataApp[(int)SystemType.AntiAliasing] = "1";
        _systemDataApp[(int)SystemType.Shadow] = "1";
        var mem = SystemInfo.systemMemorySize;
        Logger.LogDebug($"systemMemorySize:{mem}");
        // SystemInfo.systemMemorySize is in megabytes, so devices reporting 1 to 4096 MB default
        // to quality 0 and all others, including a reported 0, default to 1; for example, 3072
        // gives 0 and 6144 gives 1.
        if (mem > 0 && mem <= 4 * 1024)
        {
            _systemDataApp[(int)SystemType.Quality] = "0";
        }
        else
        {
            _systemDataApp[(int)SystemType.Quality] = "1";
        }
        _systemDataApp[(int)SystemType.FrameRate] = "0";
        _systemDataApp[(int)SystemType.Effect] = "1";
        _systemDataApp[(int)SystemType.PlayerLimit] = "10";
        _systemDataApp[(int)SystemType.PriorityModel] = "0";
        _systemDataApp[(int)SystemType.SmartRotation] = "1";
        _systemDataApp[(int)SystemType.SameModel] = "7";
        _systemDataApp[(int)SystemType.AutoPickEquip] = "0";
        _systemDataApp[(int)SystemType.AutoSmittyEquip] = "0";
        _systemDataApp[(int)SystemType.EquipPush] = "0";
        _systemDataApp[(int)SystemType.AutoDailyTask] = "0";
    }

    public void LoadDataApp()
    {
        // An empty or missing save leaves the defaults untouched.
        string str = Singleton<ClientDataManager>.Instance.GetStringApp(System_Key, "");
        if (!string.IsNullOrEmpty(str))
            ParseData(_systemDataApp, str);
        // Only sound volume and anti-aliasing are applied here; the stored quality level is not
        // passed to SetQuality.
        Stage.inst.soundVolume = GetBoolApp(SystemType.Sound) ? 1 : 0;
        ScriptableRendererExtension.OpenAntiAliasing(GetBoolApp(SystemType.AntiAliasing));
    }

    public void LoadData()
    {
        // Resetting first makes keys absent from the saved string fall back to defaults instead of
        // keeping values from an earlier load.
        InitData();

        string str = Singleton<ClientDataManager>.Instance.GetString(System_Key, "");
        if(!string.IsNullOrEmpty(str))
            ParseData(_systemData, str);
    }
    /// <summary>
    /// Parses the "key:value;" format written by BuildSaveStr into the dictionary, overwriting
    /// existing keys; for example, "5:1;12:0;" splits into "5:1", "12:0" and a trailing empty
    /// piece, which the empty check skips.
    /// </summary>
    void ParseData(Dictionary<int, string> _dataDic, string data)
    {
        string[] strs = data.Split(';');
        foreach (var s in strs)
        {
            string[] ss = s.Split(':');
            if (!string.IsNullOrEmpty(ss[0]))
                _dataDic[Convert.ToInt32(ss[0])] = ss[1];
        }
    }
    /// <summary>
    /// Writes every entry as key, ':', value, ';', so a non-empty table always produces a string
    /// ending in a separator.
    /// </summary>
    string BuildSaveStr(Dictionary<int, string> dataDic)
    {
        StringBuilder sb = new StringBuilder();
        foreach (var sd in dataDic)
        {
            sb.Append(sd.Key);
            sb.Append(':');
            sb.Append(sd.Value);
            sb.Append(';');
        }
        return sb.ToString();
    }

    void SaveSystemDataApp()
    {
        string value = BuildSaveStr(_systemDataApp);
        Singleton<ClientDataManager>.Instance.SetStringApp(System_Key, value);
    }

    void SaveSystemData()
    {
        string value = BuildSaveStr(_systemData);
        Singleton<ClientDataManager>.Instance.SetString(System_Key, value);
    }

    public bool GetBool(SystemType sysType)
    {
        string value = GetValue(sysType);
        // Only the exact string "1" counts as true; any other stored value reads as false.
        return value == "1";
    }

    public void SetBool(SystemType sysType, bool value)
    {
        if(value)
            SetValue(sysType, "1");
        else
            SetValue(sysType, "0");
    }

    public bool GetBoolApp(SystemType sysType)
    {
        string value = GetValueApp(sysType);
        return value == "1";
    }

    public void SetBoolApp(SystemType sysType, bool value)
    {
        if (value)
            SetValueApp(sysType, "1");
        else
            SetValueApp(sysType, "0");
    }

    public int GetNumber(SystemType sysType)
    {
        // Convert.ToInt32 parses the stored string, so a non-integer value throws a
        // FormatException.
        return Convert.ToInt32(GetValue(sysType));
    }

    public void SetNumber(SystemType sysType, int value)
    {
        SetValue(sysType, value.ToString());
    }

    public int GetNumberApp(SystemType sysType)
    {
        return Convert.ToInt32(GetValueApp(sysType));
    }

    public void SetPriorityModelApp(SystemType sysType, int value)
    {
        SetValueApp(sysType, value.ToString());
    }

    public int GetPriorityModelApp(SystemType sysType)
    {
        return Convert.ToInt32(GetValueApp(sysType));
    }

    public void SetNumberApp(SystemType sysType, int value)
    {
        SetValueApp(sysType, value.ToString());
    }

    public string GetValue(SystemType sysType)
    {
        // Uses the indexer, so a key not seeded by InitData throws KeyNotFoundException.
        return _systemData[(int)sysType];
    }

    public string GetValueApp(SystemType sysType)
    {
        return _systemDataApp[(int)sysType];
    }

    public void SetValue(SystemType sysType, string value)
    {
        // An unchanged value returns early, which skips both the side effects and the save; the
        // indexer also requires the key to exist.
        if (_systemData[(int)sysType] == value)
            return;
        _systemData[(int)sysType] = value;

        //检查设置            
        if (sysType == SystemType.PlayerName)
        {
            UpdatePlayerName();
        }
        else if(sysType == SystemType.PlayerModel)
        {
            UpdatePlayerModel();
        }
        else if(sysType == SystemType.LockJoystick)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.JoyStickChange);
        }
        else if(sysType == SystemType.ShowTitle)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.SettingShowTitleChanged);
        }
        // The whole table is saved after every change.
        SaveSystemData();
    }

    public void SetValueApp(SystemType sysType, string value)
    {
        // Unlike SetValue, a missing key is added here rather than throwing.
        if (_systemDataApp.ContainsKey((int)sysType) && _systemDataApp[(int)sysType] == value)
            return;
        _systemDataApp[(int)sysType] = value;
        SaveSystemDataApp();
    }

    public void SetQuality(int quality)
    {
        // The second argument tells Unity to apply expensive changes, such as anti-aliasing, along
        // with the level.
        QualitySettings.SetQualityLevel(quality, true);
        SetNumberApp(SystemType.Quality, quality);
        // Reapplies the stored anti-aliasing choice after the quality level switch.
        ScriptableRendererExtension.OpenAntiAliasing(GetBoolApp(SystemType.AntiAliasing));
        GlobalKeyword low = GlobalKeyword.Create("QUALITY_LOW");
        // The shader keywords mirror the level: 0 enables QUALITY_LOW, 2 enables QUALITY_HIGH, and
        // 1 leaves both off.
        Shader.SetKeyword(low, quality == 0);
        GlobalKeyword high = GlobalKeyword.Create("QUALITY_HIGH");
        Shader.SetKeyword(high, quality == 2);
    }

    public bool IsShowPlayerName()
    {
        return GetValue(SystemType.PlayerName) == "1";
    }

    public bool IsPlayerModel()
    {
        return GetValue(SystemType.PlayerModel) == "1";
    }

    void UpdatePlayerName()
    {
    }

    void UpdatePlayerModel()
    {
    }

    /// <summary>
    /// 检查是否禁用同屏人物(true 禁用)
    /// </summary>
    /// <param name="entity"></param>
    /// <param name="needSameModel"></param>
    /// <param name="isDontCheckEntity"></param>
    /// <returns></returns>
    public bool IsSameModelBan(Entity entity = null, EnumSameMode needSameModel = EnumSameMode.Normal, bool isDontCheckEntity = false)
    {
        bool isBan = false;
        int currentModel = GetNumberApp(SystemType.SameModel);
        // Heroes are never banned unless isDontCheckEntity is set; a null entity is treated like a
        // non-hero.
        if (isDontCheckEntity || entity == null || !entity.isHero)
        {
            //显示模式（增援:8+1,猛攻:4+1,强化:2+1,显示:1,禁止显示:0）
            if (currentModel != 0)
            {
                // A stored SameModel of 0 skips both checks and never bans. On ordinary
                // multi-player maps the entity is banned when the stored value is at least
                // needSameModel's numeric value, so the default of 7 bans any mode whose value is
                // 7 or below.
                if (Singleton<MapModel>.Instance.IsMultiPlayerMap())
                {
                    isBan = currentModel >= (int)needSameModel;
                }
                else if (Singleton<MapModel>.Instance.IsMultiPlayerExMap())
                {
                    // On the Ex multi-player maps a Reinforce request is compared as Acme instead;
                    // on maps that are neither kind nothing is banned.
                    if (needSameModel == EnumSameMode.Reinforce)
                    {
                        needSameModel = EnumSameMode.Acme;
                    }
                    isBan = currentModel >= (int)needSameModel;
                }
            }
        } 
        return isBan;
    }
}
