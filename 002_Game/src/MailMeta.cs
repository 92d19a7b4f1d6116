/*
 * Holds one mail template row: its type, title and body text, copied straight from JSON in Init.
 */
using LitJson;

public class MailMeta : IMeta
{
    //邮件类型
    public int MailType { get; private set; }
    //邮件标题
    public string MailTitle { get; private set; }
    //邮件内容
    public string Content { get; private set; }

    public void Init(JsonData jsonData)
    {
        MailType = (int)jsonData["MailType"];
        MailTitle = (string)jsonData["MailTitle"];
        Content = (string)jsonData["Content"];
    }
}
