public enum EWingPageType
{
    PageDevelopment = 0,
    PageSkill = 1,
    PageBook = 2,
    PageLuster = 3,
    PageResonance = 4,
    PageUpStar = 5,
}
