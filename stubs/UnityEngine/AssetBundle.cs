// Stand-in for UnityEngine.AssetBundle: a bundle of built assets. Bundles hold art, which is not built
// here, so an asset taken from one is an empty object of the asked type (as for any art).
using System;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private byte[] _bytes;

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            if (binary == null || binary.Length == 0) return null;
            return new AssetBundle { _bytes = binary };
        }

        public Object LoadAsset(string name, Type type)
        {
            if (_destroyed) return null;
            return AssetFile.EmptyAsset(name, type);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            _bytes = null;
            _destroyed = true;
        }
    }
}
