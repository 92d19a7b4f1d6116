// Stand-in for the scenes' own objects (scene files are art and none is built here): when a scene the game
// loads has finished loading, the objects the game's code looks up in it are created, empty. Every map scene
// carries its camera "Main Camera" (tagged MainCamera) and its root tagged SceneRoot (LoadSceneManager); the
// role scene "52" also carries the create and select cameras under the main camera and the root's
// "HideInCreate" part (LoginModel.EnterCreateRole/EnterSelectRole). Under the root of a map scene lies a blank
// placeholder ground: a flat box collider on the map layer "Ground", its top at GroundHeight (above 0, which
// MapManager reads as no ground), so the height the code asks the scene for (a step, a map tap) is found.
using UnityEngine;

public static class SceneObjects
{
    /// <summary>The height of the placeholder ground's top.</summary>
    public const float GroundHeight = 0.1f;

    /// <summary>Creates the scene's objects when the load operation is done (the scene is active), as a scene's
    /// objects exist before the first Update of the frame it is loaded in.</summary>
    public static AsyncOperation WhenLoaded(string sceneName, AsyncOperation load)
    {
        load.completed += op => Build(sceneName);
        return load;
    }

    private static void Build(string sceneName)
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        GameObject root = new GameObject("SceneRoot");
        root.tag = "SceneRoot";
        if (sceneName == "52")
        {
            new GameObject("CreateCamera").AddComponent<Camera>().transform.SetParent(camera.transform);
            new GameObject("SelectCamera").AddComponent<Camera>().transform.SetParent(camera.transform);
            new GameObject("HideInCreate").transform.SetParent(root.transform);
            return;
        }
        GameObject ground = new GameObject("Ground");
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.transform.SetParent(root.transform);
        BoxCollider box = ground.AddComponent<BoxCollider>();
        box.size = new Vector3(100000f, 1f, 100000f);
        box.center = new Vector3(0f, GroundHeight - 0.5f, 0f);
    }
}
