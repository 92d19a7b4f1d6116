public enum EnumError
{
    AttackInCD = 0,
    ErrorTarget = 1,
    TargetAlreadyDie = 2,
}
