/*
 * Wraps one FairyGUI box entry component. SetData stores the box's QksBoxMeta and looks up its
 * purchase record. UpdateItem then draws the first award item, the remaining count, the sold-out
 * mark and the reward-level style, and plays the first effect. UpdateQikasId can be called alone
 * to refresh the record before a redraw, and PlayEff_1 and PlayEff_2 play the other effects,
 * optionally after a delay.
 */
using System.Collections.Generic;
using FairyGUI;

public class QksBoxItem
{
    
    private GComponent _com;

    public QksBoxMeta _qksBoxMeta;
    public NetCmd.QikasId _qikasId;

    #region UI

    private Controller _ctrlType;
    private CommonItemCom _commonItemCom;
    private GTextField _textDes;
    private GImage _imageSoldOut;

    private Transition _transitionEff_0;
    private Transition _transitionEff_1;
    private Transition _transitionEff_2;

    #endregion
    
    public QksBoxItem(GComponent com)
    {
        _com = com;
        _ctrlType = com.GetController("ctrlType");
        _commonItemCom = com.GetChild("comItem") as CommonItemCom;
        _textDes = com.GetChild("textDes").asTextField;
        _imageSoldOut = com.GetChild("imageSoldOut").asImage;

        _transitionEff_0 = com.GetTransition("transitionEff_0");
        _transitionEff_1 = com.GetTransition("transitionEff_1");
        _transitionEff_2 = com.GetTransition("transitionEff_2");
    }

    public void SetData(QksBoxMeta meta)
    {
        // A null meta only hides the entry; the stored meta and record stay as they were.
        if (meta == null)
        {
            SetSelfVisible(false);
            return;
        }
        _qksBoxMeta = meta;
        UpdateQikasId();
    }

    public void UpdateQikasId()
    {
        _qikasId = Singleton<QksBoxModel>.Instance.GetQikasIdForId(_qksBoxMeta.Id);
    }

    public void SetSelfVisible(bool visible)
    {
        _com.visible = visible;
    }

    public void UpdateItem()
    {
        if (_qksBoxMeta == null)
        {
            SetSelfVisible(false);
            return;
        }
        string itemInfoInString = _qksBoxMeta.AwardPool;
        List<ItemInfo> itemInfoList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(itemInfoInString);
        // An empty award pool hides the entry.
        if (itemInfoList.Count < 1)
        {
            SetSelfVisible(false);
            return;
        }
        var itemInfo = itemInfoList[0];
        _commonItemCom.SetData(itemInfo);
        _commonItemCom.AddClickShowTip();
        int limitNum = _qksBoxMeta.CurrentLimitNum;
        // A missing purchase record counts as zero bought. Example: limit 5 with 5 bought leaves 0
        // and shows the sold-out image.
        int buyNum = _qikasId != null ? _qikasId.Num : 0;
        int leftNum = System.Math.Max(0, limitNum - buyNum);
        _textDes.text = LanguageManager.GetFormat("FestivalQksBox_2", leftNum);
        _imageSoldOut.visible = leftNum <= 0;
        int rewardLv = _qksBoxMeta.RewardLv;
        // RewardLv starts at 1 while controller indexes start at 0, so level 1 selects index 0.
        _ctrlType.SetSelectedIndex(rewardLv - 1);
        SetSelfVisible(true);

        _transitionEff_0.Play();
    }

    public void PlayEff_1(float delayTime = 0f)
    {
        // A zero delay plays at once; any other value defers the play through
        // TimeManager.DelayDoByTime.
        if (delayTime != 0f)
        {
            Singleton<TimeManager>.Instance.DelayDoByTime(delayTime, () =>
            {
                _transitionEff_1.Play();
            });
            return;
        }
        _transitionEff_1.Play();
    }
    
    public void PlayEff_2(float delayTime = 0f)
    {
        if (delayTime != 0f)
        {
            Singleton<TimeManager>.Instance.DelayDoByTime(delayTime, () =>
            {
                _transitionEff_2.Play();
            });
            return;
        }
        _transitionEff_2.Play();
    }
}
