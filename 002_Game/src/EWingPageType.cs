/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EWingPageType
{
    PageDevelopment = 0,
    PageSkill = 1,
    PageBook = 2,
    PageLuster = 3,
    PageResonance = 4,
    PageUpStar = 5,
}
