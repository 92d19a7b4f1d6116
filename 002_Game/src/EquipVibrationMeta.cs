/*
 * Holds a vibration level and its attribute string; unlike the other rows, both setters are
 * public.
 */
using LitJson;

public class EquipVibrationMeta : IMeta
{
    public int VibrationLv { get; set; }
    public string VibrationAttrs { get; set; }

    public void Init(JsonData jsonData)
    {
        VibrationLv = (int)jsonData["VibrationLv"];
        VibrationAttrs = (string)jsonData["VibrationAttrs"];
    }
}
