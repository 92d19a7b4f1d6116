/*
 * Shows where pets can be obtained. UpdataUI keeps those of the fixed interface-link ids 4 and 16
 * whose target interface is currently open. The list renderer fills each row with the link's name
 * and icon and wires its goto button to jump by the link id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FairyGUI;

public class PetGainView : UIPanelBase
{
    private MidPetGainView _uiMid;
    public override void OnInitUIMid()
    {
        _uiMid = new MidPetGainView(view);
    }
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        
        InitMaskOnClickClose();

        _uiMid.list.itemRenderer = OnListItemRenderer;

    }
    public override void OnShow(object obj = null)
    {
        UpdataUI();
    }

    public void UpdataUI()
    {
        // The filter runs again on every show, so newly opened interfaces appear and closed ones
        // drop out.
        jumpId = jumpIdCfg.Where(a =>
        {
            var cfg = DaoManager.Instance.Query(DBName.FunctionInterfaceLinkDB, a) as FunctionInterfaceLinkMeta;
            if (InterfaceJumpManager.Instance.CheckInterfaceOpen(cfg))
            {
                return true;
            }
            return false;
        }).ToList();
        _uiMid.list.numItems = jumpId.Count;
    }
    readonly int[] jumpIdCfg = { 4, 16 };
    List<int> jumpId = new List<int>();
    private void OnListItemRenderer(int index, GObject item)
    {
        // index maps into the filtered jumpId list, not the fixed config array.
        var cfg = DaoManager.Instance.Query(DBName.FunctionInterfaceLinkDB, jumpId[index]) as FunctionInterfaceLinkMeta;

        GComponent gCom = item as GComponent;
        //获取的组件 title （text）
        GTextField textTitle = gCom.GetChild("title") as GTextField;
        //获取的组件 icon （loader）
        GLoader icon = gCom.GetChild("icon") as GLoader;
        GObject btnGoto = gCom.GetChild("btnGoto") as GButton;

        textTitle.text = cfg.TargetName;
        icon.url = Singleton<FunOpenModule>.Instance.GetIconImg(cfg.TargetIcon);
        // The id is stored as a string because OnClickGoto casts data to string before calling
        // JumpPanel.
        btnGoto.data = cfg.Id.ToString();
        btnGoto.onClick.Add(OnClickGoto);
       


    }

    private void OnClickGoto(EventContext context)
    {
        
        GButton btn = context.sender as GButton;
        var id = (string)btn.data;
        ToolManager.Instance.JumpPanel(id);
    }

}
