/*
 * Drives the graphics and performance tab. Combo boxes, toggles, a player-limit slider and a
 * three-item priority list write their choices into SettingModel's app-level store; quality, frame
 * rate and anti-aliasing are also applied to Unity at once. OnInitUIMid resolves the controls,
 * OnCreate fills in items and handlers and restores the priority list selection, and OnShow calls
 * UpdateUI to load saved values. The far-view toggle goes through a confirm dialog that leads to a
 * character change. Its state is also kept in the "SettingFarClip" PlayerPrefs key, where 2 means
 * off.
 */
using FairyGUI;
using LGame;
using UnityEngine;
using UnityEngine.Rendering;

// 质量性能
public class SettingQualitySubView : UISubViewBase
{
    private MidSettingQualitySubView _uiMid;

    /// <summary>
    /// Fill image inside the player-limit slider, kept in step with the slider as its value divided
    /// by max.
    /// </summary>
    private GImage _progressPlayerLimit;
    private GComboBox _comboBoxQuality;           // 画面质量
    private GButton _btnAntiAliasing;             // 抗锯齿
    private GButton _btnSight;                    // 远景
    private GComboBox _comboBoxFrame;             // 帧数上限
    private GComboBox _comboBoxEffect;            // 技能特效
    private GComboBox _comboBoxSameModel;         // 同模型优先级

    public override void OnInitUIMid()
    {
        _uiMid = new MidSettingQualitySubView(view);

        _progressPlayerLimit = _uiMid.sliderPlayerLimit.GetChild("progress").asImage;
        _comboBoxQuality = _uiMid.labQuality.GetChild("comboBox").asComboBox;  //画面质量 
        _btnAntiAliasing = _uiMid.labAntiAliasing.GetChild("btnToggle").asButton;
        _btnSight = _uiMid.labSight.GetChild("btnToggle").asButton;
        _comboBoxFrame = _uiMid.labFrame.GetChild("comboBox").asComboBox;      //帧数上限
        _comboBoxEffect = _uiMid.labEffect.GetChild("comboBox").asComboBox;    //技能特效
        _comboBoxSameModel = _uiMid.labSameModel.GetChild("comboBox").asComboBox;    //同模型优先级
    }

    public override void OnCreate(object obj = null)
    {
        // 画面质量
        _comboBoxQuality.items = new string[] { LanguageManager.Get("Setting_16"), LanguageManager.Get("Setting_17"), LanguageManager.Get("Setting_18") };
        _comboBoxQuality.values = new string[] { "0", "1", "2" };
        _comboBoxQuality.onChanged.Set(OnComboBoxQualityChanged);

        _btnAntiAliasing.onClick.Set(OnClickAntiAliasing);

        // 远景
        _btnSight.onClick.Set(OnClickFarClip);

        // 帧数上限
        _comboBoxFrame.items = new string[] { LanguageManager.Get("Setting_16"), LanguageManager.Get("Setting_17"), LanguageManager.Get("Setting_18") };
        _comboBoxFrame.values = new string[] { "0", "1", "2" };
        _comboBoxFrame.onChanged.Set(OnComboBoxFrameChanged);

        // 玩家上限
        _uiMid.sliderPlayerLimit.min = 0;
        // The range is 0 to 15; at value 6 the fill is 6 / 15 = 0.4.
        _uiMid.sliderPlayerLimit.max = 15;
        _uiMid.sliderPlayerLimit.onChanged.Set(OnPlayerLimitChange);

        _uiMid.limitSort.itemRenderer = OnLimitSortRenderer;
        _uiMid.limitSort.numItems = 3;
        // PriorityModel is a bit mask over the three list items, with bit i for item i. A value of
        // 5 (binary 101) selects items 0 and 2. The selection is restored here once, at creation.
        int priority = SettingModel.Instance.GetPriorityModelApp(SystemType.PriorityModel);
        for (int i = 0; i < 3; i++)
        {
            int bit = 1 << i;
            if ((priority & bit) == bit)
            {
                _uiMid.limitSort.AddSelection(i, false);
            }
        }

        // 技能特效
        _comboBoxEffect.items = new string[] { LanguageManager.Get("Setting_16"), LanguageManager.Get("Setting_17"), LanguageManager.Get("Setting_18") };
        _comboBoxEffect.values = new string[] { "0", "1", "2" };
        _comboBoxEffect.onChanged.Set(OnComboBoxEffectChanged);

        // 同模型优先级
        _comboBoxSameModel.items = new string[] {
            LanguageManager.Get("Setting_19"), LanguageManager.Get("Setting_20"),
            LanguageManager.Get("Setting_21"), LanguageManager.Get("Setting_22")
        };
        _comboBoxSameModel.values = new string[] { "0", "1", "2", "3" };
        _comboBoxSameModel.onChanged.Set(OnComboBoxSameModel);

        _uiMid.btnHelpSameModel.onClick.Set(OnClickBtnHelpSameModel);
    }

