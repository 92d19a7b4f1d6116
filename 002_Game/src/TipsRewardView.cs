/*
 * Shows reward entries one at a time from ItemModel's reward-show source. Opening the panel
 * fetches an entry and fills it in, each click on the mask fetches another, and the panel hides as
 * soon as a fetch returns null. The _isShowing flag means a repeated OnShow while an entry is
 * displayed leaves that entry in place. OnHide resets the flag and clears ItemModel's reward-show
 * data, so the next opening starts over.
 */
using FairyGUI;
using NetCmd;
using UnityEngine;

public class TipsRewardView : UIPanelBase
{
    private MidTipsRewardView _uiMid;
    /// <summary>
    /// True from the first successful fetch until OnHide; it stops OnShow from fetching a second
    /// entry over the one already on screen.
    /// </summary>
    private bool _isShowing;

    public override void OnInitUIMid()
    {
        _uiMid = new MidTipsRewardView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBackImg(_uiMid.imgBg, "UI/AABigPic/com_js_d1.png");
        _uiMid.btnMask.onClick.Set(OnClickBtnMask);
    }

    public override void OnShow(object obj = null)
    {
        Logger.LogDebug("打开奖励展示界面");

        if (!_isShowing)
        {
            //开始按照队列展示
            var param = Singleton<ItemModel>.Instance.GetRewardShow();
            if (param != null)
            {
                Logger.LogDebug("打开奖励展示界面并展示奖励");
                ShowReward(param);
                _isShowing = true;
            }
            else
            {
                Logger.LogDebug("奖励参数为null，在onshow关闭奖励展示界面");
                Hide();
            }
        }
    }

    /// <summary>
    /// 展示奖励内容
    /// </summary>
    /// <param name="parm"></param>
    private void ShowReward(ParamTipsRewardView parm)
    {
        // An empty title falls back to the title image: the text is blanked and imgTitle is shown,
        // while a real title hides the image.
        if (string.IsNullOrEmpty(parm.title))
        {
            _uiMid.txtTitle.text = "";
            _uiMid.imgTitle.visible = true;
        }
        else
        {
            _uiMid.txtTitle.text = parm.title;
            _uiMid.imgTitle.visible = false;
        }

        // Guild dungeon and TerriKaiHuang rewards use the two-list layout. It takes state 1 when
        // listItem2 has items, or state 2 with a description text when listItem2 is null or empty,
        // and listItem always goes into listRewards2. Other sources use state 0 with listRewards.
        if (parm.tipFrom == TipFrom.GuildDungeon || parm.tipFrom == TipFrom.TerriKaiHuang)
        {
            if (parm.listItem2 != null && parm.listItem2.Count > 0)
            {
                _uiMid.ctType.selectedIndex = 1;
                Singleton<UIHelper>.Instance.SetItemList(_uiMid.listRewards3, parm.listItem2);
            }
            else
            {
                _uiMid.ctType.selectedIndex = 2;
                _uiMid.txtDes.text = LanguageManager.Get("GuildDungeon_21");
            }

            _uiMid.txtTile1.text = LanguageManager.Get("GuildDungeon_19");
            _uiMid.txtTile2.text = LanguageManager.Get("GuildDungeon_20");
            Singleton<UIHelper>.Instance.SetItemList(_uiMid.listRewards2, parm.listItem);
        }
        else
        {  
            _uiMid.ctType.selectedIndex = 0;
            Singleton<UIHelper>.Instance.SetItemList(_uiMid.listRewards, parm.listItem);
            //每周副本收获次数
            if (parm.tipFrom == TipFrom.Dungeon)
            {
                // The weekly count rewardTimes is passed as both format arguments.
                _uiMid.txtRewardTimes.text = LanguageManager
                    .GetFormat("TipsReward_2", parm.rewardTimes, parm.rewardTimes);
            }
            else
            {
                _uiMid.txtRewardTimes.text = "";
            }
        }
        _uiMid.ctFirstKill.selectedIndex = parm.showFirstKill ? 1 : 0;
    }


    private void OnClickBtnMask()
    {
        var param = Singleton<ItemModel>.Instance.GetRewardShow();
        if (param != null)
        {
            ShowReward(param);
        }
        else
        {
            Hide();
        }
    }

    public override void OnHide()
    {
        //关闭时重置奖励队列
        Logger.Log("关闭奖励展示界面");
        _isShowing = false;
        Singleton<ItemModel>.Instance.ClearRewardShow();
    }
}
