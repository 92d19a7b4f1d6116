/// <summary>
/// Kind of an Entity (Entity.type): scene, UI, login-screen and the local hero. No code, table or
/// message fixes the numbers; they follow the order the code first uses the names.
/// </summary>
public enum EnumEntityType
{
    Normal = 0,
    Client = 1,
    Character = 2,
    CreateRole = 3,
    UI = 4,
    SelectRole = 5,
    Hero = 6,
    Player = 7,
    Map = 8,
    Local = 9,
}
