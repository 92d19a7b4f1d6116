// Stand-in for FairyGUI's DisplayObjectInfo: the component on a display node's GameObject that points back at the node.
using UnityEngine;

namespace FairyGUI
{
    public class DisplayObjectInfo : MonoBehaviour
    {
        public DisplayObject displayObject;
    }
}
