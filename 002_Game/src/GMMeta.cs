/*
 * Holds one GM command row: its text, parameter count, name and parameter description, copied in
 * Init.
 */
using LitJson;

public class GMMeta : IMeta
{
    public string Text { get; private set; }
    public int ParamCount { get; private set; }
    public string Name { get; private set; }
    public string ParamDesc { get; private set; }
    public void Init(JsonData jsonData)
    {
        Text = (string)jsonData["Text"];
        ParamCount = (int)jsonData["ParamCount"];
        Name = (string)jsonData["Name"];
        ParamDesc = (string)jsonData["ParamDesc"];
    }
}
