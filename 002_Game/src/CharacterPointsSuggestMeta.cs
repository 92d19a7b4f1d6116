/*
 * Holds one suggested attribute-point plan, keyed by job, plan and level, read from a LitJson row
 * by Init. Init copies the scalar columns directly and turns the PointsDistribute text into a
 * dictionary that maps a property id to a point count.
 */
using HotUpdate;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterPointsSuggestMeta : IMeta
{
    ///职业  [1:前卫武士，2:前卫冲锋，3:后卫弓箭，4:后卫法师，5:战力先锋，6:战力神弓，7:战力精魔，8:战力元素，9:辅助牧师，10:辅助神官]
    public int Job { get; private set; }
    ///推荐加点方案  加点方案：[1: 物攻加点，2: 魔攻加点，3: 均衡加点，4: 辅助加点]
    public int SuggestPlan { get; private set; }
    ///lv
    public int Lv { get; private set; }
    ///加点方案  加点方案名字
    public string SuggestPlanName { get; private set; }
    ///加点方案名字的语言包
    public string SuggestPlanLoc { get; private set; }
    ///加点方案描述
    public string SuggestPlanDes { get; private set; }
    ///属性点加点分配
    public Dictionary<int, int> PointsDistribute { get; private set; }

    public void Init(JsonData jsonData)
    {
        Job = (int)(jsonData["Job"]);
        SuggestPlan = (int)(jsonData["SuggestPlan"]);
        Lv = (int)(jsonData["lv"]);
        SuggestPlanName = (string)(jsonData["SuggestPlanName"]);
        SuggestPlanLoc = (string)(jsonData["SuggestPlanName"]);
        SuggestPlanDes = (string)(jsonData["SuggestPlanDes"]);
        // PointsDistribute is a list of id:points pairs separated by '|'; for example "1:5|3:2"
        // gives {1→5, 3→2}. A repeated id makes Dictionary.Add throw, and an entry without ':'
        // fails on the index.
        string[] pointsDistributeStr = ((string)(jsonData["PointsDistribute"])).Split('|');
        PointsDistribute = new Dictionary<int, int>();
        foreach (var item in pointsDistributeStr)
        {
            string[] propertyStr = item.Split(':');
            PointsDistribute.Add(Convert.ToInt32(propertyStr[0]), Convert.ToInt32(propertyStr[1]));
        }
    }
}
