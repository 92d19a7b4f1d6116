/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key; PrivilegeRed is the privilege key
/// RechargeModule registers (51).
/// </summary>
public static class RedPointDefine
{
    public const int PrivilegeRed = (int)SubFuncType.ST_RechargePrivilege;
}
