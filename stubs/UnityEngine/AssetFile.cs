// Part of the Unity stand-in: turns an asset file into the engine object asked for (the editor's asset import,
// reduced to what the code reads): a TextAsset holds the file's bytes; art gets an empty object of the type,
// a video's prefab (video_*) carries a blank VideoPlayer with its target texture, and the model-in-UI prefab (UIModel)
// its camera and light. The target arrow effect (fx_xuanzhong_jiantou) carries its mesh renderer with a blank material.
using System;
using System.IO;

namespace UnityEngine
{
    public static class AssetFile
    {
        public static Object Load(string path, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(path);
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                return File.Exists(path) ? new TextAsset(File.ReadAllBytes(path)) { name = name } : null;
            }
            return EmptyAsset(name, type);
        }

        /// <summary>An art asset of the asked type with nothing in it (a prefab is an object outside the scene).</summary>
        internal static Object EmptyAsset(string name, Type type)
        {
            Object o;
            if (type == typeof(GameObject))
            {
                GameObject prefab = new GameObject(name).AsPrefab();
                if (name.StartsWith("video_")) prefab.AddComponent<Video.VideoPlayer>().targetTexture = new RenderTexture(0, 0, 0);
                if (name == "UIModel")
                {
                    // the model-in-UI prefab: the camera (rendering to its texture) and the light the code finds by name
                    GameObject camera = new GameObject("Camera").AsPrefab();
                    camera.AddComponent<Camera>().targetTexture = new RenderTexture(0, 0, 0);
                    camera.transform.SetParent(prefab.transform);
                    GameObject light = new GameObject("UIModelLight").AsPrefab();
                    light.transform.SetParent(prefab.transform);
                    light.AddComponent<Light>();
                }
                // The target arrow effect's mesh renderer, two levels down, whose material LockTargetData tints
                if (name == "fx_xuanzhong_jiantou")
                {
                    GameObject arrow = new GameObject("arrow").AsPrefab();
                    arrow.transform.SetParent(prefab.transform);
                    GameObject mesh = new GameObject("mesh").AsPrefab();
                    mesh.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
                    mesh.transform.SetParent(arrow.transform);
                }
                o = prefab;
            }
            else if (typeof(Component).IsAssignableFrom(type)) o = new GameObject(name).AsPrefab().AddComponent(type);
            else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract) o = (Object)Activator.CreateInstance(type, true);
            else return null;
            o.name = name;
            return o;
        }
    }
}
