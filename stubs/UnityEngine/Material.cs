// Stand-in for UnityEngine.Material: a shader with named values (colours, floats, vectors, textures,
// keywords) that are kept and read back; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private readonly HashSet<string> _keywords = new HashSet<string>();

        private Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            _values = new Dictionary<string, object>(source._values);
            _keywords = new HashSet<string>(source._keywords);
        }

        public Shader shader { get; set; }

        /// <summary>
        /// Unlike Unity, where HasProperty reports the properties the shader declares, this stub
        /// answers true only for names set on this material (or on the material it was copied
        /// from).
        /// </summary>
        public bool HasProperty(string name) { return _values.ContainsKey(name); }
        public bool HasProperty(int nameID) { return HasProperty(Shader.IdToName(nameID)); }

        public void EnableKeyword(string keyword) { _keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { _keywords.Remove(keyword); }

        private T Get<T>(string name)
        {
            object v;
            return _values.TryGetValue(name, out v) && v is T t ? t : default(T);
        }

        public Color GetColor(string name) { return Get<Color>(name); }
        public float GetFloat(string name) { return Get<float>(name); }
        public Texture GetTexture(string name) { return Get<Texture>(name); }
        public Vector4 GetVector(string name) { return Get<Vector4>(name); }
        public Vector4 GetVector(int nameID) { return GetVector(Shader.IdToName(nameID)); }

        public void SetColor(string name, Color value) { _values[name] = value; }
        public void SetColor(int nameID, Color value) { SetColor(Shader.IdToName(nameID), value); }
        public void SetFloat(string name, float value) { _values[name] = value; }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.IdToName(nameID), value); }
        public void SetTexture(string name, Texture value) { _values[name] = value; }
        public void SetVector(string name, Vector4 value) { _values[name] = value; }
        public void SetVector(int nameID, Vector4 value) { SetVector(Shader.IdToName(nameID), value); }
    }
}
