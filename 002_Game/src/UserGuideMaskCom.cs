/*
 * Drives a guide mask button built from FairyGUI XML. ConstructFromXML must run first: it caches
 * the effect graph, three controllers and five finger mask buttons that the other methods use.
 * PlayTween and Hide first stop any running position and size tweens. PlayTween then moves the
 * mask straight to the target, runs onTwPosEndCall and applies fingerDir.
 */
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using GameFramework;
using UnityEngine;

public class UserGuideMaskCom : GButton
{
    /// <summary>
    /// The new keyword hides the base class URL.
    /// </summary>
    public new const string URL = "ui://UserGuide/UserGuideMaskCom";

    private GGraph _effHolder;
    private List<GButton> _objFingerMasks; //指引手
    private Controller _ctMaskType; //圆型模式
    private Controller _cTransparent; //可点透点击区域
    private Controller _ctFingerDir; //手指方向
    public Controller ctMaskType => _ctMaskType;
    public Controller cTransparent => _cTransparent;
    public Controller ctFingerDir => _ctFingerDir;
    public int fingerDir;
    public System.Action onTwPosEndCall = null;

    public GTweener twPos;
    public GTweener twSize;
    public float playTweenTime;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        _effHolder = GetChild("eff").asGraph;
        _ctMaskType = GetController("ctRound");
        _cTransparent = GetController("cTransparent");
        _ctFingerDir = GetController("ctFinger");
        // The list order is left, right, up, down, then objRound. SetFingerMaskAlpha changes all
        // five together.
        _objFingerMasks = new List<GButton>()
        {
            GetChild("left").asButton,
            GetChild("right").asButton,
            GetChild("up").asButton,
            GetChild("down").asButton,
            GetChild("objRound").asButton
        };
    }

    public void SetFingerMaskAlpha(float alpha)
    {
        foreach (var fingerMask in _objFingerMasks)
        {
            fingerMask.alpha = alpha;
        }
    }

    public void KillTwPos()
    {
        if (twPos == null) return;

        // Kill(false) stops the tween without jumping it to its end value. Clearing the field
        // makes any later Kill call do nothing.
        twPos.Kill(false);
        twPos = null;
    }

    public void KillTwSize()
    {
        if (twSize == null) return;

        twSize.Kill(false);
        twSize = null;
    }

    public void Hide()
    {
        KillTwPos();
        KillTwSize();
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public void PlayTween(Vector2 pos)
    {
        KillTwPos();
        KillTwSize();

        // The controller is set to index 0 first, and then set to fingerDir after the move.
        _ctFingerDir.selectedIndex = 0; //手指动画
        var stageSize = new Vector2(GRoot.inst.width, GRoot.inst.height);
        var size = new Vector2(this.size.x, this.size.y);
        var vStart = Vector2.zero;
        var vEnd = pos;

        // The position is set directly, without a tween, so onTwPosEndCall fires immediately.
        this.SetXY(vEnd.x, vEnd.y);
        onTwPosEndCall?.Invoke();
        // The size captured above is applied again after the callback runs.
        this.SetSize(size.x, size.y);
        ctFingerDir.selectedIndex = fingerDir;
    }
}
