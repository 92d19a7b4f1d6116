/*
 * Logs its inspector-set text on Start when created as part of an asset.
 */
using UnityEngine;

public class InstantiateByAsset : MonoBehaviour
{
    public string text;//(自动填写显示) 现在支持热更的脚本里声明公共的变量并直接在scene或prefab中编辑

    void Start()
    {
        Logger.Log("[InstantiateByAsset] text:" + text + ", 这个脚本通过挂载到资源的方式实例化");
    }
}
