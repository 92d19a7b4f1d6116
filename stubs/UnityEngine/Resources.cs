// Stand-in for UnityEngine.Resources: Load reads the asset file under Assets/Resources (text assets get its
// contents; other asset types, being art, an empty object of the asked type); UnloadUnusedAssets has nothing to free.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(Application.dataPath, "Resources");
            string full = Path.Combine(dir, path);
            string found = null;
            string folder = Path.GetDirectoryName(full);
            if (Directory.Exists(folder))
            {
                foreach (string f in Directory.GetFiles(folder, Path.GetFileName(full) + ".*"))
                {
                    if (!f.EndsWith(".meta", StringComparison.Ordinal)) { found = f; break; }
                }
            }
            if (found == null) return null;
            return AssetFile.Load(found, systemTypeInstance);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
