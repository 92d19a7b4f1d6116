// Stand-in for FairyGUI's Image: a display node showing a texture; keeps the texture, draws nothing.
namespace FairyGUI
{
    public class Image : DisplayObject
    {
        public NTexture texture { get; set; }
    }
}
