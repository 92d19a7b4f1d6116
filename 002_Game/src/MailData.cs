/*
 * Wraps a server SingleEmail and gives read access to its fields, plus slots for the mail detail
 * and attachments that are set later. SetHaveRead and SetHaveDraw write 1 into the wrapped object
 * itself, so every holder of that SingleEmail sees the change.
 */
using System.Collections.Generic;
using NetCmd;


public class MailData
{
    private SingleEmail _singleEmail;
    private NetCmd.MeailInfo _mailInfo;
    private List<AttachMentData> _attachMentDatas;

    public MailData(SingleEmail singleEmail)
    {
        _singleEmail = singleEmail;
    }

    public uint GetRowID()
    {
        return _singleEmail.RowID;
    }

    public int GetReadFlag()
    {
        return _singleEmail.ReadFlag;
    }

    public void SetHaveRead()
    {
        _singleEmail.ReadFlag = 1;
    }

    public void SetHaveDraw()
    {
        _singleEmail.DrawFlag = 1;
    }

    public int GetDrawFlag()
    {
        return _singleEmail.DrawFlag;
    }

    public string GetTitle()
    {
        return _singleEmail.Title;
    }

    /// <summary>
    /// Returns the email's Date field unchanged.
    /// </summary>
    public uint GetData()
    {
        return _singleEmail.Date;
    }

    public void SetMailInfo(MeailInfo mailInfo)
    {
        _mailInfo = mailInfo;
    }

    public MeailInfo GetMailInfo() { return _mailInfo; }

    public void SetAttachMentData(List<AttachMentData> attachMentDatas)
    {
        // Keeps the given list reference, so later changes to that list show through here.
        _attachMentDatas = attachMentDatas;
    }

    public int GetEmailType() { return _singleEmail.EmailType; }
}
