using System.Collections;
using UnityEngine;

/// <summary>
/// 协程宿主：给不是 MonoBehaviour 的代码开协程
/// </summary>
public class CoroutineSystem : MonoSingleton<CoroutineSystem>
{
    /// <summary>
    /// 开启协程
    /// </summary>
    public Coroutine CreatCoroutine(IEnumerator routine)
    {
        return StartCoroutine(routine);
    }
}
