/*
 * Shows the preview of one guild on the join page. SetData fills the name, notice, id, leader,
 * territories and power requirement from the guild's base data, or blanks them all for null. The
 * chat button asks GuildModule for the master's info using the displayed leader name. The apply
 * button first checks the quit cooldown and then sends a join request for the current guild.
 * OnShow uses an optional bool argument to show or hide the apply button.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using Callback = FairyGUI.EventCallback0;
using Module.Guild;


/// <summary>
/// 工会预览（加入工会页面中的）
/// </summary>
public class GuildInfoView : UIViewBase
{
    private GTextField _labNotice;
    private GTextField _labGuildId;
    private GTextField _labGuildLoader;
    private GTextField _labTerritory;
    private GTextField _labPower;
    private GTextField _labGuildName;
    private GTextField _txtTip;
    private GButton _btnChat;
    private GButton _btnApply;
    private BaseGuildInfo _curData;

    public override void OnCreate(object obj = null)
    {
        _labNotice = view.GetChild("labNotice").asTextField;
        _labGuildId = view.GetChild("labGuildID").asTextField;
        _labGuildLoader = view.GetChild("labGuildLoader").asTextField;
        _labTerritory = view.GetChild("labTerritory").asTextField;
        _labPower = view.GetChild("labPower").asTextField;
        _labGuildName = view.GetChild("labGuildName").asTextField;
        _txtTip = view.GetChild("txtTip").asTextField;
        _txtTip.text = LanguageManager.Get("Guild_Tishi_47");
        _btnChat = view.GetChild("btnChat").asButton;
        _btnChat.onClick.Set(OnClickChat);
        _btnApply = view.GetChild("btnApply").asButton;
        _btnApply.onClick.Set(OnClickApply);
    }

    private void OnClickChat(EventContext context)
    {
        // Without a selected guild, it shows a tip instead of requesting master info.
        if (_curData == null)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("Guild_Ui_21");
            return;
        }
        // Uses the leader label's text, which SetData fills with the guild name for official
        // guilds, where the chat button is disabled.
        GuildModule.Instance.GetGuildMasterInfo(_labGuildLoader.text);
    }

    private void OnClickApply(EventContext context)
    {
        // Applying is blocked while the server time is before the quit-cooldown end timestamp.
        var time = GuildModel.Instance.GetQuitGuildCDEndTime();
        if (TimeManager.Instance.ServerTimeSecInt < time)
        {
            string timeStr = TimeManager.Instance.GetCountdownTime((int)time, false);
            ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("Guild_Tishi_46", timeStr));
            return;
        }
        if (_curData != null)
        {
            // The guild id is read as an int and cast to uint for the request.
            GuildModel.Instance.SendApplyJoin((uint)_curData.BaseData.GetIntValue("id"), false);
        }
    }

    public void SetData(BaseGuildInfo data)
    {
        _curData = data;
        if (_curData == null)
        {
            _labGuildName.text = "";
            _labNotice.text = "";
            _labGuildId.text = "";
            _labGuildLoader.text = "";
            _labTerritory.text = "";
            _labPower.text = "";
        }
        else
        {
            BaseGuildData baseData = _curData.BaseData;
            _labGuildName.text = (baseData.GetStrValue("name"));
            _labNotice.text =(baseData.GetStrValue("notice"));
            _labGuildId.text =(baseData.GetIntValue("id")).ToString();
            // A sysflag of 1 marks an official guild: its leader label shows the guild name and
            // chat is disabled.
            var isOfficial = baseData.GetIntValue("sysflag") == 1;
            _labGuildLoader.text =isOfficial ? _labGuildName.text : baseData.GetStrValue("msname");
            _labPower.text = (baseData.GetIntValue("combatreq")).ToString();
            // Each territory id is looked up with a key built from the current season, and the
            // names are joined with "、", so two territories give "A、B". An empty list shows a
            // localized placeholder.
            List<uint> _territorys = _curData.BaseData.TerritoryList;
            if (_territorys.Count <= 0)
            {
                _labTerritory.text =LanguageManager.Get("Guild_Ui_18");
            }
            else
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < _territorys.Count; i++)
                {
                    long key = TerritoryDao.ConvertKey(SeasonModel.Instance.GetCurSeason(), (int)_territorys[i]);
                    TerritoryMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryDB, key, true) as TerritoryMeta;
                    if (i == 0)
                    {
                        sb.Append(meta.TerritoryName);
                    }
                    else
                    {
                        sb.Append("、" + meta.TerritoryName);
                    }
                }
                _labTerritory.text = sb.ToString();
            }
            _btnChat.enabled = ((baseData.GetIntValue("sysflag")) != 1);
        }
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // A bool argument sets the apply button's visibility; any other argument, including null,
        // shows it.
        if (obj != null && obj is bool)
        {
            bool _create = (bool)obj;
            _btnApply.visible = _create;
        }
        else
        {
            _btnApply.visible = true;
        }
    }

    public override void OnHide()
    {
    }
}
