/*
 * Wraps one stage reward box of the wish panel. The constructor names the box by its stage,
 * centres its pivot, forwards clicks with its StageItem to the given callback, and caches the item
 * child and transition t0. Init must be called afterwards to fill the title, state and reward
 * item. SetState sets the ctState controller and plays the transition only in the claimable state.
 */
using System;
using FairyGUI;
using UnityEngine;

public class WishBtnBoxCom
{
    public GComponent btnBox;

    private StageItem stageItem;

    private CommonItemCom itemCom;
    //特效
    private Transition _comTransition;
    //按钮状态
    //0 目标档位未解锁
    //1 当前档位奖励已解锁 可领取状态
    //2 已经领取
    private int state;

    public WishBtnBoxCom(GComponent btnBox,StageItem stageItem, int state, Action<StageItem> cb)
    {
        this.btnBox = btnBox;
        this.stageItem = stageItem;
        this.state = state;

        btnBox.name = "btnBox_" + stageItem.stage;
        btnBox.pivot = new Vector2(0.5f, 0.5f);
        // With pivotAsAnchor set, the x and y given to SetPosX and SetPosY place the box centre
        // rather than its top-left corner.
        btnBox.pivotAsAnchor = true;
        btnBox.onClick.Set(() =>
        {
            cb(stageItem);
        });
        itemCom = btnBox.GetChild("itemCom") as CommonItemCom;
        _comTransition = btnBox.GetTransition("t0");
    }

    public void Init()
    {
        SetStageCountText(stageItem.stage);
        SetState(state);
        itemCom.SetData(stageItem.itemInfo.itemId, stageItem.itemInfo.itemCount,false ,true,false);
    }

    public int GetStage()
    {
        return stageItem.stage;
    }
    public void SetPosX(int fPosX)
    {
        btnBox.x = fPosX;
    }

    public void SetPosY(int fPosY)
    {
        btnBox.y = fPosY;
    }

    public void SetStageCountText(int iStageCount)
    {
        GTextField textStageCount = btnBox.GetChild("title").asTextField;
        textStageCount.text = string.Format(LanguageManager.Get("WishUI_1"), iStageCount);
    }

    public void SetState(int eLuckyCatModuleBoxState)
    {
        btnBox.GetController("ctState").selectedIndex = eLuckyCatModuleBoxState;

        if (eLuckyCatModuleBoxState == 1)
        {
            if (_comTransition.playing)
            { 
                _comTransition.Stop();
            }
            // Stopping first means a repeated call restarts the effect from the beginning.
            _comTransition.Play();
        }
        else
        {
            if (_comTransition.playing)
            { 
                _comTransition.Stop();
            }
        }
    }
}
