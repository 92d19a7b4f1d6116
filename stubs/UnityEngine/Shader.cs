// Stand-in for UnityEngine.Shader: global shader values and keywords are kept (nothing is drawn);
// property ids map to names as Shader.PropertyToID does.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly List<string> _names = new List<string>();
        private static readonly HashSet<string> _globalKeywords = new HashSet<string>();
        private static readonly Dictionary<string, object> _globals = new Dictionary<string, object>();

        public static int PropertyToID(string name)
        {
            int i = _names.IndexOf(name);
            if (i >= 0) return i;
            _names.Add(name);
            return _names.Count - 1;
        }

        internal static string IdToName(int id)
        {
            return id >= 0 && id < _names.Count ? _names[id] : "";
        }

        /// <summary>Shaders are art: the one found is an empty shader of that name.</summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }

        public static void EnableKeyword(string keyword) { _globalKeywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { _globalKeywords.Remove(keyword); }

        public static void SetKeyword(in GlobalKeyword keyword, bool value)
        {
            if (value) EnableKeyword(keyword.name);
            else DisableKeyword(keyword.name);
        }

        public static void SetGlobalInt(string name, int value) { _globals[name] = value; }
        public static void SetGlobalVector(string name, Vector4 value) { _globals[name] = value; }
    }
}
