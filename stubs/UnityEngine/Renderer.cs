// Stand-in for UnityEngine.Renderer: what draws an object; here it only keeps its values (nothing is drawn).
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] _materials = new Material[0];
        private MaterialPropertyBlock _block;

        public bool enabled { get; set; } = true;

        public bool allowOcclusionWhenDynamic { get; set; } = true;

        public bool receiveShadows { get; set; } = true;

        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

        public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;

        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set { _materials = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])_materials.Clone(); }
            set { _materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        /// <summary>The renderer's own copy of its first material, made on first use as Unity does.</summary>
        public Material material
        {
            get
            {
                if (_materials.Length == 0) return null;
                MakeOwnCopies();
                return _materials[0];
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                MakeOwnCopies();
                return (Material[])_materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        private bool _ownCopies;

        private void MakeOwnCopies()
        {
            // Copies are made only once per renderer. A material assigned after that is returned
            // as is by material, whereas Unity clones a newly assigned shared material on the next
            // read.
            if (_ownCopies) return;
            _ownCopies = true;
            for (int i = 0; i < _materials.Length; i++)
            {
                if (_materials[i] != null) _materials[i] = new Material(_materials[i]);
            }
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.CopyFrom(_block);
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            _block = new MaterialPropertyBlock();
            _block.CopyFrom(properties);
        }
    }
}
