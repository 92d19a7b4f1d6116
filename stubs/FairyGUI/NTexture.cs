// Stand-in for FairyGUI's NTexture: wraps an engine texture for UI use.
using UnityEngine;

namespace FairyGUI
{
    public class NTexture
    {
        public Texture nativeTexture { get; private set; }

        public NTexture(Texture texture)
        {
            nativeTexture = texture;
        }
    }
}
