// Stand-in for FairyGUI's UIConfig: global UI settings.
using UnityEngine;

namespace FairyGUI
{
    public class UIConfig : MonoBehaviour
    {
        public static string defaultFont = string.Empty;
        public static string loaderErrorSign;
    }
}
