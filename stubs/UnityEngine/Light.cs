// Stand-in for UnityEngine.Light: a light's values; GetLights finds the scene's lights by type and layer.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;

        public int cullingMask { get; set; } = -1;

        public static Light[] GetLights(LightType type, int layer)
        {
            List<Light> found = new List<Light>();
            foreach (Light l in FindObjectsOfType<Light>())
            {
                if (l.type == type && (l.cullingMask & (1 << layer)) != 0) found.Add(l);
            }
            return found.ToArray();
        }
    }
}