    // 是否打开抗锯齿
    private void OnClickAntiAliasing(EventContext context)
    {
        SettingModel.Instance.SetBoolApp(SystemType.AntiAliasing, _btnAntiAliasing.selected);
        // The stored flag and the renderer are updated together; OnComboBoxQualityChanged
        // reapplies the same flag after a quality change.
        ScriptableRendererExtension.OpenAntiAliasing(_btnAntiAliasing.selected);
    }

    // 远景
    private void OnClickFarClip(EventContext context)
    {
        System.Action okHandle = DoClickFarClip;
        System.Action cancelHandle = CancelClickFarClip;
        // On confirm, the current toggle state is saved; on cancel, the toggle is reset from the
        // stored PlayerPrefs value.
        ToolManager.Instance.ShowCheck(null,LanguageManager.Get("SystemTip_5"), okHandle, cancelHandle);
    }

    // 确定点击
    private void DoClickFarClip()
    {
        // The flag is written both to SettingModel and, through OnBtnSightClick, to PlayerPrefs;
        // UpdateUI and the cancel path read only the PlayerPrefs copy.
        SettingModel.Instance.SetBoolApp(SystemType.FarClip, _btnSight.selected);
        OnBtnSightClick(_btnSight.selected);
        // 修改远景需要重新登录才能生效
        ToolManager.Instance.ShowTransferProgramBar(() =>
       {
           GameModule.Instance.TryChangePlayer();
       }, -1, "MainViewTihsi_6");
    }

    // 取消点击
    private void CancelClickFarClip()
    {
        // A missing key defaults to 1, so the toggle shows as on unless 2 was saved.
        int lastValue = PlayerPrefs.GetInt("SettingFarClip", 1);
        _btnSight.selected = lastValue != 2;
    }

    // 修改远景
    private void OnBtnSightClick(bool selected)
    {
        PlayerPrefs.SetInt("SettingFarClip", selected ? 1 : 2);
    }

    public override void OnShow(object obj)
    {
        UpdateUI();
    }

    public override void OnHide()
    {
    }

    private void UpdateUI()
    {
        // Quality is set by value string while the other combos use selectedIndex. Since each
        // combo's values run from "0" upward in order, both pick the same entry.
        int lastindex = SettingModel.Instance.GetNumberApp(SystemType.Quality);
        _comboBoxQuality.value = lastindex.ToString();
        int frame = SettingModel.Instance.GetNumberApp(SystemType.FrameRate);
        _comboBoxFrame.selectedIndex = frame;
        int effect = SettingModel.Instance.GetNumberApp(SystemType.Effect);
        _comboBoxEffect.selectedIndex = effect;
        int sameModel = SettingModel.Instance.GetNumberApp(SystemType.SameModel);
        _comboBoxSameModel.selectedIndex = sameModel;
        _btnAntiAliasing.selected = SettingModel.Instance.GetBoolApp(SystemType.AntiAliasing);
        int lastValue = PlayerPrefs.GetInt("SettingFarClip", 1);
        _btnSight.selected = lastValue != 2;

        // 玩家人数
        _uiMid.sliderPlayerLimit.value = SettingModel.Instance.GetNumberApp(SystemType.PlayerLimit);
        _progressPlayerLimit.fillAmount = (float)(_uiMid.sliderPlayerLimit.value / _uiMid.sliderPlayerLimit.max);
        // Anti-aliasing can only be changed above the lowest quality level.
        _btnAntiAliasing.enabled = lastindex > 0;
    }

