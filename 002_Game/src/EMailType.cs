/// <summary>
/// 邮件类型：EMailModule.HasRed 数的是未读的 2 类邮件与未领取的 3 类邮件，EMailView 删已读的站内信、已领取的附件邮件
/// </summary>
public enum EMailType
{
    EmailType_UnDrawEmail = 3,
    EmailType_Internalmessage = 2,
}
