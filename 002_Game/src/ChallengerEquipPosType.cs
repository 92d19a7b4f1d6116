/// <summary>
/// Equipment position enum; LeftHand is 0 and so is the default value.
/// </summary>
public enum ChallengerEquipPosType
{
    LeftHand = 0,
}