    private void OnComboBoxQualityChanged()
    {
        // Combo values are "0" to "2", so Parse yields the Unity quality level directly; passing
        // true applies expensive changes too.
        int quality = int.Parse(_comboBoxQuality.value);
        QualitySettings.SetQualityLevel(quality, true);
        SettingModel.Instance.SetNumberApp(SystemType.Quality, quality);
        ScriptableRendererExtension.OpenAntiAliasing(_btnAntiAliasing.selected);
        // QUALITY_LOW is on only at level 0 and QUALITY_HIGH only at level 2; at level 1 both
        // global shader keywords are off.
        GlobalKeyword shaderquality_low = GlobalKeyword.Create("QUALITY_LOW");
        Shader.SetKeyword(shaderquality_low, quality == 0);
        GlobalKeyword shaderquality_high = GlobalKeyword.Create("QUALITY_HIGH");
        Shader.SetKeyword(shaderquality_high, quality == 2);
        _btnAntiAliasing.enabled = quality > 0;
    }

    private void OnComboBoxFrameChanged()
    {
        int index = _comboBoxFrame.selectedIndex;
        // Index 1 gives 45 fps and index 2 gives 60. Index 0, or any other index such as -1 with
        // nothing selected, falls back to 30.
        if (index == 1)
        {
            Application.targetFrameRate = 45;
        }
        else if (index == 2)
        {
            Application.targetFrameRate = 60;
        }
        else
        {
            Application.targetFrameRate = 30;
        }
        SettingModel.Instance.SetNumberApp(SystemType.FrameRate, index);
    }

    // 技能特效
    private void OnComboBoxEffectChanged()
    {
        SettingModel.Instance.SetNumberApp(SystemType.Effect, _comboBoxEffect.selectedIndex);
    }

    // 同模型优先级
    private void OnComboBoxSameModel()
    {
        SettingModel.Instance.SetNumberApp(SystemType.SameModel, _comboBoxSameModel.selectedIndex);
    }

    // 玩家人数
    private void OnPlayerLimitChange()
    {
        // The slider value is truncated to an int before saving.
        SettingModel.Instance.SetNumberApp(SystemType.PlayerLimit, (int)_uiMid.sliderPlayerLimit.value);
        _progressPlayerLimit.fillAmount = (float)(_uiMid.sliderPlayerLimit.value / _uiMid.sliderPlayerLimit.max);
    }

    // 玩家上限排序
    private void OnLimitSortRenderer(int i, GObject obj)
    {
        // Each rendered item gets a click handler that captures its index i and flips bit i in the
        // stored mask, which is read fresh on each click. With mask 5, clicking item 2 subtracts 4
        // to give 1, and clicking item 1 adds 2 to give 7.
        obj.asButton.onClick.Add(() =>
        {
            int priority = SettingModel.Instance.GetPriorityModelApp(SystemType.PriorityModel);
            int bit = 1 << i;
            if ((priority & bit) == bit)
            {
                SettingModel.Instance.SetPriorityModelApp(SystemType.PriorityModel, priority - bit);
            }
            else
            {
                SettingModel.Instance.SetPriorityModelApp(SystemType.PriorityModel, priority + bit);
            }
        });
    }

    // 帮助按钮
    private void OnClickBtnHelpSameModel(EventContext context)
    {
        // The help text is read from the GlobalTextDB row keyed "SameModel_Tips".
        string tips = ((GlobalTextMeta)Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "SameModel_Tips")).TalkShow;
        ToolManager.Instance.ShowInterfaceHelpById("", "", tips, "说明");
    }
}
