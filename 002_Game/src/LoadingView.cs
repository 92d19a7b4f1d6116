using FairyGUI;
using UnityEngine;
using SDK;
/// <summary>
/// 加载界面
/// </summary>
public class LoadingView : UIPanelBase
{
    private GLoader imgBg;  //背景图
    private GProgressBar prg;  //进度条

    /// <summary>
    /// 创建
    /// </summary>
    /// <param name="obj">附带参数</param>
    public override void OnCreate(object obj = null)
    {
        imgBg = view.GetChild("imgBg") as GLoader;
        prg = view.GetChild("prg") as GProgressBar;
        // Progress is kept in the range 0 to 1; OnUpdate hides the view once it reaches exactly 1.
        prg.max = 1f;
        prg.value = 0f;
        if (SDKManager.Instance.IsIOSAudit())
        {
            // Hidden only from sight; it still drives the auto-hide in OnUpdate.
            prg.visible = false;
        }
    }

    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="pageIdx">页签索引</param>
    /// <param name="obj">附带参数</param>
    public override void OnShow(int pageIdx, object obj = null)
    {
        Logger.Log("显示界面->LoadingView");
    }
    /// <summary>
    /// 使用
    /// </summary>
    public override void OnEnable()
    {
        Logger.LogDebug("LoadingView.OnEnable");
        // The integer Random.Range excludes its upper bound, so this picks image 1, 2 or 3.
        imgBg.url = string.Format("UI/AABigPic/bg_loading_{0}.jpg", Random.Range(1, 4));
    }
    /// <summary>
    /// 弃用
    /// </summary>
    public override void OnDisable()
    {
        // Resets to 0 so the next show does not start at 1 and hide on its first update.
        prg.value = 0;
    }
    /// <summary>
    /// 更新进度条
    /// </summary>
    private void OnPrgChange(object data)
    {
        UIEventParm.LoadingPrg msg = (UIEventParm.LoadingPrg)data;

        // Tweens to msg.prg over msg.second seconds; the view closes only when a tween lands on 1.
        prg.TweenValue(msg.prg, msg.second);
    } 

    /// <summary>
    /// 添加监听
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.UpdateLoadingPrg, OnPrgChange);
    }
    /// <summary>
    /// 移除监听
    /// </summary>
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.UpdateLoadingPrg, OnPrgChange);
    }
    /// <summary>
    /// 更新
    /// </summary>
    public override void OnUpdate()
    {
        if(prg.value == 1)
        {
            Hide();
        }
    }
}
