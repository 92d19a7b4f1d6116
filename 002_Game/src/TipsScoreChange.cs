/*
 * Shows a combat-score change. OnShow unpacks a (curScore, newScore) tuple, fills in the gain or
 * loss label, and counts the displayed number from old to new over one second. It then places the
 * panel near the main view's chat area and plays the move transition. On completion the exact new
 * score is written and a half-second timer hides the panel. That timer is cancelled whenever the
 * panel is shown or hidden, so a new change restarts cleanly.
 */
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using UnityEngine;

public class TipsScoreChange : UIPanelBase
{
    private MidTipsScoreChange _uiMid;
    private GTweener _tw;
    /// <summary>
    /// Signed difference of newScore minus curScore; its sign picks the label and the rounding
    /// direction in OnTweenUpdate.
    /// </summary>
    private int score;
    private int curScore;
    private int newScore;

    public override void OnInitUIMid()
    {
        _uiMid = new MidTipsScoreChange(view);
    }

    public override void OnShow(object obj)
    {
        KillCompleteEnd();
        // obj must box exactly this int tuple; any other type throws on the cast.
        var value = ((int curScore, int newScore)) obj;
        ScoreChange(value.curScore, value.newScore);
        _uiMid.move.Play();
    }

    public override void OnHide()
    {
        KillCompleteEnd();
    }

    /// <summary>
    /// 战力变化
    /// </summary>
    /// <param name="_curScore"></param>
    /// <param name="_newScore"></param>
    private void ScoreChange(int _curScore, int _newScore)
    {
        score = _newScore - _curScore;
        curScore = _curScore;
        newScore = _newScore;
        // A zero change takes the decrease branch and shows an amount of 0.
        if (score > 0)
        {
            _uiMid.change.selectedIndex = 0;
            _uiMid.changeScore1.text = LanguageManager.GetFormat("Score_1", Mathf.Abs(score));
        }
        else
        {
            _uiMid.change.selectedIndex = 1;
            _uiMid.changeScore2.text = LanguageManager.GetFormat("Score_2", Mathf.Abs(score));
        }

        KillTw();
        _tw = GTween.To(curScore, newScore, 1f);
        _tw.SetEase(EaseType.Linear);
        _tw.OnUpdate(OnTweenUpdate);
        _tw.OnComplete(OnComplete);

        if (MonoSingleton<UIMgr>.Instance.dictAllPanel.TryGetValue(UIDefine.MainView.name, out var mainView))
        {
            var objChat = (mainView as MainView).view.GetChild("objChat");
            if (objChat == null)
            {
                Debug.LogError("找不到主界面的objChat 战力变化将设在屏幕中央");
                view.SetXY((Screen.width - view.width) / 2f / view.scale.x, Screen.height / 2 - view.height / 2f);
            }
            else
            {
                // Anchors the panel at the top-center of objChat, converted into GRoot
                // coordinates.
                var pt = objChat.LocalToRoot(new Vector2(objChat.width / 2f, 0), GRoot.inst);
                view.SetXY(pt.x, pt.y);
            }
        }
        else
        {
            Debug.Log("找不到主界面 战力变化将设在屏幕中央");
            view.SetXY((Screen.width - view.width) / 2f / view.scale.x, Screen.height / 2 - view.height / 2f);
        }
    }

    private void OnTweenUpdate()
    {
        if (score > 0)
        {
            // Nudges the tweened value by 0.1 toward the target before flooring. For example, a
            // rising 99.95 shows 100 and a falling 50.05 shows 49.
            _uiMid.curScore.text = Mathf.Floor((float)_tw.value.d + 0.1f).ToString();
        }
        else
        {
            _uiMid.curScore.text = Mathf.Floor((float)_tw.value.d - 0.1f).ToString();
        }
    }

    private void OnComplete()
    {
        KillTw();
        _uiMid.curScore.text = newScore.ToString();
        Timers.inst.Add(0.5f, 1, CompleteEnd);
    }

    private void CompleteEnd(object obj)
    {
        Hide();
    }

    private void KillCompleteEnd()
    {
        Timers.inst.Remove(CompleteEnd);
    }

    private void KillTw()
    {
        if (_tw == null)
        {
            return;
        }

        // Stops the tween without jumping to its end value.
        _tw.Kill(complete: false);
        _tw = null;
    }
}
