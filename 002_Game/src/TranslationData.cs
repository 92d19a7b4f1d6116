/// <summary>
/// Holds a translation reply: an error code plus source and target strings.
/// </summary>
public class TranslationResult
{
    public int errorCode;
    public Translation translation;
}

public class Translation
{
    public string source;
    public string target;
    public string sourceText;
    public string targetText;
}
