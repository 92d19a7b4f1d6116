/*
 * Looks up shader property ids once, in the static initializer, so material calls can pass ints
 * instead of property-name strings.
 */
using UnityEngine;

/// <summary>
/// 常用 Shader 属性 id
/// </summary>
public static class ShaderProps
{
    public static readonly int Alpha = Shader.PropertyToID("_Alpha");
    public static readonly int HitTime = Shader.PropertyToID("_HitTime");
    public static readonly int ReceiveGI = Shader.PropertyToID("_ReceiveGI");
    public static readonly int Texture_ST = Shader.PropertyToID("_MainTex_ST");
    public static readonly int TintColor = Shader.PropertyToID("_TintColor");
}
