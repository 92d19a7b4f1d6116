/// <summary>
/// The flags of PetInfo.GetReturnItem, as EnumPetReturnItem holds them (Stage is its Grade).
/// </summary>
public enum PetReturnItemOpt
{
    Level = EnumPetReturnItem.Level,
    Skill = EnumPetReturnItem.Skill,
    Stage = EnumPetReturnItem.Grade,
}
