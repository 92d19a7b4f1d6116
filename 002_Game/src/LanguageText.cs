using System.Collections.Generic;
using FairyGUI;
using LitJson;
using LGame;
using UnityEngine;

public partial class LanguageText {
    /// <summary>
    /// Starts null and is static, so one table serves every caller.
    /// </summary>
    public static Dictionary<string,string> dictText = null;
}
