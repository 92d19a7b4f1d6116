/*
 * Builds a guide panel whose content pages are created on demand from the Strategy package and
 * inserted just above an anchor object. StrategyView keeps created pages by component name in
 * _pageCom and the matching tab buttons in _taskItem. ClickPage creates a page on first use and on
 * later clicks shows it while hiding the others, then marks only the matching tab as selected.
 * Pages derive from StrategyPageBaseCom, whose Show and Hide call OnShow and OnHide only when
 * visibility actually changes.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;



/// <summary>
/// Created by name through AddPage, so its package component must be named StrategyAttrPointCom to
/// match the key ClickPage receives.
/// </summary>
public class StrategyAttrPointCom : StrategyPageBaseCom
{
    public const string URL = "ui://Strategy/StrategyAttrPointCom";
    
    private GButton _btnToBag;
    private GButton _btnToAC;
    private GButton _btnToDress;
    private GButton _btnToSkill;
    private GButton _btnToAdd;
    public override void ConstructFromXML(XML xml)
    {
        
        this._btnToBag = this.GetChild("btnToBag").asButton;
        this._btnToAC = this.GetChild("btnToAC").asButton;
        this._btnToDress = this.GetChild("btnToDress").asButton;
        this._btnToSkill = this.GetChild("btnToSkill").asButton;
        this._btnToAdd = this.GetChild("btnToAdd").asButton;

        // Each button uses onClick.Add, which adds to existing handlers; constructing the same
        // object twice would fire each jump twice.
        this._btnToBag.onClick.Add(() =>
        {
            Singleton<InterfaceJumpManager>.Instance.JumpInterface(EnumFunctionInterfaceLinkId.Bag, "", 0);
        });
        
        this._btnToAC.onClick.Add(() =>
        {
            Singleton<InterfaceJumpManager>.Instance.JumpInterface(EnumFunctionInterfaceLinkId.Ac, "", 0);
        }); 
        
        this._btnToDress.onClick.Add(() =>
        {
            Singleton<InterfaceJumpManager>.Instance.JumpInterface(EnumFunctionInterfaceLinkId.Wardeobe, "", 0);
        });
        
        this._btnToSkill.onClick.Add(() =>
        {
            Singleton<InterfaceJumpManager>.Instance.JumpInterface(EnumFunctionInterfaceLinkId.Skill, "", 0);
        });
        
        this._btnToAdd.onClick.Add(() =>
        {
            Singleton<InterfaceJumpManager>.Instance.ShowUIByNameParam("SkillAddAttrView", "", "");
        });
    }


    public override string GetUrl()
    {
        return URL;
    }
}
public class StrategyPageBaseCom : GComponent
{
    public virtual void Init()
    {
        
    }
    
    /// <summary>
    /// Showing an already visible page does nothing, so OnShow runs once per hidden-to-visible
    /// change.
    /// </summary>
    public void Show()
    {
        if (!this.visible)
        {
            this.visible = true;
            this.OnShow();
        }
    }
    
    public virtual  void OnShow()
    {
        
    }

    public void Hide()
    {  
        if (this.visible)
        {
            this.visible = false;
            this.OnHide();
        }
    }
    
    public virtual void OnHide()
    {
        
    }

    public virtual string GetUrl()
    {
        return "";
    }
}
public class StrategyView : UIPanelBase
{
	private MidStrategyView _uiMid;
    private CommmonBgCom _commmonBgCom;

    private GButton _btnPage1;

    private GButton _btnAttrPoint;

    private Dictionary<string, StrategyPageBaseCom> _pageCom = new();

    private Dictionary<string, GButton> _taskItem = new();

    public override void OnInitUIMid()
	{
		_uiMid = new MidStrategyView(view);
	}

	public override void OnCreate(object obj = null)
	{
        InitMaskLayer();
        _commmonBgCom = _uiMid.bgView as CommmonBgCom;
        _commmonBgCom.Init(this,"");

        _btnPage1 = _uiMid.taskList.GetChild("page_1").asButton;
        _btnAttrPoint = _uiMid.taskList.GetChild("AttrPoint").asButton;

        // Only this one tab is registered, so the selection loop in ClickPage touches just this
        // button.
        _taskItem.Add("StrategyAttrPointCom",_btnAttrPoint.GetChild("taskItem").asButton);
        
        (_btnPage1.GetChild("typeName").asTextField).text = LanguageManager.Get("StrategyPage_1");
        _btnAttrPoint.GetChild("taskItem").asButton.title = LanguageManager.Get("StrategyPage_2");
        
        _btnAttrPoint.onClick.Add(OnClickAttrPoint);
        // Firing the click during creation builds the attribute-point page right away.
        _btnAttrPoint.FireClick();
    }

    private void OnClickAttrPoint(EventContext context)
    {
        this.ClickPage<StrategyAttrPointCom>("StrategyAttrPointCom");
    }

    private void ClickPage<T>(string name) where T : StrategyPageBaseCom
    {
        if (_pageCom.ContainsKey(name))
        {
            ShowPage(name);
        }
        else
        {
            // On the first click the page is only created and added; ShowPage, which hides the
            // other pages, runs only on later clicks.
            this.AddPage<T>(name);
        }

        foreach (var data in _taskItem)
        {
            data.Value.selected = data.Key == name;
        }
    }

    private void AddPage<T>(string name) where T : StrategyPageBaseCom
    {
        if (_pageCom.ContainsKey(name))
        {
            return;
        }
        // The cast yields null when the package has no object by that name or the object is not a
        // StrategyPageBaseCom.
        var go = UIPackage.CreateObject("Strategy",name) as StrategyPageBaseCom;
        if (go == null)
        {
            Debug.LogError("攻略界面动态创建页面失败 组件名 == 》" + name);
            return;
        }
        
        // The name is checked a second time after creation; if the page is already registered, the
        // new object is disposed instead of being added.
        if (_pageCom.ContainsKey(name))
        {
            go.Dispose();
            return;
        }
        
        _pageCom.Add(name,go);
        // Inserting right after the anchor in child order draws the page above it, and the page
        // then takes the anchor's position.
        view.AddChildAt(go,
            view.GetChildIndex(_uiMid.anchor) + 1);
        go.SetPosition(_uiMid.anchor.position.x,_uiMid.anchor.position.y,_uiMid.anchor.position.z);
        // Init runs only after the page is registered, parented and positioned.
        go.Init();
    }
    
    private void ShowPage(string name)
    {
        foreach (var item in _pageCom)
        {
            if (item.Key == name)
            {
                item.Value.Show();
            }
            else
            {
                item.Value.Hide();
            }
        }
    }
}
