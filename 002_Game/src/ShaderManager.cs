/*
 * Loads a fixed set of shaders asynchronously at Init and returns them by ShaderType.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShaderManager : Singleton<ShaderManager>
{
    Dictionary<ShaderType, Shader> dicShaders = new Dictionary<ShaderType, Shader>();


    public override void Init()
    {
        Dictionary<ShaderType, string> shaderPathDic = new Dictionary<ShaderType, string>();
        shaderPathDic.Add(ShaderType.BuildShader, "Shader/BuildShader.shader");
        shaderPathDic.Add(ShaderType.OcclusionShader, "Shader/OcclusionShader.shader");
        shaderPathDic.Add(ShaderType.ActorUI, "Shader/ActorUI.shader");
        foreach (var item in shaderPathDic)
        {
            ShaderType sType = item.Key;
            // sType is copied into a local, so each callback adds its shader under its own key.
            MonoSingleton<ResourcesManager>.Instance.LoadAsync<Shader>(item.Value,
                (shader) =>
                {
                    dicShaders.Add(sType, shader);
                });
        }
    }

    /// <summary>
    /// 返回shader
    /// </summary>
    /// <param name="sType"></param>
    /// <returns></returns>
    public Shader Get(ShaderType sType)
    {
        // Returns null until the load for that type has completed, or if it never completes.
        if (dicShaders.TryGetValue(sType, out Shader s))
        {
            return s;
        }
        return null;
    }

    public override void Dispose()
    {
    }
}
