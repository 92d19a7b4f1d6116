// Stand-in for UnityEngine.Camera: a perspective camera's values and the real projection math between
// world, viewport and screen points; nothing is drawn. Camera.main is the first enabled camera tagged MainCamera.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private Matrix4x4? _projection;

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public bool allowDynamicResolution { get; set; }
        public bool allowMSAA { get; set; } = true;
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public int cullingMask { get; set; } = -1;
        public float farClipPlane { get; set; } = 1000f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float fieldOfView { get; set; } = 60f;
        public float[] layerCullDistances { get; set; } = new float[32];
        public bool layerCullSpherical { get; set; }
        public bool useOcclusionCulling { get; set; } = true;
        public RenderTexture targetTexture { get; set; }

        private float Aspect
        {
            get
            {
                if (targetTexture != null && targetTexture.height > 0) return (float)targetTexture.width / targetTexture.height;
                return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
            }
        }

        private float PixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }

        private float PixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        public Matrix4x4 projectionMatrix
        {
            get { return _projection ?? Matrix4x4.Perspective(fieldOfView, Aspect, nearClipPlane, farClipPlane); }
            set { _projection = value; }
        }

        public void ResetProjectionMatrix()
        {
            _projection = null;
        }

        public void ResetWorldToCameraMatrix()
        {
        }

        /// <summary>
        /// Only fieldOfView is used, so a matrix set through projectionMatrix changes no point
        /// here, while Unity projects with it.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float depth = local.z;
            float d = depth == 0f ? 1e-6f : depth;
            float vx = local.x / (d * tan * Aspect) * 0.5f + 0.5f;
            float vy = local.y / (d * tan) * 0.5f + 0.5f;
            return new Vector3(vx, vy, depth);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * PixelWidth, v.y * PixelHeight, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * position.z * tan * Aspect, (position.y - 0.5f) * 2f * position.z * tan, position.z);
            return transform.rotation * local + transform.position;
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(pos.x / PixelWidth, pos.y / PixelHeight, nearClipPlane));
            return new Ray(near, near - transform.position);
        }
    }
}
