/*
 * Drives the wardrobe screen: a fashion picker, an attribute page and a 3D model preview, with
 * buttons to run or idle the model, reset try-ons, save the look and wear an item from the bag.
 * Picking a fashion arrives as a SelectFashion event, which toggles the wear button, updates the
 * attribute page and tries the fashion on through WardrobeModel. Try-on values live on the hero
 * data in attributes parallel to the saved fashion attributes; saving compares the two sets and
 * sends the tried IDs. OnEnable reverts all try-ons and rebuilds the model, and OnDisable removes
 * the model and touch handlers.
 */
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using LitJson;
using Newtonsoft.Json;
using Proto;
using UnityEngine;
using ErrorCode = NetCmd.ErrorCode;

//衣柜
public class WardrobeView : UISubViewBase
{
    private MidWardrobe _uiMid;
    private PlayerPropertyData _heroData;
    private CommonModelCom _modelCom;
    private ComSelectFashion _comSelectFashion;
    private ComWardrobeAttr _comWardrobeAttr;
    private ComWardrobePreinstall _wardrobePreinstall;
    
    public override void OnInitUIMid()
    {
        _uiMid = new MidWardrobe(view);
    }

    public override void OnCreate(object obj = null)
    {
        // The child components are cast once here; OnShow, the listener methods and OnUpdate use
        // them without null checks.
        _comSelectFashion = _uiMid.comSelectFashion as ComSelectFashion;
        _comWardrobeAttr = _uiMid.comWardrobeAttr as ComWardrobeAttr;
        _wardrobePreinstall = _uiMid.comPreinstall as ComWardrobePreinstall;
        _modelCom = _uiMid.comModel as CommonModelCom;
        _uiMid.btnRun.onClick.Set(OnClickRun);
        _uiMid.btnIdle.onClick.Set(OnClickIdle);
        _uiMid.btnSave.onClick.Set(OnClickSave);
        _uiMid.btnReset.onClick.Set(OnClickResetClothShow);
        _uiMid.btnConfirm.onClick.Set(OnClickConfirmBtn);
        //预设不开启
        _wardrobePreinstall.visible = false;
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        _uiMid.btnConfirm.visible = false;
        int uiState = 0;
        // uiState arrives as a string under the key uiState and selects the picker's start state;
        // without it the picker opens with 0. A non-numeric value makes int.Parse throw.
        if (obj != null)
        {
            var uiParam = obj as GameData;
            if (uiParam != null && uiParam["uiState"] != null)
            {
                uiState = int.Parse((string)uiParam["uiState"]);
            }
        }
        _comSelectFashion.Show(uiState);
        _comWardrobeAttr.RefreshShineValueText();
        _comWardrobeAttr.UpdateLeftPage();
        _uiMid.c1.selectedIndex = 0;
    }

