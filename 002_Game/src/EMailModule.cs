/*
 * Client-side mail cache. Received mails live in _mailList, and _mailIds holds their row ids so a
 * mail is never added twice. Server list, detail, status, new-mail and delete messages update the
 * cache, then broadcast REFRESH_MAIL_LIST or a detail event to the UI and refresh the mail red
 * dot, whose test is HasRed. The request methods only send messages; the cache changes when the
 * replies arrive. AttachMentData holds one parsed attachment.
 */
using GameFramework;
using Google.Protobuf;
using NetCmd;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only one payload field is filled per attachment: EmaliItem when AttachmentType is 0, and
/// ItemData when it is 1.
/// </summary>
public class AttachMentData
{
    public ItemPropertyData ItemData;
    public EmaliItem EmaliItem;
    public int AttachmentType;
}

public class EMailModule : Singleton<EMailModule>
{
    /// <summary>
    /// Passed as the REFRESH_MAIL_LIST argument so the UI knows what changed: onLine after the list
    /// loads, Updata after read or draw, Add for a new mail, Delete after removal.
    /// </summary>
    public enum MailOpt
    {
        Default = -1,
        onLine = 0,
        Updata = 1,
        Add = 2,
        Delete = 3,
    }

    /// <summary>
    /// Raw EmailType values. HasRed compares against the literals 2 and 3, while OnMailInfo treats
    /// any type above NoItem as having attachments.
    /// </summary>
    public enum MailType
    {
        NoItem = 2,
        HaveItem = 3,
    }

