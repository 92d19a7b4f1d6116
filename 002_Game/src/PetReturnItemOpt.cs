/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum PetReturnItemOpt
{
    Level = 0,
    Skill = 1,
    Stage = 2,
}
