// Stand-in for UnityEngine.Input: a console run has no keyboard, mouse or axes, so no key is down,
// the mouse sits at the origin and every axis is at rest.
namespace UnityEngine
{
    public class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static float GetAxis(string axisName)
        {
            return 0f;
        }

        public static bool GetKey(KeyCode key)
        {
            return false;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return false;
        }
    }
}
