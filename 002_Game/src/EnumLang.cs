/// <summary>
/// Numbering starts at 1: LoginView reads the language as listLang.selectedIndex + 1.
/// </summary>
public enum EnumLang
{
    CN = 1,
}
