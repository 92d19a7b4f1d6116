/*
 * Moves the scene fog toward one of two parameter sets. EnterFog picks the "in" set and ExitFog
 * picks the "out" set. Update then blends RenderSettings toward the chosen set a little each frame
 * until the distances are close, then snaps to the target and stops.
 */
using UnityEngine;

/// <summary>
/// 雾遮罩：进入时把场景雾渐变到 in 参数，离开时渐变回 out 参数
/// </summary>
public class FogTrigger : MonoBehaviour
{
    public bool enable_in;
    public Color color_in;
    public float near_in;
    public float far_in;
    public float speed_in;

    public bool enable_out;
    public Color color_out;
    public float near_out;
    public float far_out;
    public float speed_out;

    /// <summary>
    /// This flag is true while a blend is running; Update does nothing when it is false.
    /// </summary>
    private bool _fading;
    private bool _enterFog;

    public void EnterFog()
    {
        _enterFog = true;
        // If enable_in is false, no blend starts and the fog stays where it is.
        _fading = enable_in;
    }

    public void ExitFog()
    {
        _enterFog = false;
        // If enable_out is false, no blend starts and the fog stays where it is.
        _fading = enable_out;
    }

    void Update()
    {
        if (!_fading)
        {
            return;
        }
        Color color = _enterFog ? color_in : color_out;
        float near = _enterFog ? near_in : near_out;
        float far = _enterFog ? far_in : far_out;
        float speed = _enterFog ? speed_in : speed_out;
        Color cur = RenderSettings.fogColor;
        // Each frame covers the same fraction of the remaining gap; with speed 0.1, a value going
        // from 0 to 100 becomes 10, then 19, then 27.1. Lerp clamps t, so a speed of 1 or more
        // jumps straight to the target.
        RenderSettings.fogColor = new Color(Mathf.Lerp(cur.r, color.r, speed), Mathf.Lerp(cur.g, color.g, speed), Mathf.Lerp(cur.b, color.b, speed), Mathf.Lerp(cur.a, color.a, speed));
        RenderSettings.fogStartDistance = Mathf.Lerp(RenderSettings.fogStartDistance, near, speed);
        RenderSettings.fogEndDistance = Mathf.Lerp(RenderSettings.fogEndDistance, far, speed);
        //足够接近时直接到位
        if (Mathf.Abs(RenderSettings.fogEndDistance - far) < 0.01f && Mathf.Abs(RenderSettings.fogStartDistance - near) < 0.01f)
        {
            // Color is not part of the closeness test; it is snapped together with the distances.
            RenderSettings.fogColor = color;
            RenderSettings.fogStartDistance = near;
            RenderSettings.fogEndDistance = far;
            // Blending stops until the next EnterFog or ExitFog call.
            _fading = false;
        }
    }
}
