/// <summary>
/// Kind of an Entity (Entity.type): an entity of the scene, of a UI model, or of the create/select-role
/// screens. The scene's kind stands under several names (no code, table or message gives them other numbers):
/// CharManager makes scene entities Normal, ComChar gives a Client its move, jump and proto components and
/// leaves its model to LoadCharManager (which loads Map entities), ComProtoHandler serves Character entities,
/// ComPlayer, ComMonster, ComNpc and ComPet give head bars to Hero and Player ones, the hero's trajectory is a
/// Local one's.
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
