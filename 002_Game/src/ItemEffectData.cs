/*
 * Plays four UI particle effects inside FairyGUI graph placeholders. The constructor finds three
 * graphs under the parent component. Each Show method passes its own cached wrapper, a graph, a
 * prefab path, a local position and a scale to PlayEffect. The first call for an effect creates
 * the wrapper and loads the prefab asynchronously, attaching it when loading finishes. Later calls
 * only switch the existing wrapper's visibility off and back on. A parent that isn't a GComponent
 * makes the first GetChild call throw.
 */
using UnityEngine;
using FairyGUI;

class ItemEffectData
{
    const string fx_BoxOpenPath = "Prefab/Effect/UI/fx_BoxOpen.prefab";
    const string fx_BoxInsert = "Prefab/Effect/UI/fx_BoxInsert.prefab";
    const string fx_Progress = "Prefab/Effect/UI/fx_Progress.prefab";
    const string fx_baoxianglingqu = "Prefab/Effect/Equip/fx_baoxianglingqu.prefab";

    private GComponent _obj;
    private GGraph _boxEffParent;
    private GGraph _loadtime;
    private GGraph _getReward;

    /// <summary>
    /// Each wrapper stays null until its effect is first shown, which is how PlayEffect tells a
    /// first play from a replay.
    /// </summary>
    private GoWrapper _fx_BoxOpen;
    private GoWrapper _fx_BoxInsert;
    private GoWrapper _fx_Progress;
    private GoWrapper _fx_baoxianglingqu;

    public ItemEffectData(GObject parent)
    {
        _obj = parent as GComponent;
        _boxEffParent = _obj.GetChild("boxEffParent").asGraph;
        _loadtime = _obj.GetChild("loadtime").asCom.GetChild("loadEffParent").asGraph;
        _getReward = _obj.GetChild("getReward").asCom.GetChild("loadEffParent").asGraph;
    }

    public void ShowBoxOpen()
    {
        PlayEffect(ref _fx_BoxOpen, _boxEffParent, fx_BoxOpenPath, new Vector3(50f, -50f, 0), new Vector3(108f, 108f, 0));
    }

    public void ShowBoxInsert()
    {
        PlayEffect(ref _fx_BoxInsert, _boxEffParent, fx_BoxInsert, new Vector3(50f, -50f, 0), new Vector3(108f, 108f, 0));
    }

    public void ShowProgress()
    {
        // The Vector2 argument converts implicitly to a Vector3 with z set to 0, so the position
        // becomes (70, -10, 0).
        PlayEffect(ref _fx_Progress, _loadtime, fx_Progress, new Vector2(70, -10), new Vector3(100f,100f,100f));
    }

    public void ShowBoxLingQu()
    {
        PlayEffect(ref _fx_baoxianglingqu, _getReward, fx_baoxianglingqu, new Vector2(0, 0), new Vector3(50f, 50f, 50f));
    }

    /// <summary>
    /// The wrapper is passed by ref so the first call stores the new wrapper in the caller's field.
    /// It is stored before the asynchronous load completes, so a second call during loading takes
    /// the replay branch on a wrapper with nothing attached yet.
    /// </summary>
    private void PlayEffect(ref GoWrapper goWrapper, GGraph graph, string path, Vector3 pos, Vector3 scale)
    {
        if (goWrapper == null)
        {
            goWrapper = new GoWrapper();
            ShowEffectInUI(goWrapper, graph, path, pos, scale);
        }
        else
        {
            // This is the replay path: the object already attached is hidden and shown again, and
            // no new load starts.
            goWrapper.visible = false;
            goWrapper.visible = true;
        }
    }

    private void ShowEffectInUI(GoWrapper goWrapper, GGraph graph, string effPath, Vector3 pos, Vector3 scale)
    {
        // pos, scale, graph and goWrapper are captured by the callback. If loading yields null,
        // the wrapper stays empty and the graph is left unchanged.
        MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync(effPath, delegate(GameObject go, object info)
        {
            if (go != null)
            {
                go.SetActive(true);
                go.transform.localPosition = pos;
                go.transform.localScale = scale;
                goWrapper.SetWrapTarget(go, false);
                graph.SetNativeObject(goWrapper);
            }
        });
    }
}
