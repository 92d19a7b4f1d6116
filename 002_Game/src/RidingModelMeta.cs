/*
 * Holds one mount model row: the model index, the asset path, the controller name and a
 * rotate-type string.
 */
using LitJson;

public class RidingModelMeta : IMeta
{
    public int ModelIdx { get; private set; }
    public string ModelPath { get; private set; }
    public string ControllerName { get; private set; }
    public string RotateType { get; private set; }

    public void Init(JsonData jsonData)
    {
        ModelIdx = (int)jsonData["ModelIdx"];
        ModelPath = (string)jsonData["ModelPath"];
        ControllerName = (string)jsonData["ControllerName"];
        RotateType = (string)jsonData["RotateType"];
    }

}
