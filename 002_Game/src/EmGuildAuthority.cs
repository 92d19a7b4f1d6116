public enum EmGuildAuthority
{
    MOD_DUTY_AUTHORITY = 0,
}
