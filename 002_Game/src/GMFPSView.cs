// FPS 监听 面板-主文件

using FairyGUI;
using UnityEngine;
using Game;

public class GMFPSView : UIPanelBase
{
    MidGMFPSView         _uiMid;
    override public void OnInitUIMid()
    {
        _uiMid  = new MidGMFPSView(view);
    }


    /// <summary>
    /// The frame count and unscaled time add up across OnUpdate calls. _FPS is non-zero only on the
    /// frame that closes a window of at least one second.
    /// </summary>
    int _frameCount = 0;
    float _timePassed = 0;
    float _FPS = 0;
    public override void OnUpdate()
    {
        _frameCount++;
        _timePassed += Time.unscaledDeltaTime;
        if (_timePassed >= 1.0f)
        {
            // For example, 58 frames over 1.02 s gives about 56.86. Unscaled time keeps the rate
            // independent of Time.timeScale.
            _FPS = _frameCount / _timePassed;
            _timePassed = 0;
            _frameCount = 0;
        }
        
        if (_FPS > 0)
        {
            string color = "00ff00";
            // Below 10 shows red, 10 up to under 25 shows yellow, and anything higher shows green.
            if (_FPS < 10)
            {
                color = "ff0000";
            }
            else if (_FPS < 25)
            {
                color = "ffff00";
            }
            // Truncates to two decimals: 56.867 becomes 5686 / 100 = 56.86.
            string fps = string.Format("[color=#{0}]FPS: {1:f2}[/color]", color, Mathf.FloorToInt(_FPS*100) / 100f);
            if (Singleton<ScenePVPEditorModel>.Instance.isEnable)
            {
                string stext = $"PVP场景编辑开启\n宽度或半径:{Singleton<ScenePVPEditorModel>.Instance.gridWidth}\n笔刷类型{(EnumPVPRange)Singleton<ScenePVPEditorModel>.Instance.gridRange}\n";
                if (Singleton<ScenePVPEditorModel>.Instance.IsServerMode)
                {
                    stext += $"服务器模式:区域{Singleton<ScenePVPEditorModel>.Instance.RangeKey}\n";
                }
                else
                {
                    stext += $"客户端模式\n";
                }
                _uiMid.text_fps.text = stext+fps;
            }
            else
            {
                _uiMid.text_fps.text = fps;
            }
            // Resetting means the label is rewritten once per window, not every frame.
            _FPS = 0;
        }
    }

}
