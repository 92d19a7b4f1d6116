/// <summary>
/// Kind of an Entity (Entity.type): in the scene, in a UI view, on the create-role and select-role screens.
/// The code names the scene kind by what it checks there (the local client, a character, the hero, a player,
/// the map, local): one kind, the one CharManager creates every scene entity with.
/// </summary>
public enum EnumEntityType
{
    Normal = 0,
    Client = Normal,
    Character = Normal,
    CreateRole = 3,
    UI = 4,
    SelectRole = 5,
    Hero = Normal,
    Player = Normal,
    Map = Normal,
    Local = Normal,
}
