/*
 * Offers an emoji picker. The caller passes a ParamChatEmojiShow with an image size and a
 * callback, and the list shows 55 emojis with ids 1 to 55. Choosing one caches a "(n)" token with
 * its image markup in the chat module, passes the token to the callback, and hides the panel.
 */
using FairyGUI;
using System;

/// <summary>
/// Show payload: the pixel size used for the emoji's img tag, and the callback that receives the
/// chosen token.
/// </summary>
public class ParamChatEmojiShow
{
    public int size;
    public System.Action<string> callBack;
}

public class ChatEmojiView : UIPanelBase
{
    private MidChatEmojiView _uiMid;
    private int _size;
    private Action<string> _callBack;
    public override void OnCreate(object obj = null)
    {
        InitBtnClose(_uiMid.btnClose);
        InitAlphaMaskLayer();
        
        _uiMid.listEmoji.itemRenderer = OnItemRender;
        _uiMid.listEmoji.SetVirtual();
        _uiMid.listEmoji.onClickItem.Set(OnClickItem);
    }

    public override void OnInitUIMid()
    {
        _uiMid=new MidChatEmojiView(view);
    }
    
    private void OnItemRender(int index,GObject item)
    {
        (item as GComponent).icon = Singleton<ToolManager>.Instance.GetEmojiUrlById(index + 1);
        (item as GComponent).data = index;
    }
    
    private void OnClickItem(EventContext context)
    {
        // Each item's data holds its zero-based index, set by OnItemRender.
        int index = (int) (context.data as GObject).data;

        // Ids start at 1, so index 0 becomes the token "(1)".
        string id = string.Format("({0})", (index + 1));
        
        string img = string.Format("<img src='{0}' width='{1}' height='{2}'/>",Singleton<ToolManager>.Instance.GetEmojiUrlById(index+1),_size,_size);
        Singleton<ChatModule>.Instance.AddCacheItemInfo(id,img);

        _callBack.Invoke(id);
        Hide();
    }

    public override void OnShow(object obj)
    {
        var showData = obj as ParamChatEmojiShow;

        // Without a valid payload, the panel hides at once.
        if (showData==null)
        {
            Hide();
            return;
        }
        
        
        this._size = showData.size;
        this._callBack = showData.callBack;
        _uiMid.listEmoji.numItems = 55;
    }

    public override void OnHide()
    {
        
    }

    public override void OnClickMask()
    {
        Hide();
    }
}
