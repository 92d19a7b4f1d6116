/// <summary>
/// Stages numbered 0–11; None is the default, and values 1–5 run from RoundThirtyTwo to RoundFinal.
/// </summary>
public enum EnumChampionStage
{
    None = 0,
    RoundThirtyTwo = 1,
    RoundSixTeen = 2,
    RoundEight = 3,
    RoundFour = 4,
    RoundFinal = 5,
    SixteenExtra = 6,
    Prepare = 7,
    Preliminary = 8,
    PK2 = 9,
    Idle = 10,
    Finish = 11,
}
