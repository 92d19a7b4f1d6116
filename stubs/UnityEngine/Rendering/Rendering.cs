// Stand-in for the UnityEngine.Rendering types the code uses (values only).
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1,
    }

    public enum LightProbeUsage
    {
        Off = 0,
        BlendProbes = 1,
    }

    public readonly struct GlobalKeyword
    {
        public readonly string name;

        private GlobalKeyword(string name)
        {
            this.name = name;
        }

        public static GlobalKeyword Create(string name)
        {
            // This only keeps the name. Unity also registers the keyword globally.
            return new GlobalKeyword(name);
        }
    }
}
