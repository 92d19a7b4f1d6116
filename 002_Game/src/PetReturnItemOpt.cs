public enum PetReturnItemOpt
{
    Level = 0,
    Skill = 1,
    Stage = 2,
}
