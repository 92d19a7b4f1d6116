/// <summary>
/// GameModule 的新版本状态（0 无新版本）：1 强制更新，进地图前就返回登录；2 可自行选择，进地图后询问。
/// </summary>
public enum EnumNewVersionState
{
    Out = 1,
    InEnter = 2,
}
