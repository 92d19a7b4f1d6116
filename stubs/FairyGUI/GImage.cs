// Stand-in for FairyGUI's GImage: a picture from a package; keeps its colour and fill amount.
using UnityEngine;

namespace FairyGUI
{
    public class GImage : GObject
    {
        public Color color { get; set; } = Color.white;
        public float fillAmount { get; set; } = 1;
    }
}
