// Part of the Unity stand-in: turns an asset file into the engine object asked for (the editor's asset import,
// reduced to what the code reads): a TextAsset holds the file's bytes; art gets an empty object of the type.
using System;
using System.IO;

namespace UnityEngine
{
    public static class AssetFile
    {
        public static Object Load(string path, Type type)
        {
            if (!File.Exists(path)) return null;
            Object o;
            if (type == typeof(Object) || type == typeof(TextAsset)) o = new TextAsset(File.ReadAllBytes(path));
            else if (type == typeof(GameObject)) o = new GameObject(Path.GetFileNameWithoutExtension(path)).AsPrefab();
            else if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type)) o = (Object)Activator.CreateInstance(type, true);
            else return null;
            o.name = Path.GetFileNameWithoutExtension(path);
            return o;
        }
    }
}
