/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table. The recharge privilege red dot that
/// RechargeModule registers is the one MainView updates as 51 (RedPointType.Privilege).
/// </summary>
public enum SubFuncType
{
    ST_RechargePrivilege = 51,
}
