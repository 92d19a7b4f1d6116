/*
 * Plays a fixed video prefab when shown, passing Hide as the completion callback. On hide it stops
 * the video component and broadcasts Video_Play_Finish.
 */
using FairyGUI;

public class CommonVideoView : UIPanelBase
{
    MidCommonVideoView _uiMid;
    CommonVideoCom _comVideo;

    public override void OnInitUIMid()
    {
        _uiMid = new MidCommonVideoView(view);
        _comVideo = new CommonVideoCom(_uiMid.comVideo);
    }

    public override void OnCreate(object obj = null)
    {
        
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        _comVideo.PlayVideo("Prefab/Misc/video_createRole.prefab", true, Hide);
    }

    public override void OnHide()
    {
        _comVideo.OnHide();
        // The finish event is broadcast on every hide, whether the video ended or the panel was
        // closed some other way.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.Video_Play_Finish);
    }
}
