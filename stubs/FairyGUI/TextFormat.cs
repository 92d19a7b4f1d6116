// Stand-in for FairyGUI's TextFormat: font size, colour, line spacing and alignment of a text.
using UnityEngine;

namespace FairyGUI
{
    public class TextFormat
    {
        public int size = 12;
        public Color color = Color.black;
        public int lineSpacing = 3;
        public AlignType align;
    }
}
