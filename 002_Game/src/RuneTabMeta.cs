/*
 * Holds one rune tab. After copying its basic fields, Init collects up to ten vibration levels.
 * For each level it passes the description and attribute strings to RuneModel, which returns the
 * entry to add to RuneDescList.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class RuneTabMeta : IMeta
{
    public int Id { get; private set; }

    public string Name { get; private set; }

    public int Type { get; private set; }

    public string Icon { get; private set; }

    public int UnlockLv { get; private set; }

    public string UnlockVibration { get; private set; }
    public List<RunTabVirationData> RuneDescList { get; private set; }

    public void Init(JsonData jsonData)
    {
        Id = (int)jsonData["Id"];
        Name = (string)jsonData["Name"];
        Type = (int)jsonData["Type"];
        Icon = (string)jsonData["Icon"];
        UnlockLv = (int)jsonData["UnlockLv"];
        UnlockVibration = (string)jsonData["UnlockVibration"];
        RuneDescList = new List<RunTabVirationData>();
        // i runs from 1 to 10, so at most ten entries are read. The loop stops at the first
        // missing VibrationLv key, so any later numbered keys are ignored.
        for (int i = 1; i < 11; i++)
        {
            if (!jsonData.ContainsKey($"VibrationLv{i}"))
            {
                break;
            }
            var desc = (string)jsonData[$"VibrationLv{i}"];
            // Only the VibrationLv key is checked. Its matching VibrationAttrs key with the same
            // number is read without a check.
            var attr = (string)jsonData[$"VibrationAttrs{i}"];
            RuneDescList.Add(Singleton<RuneModel>.Instance.GetRuneViration(desc, attr, ""));
        }
    }
}
