/*
 * Wraps one mail record received from the server and exposes its flags, title, date, type, detail
 * and attachments. Titles beginning with '@' are templates: the constructor looks up the id in the
 * mail table, replaces the title with the table's title and keeps the table's body text.
 * SetMailInfo later writes that body into the detail's Event field. Attachments are stored and
 * returned as given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EMailData
{
    private NetCmd.SingleEmail               _singleEmail;
    private NetCmd.MeailInfo                 _mailInfo;
    private List<AttachMentData>   _attachMentDatas;
    private bool _isNewVersion;
    private string _newVersionContent;
    public EMailData(NetCmd.SingleEmail singleEmail)
    {
        _singleEmail = singleEmail;
        if (!string.IsNullOrEmpty(_singleEmail.Title) && _singleEmail.Title[0] == '@')
        {
            _isNewVersion = true;
            // A plain '@id' title has no separator, while '@id|p1|p2' carries parameters. For
            // "@12|a|b", index is 3, so Substring(1, 2) gives id 12 and the body is formatted with
            // a and b.
            int index = _singleEmail.Title.IndexOf('|');
            if (index < 0)
            {
                // int.Parse throws if the text after '@' is not a number.
                var id = int.Parse(_singleEmail.Title.Substring(1));
                var mailMeta = Singleton<DaoManager>.Instance.Query(DBName.MailDB, id) as MailMeta;
                _newVersionContent = mailMeta.Content;
                _singleEmail.Title = mailMeta.MailTitle;
            }
            else
            {
                var id = int.Parse(_singleEmail.Title.Substring(1, index - 1));
                var mailMeta = Singleton<DaoManager>.Instance.Query(DBName.MailDB, id) as MailMeta;
                _newVersionContent = LanguageManager.FormatLangTextWithParams(mailMeta.Content,
                    _singleEmail.Title.Substring(index + 1).Split('|'));
                _singleEmail.Title = mailMeta.MailTitle;
            }
        }
    }

    public uint GetRowID ()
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

    public int GetDrawFlag ()
    {
        return _singleEmail.DrawFlag;
    }

    public string GetTitle()
    {
        return _singleEmail.Title;
    }

    public uint GetData()
    {
        return _singleEmail.Date;
    }

    public void SetMailInfo (NetCmd.MeailInfo mailInfo)
    {
        _mailInfo = mailInfo;
        // Templated mails replace the detail's Event with the resolved body; other mails keep the
        // text sent by the server.
        if (_isNewVersion)
        {
            _mailInfo.Event = _newVersionContent;
        }
    }

    public NetCmd.MeailInfo GetMailInfo()
    {
        return _mailInfo;
    }

    public void SetAttachMentData (List<AttachMentData> attachMentDatas)
    {
        _attachMentDatas = attachMentDatas;
    }

    public List<AttachMentData> GetAttachMentData()
    {
        return _attachMentDatas;
    }

    public int GetEmailType()
    {
        return _singleEmail.EmailType;
    }
}
