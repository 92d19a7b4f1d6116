/// <summary>
/// Job codes as the server sends them in Attr_Job: Dragon is 2 (HeroModel), the creation page order is
/// Berserker, Dragon, Valkyrie, Elementalist, Shadow (CreateRoleView), and EnumWeaponType groups
/// weapons by job in the tens digit. ChangeToDragon is the client's own state for a transformed Dragon.
/// </summary>
public enum EnumJob
{
    None = 0,
    Berserker = 1,
    Dragon = 2,
    Valkyrie = 3,
    Elementalist = 4,
    Shadow = 5,
    ChangeToDragon = 6,
}
