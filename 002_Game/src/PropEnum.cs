/// <summary>
/// Property codes under their short names; each stands for its PropCode member.
/// </summary>
public enum PropEnum
{
    /// <summary>The object's row id in its table (a pet's PetDB row): PropCode.Attr_Pet_Idx, which PetPropertyData and ComPet read.</summary>
    Kind = PropCode.Attr_Pet_Idx,
}
