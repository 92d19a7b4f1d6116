/*
 * Reads one wing model row: the model resource path, the controller name, and a position and
 * rotation, each parsed from a comma-separated string through ToolManager.
 */
using LitJson;
using UnityEngine;

public class WingModelMeta : IMeta
{
    public int ModelIdx { get; private set; }
    public string ModelPath { get; private set; }
    public string ControllerName { get; private set; }
    public Vector3 Position { get; private set; }
    public Vector3 Rotation { get; private set; }

    public void Init(JsonData jsonData)
    {
        ModelIdx = (int)jsonData["ModelIdx"];
        ModelPath = (string)jsonData["ModelPath"];
        ControllerName = (string)jsonData["ControllerName"];
        Position = Singleton<ToolManager>.Instance.ConvertStringToVector3((string)jsonData["Position"], ",");
        Rotation = Singleton<ToolManager>.Instance.ConvertStringToVector3((string)jsonData["Rotation"], ",");
    }
}
