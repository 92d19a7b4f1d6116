/*
 * Configures a freshly loaded scene camera. It stacks the FairyGUI stage camera on it as a URP
 * overlay and removes its AudioListener. For scenes with an id, it then sets global shader
 * switches for skybox, custom shadow and forced fog from the Constant scene tables. It also tunes
 * clip planes, culling masks and per-layer cull distances. A camera named "Main Camera Sky" has
 * its child cameras set up instead of itself. Any other camera is set up directly, with its far
 * clip taken from the "SettingFarClip" player preference. Android emulators get shorter sky
 * distances, skybox clearing and no MSAA.
 */
using System.Linq;
using UnityEngine;
using DG.Tweening;
using FairyGUI;
using UnityEngine.Rendering.Universal;

public class CameraManager
{
    public static void BindFGUICamera(Transform tfSceneCamera)
    {
        var cameraFGUI = StageCamera.main;
        // Only an Overlay-type camera can sit in another camera's URP camera stack.
        cameraFGUI.GetUniversalAdditionalCameraData().renderType = CameraRenderType.Overlay;
        Camera cameraSceneMain = tfSceneCamera.GetComponent<Camera>();
        var additionalCameraData = cameraSceneMain.GetUniversalAdditionalCameraData();
        // The Contains check keeps repeated calls from stacking the UI camera twice.
        if (!additionalCameraData.cameraStack.Contains(cameraFGUI))
            additionalCameraData.cameraStack.Add(cameraFGUI);
        AudioListener audioListenerS = cameraSceneMain.GetComponent<AudioListener>();
        if (audioListenerS != null)
        {
            Object.Destroy(audioListenerS);
        }

        // 登录场景没有摄像机额外功能可用
        if (MonoSingleton<LoadSceneManager>.Instance.sceneId == "")
        {
            return;
        }

        // Defaults to 1 when unset; only the value 2 changes anything below, capping distances at
        // 160.
        var farClipSetting  = PlayerPrefs.GetInt("SettingFarClip", 1);
        bool isInSkyBoxScene = Constant.SkyBoxScene.Keys.Contains(MonoSingleton<LoadSceneManager>.Instance.sceneId);
        var isAndroidEmulator = MonoSingleton<SDK.SDKManager>.Instance.IsAndroidEmulator();
        //老的Skybox场景没有经过新渲染处理，需要强制打开远景
        float farClipPlane = cameraSceneMain.farClipPlane;
        if (isInSkyBoxScene)
        {
            Shader.EnableKeyword("_InSkyBoxList");
        }
        else
        {
            Shader.DisableKeyword("_InSkyBoxList");
        }
        // The shader flag is set to 1 when the scene is not listed in DefaultShadowScene.
        bool hideCustomShadowScene = !Constant.DefaultShadowScene.Contains(MonoSingleton<LoadSceneManager>.Instance.sceneId);
        Shader.SetGlobalInt("_CustomShadowEnable", hideCustomShadowScene ? 1 : 0);

        if (Constant.ForceFogScene.Contains(MonoSingleton<LoadSceneManager>.Instance.sceneId))
        {
            Shader.EnableKeyword("FORCE_FOG");
        }
        else
        {
            Shader.DisableKeyword("FORCE_FOG");
        }

        additionalCameraData.antialiasing = AntialiasingMode.None;
        if (cameraSceneMain.name == "Main Camera Sky")
        {
            cameraSceneMain.nearClipPlane = 0.01f;
            // 1 << 10 is 1024, so the sky camera renders layer 10 only.
            cameraSceneMain.cullingMask = 1 << 10;

            cameraSceneMain.useOcclusionCulling = false;
            // GetComponentsInChildren includes the sky camera itself, which is why the loop skips
            // it.
            var cameras = tfSceneCamera.GetComponentsInChildren<Camera>();
            for (int i = 0, iMax = cameras.Length; i < iMax; ++i)
            {
                if (cameras[i] == cameraSceneMain)
                    continue;
                audioListenerS = cameras[i].GetComponent<AudioListener>();
                if (audioListenerS != null)
                {
                    Object.Destroy(audioListenerS);
                    audioListenerS = null;
                }

                if (MonoSingleton<LoadSceneManager>.Instance.sceneId != "52")
                {
                    cameras[i].fieldOfView = 60;
                }
                cameras[i].nearClipPlane = 0.01f;
                cameras[i].cullingMask = 26015;
                cameras[i].useOcclusionCulling = true;
                cameras[i].ResetWorldToCameraMatrix();
                cameras[i].ResetProjectionMatrix();

                var farClip = isAndroidEmulator ? 60 : 1500;
                var farClips = new float[32];
                // Unity reads one cull distance per layer across all 32 layers; layer 10 uses the
                // full far clip (60 on an emulator, 1500 otherwise), layer 14 uses 25 and every
                // other layer uses 60.
                for (int j = 0; j < 32; ++j)
                {
                    switch (j)
                    {
                        case 10:
                            farClips[j] = farClip;
                            break;
                        case 14: // 物件层
                            farClips[j] = 25;
                            break;
                        default:
                            farClips[j] = 60;
                            break;
                    }
                }
                cameras[i].allowDynamicResolution = true;
                cameras[i].farClipPlane = farClip;
                cameras[i].layerCullDistances = farClips;
                cameras[i].layerCullSpherical = false;

                cameras[i].clearFlags = isAndroidEmulator ? CameraClearFlags.Skybox : CameraClearFlags.SolidColor;
                var paramUAR = cameras[i].GetUniversalAdditionalCameraData();
                // m_ClearDepth is non-public on the URP camera data, so it is switched off through
                // reflection.
                paramUAR?.GetType().GetField("m_ClearDepth", System.Reflection.BindingFlags.Instance| System.Reflection.BindingFlags.NonPublic)
                .SetValue(paramUAR, false);
            }
        }
        else
        {
            if (MonoSingleton<LoadSceneManager>.Instance.sceneId != "52")
            {
                cameraSceneMain.fieldOfView = 60;
            }
            cameraSceneMain.nearClipPlane = 0.3f;
            cameraSceneMain.cullingMask = 16277919;
            cameraSceneMain.useOcclusionCulling = true;
            cameraSceneMain.ResetWorldToCameraMatrix();
            cameraSceneMain.ResetProjectionMatrix();
            var farClips = new float[32];
            for (int j = 0; j < 32; ++j)
            {
                switch (j)
                {
                    case 14: // 物件层
                        farClips[j] = 25;
                        break;
                    case 19:  // NPC层
                        farClips[j] = 45;
                        break;
                    case 20: // NPC Shadow层
                        farClips[j] = 70;
                        break;
                    case 21: // 怪物层
                        farClips[j] = 120;
                        break;
                    case 22: // COM_3D_Line
                        farClips[j] = 20;
                        break;
                    default:
                        // With the preference at 2 every default layer stops at 160; otherwise
                        // skybox scenes use the scene's far clip and all other scenes use 300.
                        farClips[j] = (farClipSetting == 2 ? 160 : (isInSkyBoxScene?farClipPlane:300));
                        break;

                }
            }

            cameraSceneMain.allowDynamicResolution = true;
            cameraSceneMain.farClipPlane = farClipSetting == 2 ? 160 : (isInSkyBoxScene ? farClipPlane : 300);
            cameraSceneMain.layerCullDistances = farClips;
            cameraSceneMain.layerCullSpherical = false;

            // Empty scene ids have already returned, so on this path the camera clears to the
            // skybox.
            cameraSceneMain.clearFlags = MonoSingleton<LoadSceneManager>.Instance.sceneId != string.Empty ? CameraClearFlags.Skybox : CameraClearFlags.SolidColor;
            cameraSceneMain.allowMSAA = !isAndroidEmulator;
            var paramUA = cameraSceneMain.GetUniversalAdditionalCameraData();
            paramUA?.GetType().GetField("m_ClearDepth", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(paramUA, false);
        }
    }
}