    /// <summary>
    /// Child components register their own listeners alongside the SelectFashion handler;
    /// OnRemoveUIListener removes the same set.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.SelectFashion, OnSelectFashion);
        _comSelectFashion.OnAddUIListener();
        _comWardrobeAttr.OnAddUIListener();
        _wardrobePreinstall.OnAddUIListener();
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.SelectFashion, OnSelectFashion);
        _comSelectFashion.OnRemoveUIListener();
        _comWardrobeAttr.OnRemoveUIListener();
        _wardrobePreinstall.OnRemoveUIListener();
    }

    public override void OnEnable()
    {
        _heroData = HeroModel.Instance.heroData;
        // Passing false skips broadcasting and re-shows the model from the freshly cached hero
        // data.
        RevertTryData(false);
        _uiMid.modelTouch.onTouchBegin.Add(OnTouchModelBegin);
        _uiMid.modelTouch.onTouchMove.Add(OnTouchModelMove);
        _uiMid.modelTouch.onTouchEnd.Add(OnTouchModelEnd);
    }
    
    public override void OnDisable()
    {
        _uiMid.modelTouch.onTouchBegin.Remove(OnTouchModelBegin);
        _uiMid.modelTouch.onTouchMove.Remove(OnTouchModelMove);
        _uiMid.modelTouch.onTouchEnd.Remove(OnTouchModelEnd);
        // The run action is stopped and the model cleared, leaving OnEnable to rebuild it.
        _modelCom.StopActionByPriority(EnumActionType.Run);
        _modelCom.ClearModel();
    }

    public void OnUpdate()
    {
        _comWardrobeAttr.Update();
    }

    #region WardrobeView

    private void OnSelectFashion(object obj)
    {
        var fashionData = obj as FashionData;
        // Wear is offered only for items that are in the bag but not yet in the wardrobe.
        _uiMid.btnConfirm.visible = !fashionData.isInWardrobe && fashionData.isInBag;
        _comWardrobeAttr.UpdateLeftPage(fashionData);
        TryFashion(fashionData);
    }

    private void TryFashion(FashionData fashionData)
    {
        // If the value under the picker's current type property equals the picked item's index,
        // the pick counts as undoing a try-on.
        if ((int)_heroData.GetIntValue(_comSelectFashion.GetCTypePropCode()) == fashionData.itemMeta.ItemIdx)
        {
            //点击已经穿戴的商品视为取消试穿
            WardrobeModel.Instance.CancelTryFashion(fashionData);
        }
        else
        {
            //武器比较特殊 试穿武器的时候可以检查是否匹配
            if (fashionData.fashionMeta.EquipPos == EnumApprType.Weapon)
            {
                var weaponItemId = (int)_heroData.GetIntValue(PropCode.Attr_WeaponItemID);
                // A mismatched weapon type, or no equipped weapon, only shows a tip; the try-on
                // still goes ahead.
                if (weaponItemId > 0)
                {
                    var weaponItemMeta = DaoManager.Instance.Query(DBName.ItemEquipDB, weaponItemId) as ItemEquipMeta;
                    if (null == weaponItemMeta)
                    {
                        // An equipped weapon ID with no table row stops here, without trying on or
                        // refreshing the picker.
                        return;
                    }

                    if (fashionData.fashionMeta.WeaponType != weaponItemMeta.WeaponType)
                    {
                        ToolManager.Instance.ShowLineTip(LanguageManager.Get("WardrobeView_2"));
                    }
                }
                else
                {
                    ToolManager.Instance.ShowLineTip(LanguageManager.Get("WardrobeView_2"));
                }
            }
            
            WardrobeModel.Instance.TryFashion(fashionData);
        }

        _comSelectFashion.RefreshList();
    }

    private void RevertTryData(bool isBroadcast)
    {
        _heroData.RevertApprTry(isBroadcast);
        WardrobeModel.Instance.RevertAllTry();
        if (!isBroadcast)
        {
            _modelCom.ShowModel(ObjType.Player, _heroData);
        }
    }
    

    //检查试穿外观和存储外观是否相同
    private bool CheckFashionApprChanged(out List<int> listTryFashionId, out bool isContainsUnuseable)
    {
        var isChanged = false;
        listTryFashionId = new List<int>();
        isContainsUnuseable = false;
        // TryFashionAttrs and FashionAttrs are read by the same index, so both must list slots in
        // the same order, with at least as many saved entries. Example: tried [0, 501] against
        // saved [0, 500] returns true with [501], and flags unusable if 501 is not in the dress
        // room.
        for (var index = 0; index < WardrobeModel.TryFashionAttrs.Count; ++index)
        {
            var tryFashionId = (int)_heroData.GetIntValue(WardrobeModel.TryFashionAttrs[index]);
            var originFashionId = (int)_heroData.GetIntValue(WardrobeModel.FashionAttrs[index]);
            if (tryFashionId != originFashionId)
            {
                isChanged = true;
            }

            if (tryFashionId > 0)
            {
                listTryFashionId.Add(tryFashionId);
                if (!WardrobeModel.Instance.IsDressRoom(tryFashionId))
                {
                    isContainsUnuseable = true;
                }
            }
        }

        return isChanged;
    }

    //取消所有未装备的试穿的时装
    private void CancelTryFashionNotActived()
    {
        for (var index = 0; index < WardrobeModel.TryFashionAttrs.Count; ++index)
        {
            var tryFashionId = (int)_heroData.GetIntValue(WardrobeModel.TryFashionAttrs[index]);
            var originFashionId = (int)_heroData.GetIntValue(WardrobeModel.FashionAttrs[index]);
            // Only slots whose tried value differs from the saved one, is set, and is not in the
            // dress room are cancelled; saved items are left alone.
            if ((tryFashionId != originFashionId) && (tryFashionId > 0) && !WardrobeModel.Instance.IsDressRoom(tryFashionId))
            {
                WardrobeModel.Instance.CancelTryFashion(WardrobeModel.Instance.GetFashionDataById(tryFashionId));
            }
        }
        _comSelectFashion.RefreshList();
    }

    private void OnTouchModelBegin(EventContext eventContext)
    {
        _modelCom.OnTouchBeginCall(eventContext);
    }

    private void OnTouchModelMove(EventContext eventContext)
    {
        _modelCom.OnTouchMoveCall(eventContext);
    }

    private void OnTouchModelEnd(EventContext eventContext)
    {
        _modelCom.OnTouchEndCall(eventContext);
    }
    
    private void OnClickIdle(EventContext context)
    {
        _modelCom.StopActionByPriority(EnumActionType.Run);
    }

    private void OnClickRun(EventContext context)
    {
        _modelCom.PlayActionByPriority(EnumActionType.Run);
    }

    //取消其他所有未装备试穿的时装
    private void OnClickResetClothShow(EventContext context)
    {
        // Broadcasting the revert leaves the model untouched here; only the picker list is
        // refreshed.
        RevertTryData(true);
        _comSelectFashion.RefreshList();
    }

    //保存装备(兼容老逻辑)
    private void OnClickSave(EventContext context)
    {
        //判断是否变身中 变身中不能切换时装
        var playerAgent = CharManager.Instance.GetHeroAgent();
        // Saving is refused while the hero is transformed.
        if (playerAgent != null && !playerAgent.isDestroy &&
            playerAgent.GetComponent<ComPlayer>().IsTransformation())
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("WardrobeView_9"));
            return;
        }
        //判断试穿和存储的是否一致
        if (!CheckFashionApprChanged(out var isContainsUnVisible, out var isContainsUnuseable))
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("WardrobeView_1"));
            return;
        }

        if (isContainsUnuseable)
        {
            // On confirm, unusable try-ons are dropped and the comparison runs again, since
            // removing them may leave nothing different from the saved look.
            ToolManager.Instance.ShowCheck("", LanguageManager.Get("WardrobeView_8"), () =>
            {
                CancelTryFashionNotActived();
                if (!CheckFashionApprChanged(out var isContainsUnVisibleInner, out var isContainsUnuseableInner))
                {
                    ToolManager.Instance.ShowLineTip(LanguageManager.Get("WardrobeView_1"));
                    return;
                }

                // Sends the IDs collected by the second comparison, not the first.
                ItemModule.Instance.SendSaveDressAppr(isContainsUnVisibleInner);
            }, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel);
        }
        else
        {
            ToolManager.Instance.ShowCheck("", LanguageManager.Get("WardrobeView_3"), () =>
            {
                ItemModule.Instance.SendSaveDressAppr(isContainsUnVisible);
            }, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel);
        }
    }

    //穿戴按钮
    private void OnClickConfirmBtn(EventContext context)
    {
        var targetData = _comSelectFashion.GetSelectedFashionData();
        
        // Uses one of the selected fashion item from the bag, by its bag object ID.
        ItemModel.Instance.UseItem(targetData.GetObjIdInBag(), 1);
    }

    #endregion
}
