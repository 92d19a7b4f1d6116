// Stand-in for UnityEngine.Texture, Texture2D and RenderTexture: sizes and formats are kept; no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        private Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
        private bool _created;

        private RenderTexture()
        {
        }

        /// <summary>
        /// The depth argument is dropped, whereas Unity keeps it in the depth property.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public RenderTextureFormat format { get; set; }

        public bool Create()
        {
            _created = true;
            return true;
        }

        public void Release()
        {
            _created = false;
        }
    }
}
