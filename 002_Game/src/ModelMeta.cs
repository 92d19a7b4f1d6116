/*
 * Holds one model row from JSON: prefab, animation clip names, effect ids and placement offsets,
 * all built in a single Init call. Several numbers are stored in JSON as scaled integers and
 * converted to floats here. FollowEffects, Offset and UIOffset are parsed from comma-separated
 * strings, and an empty offset string becomes a zero vector.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class ModelMeta : IMeta
{
    /// <summary>
    /// 模型id
    /// </summary>
    public int ModelIdx { get; private set; }

    /// <summary>
    /// 类型 EModelType
    /// </summary>
    public EModelType ModelType { get; private set; }

    /// <summary>
    /// 预制体
    /// </summary>
    public string Prefab { get; private set; }

    /// <summary>
    /// 血条偏移y
    /// </summary>
    public float HeadBarOffsetY { get; private set; }

    /// <summary>
    /// 半径
    /// </summary>
    public float Radius { get; private set; }

    /// <summary>
    /// 待机动作
    /// </summary>
    public string IdleAnim { get; private set; }

    /// <summary>
    /// 战斗待机动作
    /// </summary>
    public string AtkIdleAnim { get; private set; }

    /// <summary>
    /// 行走动作
    /// </summary>
    public string WalkAnim { get; private set; }

    /// <summary>
    /// 奔跑动作
    /// </summary>
    public string RunAnim { get; private set; }

    /// <summary>
    /// 死亡动作
    /// </summary>
    public string DieAnim { get; private set; }

    /// <summary>
    /// 受击动作
    /// </summary>
    public string DamageAnim1 { get; private set; }
    public string DamageAnim2 { get; private set; }

    /// <summary>
    /// 滑铲
    /// </summary>
    public string PlayAnim { get; private set; }

    /// <summary>
    /// 失败
    /// </summary>
    public string MissAnim { get; private set; }

    /// <summary>
    /// 昏厥
    /// </summary>
    public string FaintAnim { get; private set; }

    /// <summary>
    /// 被击飞动作
    /// </summary>
    public string DownAnim1 { get; private set; }
    public string DownAnim2 { get; private set; }
    public string DownAnim3 { get; private set; }

    /// <summary>
    /// 被击飞
    /// </summary>
    public string HitFlyAnim { get; private set; }

    /// <summary>
    /// 特有动作
    /// </summary>
    public string ExAnim { get; private set; }

    /// <summary>
    /// 特效
    /// </summary>
    public List<int> FollowEffects { get; private set; }
    public int MoveEffect { get; private set; }
    public int BornEffect { get; private set; }
    public int DieEffect { get; private set; }

    /// <summary>
    /// 偏移
    /// </summary>
    public Vector3 Offset { get; private set; }

    /// <summary>
    /// UI如模型主界面偏移
    /// </summary>
    public Vector3 UIOffset { get; private set; }

    public void Init(JsonData jsonData)
    {
        ModelIdx = (int)jsonData["ModelIdx"];
        // The JSON key is "Type", not "ModelType", and its integer is cast straight to EModelType.
        ModelType = (EModelType)(int)jsonData["Type"];
        Prefab = (string)jsonData["Prefab"];
        // The row stores hundredths, e.g. 150 gives a head-bar offset of 1.5.
        HeadBarOffsetY = (int)jsonData["HeadBarOffsetY"] * 0.01f;
        // The radius is read as a long in ten-thousandths, e.g. 5000 gives 0.5.
        Radius = (long)jsonData["Radius"] * 0.0001f;
        // Only an exact zero falls back to 1, so a missing or zero radius never leaves the model
        // with no size. A small nonzero value such as 1 (0.0001) is kept.
        if (Radius == 0)
        {
            Radius = 1f;
        }
        IdleAnim = (string)jsonData["IdleAnim"];
        AtkIdleAnim = (string)jsonData["AtkIdleAnim"];
        WalkAnim = (string)jsonData["WalkAnim"];
        RunAnim = (string)jsonData["RunAnim"];
        DieAnim = (string)jsonData["DieAnim"];
        DamageAnim1 = (string)jsonData["DamageAnim1"];
        DamageAnim2 = (string)jsonData["DamageAnim2"];
        PlayAnim = (string)jsonData["PlayAnim"];
        MissAnim = (string)jsonData["MissAnim"];
        FaintAnim = (string)jsonData["FaintAnim"];
        DownAnim1 = (string)jsonData["DownAnim1"];
        DownAnim2 = (string)jsonData["DownAnim2"];
        DownAnim3 = (string)jsonData["DownAnim3"];
        HitFlyAnim = (string)jsonData["HitFlyAnim"];
        ExAnim = (string)jsonData["ExAnim"];

        // FollowEffects is always a fresh list, even when the row has no effects.
        FollowEffects = new List<int>();
        string followEffect = (string)jsonData["FollowEffects"];
        // Empty pieces are skipped, so "" yields an empty list and "12,,34" yields [12, 34]. A
        // non-numeric piece makes int.Parse throw.
        string[] followEffects = followEffect.Split(",");
        foreach (var v in followEffects)
        {
            if (!string.IsNullOrEmpty(v))
            {
                FollowEffects.Add(int.Parse(v));
            }
        }

        MoveEffect = (int)jsonData["MoveEffect"];
        BornEffect = (int)jsonData["BornEffect"];
        DieEffect = (int)jsonData["DieEffect"];

        // Offset is "x,y,z" parsed with GlobalVar.cultureInfoCN, e.g. "0,1.5,0" gives (0, 1.5, 0).
        // A non-empty value with fewer than three parts throws on the index.
        string d = (string)jsonData["Offset"];
        if (string.IsNullOrEmpty(d))
        {
            Offset = Vector3.zero;
        }
        else
        {
            string[] p = d.Split(",");
            Offset = new Vector3(float.Parse(p[0], GlobalVar.cultureInfoCN), float.Parse(p[1], GlobalVar.cultureInfoCN), float.Parse(p[2], GlobalVar.cultureInfoCN));
        }

        // UIOffset follows the same "x,y,z" rule as Offset: empty means Vector3.zero.
        string uiOffset = (string)jsonData["UIOffset"];
        if (string.IsNullOrEmpty(uiOffset))
        {
            UIOffset = Vector3.zero;
        }
        else
        {
            string[] p = uiOffset.Split(",");
            UIOffset = new Vector3(float.Parse(p[0], GlobalVar.cultureInfoCN), float.Parse(p[1], GlobalVar.cultureInfoCN), float.Parse(p[2], GlobalVar.cultureInfoCN));
        }
    }
}
