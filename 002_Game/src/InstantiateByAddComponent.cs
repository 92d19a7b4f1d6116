/*
 * Logs once on Start to show it was created through AddComponent.
 */
using UnityEngine;

public class InstantiateByAddComponent : MonoBehaviour
{
    void Start()
    {
        Logger.Log("[InstantiateByAddComponent] 这个脚本通过AddComponent的方式实例化.");
    }
}
