/*
 * Toggles a renderer feature by name, and finds it through a per-renderer cache that is filled by
 * reading the renderer's non-public rendererFeatures property by reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

/// <summary>
/// 渲染流程RenderFeature相关扩展
/// </summary>
public static class ScriptableRendererExtension
{
    /// <summary>
    /// 启用关闭AA
    /// </summary>
    public static void OpenAntiAliasing(bool open)
    {
        // Quality 0 leaves anti-aliasing and buffer scaling untouched.
        int quality = Singleton<SettingModel>.Instance.GetNumberApp(SystemType.Quality);
        if (quality == 0) return;
        // The screen size is captured only on the first call that passes the quality check, so
        // later resolution changes do not overwrite it.
        if (protoScreenX == 0)
        {//固定为原始的分辨率
            protoScreenX = Screen.width;
            protoScreenY = Screen.height;
        }

        var renderFeature = UniversalRenderPipeline.asset.scriptableRenderer.GetRendererFeature("AntiAliasingFeature");
        if (renderFeature != null)
        {
            renderFeature.SetActive(open);
        }

        if (open)
        {
            // Quality 2 renders at full buffer size; other non-zero levels render at 78% of width
            // and height, e.g. 1920 × 1080 gives about 1498 × 842.
            Screen.fullScreen = true;
            //默认的不进行缩放的抗锯齿
            if (quality == 2)
                ScalableBufferManager.ResizeBuffers(1, 1);
            else
                ScalableBufferManager.ResizeBuffers(0.78f, 0.78f);
        }
        else
        {
            Screen.fullScreen = true;
            ScalableBufferManager.ResizeBuffers(1, 1);
        }
    }

    static int protoScreenX = 0;
    static int protoScreenY = 0;

    /// <summary>
    /// 启用关闭URP PP的抗锯齿
    /// </summary>
    public static void SwitchAntiAliasing()
    {

        var renderFeature = UniversalRenderPipeline.asset.scriptableRenderer.GetRendererFeature("AntiAliasingFeature");
        if (renderFeature != null)
        {
            // Flips the feature's current state, so two calls leave it unchanged.
            renderFeature.SetActive(!renderFeature.isActive);
        }

    }

    /// <summary>
    /// 存放 <renderer, <featureName, renderFeature>>
    /// </summary>
    private static readonly Dictionary<ScriptableRenderer, Dictionary<string, ScriptableRendererFeature>> s_renderFeatures = new Dictionary<ScriptableRenderer, Dictionary<string, ScriptableRendererFeature>>();

    /// <summary>
    /// 查找RenderFeature
    /// </summary>
    public static ScriptableRendererFeature GetRendererFeature(this ScriptableRenderer renderer, string name)
    {
        // The reflection lookup runs once per renderer; later feature changes on that renderer are
        // not seen.
        if (!s_renderFeatures.TryGetValue(renderer, out var dic))
        {
            var fieldInfo = renderer.GetType().GetProperty("rendererFeatures",
                BindingFlags.NonPublic | BindingFlags.Instance);
            var renderFeatures = (List<ScriptableRendererFeature>)fieldInfo?.GetValue(renderer);
            if (renderFeatures == null)
            {
                // A null entry is cached too, so a renderer without the property is not probed
                // again and always returns null.
                s_renderFeatures[renderer] = null;
            }
            else
            {
                dic = new Dictionary<string, ScriptableRendererFeature>();
                for (int i = 0; i < renderFeatures.Count; i ++)
                {
                    var feature = renderFeatures[i];
                    // Features sharing a name overwrite one another, so the last one in the list
                    // wins.
                    dic[feature.name] = feature;
                }

                s_renderFeatures[renderer] = dic;
            }
            
        }

        if (dic != null && dic.TryGetValue(name, out var value))
        {
            return value;
        }

        return null;
    }
}
