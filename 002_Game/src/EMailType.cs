public enum EMailType
{
    EmailType_UnDrawEmail = 0,
    EmailType_Internalmessage = 1,
}
