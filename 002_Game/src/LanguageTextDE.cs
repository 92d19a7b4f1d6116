/*
 * A single static string-to-string dictionary, shared program-wide, that starts empty.
 */
using System.Collections.Generic;

public class LanguageTextDE {
	public static Dictionary<string,string> dictText = new Dictionary<string,string>();
}
