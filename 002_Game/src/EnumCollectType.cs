/// <summary>
/// TransmitData.collectType: TaskModule gives a fish step's bar Fishing and TransfornProgramBarView fishes for Fish,
/// one kind under two names.
/// </summary>
public enum EnumCollectType
{
    Fishing = 0,
    Transmit = 1,
    Fish = Fishing,
}
