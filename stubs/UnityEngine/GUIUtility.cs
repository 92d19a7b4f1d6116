// Stand-in for UnityEngine.GUIUtility: the clipboard is kept in the process.
namespace UnityEngine
{
    public class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
