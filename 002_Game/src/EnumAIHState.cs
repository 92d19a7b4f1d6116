/// <summary>
/// AI states: eAIHState_Battle is 0, the default, and eAIHState_Aggro is 1.
/// </summary>
public enum EnumAIHState
{
    eAIHState_Battle = 0,
    eAIHState_Aggro = 1,
}
