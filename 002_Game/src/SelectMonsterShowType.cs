/*
 * Two display modes for a selected monster: its model or its drops.
 */
using UnityEngine;

public enum SelectMonsterShowType
{
    ShowModel = 0,  //展示模型
    ShowDrop = 1,   //展示掉落
}
