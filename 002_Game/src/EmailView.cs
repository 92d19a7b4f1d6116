/*
 * Drives a mail panel: it lists mails from EMailModule in a virtual list, shows the selected
 * mail's text, remaining days and attachments, and sends claim and delete requests back to the
 * module. Control runs from button and list clicks into requests on EMailModule. Results come back
 * as UI events (list refresh, mail info, draw result) that re-render the list and the detail pane.
 * Every handler shares _maillistdata and openIdx, which indexes the open mail in that list and is
 * -1 while no mail is open. Claims pass through CheckAndReqDrawMail, which may ask the player to
 * confirm before the request goes out.
 */
using FairyGUI;
using Google.Protobuf.Collections;
using NetCmd;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using TALNEZOGame;

public class EMailView : UIPanelBase
{
    MidEMailView _midUIMailView;
    /// <summary>
    /// Mail rows shown in the list, taken from EMailModule.GetMailList in OnShow; an empty list
    /// stands in when the module returns null.
    /// </summary>
    List<EMailData> _maillistdata;

    /// <summary>
    /// Index into _maillistdata of the mail whose detail is shown, or -1 when none is open.
    /// </summary>
    int openIdx;
    /// <summary>
    /// Attachments of the mail in the detail pane; OnAwardRender reads them by index, so they must
    /// be set before awardList.numItems.
    /// </summary>
    List<AttachMentData> _attachMentDatas;

    CommmonBgCom _commmonBgCom;
    /// <summary>
    /// Scratch buffers shared by the claim and delete actions and cleared at the start of each;
    /// _getMails maps row id to mail so CheckAndReqDrawMail can read each chosen mail's date and
    /// attachments.
    /// </summary>
    List<uint> _getMailIds = new List<uint>();
    Dictionary<uint, EMailData> _getMails = new Dictionary<uint, EMailData>();
    /// <summary>
    /// Paging start and a throttle flag for loading more mails when the list is scrolled to the
    /// bottom.
    /// </summary>
    int _reqBegin;
    bool _hasReq;

    public override void OnInitUIMid()
    {
        _midUIMailView = new MidEMailView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();

        _commmonBgCom = _midUIMailView.panelbg as CommmonBgCom;
        _commmonBgCom.Init(this);

        _midUIMailView.AllGetBtn.onClick.Set(AllGetMail);
        _midUIMailView.getBtn.onClick.Set(GetMail);
        _midUIMailView.deleteBtn.onClick.Set(DelMail);
        _midUIMailView.AllDelete.onClick.Set(DelAllMail);

        // The renderer is assigned before SetVirtual because a virtual list builds its rows
        // through itemRenderer.
        _midUIMailView.MailList.itemRenderer = OnMailItemRender;
        _midUIMailView.MailList.SetVirtual();
        _midUIMailView.MailList.onClickItem.Add(OnMailClickItem);
        _midUIMailView.awardList.itemRenderer = OnAwardRender;

        _midUIMailView.MailList.scrollPane.onScroll.Add(OnScroll);

        _midUIMailView.contentTextList.GetChild("title").onClickLink.Set(OnClickTxtLink);
    }

    void OnClickTxtLink(EventContext context)
    {
        ToolManager.Instance.ClickLink((string)context.data);
    }

