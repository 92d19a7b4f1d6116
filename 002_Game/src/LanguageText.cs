using System.Collections.Generic;
using FairyGUI;
using LitJson;
using LGame;
using UnityEngine;

public partial class LanguageText {
    /// <summary>
    /// Static, so one table serves every caller. LanguageTextData.cs fills it with the game's texts; a
    /// key not in it reads as an empty string.
    /// </summary>
    public static Dictionary<string,string> dictText = new Dictionary<string,string>();
}
