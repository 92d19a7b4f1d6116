// Stand-in for FairyGUI's InputEvent: the touch or key behind an event.
using UnityEngine;

namespace FairyGUI
{
    public class InputEvent
    {
        public Vector2 position { get; internal set; }
        public float x { get { return position.x; } }
        public float y { get { return position.y; } }
        public int touchId { get; set; }
        public float holdTime { get; set; }
        public KeyCode keyCode { get; set; }
    }
}
