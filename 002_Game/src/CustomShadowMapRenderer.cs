/*
 * Keeps a list of every Renderer under this object. The list is filled in Awake and refilled
 * whenever refreshCaster is called, for example after the renderers under the object change.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色自定义阴影：以挂载物体为中心、range 为范围，收集其下的渲染器作为阴影投射体
/// </summary>
public class CustomShadowMapRenderer : MonoBehaviour
{
    /// <summary>
    /// 阴影范围（宽、高、深）
    /// </summary>
    public Vector3 range = new Vector3(2f, 2f, 5f);

    private readonly List<Renderer> _casters = new List<Renderer>();

    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// 初始化：重新收集投射体
    /// </summary>
    public void Init()
    {
        refreshCaster();
    }

    /// <summary>
    /// 重新收集子物体上的渲染器作为投射体（换装后调用）
    /// </summary>
    public void refreshCaster()
    {
        _casters.Clear();
        // GetComponentsInChildren includes this object's own renderer and, by default, skips
        // inactive objects.
        _casters.AddRange(transform.GetComponentsInChildren<Renderer>());
    }
}
