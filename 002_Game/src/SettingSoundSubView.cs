/*
 * Sound settings page with on/off toggles and sliders for music, effect sounds and team voice.
 * OnInitUIMid builds the mid wrapper that OnCreate reads to cache each slider's progress image and
 * bind handlers, so it must run first. OnShow reloads the saved toggles and volumes. Toggles store
 * "1" or "0" through SettingModel and gray out their slider, while slider changes push a volume to
 * AudioManager and redraw the fill.
 */
using UnityEngine;

public class SettingSoundSubView:UISubViewBase
{
    private MidSettingSoundSubView _uiMid;
    private FairyGUI.GImage _progressBgm;
    private FairyGUI.GImage _progressSound;
    private FairyGUI.GImage _progressVoice;

    public override void OnInitUIMid()
    {
        _uiMid = new MidSettingSoundSubView(view);
    }
    public override void OnCreate(object obj = null)
    {
        _progressBgm = _uiMid.sliderBackGround.GetChild("progress").asImage;
        _progressSound = _uiMid.sliderSound.GetChild("progress").asImage;
        _progressVoice = _uiMid.sliderTeamVoice.GetChild("progress").asImage;
        _uiMid.btnBackground.onClick.Set(OnOnClickBackground);
        _uiMid.btnSound.onClick.Set(OnClickSound);
        _uiMid.btnTeamVoice.onClick.Set(OnClickTeamVoice);

        _uiMid.sliderBackGround.onChanged.Set(OnBackgroundChange);
        _uiMid.sliderSound.onChanged.Set(OnSoundChange);
        _uiMid.sliderTeamVoice.onChanged.Set(OnTeamSoundChange);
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
        // Stored volume and slider value differ by a factor of 200: the default 0.25 shows as 50,
        // and the change handlers map 100 back to 0.5.
        var volMusic = PlayerPrefs.GetFloat("volMusic", 0.25f);
        var volSound = PlayerPrefs.GetFloat("volSound", 0.25f);
        
        _uiMid.btnBackground.selected = Singleton<SettingModel>.Instance.GetBoolApp(SystemType.Music);
        // This only disables the slider; enabling it again happens in the click handlers.
        if (!_uiMid.btnBackground.selected)
        {
            _uiMid.sliderBackGround.grayed = true;
            _uiMid.sliderBackGround.enabled = false;
        }
        _uiMid.btnSound.selected = Singleton<SettingModel>.Instance.GetBoolApp(SystemType.Sound);
        if (!_uiMid.btnSound.selected)
        {
            _uiMid.sliderSound.grayed = true;
            _uiMid.sliderSound.enabled = false;
        }
        _uiMid.btnTeamVoice.selected = Singleton<SettingModel>.Instance.GetBoolApp(SystemType.TeamVoice);
        if (!_uiMid.btnTeamVoice.selected)
        {
            _uiMid.sliderTeamVoice.grayed = true;
            _uiMid.sliderTeamVoice.enabled = false;
        }
        _uiMid.sliderBackGround.value = volMusic*2f*100;
        _uiMid.sliderSound.value = volSound*2f*100;
        // Team voice has no stored level here and always shows as full.
        _uiMid.sliderTeamVoice.value = 100;
        
        // The fill is the slider's fraction of its max, e.g. 50 of 100 gives 0.5.
        _progressBgm.fillAmount = (float) (_uiMid.sliderBackGround.value/_uiMid.sliderBackGround.max);
        _progressSound.fillAmount = (float) (_uiMid.sliderSound.value/_uiMid.sliderSound.max);
        _progressVoice.fillAmount = (float) (_uiMid.sliderTeamVoice.value / _uiMid.sliderTeamVoice.max);

    }

    private void OnOnClickBackground()
    {
        if (_uiMid.btnBackground.selected)
        {
            _uiMid.sliderBackGround.grayed = false;
            _uiMid.sliderBackGround.enabled = true;
            Singleton<SettingModel>.Instance.SetValueApp(SystemType.Music, "1");
            // Reapplies the slider level with the same value*0.5/100 mapping as OnBackgroundChange
            // before resuming music.
            float volume = ((float)_uiMid.sliderBackGround.value * 0.5f / 100f);
            MonoSingleton<AudioManager>.Instance.SetMusicVolume(volume);
            MonoSingleton<AudioManager>.Instance.ContinueMusic();
        }
        else
        {
            _uiMid.sliderBackGround.grayed = true;
            _uiMid.sliderBackGround.enabled = false;
            Singleton<SettingModel>.Instance.SetValueApp(SystemType.Music, "0");
            MonoSingleton<AudioManager>.Instance.PauseMusic();
        }
    }

    private void OnClickSound()
    {
        if (_uiMid.btnSound.selected)
        {
            _uiMid.sliderSound.grayed = false;
            _uiMid.sliderSound.enabled = true;
            Singleton<SettingModel>.Instance.SetValueApp(SystemType.Sound, "1");
            // Effect sounds switch FairyGUI's stage sound volume between 1 and 0, not to the
            // slider level.
            FairyGUI.Stage.inst.soundVolume = 1;
        }
        else
        {
            _uiMid.sliderSound.grayed = true;
            _uiMid.sliderSound.enabled = false;
            Singleton<SettingModel>.Instance.SetValueApp(SystemType.Sound, "0");
            FairyGUI.Stage.inst.soundVolume = 0;
        }
    }

    private void OnClickTeamVoice()
    {
        if (_uiMid.btnTeamVoice.selected)
        {
            _uiMid.sliderTeamVoice.grayed = false;
            _uiMid.sliderTeamVoice.enabled = true;
            // Team voice only stores the flag; no audio call is made.
            Singleton<SettingModel>.Instance.SetValueApp(SystemType.TeamVoice, "1");

        }
        else
        {
            _uiMid.sliderTeamVoice.grayed = true;
            _uiMid.sliderTeamVoice.enabled = false;
            Singleton<SettingModel>.Instance.SetValueApp(SystemType.TeamVoice, "0");
        }
    }

    private void OnBackgroundChange()
    {
        float volume = ((float)_uiMid.sliderBackGround.value * 0.5f / 100f);
        MonoSingleton<AudioManager>.Instance.SetMusicVolume(volume);
        _progressBgm.fillAmount = (float) (_uiMid.sliderBackGround.value/_uiMid.sliderBackGround.max);
    }
    private void OnSoundChange()
    {
        float volume = ((float)_uiMid.sliderSound.value * 0.5f / 100f);
        // Effect volume uses the same slider mapping, so 100 becomes 0.5.
        MonoSingleton<AudioManager>.Instance.SetSoundVolumn(volume);
        _progressSound.fillAmount = (float) (_uiMid.sliderSound.value/_uiMid.sliderSound.max);
    }
    
    private void OnTeamSoundChange()
    {
        // The team voice slider only redraws its fill; its value is neither applied nor saved.
        _progressVoice.fillAmount = (float) (_uiMid.sliderTeamVoice.value / _uiMid.sliderTeamVoice.max);
 
    }

}
