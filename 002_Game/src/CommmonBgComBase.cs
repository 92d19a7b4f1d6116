/*
 * Backs the common window backgrounds. Building from XML caches the background loader, close
 * button and title. Init then ties them to a panel, which wires the close button and, when a URL
 * is given, loads the background. The panel methods called later all go through _uiPanelBase, so
 * Init must run first.
 */
using FairyGUI;

public class CommmonBgComBase : GLabel
{
    public UIPanelBase _uiPanelBase;

    public GLoader _imgBg;

    public GButton _btnClose;

    public GTextField _title;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        _imgBg = GetChild("imgBg").asLoader;
        _btnClose = GetChild("btnClose").asButton;
        _title = GetChild("title").asTextField;
    }

    public virtual void Init(UIPanelBase uiPanelBase,string url = "")
    {
        _uiPanelBase = uiPanelBase;
        InitBtnClose();
        // An empty or null URL keeps whatever image the loader already shows.
        if(!string.IsNullOrEmpty(url))
        {
            InitBackImg(url);
        }
    }

    /// <summary>
    /// 设置背景图片
    /// </summary>
    /// <param name="url"></param>
    public virtual void InitBackImg(string url)
    {
        _uiPanelBase.InitBackImg(_imgBg, url);
    }

    /// <summary>
    /// 设置关闭按钮
    /// </summary>
    public virtual void InitBtnClose()
    {
        _uiPanelBase.InitBtnClose(_btnClose);
    }

    /// <summary>
    /// 设置标题
    /// </summary>
    /// <param name="str"></param>
    public virtual void SetTitle(string str)
    {
        _title.text = str;
    }

    /// <summary>
    /// 设置关闭按钮是否显示
    /// </summary>
    /// <param name="isActive"></param>
    public void SetActiveClose(bool isActive)
    {
        _btnClose.visible = isActive;
    }

    /// <summary>
    /// 设置关闭方法
    /// </summary>
    /// <param name="func"></param>
    public void SetBtnCloseFun(EventCallback0 func)
    {
        _btnClose.onClick.Set(func);
    }
}
