// Stand-in for the scripts the model prefabs carry (model art is not built here): the prefab of a monster, pet or
// NPC model (Prefab/Char/Monster, Model/Pet, Prefab/Char/Npc) carries its AnimSet, the script ApprInfo hands the
// shared NPC animator controller to when the model has loaded; it has no clips of its own to put in.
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
        return asset;
    }
}
