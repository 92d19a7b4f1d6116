using Xunit;

namespace Game.Tests
{
    /// <summary>设置（任务 70）：角色的设置存进 PlayerPrefs，按角色分开；换个角色是默认值，回到原角色读回改过的值。</summary>
    public class SettingTests
    {
        [Fact]
        public void RoleSettingsPersistPerRole()
        {
            GameHarness.EnterGame();
            string me = "7" + System.DateTime.UtcNow.Ticks, other = "8" + System.DateTime.UtcNow.Ticks;
            var settings = Singleton<SettingModel>.Instance;

            GameHarness.Hero(1, (PropCode.Attr_PlayerID, me));
            Assert.True(settings.GetBool(SystemType.ShowTitle));
            settings.SetBool(SystemType.ShowTitle, false);
            settings.SetBool(SystemType.LockJoystick, true);

            GameHarness.Hero(2, (PropCode.Attr_PlayerID, other));
            Assert.True(settings.GetBool(SystemType.ShowTitle));
            Assert.False(settings.GetBool(SystemType.LockJoystick));

            GameHarness.Hero(1, (PropCode.Attr_PlayerID, me));
            Assert.False(settings.GetBool(SystemType.ShowTitle));
            Assert.True(settings.GetBool(SystemType.LockJoystick));
        }
    }
}
