// Stand-in for UnityEngine.MaterialPropertyBlock: per-renderer values kept by name.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value)
        {
            _colors[name] = value;
        }

        /// <summary>
        /// Not in Unity's API; a null source empties the block.
        /// </summary>
        internal void CopyFrom(MaterialPropertyBlock other)
        {
            _colors.Clear();
            if (other == null) return;
            foreach (KeyValuePair<string, Color> kv in other._colors) _colors[kv.Key] = kv.Value;
        }
    }
}
