/*
 * Builds a per-model AnimatorOverrideController from a shared controller and installs it on this
 * object's Animator. It returns a map from each replaced template clip name to the clip name that
 * replaced it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 挂在NPC模型上：把所有NPC共用的模板控制器套到本模型的Animator上，模板里的动作换成本模型自己的动作。
/// StartSet 返回 模板动作名 -> 本模型动作名，ApprInfo.GetOverrideAnimName 按它查询。
/// </summary>
public class AnimSet : MonoBehaviour
{
    /// <summary>模板里要替换的动作名，与 _clips 按下标一一对应</summary>
    [SerializeField] string[] _animNames = new string[0];

    /// <summary>本模型自己的动作</summary>
    [SerializeField] AnimationClip[] _clips = new AnimationClip[0];

    public Dictionary<string, string> StartSet(RuntimeAnimatorController ac)
    {
        var dictAnimName = new Dictionary<string, string>();
        var overrideController = new AnimatorOverrideController(ac);
        // Names and clips pair by index; extra entries in the longer array are ignored.
        for (int i = 0; i < _animNames.Length && i < _clips.Length; i++)
        {
            // Null clips are skipped, and so are names the template doesn't contain, so the
            // returned map lists only overrides that actually happened.
            if (_clips[i] == null || overrideController[_animNames[i]] == null)
            {
                continue;
            }
            overrideController[_animNames[i]] = _clips[i];
            dictAnimName[_animNames[i]] = _clips[i].name;
        }
        GetComponent<Animator>().runtimeAnimatorController = overrideController;
        return dictAnimName;
    }
}
