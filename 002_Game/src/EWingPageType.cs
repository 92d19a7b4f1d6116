/// <summary>
/// Wing pages numbered 0–5 in declared order; PageDevelopment is the default.
/// </summary>
public enum EWingPageType
{
    PageDevelopment = 0,
    PageSkill = 1,
    PageBook = 2,
    PageLuster = 3,
    PageUpStar = 4,
    PageResonance = 5,
}
