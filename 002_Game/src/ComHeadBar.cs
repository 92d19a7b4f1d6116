/*
 * Wraps the head bar that HeadBarManager creates for the agent at init and forwards name,
 * visibility, talk, warning and HP calls to it. Each forwarded call does nothing when no bar
 * exists.
 */
using UnityEngine;

public class ComHeadBar : ComBase
{
    private HeadBarBase _headBar;

    protected override void OnInit(object data)
    {
        _headBar = HeadBarManager.Instance.InitHeadBar(_agent);
    }

    public override void OnDestroy()
    {
        // After the base teardown, the bar is recycled and the reference dropped, so later calls
        // become no-ops.
        base.OnDestroy();
        _headBar?.Recycle();
        _headBar = null;
    }

    public void OnNameUpdate()
    {
        _headBar?.OnNameUpdate(null, 0);
    }

    public void SetHide(bool isHide, string reason)
    {
        _headBar?.SetHide(isHide, reason);
    }

    public void PlayFxWarning()
    {
        _headBar?.PlayFxWarning();
    }

    public void ShowTalkMsg(bool isShow, string msg)
    {
        _headBar?.ShowTalkMsg(isShow, msg);
    }

    public void SetHpHide(bool isHide, string reason)
    {
        _headBar?.SetHpHide(isHide, reason);
    }
    /// <summary>
    /// 获取头顶条的坐标
    /// </summary>
    public Vector2 GetHeadBarXY()
    {
        // Returns Vector2.zero when no bar exists, so callers cannot tell this apart from a bar at
        // the origin.
        if (_headBar == null) {
            return Vector2.zero;
        }
        return _headBar.view.xy;
    }

    public void OnModelVisibleChange()
    {
        _headBar?.OnModelVisibleChange();
    }
}
