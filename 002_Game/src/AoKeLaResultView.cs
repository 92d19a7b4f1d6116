/*
 * Shows a guild score ranking. OnShow takes an AoKeLaParam and sorts its entries by score, highest
 * first. UpdateUI then fills the rank list, the player's guild rank and score, and the player's
 * own score. The share button opens a channel picker through the ctShare controller. Picking world
 * or guild chat packs the player's score and the top entries into one chat message, and the mask
 * closes the picker. A null argument shows the no-data state and leaves _parm unset.
 */
using UnityEngine;
using System;
using FairyGUI;
using System.Text;

public class AoKeLaResultView : UIPanelBase
{
    private MidAoKeLaResultView _uiMid;
    private AoKeLaParam _parm;
    private GButton _shareWorld;
    private GButton _shareGuild;

    public override void OnInitUIMid()
    {
        _uiMid = new MidAoKeLaResultView(view);
    }
    
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        _uiMid.btnShare.onClick.Set(OnBtnShare);
        _uiMid.rankList.itemRenderer = OnRankItemRender;
        _shareWorld = _uiMid.listChanel.GetChild("world") as GButton;
        _shareGuild = _uiMid.listChanel.GetChild("guild") as GButton;
        _shareWorld.onClick.Set(OnShareWorld);
        _shareGuild.onClick.Set(OnShareGuild);
        _uiMid.btnMask.onClick.Set(OnBtnMask);
    }

    private void OnBtnMask(EventContext context)
    {
        _uiMid.ctShare.selectedIndex = 0;
    }

    private void OnShareGuild(EventContext context)
    {
        OnShare(ChatType.Family);
    }

    private void OnShareWorld(EventContext context)
    {
        OnShare(ChatType.World);
    }

    private void OnShare(ChatType chatType)
    {
        if(_parm.aoKeLaDatas.Count < 0)
            return;
        // At most the first ten entries of the sorted list are shared.
        int count = Math.Min(10, _parm.aoKeLaDatas.Count);
        StringBuilder sb = new StringBuilder();
        // The message is the player's score followed by "|id&name&members&scores" for each entry.
        // For example, score 50 with two guilds gives "50|1&A&20&900|2&B&15&700".
        sb.Append(_parm.myScore);
        for (int i = 0; i < count; i++)
        {
            AoKeLaData data = _parm.aoKeLaDatas[i];
            string str = string.Format("|{0}&{1}&{2}&{3}",data.guildId,data.guildName,data.memberNum,data.scores);
            sb.Append(str);
        }
        var msg = LanguageManager.GetFormat("AoKeLa_1", sb.ToString());
        Singleton<ChatModule>.Instance.SendChatMsg(chatType,msg,0);
    }

    private void OnRankItemRender(int index, GObject item)
    {
        var data = _parm.aoKeLaDatas[index];
        var cell = item as GLabel;
        var txtGuildName = cell.GetChild("txtGuildName").asTextField;
        var txtPlayerNum = cell.GetChild("txtPlayerNum").asTextField;
        var txtScore = cell.GetChild("txtScore").asTextField;
        var txtRank = cell.GetChild("txtRank").asTextField;
        var ctNo = cell.GetController("ctNo");
        txtGuildName.text = data.guildName;
        txtPlayerNum.text = data.memberNum.ToString();
        txtScore.text = data.scores.ToString();
        // The top three use controller pages 0–2, and every other row uses page 3 with its numeric
        // rank.
        if (index < 3)
        {
            ctNo.selectedIndex = index;
        }
        else
        {
            ctNo.selectedIndex = 3;
            txtRank.text = (index + 1).ToString();
        }
    }
    
    private void OnBtnShare(EventContext context)
    {
        _uiMid.ctShare.selectedIndex = 1;
    }
    public override void OnShow(object obj = null)
    {
        if (obj == null)
        {
            _uiMid.ctHasData.selectedIndex = 0;
            return;
        }
        _parm = obj as AoKeLaParam;
        // The caller's list is sorted in place, by score from highest to lowest.
        _parm.aoKeLaDatas.Sort((AoKeLaData a, AoKeLaData b) =>
        {
           return b.scores.CompareTo(a.scores);
        });
        UpdateUI();
    }

    private void UpdateUI()
    {
        _uiMid.ctHasData.selectedIndex = _parm.aoKeLaDatas.Count > 0 ? 1 : 0;
        _uiMid.rankList.numItems = _parm.aoKeLaDatas.Count;
        if (Singleton<GuildModel>.Instance.HasGuild())
        {
            var myGuildId = Singleton<GuildModel>.Instance.GetGuildId();
            uint myGuildScores = 0;
            // The rank stays 0 and the score stays 0 when the player's guild is not in the list.
            int rank = 0;
            for (int i = 0; i < _parm.aoKeLaDatas.Count; i++)
            {
                if (_parm.aoKeLaDatas[i].guildId == myGuildId)
                {
                    rank = i + 1;
                    myGuildScores = _parm.aoKeLaDatas[i].scores;
                    break;
                }
            }
            _uiMid.txtMyGuildRank.text = rank.ToString();
            _uiMid.txtGuildScore.text = LanguageManager.GetFormat("AoKeLa_2", myGuildScores);
        }
        else
        {
            // Players without a guild see the same text in place of both rank and score.
            _uiMid.txtMyGuildRank.text = LanguageManager.Get("Guild_Ui_0");
            _uiMid.txtGuildScore.text = LanguageManager.GetFormat("AoKeLa_2", LanguageManager.Get("Guild_Ui_0"));
        }

        _uiMid.txtMyScore.text = LanguageManager.GetFormat("AoKeLa_3", Singleton<AoKeLaModel>.Instance.GetMyAoKeLaScore());
        // The share button is hidden when the result was opened from a shared message.
        _uiMid.btnShare.visible = !_parm.fromShare;
    }
}
