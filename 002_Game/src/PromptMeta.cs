/// <summary>
/// Holds one prompt text by its numeric ID, read straight from the ID and Text columns.
/// </summary>
public class PromptMeta : IMeta
{
    /// <summary>
    /// 序号
    /// </summary>
    public int ID { get; private set; }
    /// <summary>
    /// 提示文字
    /// </summary>
    public string Text { get; private set; }

    public void Init(LitJson.JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        Text = (string)jsonData["Text"];
    }
}
