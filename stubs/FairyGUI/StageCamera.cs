// Stand-in for FairyGUI's StageCamera: the camera the UI is seen through.
using UnityEngine;

namespace FairyGUI
{
    public class StageCamera : MonoBehaviour
    {
        public static Camera main;

        /// <summary>Makes the "Stage Camera" object once.</summary>
        public static void CheckMainCamera()
        {
            if (main != null)
                return;
            GameObject go = new GameObject("Stage Camera");
            Object.DontDestroyOnLoad(go);
            main = go.AddComponent<Camera>();
            go.AddComponent<StageCamera>();
        }
    }
}
