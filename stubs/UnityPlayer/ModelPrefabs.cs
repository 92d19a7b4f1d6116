// Stand-in for the scripts the model prefabs carry (model art is not built here): the prefab of a monster, pet or
// NPC model (Prefab/Char/Monster, Model/Pet, Prefab/Char/Npc) carries its AnimSet, the script ApprInfo hands the
// shared NPC animator controller to when the model has loaded; it has no clips of its own to put in. The scales event's
// prefab (Prefab/UI/Activity/tianPing) carries its Spine skeleton, which LibraActDrawSubView plays and resets.
using UnityEngine;

public static class ModelPrefabs
{
    /// <summary>The loaded asset, a model prefab with its AnimSet added.</summary>
    public static Object WithScripts(string assetPath, Object asset)
    {
        GameObject prefab = asset as GameObject;
        string path = assetPath.Replace('\\', '/');
        if (prefab != null && (path.Contains("/Char/Monster/") || path.Contains("/Model/Pet/") || path.Contains("/Char/Npc/"))
            && prefab.GetComponent<AnimSet>() == null)
        {
            prefab.AddComponent<AnimSet>();
        }
        if (prefab != null && path.EndsWith("/Activity/tianPing.prefab") && prefab.GetComponentInChildren<Spine.Unity.SkeletonAnimation>() == null)
        {
            prefab.AddComponent<Spine.Unity.SkeletonAnimation>();
        }
        return asset;
    }
}
