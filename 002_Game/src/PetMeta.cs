/*
 * Loads one pet definition from JSON and turns raw table values into ready-to-use fields.
 * Percentage scales become floats, the skill-open text becomes a stage-to-count map, the element
 * becomes an enum, and the light rotation becomes a Vector3. ApprScale, ApprScaleUI and LightRot
 * are optional columns with fallbacks. Every other column is read without a ContainsKey guard.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class PetMeta : IMeta
{    
    /// <summary>
    /// 宠物idx
    /// </summary>
    public int PetIdx { get; private set; }
    /// <summary>
    /// 名字
    /// </summary>
    public string Name { get; private set; }
    /// <summary>
    /// 外观
    /// </summary>
    public int Appr { get; private set; }
    /// <summary>
    /// 3d外观缩放比例
    /// </summary>
    public float ApprScale { get; private set; }
    /// <summary>
    /// UI商店界面外观缩放比例
    /// </summary>
    public float ApprScaleUI { get; private set; }
    /// <summary>
    /// 外观资源地址
    /// </summary>
    public string Apprname { get; private set; }
    /// <summary>
    /// 描述
    /// </summary>
    public string Description { get; private set; }
    /// <summary>
    /// 指定阶技能数格式——阶:技能数|阶:技能数
    /// </summary>
    public Dictionary<int, int> SkillOpen { get; private set; }
    /// <summary>
    /// 己有的技能
    /// </summary>
    public int OwnSkill { get; private set; }
    /// <summary>
    /// 所属门派
    /// </summary>
    public string Association { get; private set; }

    /// <summary>
    /// 种族
    /// </summary>
    public int Race { get; private set; }

    /// <summary>
    /// 元素属性
    /// </summary>
    public EnumElementProperty ElementProperty { get; private set; }
    /// <summary>
    /// 元素等级
    /// </summary>
    public int ElementLevel { get; private set; }

    /// <summary>
    /// 体型 1:小 2:中 3:大
    /// </summary>
    public int Somatotype { get; private set; }
    /// <summary>
    /// 获得描述
    /// </summary>
    public string ObtainText { get; private set; }
    /// <summary>
    /// UI货架显示 1:显示 0:不显示
    /// </summary>
    public bool IsBookShow { get; private set; }
    /// <summary>
    /// 初始饥饿值
    /// </summary>
    public int Hunger { get; private set; }
    /// <summary>
    /// 3D主角灯光角度
    /// </summary>
    public Vector3 LightRot { get; private set; }
    /// <summary>
    /// 互斥侠客ID
    /// </summary>
    public int MutexPetID { get; private set; }
    /// <summary>
    /// 是否为进化侠客（0否：1是）
    /// </summary>
    public int IsEvolve { get; private set; }
    
    /// <summary>
    /// 是否是图鉴展示专用
    /// </summary>
    public int IsBook { get; private set; }
    
    /// <summary>
    /// 图鉴专属展示专属侠客等级
    /// </summary>
    public int BookPreviewLevel { get; private set; }
    
    
    /// <summary>
    /// 图鉴专属展示专属侠客阶级
    /// </summary>
    public int BookPreviewStage { get; private set; }
    
    /// <summary>
    /// 图鉴专属展示专属侠客自有技能等级
    /// </summary>
    public int BookPreviewSkillLv { get; private set; }
    
    
    /// <summary>
    /// 图鉴专属展示专属侠客阶级技能等级
    /// </summary>
    public int BookPreviewStepSkillLv { get; private set; }

    /// <summary>
    /// 图鉴专属展示专属侠客icon强制
    /// </summary>
    public string BookPreviewIcon { get; private set; }
    
    public void Init(LitJson.JsonData jsonData)
    {
        PetIdx = (int)jsonData["PetIdx"];
        Name = (string)jsonData["Name"];
        Appr = (int)jsonData["Appr"];
        
        // The scale is stored as an integer percentage, so 150 becomes 1.5f; without the column
        // the scale defaults to 1.
        if(jsonData.ContainsKey("ApprScale"))
            ApprScale = (int)jsonData["ApprScale"] * 0.01f;
        else
            ApprScale = 1;

        // The shop UI scale follows the same percentage rule, so 80 gives 0.8f, and it also
        // defaults to 1.
        if (jsonData.ContainsKey("ApprScaleUI"))
            ApprScaleUI = (int)jsonData["ApprScaleUI"] * 0.01f;
        else
            ApprScaleUI = 1;

        Apprname = (string)jsonData["Apprname"];
        Description = (string)jsonData["Description"];
        string skillOpenStr = (string)jsonData["SkillOpen"];
        // Entries are split on '|' and each stage/count pair on ','.
        SkillOpen = ToolManager.Instance.ConverStringToDicInt(skillOpenStr,"|",",");
        OwnSkill = (int)jsonData["OwnSkill"];
        Association = (string)jsonData["Association"];
        Race = (int)jsonData["Race"];
        // The stored int is cast directly, so a value outside EnumElementProperty still produces
        // an enum value.
        ElementProperty = (EnumElementProperty)((int)jsonData["ElementProperty"]);
        ElementLevel = (int)jsonData["ElementLevel"];
        Somatotype = (int)jsonData["Somatotype"];
        ObtainText = (string)jsonData["ObtainText"];
        // Only 1 counts as shown; 0 or any other number is false.
        IsBookShow = (int)jsonData["IsBookShow"] == 1;
        Hunger = (int)jsonData["Hunger"];

        if(jsonData.ContainsKey("LightRot"))
        {
            // LightRot is comma-separated Euler angles parsed with GlobalVar.cultureInfoCN, so the
            // decimal format follows that culture and not the device's.
            var strArr = ((string)jsonData["LightRot"]).Split(",");
            // With fewer than three parts, such as "30,45", it falls back to
            // Constant.defaultPetLEulerAngle instead of throwing; parts after the third are
            // ignored.
            LightRot = strArr.Length > 2 ?
                new Vector3(
                    float.Parse(strArr[0], GlobalVar.cultureInfoCN), 
                    float.Parse(strArr[1], GlobalVar.cultureInfoCN), 
                    float.Parse(strArr[2], GlobalVar.cultureInfoCN))
                :
                Constant.defaultPetLEulerAngle; 
        }
        else
        {
            // A missing column gets the same default as a value that is too short.
            LightRot = Constant.defaultPetLEulerAngle;
        }
        MutexPetID = (int)jsonData["MutexPetID"];
        IsEvolve = (int)jsonData["IsEvolve"];
        IsBook = (int)jsonData["IsBook"];
        BookPreviewLevel = (int)jsonData["BookPreviewLevel"];
        BookPreviewStage = (int)jsonData["BookPreviewStage"];
        BookPreviewSkillLv = (int)jsonData["BookPreviewSkillLv"];
        BookPreviewStepSkillLv = (int)jsonData["BookPreviewStepSkillLv"];
        BookPreviewIcon = (string)jsonData["BookPreviewIcon"];
    }
}
