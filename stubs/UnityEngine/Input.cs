// Stand-in for UnityEngine.Input: a console run has no keyboard, mouse or axes, so no key is down
// but one a test presses (SimulateKeyDown), the mouse sits at the origin and every axis is at rest.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Input
    {
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        private static int _keysDownFrame = -1;

        /// <summary>A player's key press: GetKeyDown answers true for the key during the next frame.</summary>
        public static void SimulateKeyDown(KeyCode key)
        {
            if (_keysDownFrame != Time.frameCount + 1)
                _keysDown.Clear();
            _keysDownFrame = Time.frameCount + 1;
            _keysDown.Add(key);
        }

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
            return _keysDownFrame == Time.frameCount && _keysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return false;
        }
    }
}
