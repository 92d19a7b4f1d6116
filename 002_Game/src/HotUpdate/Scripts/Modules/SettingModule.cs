/*
 * Singleton that asks the game server to return to town by sending one command with no payload,
 * and keeps no state.
 */
namespace HotUpdate.Scripts.Modules
{
    public class SettingModule : Singleton<SettingModule>
    {
        public override void Dispose()
        {
        }

        /// <summary>
        /// 返回主城
        /// </summary>
        public void SendBackToTown()
        {
            MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.BACK_TO_TOWN, null);
        }
    }
}
