/*
 * Checks that AudioManager obeys the SettingModel sound and music switches and the sound-volume
 * slider. It also checks that a looping sound stopped mid-load stays silent, and that a map change
 * swaps the music track. Playback calls return the AudioEffect that plays, or null when the
 * matching switch is off.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>声音（任务 80）：AudioManager 按设置（SettingModel 的音效、音乐开关）放或不放，音效音量来自设置界面的滑条并保存。</summary>
    public class SoundTests
    {
        [Fact]
        public void SoundsFollowTheSettingsSwitchesAndVolume()
        {
            GameHarness.Boot();
            // Both switches go off first, so the null returns below show that playback was refused
            // rather than that a clip failed.
            SettingModel.Instance.SetBoolApp(SystemType.Sound, false);
            SettingModel.Instance.SetBoolApp(SystemType.Music, false);
            Assert.Null(AudioManager.Instance.Play2DSound("Audio/ui/click.wav"));
            Assert.Null(AudioManager.Instance.PlayMusic("Audio/music/city.wav", 0f, true));

            SettingModel.Instance.SetBoolApp(SystemType.Sound, true);
            AudioManager.Instance.SetSoundVolumn(0.3f); // 设置界面的音效滑条
            AudioEffect effect = AudioManager.Instance.Play2DSound("Audio/ui/click.wav");
            // A newly created effect takes the current sound volume, 0.3.
            Assert.Equal(0.3f, effect.GetComponent<AudioSource>().volume);
            AudioManager.Instance.SetSoundVolumn(0.8f); // 正在放的音效跟着变，下次启动读回
            Assert.Equal(0.8f, effect.GetComponent<AudioSource>().volume);
            // The volume is also persisted to PlayerPrefs under volSound. GetFloat's default of 0
            // makes a missing key fail the 0.8 check.
            Assert.Equal(0.8f, PlayerPrefs.GetFloat("volSound", 0f));
            // Turns music back on so the shared game still plays map music in later tests.
            SettingModel.Instance.SetBoolApp(SystemType.Music, true);
        }

        /// <summary>还在加载的循环音效被停掉（如引导换步停掉上一步的语音），片子加载完也不响，音源回到空闲。</summary>
        [Fact]
        public void ASoundStoppedWhileLoadingStaysSilent()
        {
            GameHarness.Boot();
            SettingModel.Instance.SetBoolApp(SystemType.Sound, true);
            AudioManager.Instance.ClearCache(); // 片子还没加载
            // isLoop true means the clip would keep playing after it loads if Stop had no effect.
            AudioEffect effect = AudioManager.Instance.Play2DSound("Audio/ui/click.wav", isLoop: true);
            effect.Stop();
            // Waits at most 30 frames, taking IsPlayFinish turning true as the point where the
            // clip has loaded.
            Assert.True(GameHarness.RunFramesUntil(() => effect.IsPlayFinish(), 30)); // 加载完
            Assert.False(effect.GetComponent<AudioSource>().isPlaying);
        }

        /// <summary>地图音乐（任务 80）：进世界放主城的音乐（MapDB 的 MusicId），换到野外换成野外的音乐。</summary>
        [Fact]
        public void EachMapPlaysItsMusic()
        {
            World.Enter();
            // Music plays on the objMusic child of AudioManager. The same effect is kept across
            // the map switch, so this reference is checked again after it.
            AudioEffect music = AudioManager.Instance.transform.Find("objMusic").GetComponent<AudioEffect>();
            Assert.True(music.IsSamePath("Audio/music/city.wav"));
            // SwitchMap takes the appear packet, a callback run once the switch starts (here the
            // hero appears), and a condition to wait on: the scene id becoming 1002.
            World.SwitchMap(new NetCmd.AppearMapProperty { MapCode = "1002", MapName = "野外" }, DungeonTests.HeroAppears, () => LoadSceneManager.Instance.sceneId == "1002");
            Assert.True(music.IsSamePath("Audio/music/field.wav"));
            World.Leave();
        }
    }
}
