// Stand-in for UnityEngine.LayerMask: layer names to numbers. Unity's built-in layers are known, and of
// the project's own (its project settings are not part of this tree) the map's "Ground", layer 6, as
// Constant.LayerToEnvironment reads it; an unknown name is -1, as in Unity.
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", "Ground" };

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < _names.Length; i++)
            {
                if (_names[i] == layerName) return i;
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
