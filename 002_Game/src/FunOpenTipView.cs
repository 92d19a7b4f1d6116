/*
 * Pops up a notice when a game function unlocks, showing its icon, its name and a one-off effect,
 * then hides itself after a delay of 2. OnShow accepts either a FunOpenParam or a
 * FunctionUnlockMeta and stores the unlock meta. While the notice is shown, it holds the user
 * guide under the key OpenFunOpenView, and OnHide releases that hold. OnDisable then broadcasts
 * the function id twice, under OnFunOpenChange and under HideFunOpenTipView.
 */
using FairyGUI;
using UnityEngine;

public class FunOpenTipView : UIPanelBase
{
    private GGraph mMaskGraph;
    private GLoader mFunIconLoader;
    private GTextField mFunNameText;
    private GameObject mFunOpenEffect;
    private GGraph mEffectParent;
    private Controller ctFunType;
    private FunctionUnlockMeta functionUnlockMeta;

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        mFunIconLoader = view.GetChild("funIcon").asLoader;
        mFunNameText = view.GetChild("functionName").asTextField;
        mEffectParent = view.GetChild("effectParent").asGraph;
        ctFunType = view.GetController("ctFunType");
    }

    /// <summary>
    /// Left empty so that tapping the mask does not close the tip; only the timed Hide closes it.
    /// </summary>
    public override void OnClickMask()
    {
        //不需要点击关闭
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // With a FunOpenParam, the icon, name and controller page come from the param, and the
        // meta is looked up by function id. Any other argument is cast to FunctionUnlockMeta and
        // page 0 is used.
        if (obj is FunOpenParam funOpenParam)
        {
            functionUnlockMeta = Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, (int)funOpenParam.functionId) as FunctionUnlockMeta;
            mFunIconLoader.url = Singleton<FunOpenModule>.Instance.GetIconImg(funOpenParam.icon);
            mFunNameText.text = funOpenParam.txtName;
            ctFunType.selectedIndex = funOpenParam.funType;
        }
        else
        {
            functionUnlockMeta = (FunctionUnlockMeta)obj;
            mFunIconLoader.url = Singleton<FunOpenModule>.Instance.GetIconImg(functionUnlockMeta.IconId);
            mFunNameText.text = functionUnlockMeta.Name;
            ctFunType.selectedIndex = 0;
        }
        
        ShowEffectInUI(mEffectParent, "Prefab/Effect/Equip/fx_UI_kaiqi.prefab", new Vector3(143, -138, 0), new Vector3(100, 100, 100));
        // The panel closes itself after the delay, and there is no click path to close it.
        Singleton<TimeManager>.Instance.DelayDoByTime(2, (() =>
        {
            Hide();
        }));
        
        // 功能开启时阻塞剧情Msg
        Singleton<UserGuideModule>.Instance.AddHoldGuide("OpenFunOpenView", "true");
    }

    public override void OnHide()
    {
        if (mFunOpenEffect != null)
        {
            mFunOpenEffect.SetActive(false);
        }

        // 功能开启结束后恢复剧情了 
        Singleton<UserGuideModule>.Instance.RemoveHoldGuide("OpenFunOpenView");
    }

    public override void OnDisable()
    {
        // Relies on functionUnlockMeta having been set by OnShow.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFunOpenChange, functionUnlockMeta.FunctionId);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.HideFunOpenTipView, functionUnlockMeta.FunctionId);
    }

    public void ShowEffectInUI(GGraph parent, string effPath, Vector3 pos, Vector3 scale)
    {
        // The effect is loaded asynchronously on first use and cached in mFunOpenEffect. Later
        // shows only reactivate it, and OnHide deactivates it.
        if (mFunOpenEffect == null)
        {
            MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync(effPath, delegate(GameObject go, object info)
            {
                if (go != null)
                {
                    go.SetActive(true);
                    go.transform.localPosition = pos;
                    go.transform.localScale = scale;
                    GoWrapper goWrapper = new GoWrapper();
                    goWrapper.SetWrapTarget(go, false);
                    // The loaded object is wrapped in a GoWrapper and attached to the placeholder
                    // graph, so it renders inside the UI at the given local position and scale.
                    parent.SetNativeObject(goWrapper);
                    mFunOpenEffect = go;
                }
            }, null);
        }
        else
        {
            mFunOpenEffect.SetActive(true);
        }
    }
}
