public enum EmGuildAuthority
{
    MOD_DUTY_AUTHORITY = 15, // the duty-editing position ChangeJobPage checks (GetBitNumberJudgment positions start at 1)
}
