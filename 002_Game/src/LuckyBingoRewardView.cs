/*
 * Shows the result of a Bingo draw: the reward items, plus one cell per number drawn. OnShow must
 * receive a ParamLuckyBingoRewardView, or the panel closes. When the id list holds 2 or 11
 * entries, its last entry is shown separately as a score and then removed, so the cell list and
 * OnBingoItemListRender only ever see the remaining numbers.
 */
using FairyGUI;
using NetCmd;
//=============================================================================
// Module Name: LuckyBingoRewardView
// Description: Bingo奖励
//=============================================================================

/// <summary>
/// Bingo奖励
/// </summary>
public class LuckyBingoRewardView : UIPanelBase
{
    #region UI变量
    private MidLuckyBingoRewardView _uiMid;
    /// <summary>
    /// Set in OnShow and read again by OnBingoItemListRender, so the list renderer depends on
    /// OnShow having run first.
    /// </summary>
    private ParamLuckyBingoRewardView _parm;
    #endregion

    #region 继承函数
    public override void OnInitUIMid()
    {
        _uiMid = new MidLuckyBingoRewardView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.listItem.itemRenderer = OnBingoItemListRender;
        InitMaskLayer();
        InitBackImg(_uiMid.imgBg, "UI/AABigPic/com_js_d1.png");
        _uiMid.btnMask.onClick.Set(OnClickBtnMask);
    }

    #endregion

    #region 事件回调
    private void OnClickBtnMask()
    {
        Hide();
    }
    #endregion

    #region 功能函数

    public override void OnShow(object obj = null)
    {
        if (obj == null)
        {
            Hide();
            return;
        }
        if (obj is ParamLuckyBingoRewardView)
        {
            _parm = obj as ParamLuckyBingoRewardView;
            Singleton<UIHelper>.Instance.SetItemList(_uiMid.listRewards, _parm._listItem, true);
            // A count of 2 or 11 is treated as the drawn numbers plus one trailing score. For
            // example, [7, 15] shows 15 as the score and leaves [7] for the list. The RemoveAt
            // mutates the list held by the parameter object itself.
            if (_parm._idList.Count == 2 || _parm._idList.Count == 11)
            {
                int score = _parm._idList[_parm._idList.Count - 1];
                _uiMid.textBingoReward.visible = true;
                _uiMid.itemNum.visible = true;
                var com = _uiMid.itemNum.asCom;
                var titleText = com.GetChild("title").asTextField;
                com.GetController("ctSelect").selectedIndex = 1;
                titleText.text = score.ToString();
                _parm._idList.RemoveAt(_parm._idList.Count - 1);
            }
            else
            {
                _uiMid.textBingoReward.visible = false;
                _uiMid.itemNum.visible = false;
            }
            _uiMid.listItem.numItems = _parm._idList.Count;
                // More than five cells switches cType to the second layout and plays tranBingo.
                // One leftover number stays on layout 0 with no transition.
                _uiMid.cType.selectedIndex = _parm._idList.Count > 5 ? 1 : 0;
            if (_uiMid.cType.selectedIndex == 1)
            {
                _uiMid.tranBingo.Play();
            }
        }
        else
        {
            Hide();
        }
    }

    private void OnBingoItemListRender(int index, GObject item)
    {
        var com = item.asCom;
        var titleText = com.GetChild("title").asTextField;
        com.GetController("ctSelect").selectedIndex = 1;
        // Index maps directly into the already trimmed _idList, so the cell count set from its
        // Count always matches.
        titleText.text = _parm._idList[index].ToString();
    }
    #endregion
}
