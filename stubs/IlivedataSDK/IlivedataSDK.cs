// Stand-in for the chat translation SDK (a remote translation service on devices). No such service runs
// here: Translate answers null, the result of a translation that could not be made.

/// <summary>The translation SDK's entry point as ToolManager.IlivedataTranslate calls it.</summary>
public static class IlivedataSDK
{
    /// <summary>Translates source from sourceLanguage to targetLanguage; null when there is no translation.</summary>
    public static string Translate(string source, string sourceLanguage, string targetLanguage, string timeStamp)
    {
        return null;
    }
}