    /// <summary>
    /// List replies are appended in server order and new mails are inserted at the front. Every add
    /// or remove updates _mailIds in the same step.
    /// </summary>
    List<EMailData> _mailList = new List<EMailData>();
    HashSet<uint> _mailIds = new HashSet<uint>();
    public const int MaxMailNum = 50;
    public const int MaxMailTime = 30;
    int mailNum;
    /// <summary>
    /// Replaced with a new list on every detail reply that has attachments, then handed to that
    /// mail.
    /// </summary>
    List<AttachMentData> _attachMentDatas;
    
    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_EMAIL_LIST, OnMailList);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_EMAIL_INFO, OnMailInfo);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_MEAIL_UPDATE, OnMailUpdate);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEW_MEAIL, OnNewMail);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_MEAIL_DELETE, OnDeleteMail);

        // Registers HasRed with RedManager under id 44 so the red-dot system can query it.
        Singleton<RedManager>.Instance.AddRedPointFun(44, HasRed, EnumFunctionId.None);
    }

    public void Clear()
    {
        // Both collections are emptied together. Afterwards UpdataMailList sees a count of 0 and
        // requests the list again.
        _mailList.Clear();
        _mailIds.Clear();
    }

    /// <summary>
    /// Returns true at the first mail that needs attention: type 2 that is unread, or type 3 whose
    /// attachment is not drawn, whether read or not. Other types are ignored. For example, a read
    /// type-2 mail plus a drawn type-3 mail gives false.
    /// </summary>
    public bool HasRed()
    {
        List<EMailData> dataList = GetMailList();
        for (int i = 0; i < dataList.Count; i++)
        {
            int mailType = dataList[i].GetEmailType();
            bool isRead = dataList[i].GetReadFlag() == 1;

            if (mailType == 2)
            {
                if (isRead)
                {
                    continue;
                }
                return true;
            }
            else if (mailType == 3)
            {
                bool isDraw = dataList[i].GetDrawFlag() == 1;
                if (!isDraw)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public EMailData GetMail(uint rowID)
    {
        for (int i = 0; i < _mailList.Count; i++)
        {
            if (_mailList[i].GetRowID() == rowID)
            {
                return _mailList[i];
            }
        }
        return null;
    }

    public List<EMailData> GetMailList()
    {
        return _mailList;
    }

    public void UpdataMailList()
    {
        // Only an empty cache triggers a request, so later mails reach the list through OnNewMail
        // instead of a refetch.
        if (_mailList.Count == 0)
        {
            SendMailList(0, MaxMailNum);
        }
    }

    void OnMailList(IMessage message)
    {
        Debug.Log("S_EMAIL_LIST");
        var cmd = message as GetEmailList;
        if (cmd != null)
        {
            for (int i = 0; i < cmd.EmailList.Count; i++)
            {
                SingleEmail data = cmd.EmailList[i];
                // Mails whose row id is already cached are skipped, so a repeated list reply adds
                // nothing.
                if (!_mailIds.Contains(data.RowID))
                {
                    EMailData item = new EMailData(data);
                    _mailList.Add(item);
                    _mailIds.Add(data.RowID);
                }

            }
            // The UI broadcast needs a non-empty reply, but the red dot refreshes in every case.
            if (cmd.EmailList.Count > 0)
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_MAIL_LIST, MailOpt.onLine);
            }
            Singleton<RedManager>.Instance.UpdateRedType(RedDotType.Mail);
        }
    }

    /// <summary>
    /// Detail reply. It finds the cached mail by RowID, stores the detail, and marks the mail read
    /// the first time it is opened. For mails with attachments, the attachment bytes are parsed,
    /// with the list format chosen by AttachmentType: 0 selects EmaliItemList1 and anything else
    /// selects EmaliItemList2.
    /// </summary>
    void OnMailInfo(IMessage message)
    {
        var cmd = message as MeailInfo;
        if (cmd != null)
        {
            EMailData data = GetMail(cmd.RowID);
            data.SetMailInfo(cmd);
            if (data.GetReadFlag() != 1)
            {
                data.SetHaveRead();
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_MAIL_LIST, MailOpt.Updata);
            }
            if (cmd.EmailType > (int)MailType.NoItem)
            {
                if (cmd.AttachmentType == 0)
                {
                    // Protobuf ParseFrom throws InvalidProtocolBufferException on malformed bytes.
                    EmaliItemList1 eamilItems = EmaliItemList1.Parser.ParseFrom(cmd.EmaliAttachInfo);
                    if (eamilItems != null)
                    {
                        _attachMentDatas = new List<AttachMentData>();
                        foreach (var emailitem in eamilItems.EItemList)
                        {
                            AttachMentData emali = new AttachMentData();
                            emali.EmaliItem = emailitem;
                            emali.AttachmentType = 0;
                            _attachMentDatas.Add(emali);
                        }
                        data.SetAttachMentData(_attachMentDatas);
                    }
                }
                else
                {
                    EmaliItemList2 emailItems = EmaliItemList2.Parser.ParseFrom(cmd.EmaliAttachInfo);
                    if (emailItems != null)
                    {
                        _attachMentDatas = new List<AttachMentData>();
                        foreach (var emailitem in emailItems.EItemList)
                        {
                            AttachMentData emali = new AttachMentData();
                            // The loop stops at the first entry with ObjID 0 or no Objprops, so
                            // later entries are dropped. For example, ObjIDs [5, 0, 7] yield only
                            // item 5.
                            if (emailitem.ObjID == 0)
                            {
                                break;
                            }
                            if (emailitem.Objprops == null)
                            {
                                break;
                            }
                            emali.ItemData = new ItemPropertyData(emailitem.Objprops, emailitem.ObjID);
                            emali.AttachmentType = 1;
                            _attachMentDatas.Add(emali);
                        }
                        data.SetAttachMentData(_attachMentDatas);
                    }
                }

            }
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NET_MAIL_INFO, data);
            Singleton<RedManager>.Instance.UpdateRedType(RedDotType.Mail);
        }
    }

    /// <summary>
    /// Reply to ReqDrawMail. A Res of 1 or more marks each listed mail read and drawn, skipping ids
    /// that are not cached, then broadcasts the drawn ids, the list refresh and the red dot.
    /// Otherwise the "mailLabel_2" tip is shown.
    /// </summary>
    void OnMailUpdate(IMessage message)
    {
        var cmd = message as MeailStatus;
        if (cmd != null)
        {
            if (cmd.Res >= 1)
            {
                for (int i = 0; i < cmd.MailId.Count; i++)
                {
                    EMailData data = GetMail(cmd.MailId[i].EmailId);
                    if (data != null)
                    {
                        data.SetHaveRead();
                        data.SetHaveDraw();
                    }
                }
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NET_MAIL_DRAW, cmd.MailId);
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_MAIL_LIST,MailOpt.Updata);
                Singleton<RedManager>.Instance.UpdateRedType(RedDotType.Mail);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("mailLabel_2"));
            }
        }
    }

    void OnNewMail(IMessage message)
    {
        var cmd = message as SingleEmail;
        if (cmd != null)
        {
            // A server push for a mail that is already cached is ignored.
            if (_mailIds.Contains(cmd.RowID))
            {
                return;
            }
            EMailData data = new EMailData(cmd);
            if (_mailList != null)
            {
                // Inserted at index 0 so the newest mail is first.
                _mailList.Insert(0, data);

                _mailIds.Add(cmd.RowID);
            }
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_MAIL_LIST, MailOpt.Add);
            Singleton<RedManager>.Instance.UpdateRedType(RedDotType.Mail);
        }

    }

    /// <summary>
    /// Delete reply; a Res of 1 or more means success. For each id the list is scanned from the
    /// end, so RemoveAt does not shift entries that have not been visited yet. Every match is
    /// removed, and the id is removed from the set.
    /// </summary>
    void OnDeleteMail(IMessage message)
    {
        var cmd = message as DeleteMailRes;
        if (cmd != null)
        {
            if (cmd.Res >= 1)
            {
                for (int i = 0; i < cmd.MailId.Count; i++)
                {
                    for (int j = _mailList.Count - 1; j >= 0; j--)
                    {
                        if (_mailList[j].GetRowID() == cmd.MailId[i].EmailId)
                        {
                            _mailList.RemoveAt(j);
                            _mailIds.Remove(cmd.MailId[i].EmailId);
                        }
                    }
                }
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_MAIL_LIST, MailOpt.Delete);
            }
        }
    }

    /// <summary>
    /// The reply arrives in OnMailList. The defaults request from index 0 to MaxMailNum.
    /// </summary>
    public void SendMailList(int start = 0, int finish = MaxMailNum)
    {
        GetEmailListReq data = new GetEmailListReq();
        data.Start = start;
        data.Finish = finish;

        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GET_MEAIL_LIST, data);
    }
    /// <summary>
    /// The reply arrives in OnMailInfo.
    /// </summary>
    public void GetMailInfo(uint id, int emailType)
    {
        MeailInfoRequest data = new MeailInfoRequest();
        data.RowID = id;
        data.EmailType = emailType;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GET_MEAIL_INFO, data);
    }

    public void ReqDrawMail(List<uint> ids)
    {
        // Each id is wrapped in a MailId. An empty list still sends a request with no ids. The
        // reply arrives in OnMailUpdate.
        MeailStatus data = new MeailStatus();
        for (int i = 0; i < ids.Count; i++)
        {
            MailId mailId = new MailId();
            mailId.EmailId = ids[i];
            data.MailId.Add(mailId);
        }
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_RECEIVE_EMAIL_ITEM, data);
    }

    public void DeleteMail(List<uint> ids)
    {
        // Same wrapping as ReqDrawMail, using the DeleteMailRes type as the request; the reply
        // arrives in OnDeleteMail.
        DeleteMailRes data = new DeleteMailRes();
        for (int i = 0; i < ids.Count; i++)
        {
            MailId mailId = new MailId();
            mailId.EmailId = ids[i];
            data.MailId.Add(mailId);
        }
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_DELETE_EMAIL, data);
    }




    public override void Dispose()
    {
        // Removes the five handlers Init added, matched by command id and delegate.
        MonoSingleton<HallConnector>.Instance.RemoveProtoListener(ServerCmdDef.S_EMAIL_LIST, OnMailList);
        MonoSingleton<HallConnector>.Instance.RemoveProtoListener(ServerCmdDef.S_EMAIL_INFO, OnMailInfo);
        MonoSingleton<HallConnector>.Instance.RemoveProtoListener(ServerCmdDef.S_MEAIL_UPDATE, OnMailUpdate);
        MonoSingleton<HallConnector>.Instance.RemoveProtoListener(ServerCmdDef.S_NEW_MEAIL, OnNewMail);
        MonoSingleton<HallConnector>.Instance.RemoveProtoListener(ServerCmdDef.S_MEAIL_DELETE, OnDeleteMail);

    }
}