    /// <summary>
    /// At the bottom of the list, requests the next 50 mails after those already held; with 30
    /// loaded it asks for 30 to 80. The flag is reset by a timer, not by the reply, so further
    /// bottom hits send nothing until it fires.
    /// </summary>
    void OnScroll(EventContext context)
    {
        if (_midUIMailView.MailList.scrollPane.isBottomMost && !_hasReq)
        {
            _reqBegin = _maillistdata.Count;
            EMailModule.Instance.SendMailList(_reqBegin, _reqBegin + 50);
            _hasReq = true;
            TimeManager.Instance.DelayDoByTime(2, () =>
            {
                _hasReq = false;
            });
        }
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.REFRESH_MAIL_LIST, RefreshMailLeft);
        AddListener(UIEventType.NET_MAIL_INFO, ShowMail);
        AddListener(UIEventType.NET_MAIL_DRAW, UpdataMailState);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.REFRESH_MAIL_LIST, RefreshMailLeft);
        RemoveListener(UIEventType.NET_MAIL_INFO, ShowMail);
        RemoveListener(UIEventType.NET_MAIL_DRAW, UpdataMailState);
    }

    /// <summary>
    /// Order matters: the data is fetched and the selection reset, InitUI clears the detail pane,
    /// UpdateUI sets the row count, and InitSelect can only find a first row after that count is
    /// set.
    /// </summary>
    public override void OnShow(int pageIdx, object obj = null)
    {
        _maillistdata = EMailModule.Instance.GetMailList();
        if (_maillistdata == null)
        {
            _maillistdata = new List<EMailData>();
        }
        openIdx = -1;
        InitUI();

        UpdateUI();

        InitSelect();
    }

    /// <summary>
    /// Scrolls to the top and fires the first row's click, so the first mail opens as if the player
    /// had tapped it; nothing happens when the list is empty.
    /// </summary>
    void InitSelect()
    {
        if (_midUIMailView.MailList.numChildren > 0)
        {
            _midUIMailView.MailList.ScrollToView(0);
            GObject item = _midUIMailView.MailList.GetChildAt(0);
            item?.onClick.Call();
        }
    }

    void InitUI()
    {
        _midUIMailView.contentTitle.text = "";
        _midUIMailView.contentTitleTime.text = "";
        _midUIMailView.contentTextList.GetChild("title").text = "";
        _midUIMailView.deleteBtn.visible = false;
        _midUIMailView.Award.visible = false;
        _midUIMailView.MailList.selectedIndex = -1;
        _midUIMailView.showC.selectedIndex = -1;
    }

    /// <summary>
    /// Shows page 1 of showC when there are no mails and page 0 otherwise; exactly one of the
    /// claim-all and delete-all buttons is shown. Setting numItems re-renders the visible rows.
    /// </summary>
    void UpdateUI()
    {
        if (_maillistdata?.Count == 0)
        {
            _midUIMailView.showC.selectedIndex = 1;
        }
        else
        {
            _midUIMailView.showC.selectedIndex = 0;
            _midUIMailView.AllGetBtn.visible = ShowAllGetBtn();
            _midUIMailView.AllDelete.visible = !ShowAllGetBtn();
        }
        _midUIMailView.num.text = _maillistdata.Count.ToString();
        _midUIMailView.awardList.selectedIndex = -1;
        _midUIMailView.MailList.numItems = _maillistdata.Count;
    }

    /// <summary>
    /// True when at least one claimable-type mail still has draw flag 0, meaning its attachments
    /// are not yet taken.
    /// </summary>
    bool ShowAllGetBtn()
    {
        for (int i = 0; i < _maillistdata.Count; i++)
        {
            EMailData data = _maillistdata[i];
            if (data.GetEmailType() == (int)EMailType.EmailType_UnDrawEmail && data.GetDrawFlag() == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// On Add, the increment keeps openIdx on the same mail when one entry lands ahead of it, so an
    /// open index of 3 becomes 4. On Delete, the selection and detail pane are cleared because the
    /// open index may no longer point at the same mail.
    /// </summary>
    void RefreshMailLeft(object msg)
    {
        EMailModule.MailOpt opt = (EMailModule.MailOpt)msg;
        if (opt == EMailModule.MailOpt.Add)
        {
            if (openIdx != -1)
                openIdx++;
        }
        else if (opt == EMailModule.MailOpt.Delete)
        {
            openIdx = -1;
            InitUI();
        }
        UpdateUI();
    }

    /// <summary>
    /// AttachmentType 0 carries an item index and count; any other type carries a ready item data
    /// object.
    /// </summary>
    void OnAwardRender(int index, GObject obj)
    {
        CommonItemCom item = obj as CommonItemCom;
        if (_attachMentDatas[index].AttachmentType == 0)
        {
            EmaliItem itemdata = _attachMentDatas[index].EmaliItem;
            item?.SetData(itemdata.ItemIdx, itemdata.Num);
        }
        else
        {
            item?.SetData(_attachMentDatas[index].ItemData);
        }
        item.AddClickShowTip();
    }

    /// <summary>
    /// Each row's data is the (index, mail) tuple set in OnMailItemRender. If the mail's info is
    /// already held it is shown at once; otherwise it is requested, and the reply arrives through
    /// NET_MAIL_INFO in ShowMail.
    /// </summary>
    void OnMailClickItem(EventContext context)
    {
        GButton btn = context.data as GButton;
        if (btn.data is ITuple tuple && tuple.Length == 2)
        {
            if (tuple[0] is int)
            {
                int idx = (int)tuple[0];
                EMailData data = tuple[1] as EMailData;
                if (data != null)
                {
                    openIdx = idx;
                    UpdateUI();
                    if (data.GetMailInfo() != null)
                    {
                        RefreshMailInfo(data);
                    }
                    else
                    {
                        EMailModule.Instance.GetMailInfo(data.GetRowID(), data.GetEmailType());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Days left are 30 minus the days passed since the mail's date, floored at 0. For example, 12
    /// days passed gives 18, and 35 days passed gives -5, shown as 0. The mail's info must be
    /// non-null here, because its Event text is read.
    /// </summary>
    void RefreshMailInfo(EMailData eMailData)
    {
        // 计算剩余天数
        int timeInt = TimeManager.Instance.ServerTimeSecInt;
        int passdays = TimeManager.Instance.GetDataNum(timeInt, eMailData.GetData());
        int expireday = 30;
        int leaveday = expireday - passdays;

        if (leaveday < 0)
            leaveday = 0;

        string txt = string.Format(LanguageManager.Get("mailLabel_1"), leaveday);

        _midUIMailView.contentTitleTime.text = txt;
        _midUIMailView.contentTitle.text = CSLangManager.Instance.SplitMsgByLang(eMailData.GetTitle());
        _midUIMailView.contentTextList.GetChild("title").text = CSLangManager.Instance.SplitMsgByLang(eMailData.GetMailInfo().Event);

        _attachMentDatas = eMailData.GetAttachMentData();
        if (_attachMentDatas != null)
        {
            _midUIMailView.awardList.numItems = _attachMentDatas.Count;
            _midUIMailView.Award.visible = true;
            // A draw flag of 1 means the attachments were taken, so only delete is offered;
            // otherwise only claim is offered.
            if (eMailData.GetDrawFlag() == 1)
            {
                _midUIMailView.deleteBtn.visible = true;
                _midUIMailView.getBtn.visible = false;
            }
            else
            {
                _midUIMailView.deleteBtn.visible = false;
                _midUIMailView.getBtn.visible = true;
            }
        }
        else
        {
            _midUIMailView.deleteBtn.visible = true;
            _midUIMailView.awardList.numItems = 0;
            _midUIMailView.Award.visible = false;
        }
    }

    /// <summary>
    /// Stores the row index and mail in obj.data for OnMailClickItem. The icon depends on the read
    /// flag. The claim group is visible only for the claimable type, and the award or unAward
    /// marker follows the draw flag.
    /// </summary>
    void OnMailItemRender(int index, GObject obj)
    {
        int type = _maillistdata[index].GetEmailType();
        int read = _maillistdata[index].GetReadFlag();
        int award = _maillistdata[index].GetDrawFlag();
        obj.data = (index, _maillistdata[index]);
        GComponent com = obj as GComponent;
        if (read == 1)
        {
            com.GetChild("Icon").asLoader.url = "ui://qeb7z11bpxyr35";
        }
        else
        {
            com.GetChild("Icon").asLoader.url = "ui://qeb7z11bpxyr31";
        }

        if (type == (int)EMailType.EmailType_Internalmessage)
        {
            com.GetChild("group").visible = false;
        }
        else if (type == (int)EMailType.EmailType_UnDrawEmail)
        {
            com.GetChild("group").visible = true;
            if (award == 1)
            {
                com.GetChild("award").visible = false;
                com.GetChild("unAward").visible = true;
            }
            else
            {
                com.GetChild("award").visible = true;
                com.GetChild("unAward").visible = false;
            }
        }
        else
        {
            com.GetChild("group").visible = false;
        }

        if (index == openIdx)
        {
            (com.GetChild("txtTitle") as CommonScrollingTextCom).SetData(CSLangManager.Instance.SplitMsgByLang(_maillistdata[index].GetTitle()), false);
            string time = TimeManager.Instance.ConvertToLocolDateTime(_maillistdata[index].GetData(), "yyyy-M-d HH:mm");
            com.GetChild("time").text = time;
        }
        else
        {
            (com.GetChild("txtTitle") as CommonScrollingTextCom).SetData(CSLangManager.Instance.SplitMsgByLang(_maillistdata[index].GetTitle()), false);
            string time = TimeManager.Instance.ConvertToLocolDateTime(_maillistdata[index].GetData(), "yyyy-M-d HH:mm");
            com.GetChild("time").text = time;
        }
    }

    void OnBtnTip(EventContext context)
    {
        string type = LanguageManager.Get("mailLabel_Tip");
    }

    /// <summary>
    /// Gathers every mail that may be deleted: read internal messages and claimable mails whose
    /// attachments were taken. The whole id list is then passed to DeleteMail.
    /// </summary>
    void DelAllMail(EventContext context)
    {
        _getMailIds.Clear();

        for (int i = 0; i < _maillistdata.Count; i++)
        {
            EMailData data = _maillistdata[i];
            if (data.GetEmailType() == (int)EMailType.EmailType_Internalmessage && data.GetReadFlag() == 1)
            {
                _getMailIds.Add(data.GetRowID());
            }
            else if (data.GetEmailType() == (int)EMailType.EmailType_UnDrawEmail && data.GetDrawFlag() == 1)
            {
                _getMailIds.Add(data.GetRowID());
            }
        }
        EMailModule.Instance.DeleteMail(_getMailIds);
    }

    /// <summary>
    /// Applies the same deletion rule to the open mail alone and sends nothing when it does not
    /// qualify. It relies on openIdx pointing at a valid row.
    /// </summary>
    void DelMail(EventContext context)
    {
        _getMailIds.Clear();

        EMailData eMailData = _maillistdata[openIdx];
        if (eMailData.GetEmailType() == (int)EMailType.EmailType_Internalmessage && eMailData.GetReadFlag() == 1)
        {
            _getMailIds.Add(eMailData.GetRowID());
        }
        else if (eMailData.GetEmailType() == (int)EMailType.EmailType_UnDrawEmail && eMailData.GetDrawFlag() == 1)
        {
            _getMailIds.Add(eMailData.GetRowID());
        }

        if (_getMailIds.Count > 0)
        {
            EMailModule.Instance.DeleteMail(_getMailIds);
        }
    }

    /// <summary>
    /// Only an open claimable mail with draw flag 0 is claimed; otherwise a tip is shown.
    /// </summary>
    void GetMail(EventContext context)
    {
        _getMailIds.Clear();
        _getMails.Clear();
        EMailData data = _maillistdata[openIdx];
        if (data.GetEmailType() == (int)EMailType.EmailType_UnDrawEmail && data.GetDrawFlag() == 0)
        {
            _getMailIds.Add(data.GetRowID());
            _getMails.Add(data.GetRowID(), data);
        }

        if (_getMailIds.Count > 0)
        {
            CheckAndReqDrawMail();
        }
        else
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("mailLabel_2"));
        }
    }


    /// <summary>
    /// Collects every unclaimed claimable mail. Dictionary.Add throws if two rows share a row id.
    /// </summary>
    void AllGetMail(EventContext context)
    {
        _getMailIds.Clear();
        _getMails.Clear();

        for (int i = 0; i < _maillistdata.Count; i++)
        {
            EMailData data = _maillistdata[i];
            if (data.GetEmailType() == (int)EMailType.EmailType_UnDrawEmail && data.GetDrawFlag() == 0)
            {
                _getMailIds.Add(data.GetRowID());
                _getMails.Add(data.GetRowID(), data);
            }
        }

        if (_getMailIds.Count > 0)
        {
            CheckAndReqDrawMail();
        }
        else
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("mailLabel_2"));
        }
    }

    /// <summary>
    /// In season 1 or earlier the claim is sent straight away. In later seasons, mails dated before
    /// the current season began are checked for attachment items listed in NewSeasonMailClean. If
    /// any are found, their distinct names are joined with "/" (for example "A/B") into a confirm
    /// dialog, and the request is sent only when the player confirms.
    /// </summary>
    void CheckAndReqDrawMail()
    {


        int season = SeasonModel.Instance.GetCurSeason();

        //首赛季不同，当前赛季 > 1的时候才需要提示
        if (season <= 1)
        {
            EMailModule.Instance.ReqDrawMail(_getMailIds);
            return;
        }

        //新赛季开始时间
        uint beginTime = SeasonModel.Instance.GetSeaonBeginTime();

        // Item ids for the season check; an attachment's id is its item index for type 0 and its
        // item data id otherwise.
        HashSet<int> set = GlobalDao.GetGlobal().NewSeasonMailClean;
        HashSet<string> nameSet = new HashSet<string>();
        //获取新赛季开始之前的邮件，附件物品在清理列表中的，名字抽取到nameSet里面
        for (int i = 0; i < _getMailIds.Count; i++)
        {
            EMailData mailData = _getMails[_getMailIds[i]];
            // Mail dates and the season begin time are compared as the same numeric time values.
            if (mailData.GetData() < beginTime)
            {
                List<AttachMentData> mails = mailData.GetAttachMentData();
                if (mails != null)
                {
                    for (int j = 0; j < mails.Count; j++)
                    {
                        AttachMentData attachment = mails[j];

                        int type;

                        if(attachment.AttachmentType == 0)
                        {
                            type = attachment.EmaliItem.ItemIdx;
                        }
                        else
                        {
                            type = attachment.ItemData.GetItemId();
                        }
                        
                        if (set.Contains(type))
                        {
                            // Looks up the item's display name by id in the item table; the
                            // HashSet keeps each name once.
                            ItemMeta meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, type, true) as ItemMeta;
                            if (!nameSet.Contains(meta.Name))
                            {
                                nameSet.Add(meta.Name);
                            }
                        }
                                
                    }
                }
            }
        }

        if (nameSet.Count > 0)
        {
            string context = LanguageManager.GetFormat("Email_tip2", string.Join("/",nameSet));
            // The confirm callback reads the _getMailIds field when it runs.
            ToolManager.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), context , () =>
            {
                EMailModule.Instance.ReqDrawMail(_getMailIds);
            });
            
        }
        else {
            EMailModule.Instance.ReqDrawMail(_getMailIds);
        }
    }

    /// <summary>
    /// After a draw result the list is re-rendered first. The detail pane is then refreshed only if
    /// the open mail's row id is among the returned ids, which swaps its claim button for delete.
    /// </summary>
    void UpdataMailState(object obj)
    {
        RepeatedField<MailId> ids = obj as RepeatedField<MailId>;
        UpdateUI();
        if (openIdx == -1)
        {
            return;
        }
        for (int i = 0; i < ids?.Count; i++)
        {
            EMailData data = _maillistdata[openIdx];
            if (ids[i].EmailId == data.GetRowID())
            {
                RefreshMailInfo(data);
            }
        }
    }

    /// <summary>
    /// Reply to the info request made in OnMailClickItem; it fills the detail pane with the
    /// received mail.
    /// </summary>
    void ShowMail(object obj)
    {
        EMailData data = obj as EMailData;
        RefreshMailInfo(data);
    }

    /// <summary>
    /// When the panel closes with no mails held, the module is asked to update its mail list.
    /// </summary>
    public override void OnDisable()
    {
        if (_maillistdata.Count == 0)
        {
            EMailModule.Instance.UpdataMailList();
        }
    }
}
