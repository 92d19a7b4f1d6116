/*
 * Scrolling announcement banner. Entries are queued in ChatModel; the panel plays its show
 * transition, scrolls one matching entry from right to left, then takes the next. Entries meant
 * for another scene type are discarded. When none remain, it plays the transition backwards and
 * hides, or restarts if new entries arrived in the meantime.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// 系统公告
/// </summary>
public class ServerNoticeView : UIPanelBase
{
    private GComponent objTip;
    private GRichTextField txtTip;
    private Transition transition;
    private bool _isMove;

    public override void OnCreate(object obj = null)
    {
        objTip = view.GetChild("objTip").asCom;
        txtTip = objTip.GetChild("title").asRichTextField;
        // The banner is 60% of the root width and centered. For example, a 1280-wide root at scale
        // 1 gives width 768 and x 256.
        view.width = GRoot.inst.width * 0.6f;
        view.x = (GRoot.inst.width - view.width * view.scale.x) * 0.5f;
        view.y = -360 * view.scale.y;
        transition = view.GetTransition("ts");
        // Touch stays off unless the text being shown contains a link.
        view.touchable = false;
        txtTip.onClickLink.Set(OnClickLink);
    }

    private void OnClickLink(EventContext context)
    {
        ToolManager.Instance.ClickLink((string)context.data);
    }

    public override void OnShow(object obj = null)
    {
        ChatModel.HorseRaceLampData data = (ChatModel.HorseRaceLampData)obj;
        // Each show only queues the entry; scrolling starts from OnEnable.
        Singleton<ChatModel>.Instance.PushHorseRaceLamp(data);
    }

    public override void OnEnable()
    {
        transition.Play(OnNext);
    }

    private void OnNext()
    {
        ChatModel.HorseRaceLampData tryGetData = null;
        // Pops entries until one matches the current scene type or is meant for any scene
        // (NOTHING).
        while (Singleton<ChatModel>.Instance.GetAllHorseRaceLampCount() > 0)
        {
            tryGetData = Singleton<ChatModel>.Instance.PopHorseRaceLamp();
            if (tryGetData == null || tryGetData.sceneType == EnumSceneType.NOTHING || tryGetData.sceneType == Singleton<MapModel>.Instance.GetSceneType())
            {
                break;
            }
            tryGetData = null;
        }
        if(tryGetData != null)
        {
            string text = CSLangManager.Instance.SplitMsgByLang(tryGetData.text);
            txtTip.text = text;
            view.touchable = text.Contains("<a href");
            txtTip.visible = true;
            // The text starts just past the right edge of the tip container.
            txtTip.x = objTip.width;
            _isMove = true;
        }
        else
        {
            transition.PlayReverse(() =>
            {
                if (Singleton<ChatModel>.Instance.GetAllHorseRaceLampCount() > 0)
                {
                    transition.Play(OnNext);
                }
                else
                {
                    Hide();
                }
            });
        }
    }

    public override void OnUpdate()
    {
        if (!_isMove)
        {
            return;
        }
        // Moves 90 pixels per second on unscaled time, so time scaling does not slow it. Once the
        // text's right edge passes 0, the next entry is taken.
        txtTip.x -= Time.unscaledDeltaTime * 90f;
        if (txtTip.x + txtTip.width <= 0)
        {
            _isMove = false;
            txtTip.visible = false;
            OnNext();
        }
    }
}
