// Stand-in for the uGUI components (UnityEngine.UI) the code names as types only; all are components.
namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
    }

    public class Image : MonoBehaviour
    {
    }

    public class InputField : MonoBehaviour
    {
    }

    public class RawImage : MonoBehaviour
    {
    }

    public class ScrollRect : MonoBehaviour
    {
    }

    public class Slider : MonoBehaviour
    {
    }

    public class Text : MonoBehaviour
    {
    }

    public class Toggle : MonoBehaviour
    {
    }
}
