// Stand-in for the iLiveData SDK (the outside text-translation service that ToolManager.IlivedataTranslate
// calls). No translation service runs here: every request is answered with no translation (an empty string).

/// <summary>Text translation through the outside service.</summary>
public static class IlivedataSDK
{
    /// <summary>
    /// Translates source from sourceLanguage into targetLanguage. No service is reachable here, so the
    /// answer is always empty: no translation.
    /// </summary>
    public static string Translate(string source, string sourceLanguage, string targetLanguage, string timeStamp)
    {
        return string.Empty;
    }
}
