/*
 * Pools and positions the overhead bars shown above scene entities. Init must run first: it
 * fetches the Scene UI layer, creates one empty stack per supported object type and maps each type
 * to the package component it is built from. InitHeadBar takes a bar from the stack for the
 * entity's type, or builds a new one, and adds it to the in-use list. That list is what OnUpdate
 * and the name refresh event iterate over. RecycleHeadBar hides a bar and returns it to its stack,
 * and Clear recycles all bars and destroys the layer's children.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class HeadBarManager : Singleton<HeadBarManager>
{
    /// <summary>
    /// Scene layer component to which every newly created bar is added as a child.
    /// </summary>
    GComponent _view;

    //索引对象池
    List<HeadBarBase> _listInUse = new List<HeadBarBase>();

    /// <summary>
    /// Free bars for each object type; only the seven types registered in Init have an entry here.
    /// </summary>
    Dictionary<ObjType, Stack<HeadBarBase>> _headBarPool = new Dictionary<ObjType, Stack<HeadBarBase>>();

    /// <summary>
    /// Component name in the CommonHeadBar package for each type; SceneEffect is the only type that
    /// uses a different component.
    /// </summary>
    Dictionary<ObjType, string> _dictObjPath = new Dictionary<ObjType, string>();

    public override void Init()
    {
        _view = MonoSingleton<UIMgr>.Instance.GetLayerComponent(UILayerType.Scene);
        _headBarPool.Add(ObjType.Player, new Stack<HeadBarBase>());
        _headBarPool.Add(ObjType.Monster, new Stack<HeadBarBase>());
        _headBarPool.Add(ObjType.Pet, new Stack<HeadBarBase>());
        _headBarPool.Add(ObjType.NPC, new Stack<HeadBarBase>());
        _headBarPool.Add(ObjType.Item, new Stack<HeadBarBase>());
        _headBarPool.Add(ObjType.SceneEffect, new Stack<HeadBarBase>());
        _headBarPool.Add(ObjType.TrajectoryLanding, new Stack<HeadBarBase>());
        _dictObjPath.Add(ObjType.Player, "objHeadBarPlayer");
        _dictObjPath.Add(ObjType.Monster, "objHeadBarPlayer");
        _dictObjPath.Add(ObjType.Pet, "objHeadBarPlayer");
        _dictObjPath.Add(ObjType.NPC, "objHeadBarPlayer");
        _dictObjPath.Add(ObjType.Item, "objHeadBarPlayer");
        _dictObjPath.Add(ObjType.SceneEffect, "objHeadBarSkillMaker");
        _dictObjPath.Add(ObjType.TrajectoryLanding, "objHeadBarPlayer");
        Singleton<EventCenter>.Instance.AddListener(EventEnum.UpdataHeadBar, OnUpdataHeadBar);
    }

    public HeadBarBase InitHeadBar(Entity agent)
    {
        HeadBarBase headBar = Get(agent.objType);
        headBar.SetOwner(agent);
        headBar.Show(0, null);
        // The hero's bar gets the highest sorting order so it draws above every other bar, while
        // all other bars share order 0.
        if (agent.isHero)
        {
            headBar.SetSortingOrder(Int32.MaxValue);
        }
        else
        {
            headBar.SetSortingOrder(0);
        }
        _listInUse.Add(headBar);
        return headBar;
    }

    Matrix4x4 camProj;
    public void OnUpdate()
    {
        // 先重置摄像机的投影矩阵，计算完之后再将投影矩阵还原
        camProj = Camera.main.projectionMatrix;

        // Each bar's OnUpdate runs under the camera's default projection. The cached matrix is
        // restored afterwards, so rendering keeps whatever projection had been set before.
        Camera.main.ResetProjectionMatrix();
        for (int i = 0, iMax = _listInUse.Count; i < iMax; i++)
        {
            _listInUse[i].OnUpdate();
        }

        Camera.main.projectionMatrix = camProj;
    }

    public void RecycleHeadBar(HeadBarBase headBar)
    {
        headBar.Hide();
        // The pool is chosen from the owner's type, so the bar's agent must still be set when it
        // is recycled. List.Remove does a linear search over the in-use bars.
        Put(headBar.agent.objType, headBar);
        _listInUse.Remove(headBar);
    }

    HeadBarBase Get(ObjType objType)
    {
        HeadBarBase headBar;
        // Indexing the dictionary throws for any type not registered in Init. The default case
        // below is therefore reached only for a type that has a pool entry but no case.
        if (_headBarPool[objType].Count > 0)
        {
            headBar = _headBarPool[objType].Pop();
        }
        else
        {
            GComponent gcom = UIPackage.CreateObject("CommonHeadBar", _dictObjPath[objType]).asCom;
            switch (objType)
            {
                case ObjType.Player:
                    headBar = new HeadBarPlayer();
                    break;
                case ObjType.Monster:
                    headBar = new HeadBarMonster();
                    break;
                case ObjType.SceneEffect:
                    headBar = new HeadBarSkillMaker();
                    break;
                case ObjType.NPC:
                    headBar = new HeadBarNpc();
                    break;
                case ObjType.Item:
                    // Item and TrajectoryLanding both use HeadBarChar.
                    headBar = new HeadBarChar();
                    break;
                case ObjType.Pet:
                    headBar = new HeadBarPet();
                    break;
                case ObjType.TrajectoryLanding:
                    headBar = new HeadBarChar();
                    break;
                default:
                    return null;
            }
            headBar.Awake(gcom, null, null);
            // A new bar is added to the layer only once; pooled bars keep their component as a
            // child of the layer between uses.
            _view.AddChild(gcom);
        }
        return headBar;
    }
    void Put(ObjType objType, HeadBarBase headBar)
    {
        _headBarPool[objType].Push(headBar);
    }

    public void Clear()
    {
        // Recycle stops each bar's timers and listeners; it also removes the bar from _listInUse.
        for (int i = _listInUse.Count - 1; i >= 0; i--)
        {
            // Walking backwards keeps the indices of the bars not yet recycled valid as entries
            // are removed.
            _listInUse[i].Recycle();
        }
        _listInUse.Clear();
        foreach (var item in _headBarPool)
        {
            item.Value.Clear();
        }
        foreach (var child in _view.GetChildren())
        {
            // Disposes every child of the Scene layer, not only head bars. Since the pools were
            // just emptied, later bars are built from scratch.
            child.Dispose();
        }
    }

    public override void Dispose()
    {
        Clear();
    }

    /// <summary>
    /// 外部通知更新头顶条信息
    /// </summary>
    /// <param name="obj"></param>
    private void OnUpdataHeadBar(object obj)
    {
        // 先重置摄像机的投影矩阵，计算完之后再将投影矩阵还原
        camProj = Camera.main.projectionMatrix;

        // Same projection handling as OnUpdate, applied when the UpdataHeadBar event fires, to
        // refresh every in-use bar's name.
        Camera.main.ResetProjectionMatrix();
        for (int i = 0, iMax = _listInUse.Count; i < iMax; i++)
        {
            _listInUse[i].OnNameUpdate(null, 0);
        }

        Camera.main.projectionMatrix = camProj;
    }
}
