/// <summary>
/// UseSkillAck.Ret failures CharModule.OnAttackAck names: 1 the cooldown and 4 the wrong target (its logs), 36 the
/// dead target (ComSkill.OnRetError, which it calls for that one, acts on 36).
/// </summary>
public enum EnumError
{
    AttackInCD = 1,
    ErrorTarget = 4,
    TargetAlreadyDie = 36,
}
