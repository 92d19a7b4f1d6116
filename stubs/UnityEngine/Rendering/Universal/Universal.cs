// Stand-in for the Universal Render Pipeline (UnityEngine.Rendering.Universal): camera data and the
// renderer's features keep their values; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine.Rendering.Universal
{
    public enum CameraRenderType
    {
        Base = 0,
        Overlay = 1,
    }

    public enum AntialiasingMode
    {
        None = 0,
        FastApproximateAntialiasing = 1,
        SubpixelMorphologicalAntiAliasing = 2,
    }

    public class UniversalAdditionalCameraData : MonoBehaviour
    {
        private bool m_ClearDepth = true;
        private readonly List<Camera> _cameraStack = new List<Camera>();

        public CameraRenderType renderType { get; set; }

        public List<Camera> cameraStack { get { return _cameraStack; } }

        public AntialiasingMode antialiasing { get; set; }

        public bool clearDepth { get { return m_ClearDepth; } }
    }

    public static class CameraExtensions
    {
        /// <summary>The camera's URP data component, added on first use as URP does.</summary>
        public static UniversalAdditionalCameraData GetUniversalAdditionalCameraData(this Camera camera)
        {
            UniversalAdditionalCameraData data = camera.gameObject.GetComponent<UniversalAdditionalCameraData>();
            return data != null ? data : camera.gameObject.AddComponent<UniversalAdditionalCameraData>();
        }
    }

    public sealed class UniversalRenderPipeline
    {
        /// <summary>
        /// This is always the same fixed asset and is never null. In URP it returns the active
        /// pipeline asset, which is null when URP is not in use.
        /// </summary>
        public static UniversalRenderPipelineAsset asset { get; } = new UniversalRenderPipelineAsset();
    }

    public class UniversalRenderPipelineAsset : ScriptableObject
    {
        public ScriptableRenderer scriptableRenderer { get; } = new ForwardRenderer();
    }

    public abstract class ScriptableRenderer
    {
        protected List<ScriptableRendererFeature> rendererFeatures { get; } = new List<ScriptableRendererFeature>();
    }

    /// <summary>The project's renderer (its features are assets, none is loaded here).</summary>
    public sealed class ForwardRenderer : ScriptableRenderer
    {
    }

    public abstract class ScriptableRendererFeature : ScriptableObject
    {
        public bool isActive { get; private set; } = true;

        public void SetActive(bool active)
        {
            isActive = active;
        }
    }

    /// <summary>
    /// This class is empty here. URP's projector has material and size settings.
    /// </summary>
    public class DecalProjector : MonoBehaviour
    {
    }
}
