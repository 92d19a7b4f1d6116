/*
 * Keeps the on/off state of red notification dots, with one RedPointInfo per integer red type, and
 * shows or hides dot objects on FairyGUI components. A type gets its handler through
 * AddRedPointFun and its refresh triggers (item ids, seconds of the day, hero levels) through the
 * AddRedTypeUpdate methods. The bag-change event, the property listener, the periodic OnUpdate and
 * explicit UpdateRedType calls then rerun those handlers. The binding methods attach a child dot
 * to a component and give every type bound to it one shared list of infos, so the dot shows while
 * any of them is on.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class RedManager : Singleton<RedManager>
{
    /// <summary>
    /// Child name used to find an existing dot on a component, so binding the same component again
    /// reuses one dot.
    /// </summary>
    private const string RED_POINT_OBJECT_NAME = "redPoint";
    private const string RED_POINT_RES_PATH = "ui://Common/jn_red_dot";

    /// <summary>
    /// Holds one info per red type. Every registration, trigger or bind method creates the entry on
    /// first use, so triggers and bindings may be added before the handler.
    /// </summary>
    private Dictionary<int, RedPointInfo> _dictRedPoint = new Dictionary<int, RedPointInfo>();

    /// <summary>
    /// Maps an item id to the infos refreshed when that id appears in a bag-change set.
    /// </summary>
    private Dictionary<int, HashSet<RedPointInfo>> _dictItemChange = new Dictionary<int, HashSet<RedPointInfo>>();
    /// <summary>
    /// Maps a second of the day to the infos refreshed when OnUpdate sees that second pass.
    /// </summary>
    private Dictionary<int, HashSet<RedPointInfo>> _dictDayTimeChange = new Dictionary<int, HashSet<RedPointInfo>>();
    /// <summary>
    /// Maps a hero level to infos. Key 0 is refreshed on every level change; other keys only when
    /// the hero is at that exact level.
    /// </summary>
    private Dictionary<int, HashSet<RedPointInfo>> _dictLevelChange = new Dictionary<int, HashSet<RedPointInfo>>();
    /// <summary>
    /// Maps a function id to the red types registered under it, so dots can be bound or unbound by
    /// function.
    /// </summary>
    private Dictionary<EnumFunctionId, HashSet<int>> _dictFunIdWithRedTypes = new Dictionary<EnumFunctionId, HashSet<int>>();

    public override void Init()
    {
        // Item refreshes are driven by the bag-change event, and level refreshes by the property
        // listener registered with id 101.
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagChange, OnItemChange);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(101, OnLevelChange);
        InitChangeConfig();
    }


    public void InitChangeConfig()
    {
    }

    #region 配置添加监听类小红点刷新类型

    /// <summary>
    /// 添加 当某个时间点变化是 通知刷新该红点类型
    /// </summary>
    /// <param name="rType"></param>
    /// <param name="todaySecond"></param>
    public void AddRedTypeUpdateTime(int rType, int todaySecond)
    {
        AddRedTypeUpdateTimes(rType, new HashSet<int>() { todaySecond });
    }

    /// <summary>
    /// 添加 当某时间点变化是 通知刷新该红点类型
    /// </summary>
    /// <param name="rType"></param>
    /// <param name="hSetTodaySecond"></param>
    public void AddRedTypeUpdateTimes(int rType, HashSet<int> hSetTodaySecond)
    {
        // Triggers can be added before AddRedPointFun. The handler is set later on this same info
        // object, which the trigger sets already hold.
        if (!_dictRedPoint.TryGetValue(rType, out var info))
        {
            info = new RedPointInfo();
            _dictRedPoint.Add(rType, info);
        }

        foreach (int todaySecond in hSetTodaySecond)
        {
            if (!_dictDayTimeChange.TryGetValue(todaySecond, out var hSet))
            {
                hSet = new HashSet<RedPointInfo>();
                _dictDayTimeChange.Add(todaySecond, hSet);
            }

            // A HashSet, so adding the same type twice for one second has no effect.
            hSet.Add(info);
        }
    }

    /// <summary>
    /// 添加 当某物品数量变化是 通知刷新该红点类型
    /// </summary>
    /// <param name="rType"></param>
    /// <param name="itemId"></param>
    public void AddRedTypeUpdateItemId(int rType, int itemId)
    {
        AddRedTypeUpdateItemIds(rType, new HashSet<int>() { itemId });
    }

    /// <summary>
    /// 添加 当某物品数量变化是 通知刷新该红点类型
    /// </summary>
    /// <param name="rType"></param>
    /// <param name="hSetItemId"></param>
    public void AddRedTypeUpdateItemIds(int rType, HashSet<int> hSetItemId)
    {
        if (!_dictRedPoint.TryGetValue(rType, out var info))
        {
            info = new RedPointInfo();
            _dictRedPoint.Add(rType, info);
        }

        foreach (int itemId in hSetItemId)
        {
            if (!_dictItemChange.TryGetValue(itemId, out var hSet))
            {
                hSet = new HashSet<RedPointInfo>();
                _dictItemChange.Add(itemId, hSet);
            }


            hSet.Add(info);
        }
    }

    /// <summary>
    /// 添加 当英雄等级变化时 通知刷新该红点类型
    /// </summary>
    /// <param name="rType"></param>
    /// <param name="level"></param>
    public void AddRedTypeUpdateLevel(int rType, int level = 0)
    {
        // The default level 0 means the type is refreshed on any level change (see OnLevelChange).
        AddRedTypeUpdateLevels(rType, new HashSet<int>() { level });
    }

    /// <summary>
    /// 添加 当英雄等级变化时 通知刷新该红点类型
    /// </summary>
    /// <param name="rType"></param>
    /// <param name="hSetLevels"></param>
    public void AddRedTypeUpdateLevels(int rType, HashSet<int> hSetLevels)
    {
        if (!_dictRedPoint.TryGetValue(rType, out var info))
        {
            info = new RedPointInfo();
            _dictRedPoint.Add(rType, info);
        }

        foreach (int level in hSetLevels)
        {
            if (!_dictLevelChange.TryGetValue(level, out var hSet))
            {
                hSet = new HashSet<RedPointInfo>();
                _dictLevelChange.Add(level, hSet);
            }

            hSet.Add(info);
        }
    }

    #endregion

    #region 更新数据类小红点

    /// <summary>
    /// Starts at 0, so the first check fires every key in the range (0, now].
    /// </summary>
    private int _lastUpdateTimeSecond;
    public void OnUpdate(float deltaTime)
    {
        // Runs only on frames where frameCount mod 30 is 7 (frames 7, 37, 67, ...), so a time key
        // fires on the first such check after its second passes.
        if (Time.frameCount % 30 != 7) return;
        int todayTimeSecond = Singleton<TimeManager>.Instance.GetTodayTimeSecond();
        foreach (KeyValuePair<int, HashSet<RedPointInfo>> kv in _dictDayTimeChange)
        {
            // Fires the keys passed since the previous check. Normally the window is (last,
            // today]: last=100 and today=130 fire keys 101 to 130. When the day wraps, today is
            // below last and the window splits: last=86390 and today=10 fire keys above 86390 plus
            // keys up to 10.
            if (todayTimeSecond < _lastUpdateTimeSecond
                    ? (_lastUpdateTimeSecond < kv.Key || kv.Key <= todayTimeSecond)
                    : (_lastUpdateTimeSecond < kv.Key && kv.Key <= todayTimeSecond))
            {
                foreach (var info in kv.Value)
                {
                    info.UpdateRedState();
                }
            }
        }

        _lastUpdateTimeSecond = todayTimeSecond;
    }


    /// <summary>
    /// 物品变化 更新对应的小红点类型
    /// </summary>
    /// <param name="obj"></param>
    private void OnItemChange(object obj)
    {
        // The payload is expected to be a set of changed item ids; any other payload is ignored.
        if (obj is HashSet<int> hSet)
        {
            // Infos are gathered into a set first, so a type subscribed to several of the changed
            // items is refreshed only once.
            HashSet<RedPointInfo> hSetNeedUpdate = new HashSet<RedPointInfo>();
            foreach (int id in hSet)
            {
                if (_dictItemChange.TryGetValue(id, out var hSet1))
                {
                    foreach (var info in hSet1)
                    {
                        hSetNeedUpdate.Add(info);
                    }
                }
            }

            foreach (var info in hSetNeedUpdate)
            {
                info.UpdateRedState();
            }
        }
    }

    /// <summary>
    /// 英雄等级变化 更新对应的小红点类型
    /// </summary>
    /// <param name="obj"></param>
    private void OnLevelChange(PropertyData.Property obj)
    {
        HashSet<RedPointInfo> hSetNeedUpdate = new HashSet<RedPointInfo>();
        if (_dictLevelChange.TryGetValue(0, out var hSet))
        {
            foreach (var info in hSet)
            {
                hSetNeedUpdate.Add(info);
            }
        }

        // The level comes from HeroModel, not from the event argument.
        int level = Singleton<HeroModel>.Instance.GetLevel();
        if (_dictLevelChange.TryGetValue(level, out var hSet1))
        {
            foreach (var info in hSet1)
            {
                hSetNeedUpdate.Add(info);
            }
        }

        foreach (var info in hSetNeedUpdate)
        {
            info.UpdateRedState();
        }
    }

    #endregion

    public bool GetRedState(int rType)
    {
        // A type that was never registered reads as off.
        return _dictRedPoint.TryGetValue(rType, out RedPointInfo info) && info.state;
    }

    public void SetRedState(int rType, bool state)
    {
        // Unregistered types are ignored. The new state goes through SetState, so bound dots
        // update.
        if (_dictRedPoint.TryGetValue(rType, out var info))
        {
            info.SetState(state);
        }
    }

    /// <summary>
    /// 注册红点
    /// </summary>
    /// <param name="rType">目标RedPointType</param>
    /// <param name="redHandler">刷新判断方法</param>
    /// <param name="funId">功能id(功能开启检测用)</param>
    public void AddRedPointFun(int rType, RedHandler redHandler, EnumFunctionId funId = EnumFunctionId.None)
    {
        // If the type already has a handler, that handler stays. The second registration is logged
        // and dropped, and its function mapping is not added.
        if (!_dictRedPoint.TryGetValue(rType, out RedPointInfo info))
        {
            info = new RedPointInfo();
            _dictRedPoint.Add(rType, info);
        }
        else
        {
            if (info.redHandler != null)
            {
                Logger.LogError($"注册红点类型对应的判断方法重复");
                return;
            }
        }

        // SetInfo evaluates the handler at once, so the dot state is correct from registration on,
        // unless hero data is not loaded yet.
        info.SetInfo(funId, redHandler);

        // Only function ids above zero are recorded in the function map.
        if (funId > 0)
        {
            if (_dictFunIdWithRedTypes.ContainsKey(funId))
            {
                _dictFunIdWithRedTypes[funId].Add(rType);
            }
            else
            {
                _dictFunIdWithRedTypes.Add(funId, new HashSet<int>() { rType });
            }
        }
    }

    /// <summary>
    /// 增加了外部管理 功能开启情况
    /// </summary>
    public void OnFunUnLockChange(EnumFunctionId funId)
    {
        // Scans every type and refreshes those gated by this function id, so a newly opened
        // function can turn its dots on.
        foreach (var kv in _dictRedPoint)
        {
            if (kv.Value.funId == funId)
            {
                UpdateRedType(kv.Key);
            }
        }
    }

    /// <summary>
    /// 刷新某个类型的红点状态
    /// </summary>
    /// <param name="rType"></param>
    public void UpdateRedType(int rType)
    {
        if (_dictRedPoint.TryGetValue(rType, out var info))
        {
            info.UpdateRedState();
        }
        else
        {
            // An unregistered type is only logged; no entry is created here.
            Logger.LogError($"小红点:{(RedPointType)rType} 未注册");
        }
    }

    public void UpdateAllRedTypes()
    {
        foreach (var kv in _dictRedPoint)
        {
            kv.Value.UpdateRedState();
        }
    }
    
    /// <summary>
    /// Refreshes each info subscribed to any item exactly once, whichever items changed.
    /// </summary>
    public void UpdateAllItemRedTypes(object obj = null)
    {
        var hSet = new HashSet<RedPointInfo>();
        foreach (var kv in _dictItemChange)
        {
            foreach (var info in kv.Value)
            {
                if (!hSet.Contains(info))
                {
                    hSet.Add(info);
                }
            }
        }

        foreach (var info in hSet)
        {
            info.UpdateRedState();
        }
    }
    
    /// <summary>
    /// 按功能ID绑定
    /// </summary>
    public void AddObjectBindByFunId(GComponent obj, List<EnumFunctionId> listFunIds, float xRight = 0f, float yTop = 0)
    {
        if (null == obj)
        {
            return;
        }

        HashSet<int> hSet = new HashSet<int>();
        // Types from all listed function ids are merged, so one dot on the component reflects all
        // of them.
        for (int i = 0; i < listFunIds.Count; i++)
        {
            EnumFunctionId funId = listFunIds[i];
            if (_dictFunIdWithRedTypes.TryGetValue(funId, out var hSet1))
            {
                foreach (var rType in hSet1)
                {
                    hSet.Add(rType);
                }
            }
        }

        // With no matching types, nothing is created or bound.
        if (hSet.Count > 0)
        {
            AddObjectBind(obj, hSet, xRight, yTop);
        }
    }

    /// <summary>
    /// 添加 红点类型 绑定的物体
    /// 目前统一 根据坐标调整红点位置
    /// 建议还是使用控制器类型来 定位红点 增加灵活性
    /// </summary>
    /// <param name="obj"></param>
    public void AddObjectBind(GComponent obj, int rType, float xRight = 0f, float yTop = 0)
    {
        AddObjectBind(obj, new HashSet<int>() { rType }, xRight, yTop);
    }

    /// <summary>
    /// 添加 红点类型 绑定的物体
    /// 目前统一 根据坐标调整红点位置
    /// 建议还是使用控制器类型来 定位红点 增加灵活性
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="rTypes"></param>
    public void AddObjectBind(GComponent obj, HashSet<int> rTypes, float xRight = 0f, float yTop = 0)
    {
        if (null == obj)
        {
            return;
        }

        // An existing dot child is reused. A new one goes to the top-right corner: a component
        // width of 200, a dot width of 20 and xRight 5 give x=175 and y=yTop.
        GObject _red = obj.GetChild(RED_POINT_OBJECT_NAME);
        if (null == _red)
        {
            _red = UIPackage.CreateObjectFromURL(RED_POINT_RES_PATH);
            _red.name = RED_POINT_OBJECT_NAME;
            obj.AddChild(_red);
            _red.SetXY(obj.width - _red.width - xRight, yTop);
        }


        if (rTypes.Count > 0)
        {
            // The same list instance is given to every type in the set, so a change in any one of
            // them recomputes the dot from all of them.
            List<RedPointInfo> mUpdateInfos = new List<RedPointInfo>();
            foreach (var rType in rTypes)
            {
                RedPointInfo info;
                if (!_dictRedPoint.TryGetValue(rType, out info))
                {
                    info = new RedPointInfo();
                    _dictRedPoint.Add(rType, info);
                }

                mUpdateInfos.Add(info);
            }

            foreach (var rType in rTypes)
            {
                // If the dot is already bound under a type, an error is logged and that type keeps
                // its earlier list.
                _dictRedPoint[rType].AddObjectBind(_red, mUpdateInfos);
            }
        }
        else
        {
            //默认没有的小红点状态为false
            _red.visible = false;
        }
    }

    /// <summary>
    /// 移除 红点类型 绑定的物体
    /// </summary>
    /// <param name="obj"></param>
    public void RemoveObjectBindByFunId(GComponent obj, List<EnumFunctionId> listFunIds)
    {
        if (null == obj)
        {
            return;
        }
        HashSet<int> hSet = new HashSet<int>();
        for (int i = 0; i < listFunIds.Count; i++)
        {
            EnumFunctionId funId = listFunIds[i];
            if (_dictFunIdWithRedTypes.TryGetValue(funId, out var hSet1))
            {
                foreach (var rType in hSet1)
                {
                    hSet.Add(rType);
                }
            }
        }
        
        if (hSet.Count > 0)
        {
            RemoveObjectBind(obj, hSet);
        }
    }
    
    /// <summary>
    /// 移除 红点类型 绑定的物体
    /// </summary>
    /// <param name="obj"></param>
    public void RemoveObjectBind(GComponent obj, HashSet<int> rTypes = null)
    {
        if (null == obj)
        {
            return;
        }

        GObject _red = obj.GetChild(RED_POINT_OBJECT_NAME);
        // A null rTypes unbinds the dot from every type. Once no type binds the dot it is
        // disposed, so the next bind creates a new one.
        bool isBind = false;
        foreach (var entry in _dictRedPoint)
        {
            if (rTypes == null || rTypes.Contains(entry.Key))
            {
                // An info ignores a null dot or a dot it does not hold.
                entry.Value.RemoveObjectBind(_red);
            }
            else if (entry.Value.IsObjectBind(_red))
            {
                isBind = true;
            }
        }

        if (null != _red && !isBind)
        {
            _red.Dispose();
        }
    }

    public void Clear()
    {
        // Turns every type off through SetState, which hides bound dots. Handlers, triggers and
        // bindings stay, so a later refresh can turn dots on again.
        foreach (KeyValuePair<int, RedPointInfo> entry in _dictRedPoint)
        {
            entry.Value.SetState(false);
        }
    }

    /// <summary>
    /// 需要自行刷新状态 可以使用组件显示小红点 (UI组件自动绑定 红点类型 自动刷新然后通知显示小红点)
    /// </summary>
    /// <param name="com"></param>
    /// <param name="state">是否开启小红点</param>
    /// <param name="xRight"></param>
    /// <param name="yTop"></param>
    public void SetBtnRedPointState(GComponent com, bool state, float xRight = 0f, float yTop = 0)
    {
        if (null == com)
        {
            return;
        }

        // Uses the same child name as the binding methods, so on a component that is also bound by
        // type both paths drive the same dot object.
        GObject _red = com.GetChild(RED_POINT_OBJECT_NAME);
        if (state && _red == null)
        {
            _red = UIPackage.CreateObjectFromURL(RED_POINT_RES_PATH);
            _red.name = RED_POINT_OBJECT_NAME;
            com.AddChild(_red);
            _red.xy = new Vector2((com.width) - xRight, yTop);
        }

        if (_red != null)
        {
            _red.visible = state;
        }
    }


    public override void Dispose()
    {
    }

    /// <summary>
    /// State of one red type: its function gate, its handler, its current value, and the dots it
    /// drives, each stored with the list of infos that decides that dot.
    /// </summary>
    public class RedPointInfo
    {
        public EnumFunctionId funId; //功能开放ID
        public RedHandler redHandler; //判断是否显示红点
        public bool state;

        /// <summary>
        /// Maps each dot object to the shared list of infos bound to it; the dot is visible while
        /// any info in that list is on.
        /// </summary>
        private Dictionary<GObject, List<RedPointInfo>> _dictObject = new Dictionary<GObject, List<RedPointInfo>>();

        public void SetInfo(EnumFunctionId funId, RedHandler redHandler)
        {
            this.funId = funId;
            this.redHandler = redHandler;
            //首次设置刷新小红点状态
            UpdateRedState();
        }

        public void UpdateRedState()
        {
            // Before hero data exists, no handler runs and the state is left as it is.
            if (Singleton<HeroModel>.Instance.heroData == null)
            {
                return;
            }

            // A dot of a function that isn't open stays off (funId is the function-open check).
            if (funId > 0 && !FunOpenManager.Instance.CheckFunOpen(funId))
            {
                SetState(false);
                return;
            }

            // Without a handler, the state changes only through SetState.
            if (redHandler != null)
            {
                bool isRed = redHandler();
                SetState(isRed);
            }
        }

        public void SetState(bool state)
        {
            // An unchanged state returns early, so dots are touched only on a real change.
            if (this.state == state)
            {
                return;
            }

            this.state = state;
            foreach (var binding in _dictObject)
            {
                // A destroyed dot is skipped and logged once per info in its list; its entry is
                // not removed.
                if (binding.Key == null || binding.Key.displayObject.gameObject == null)
                {
                    for (int i = 0; i < binding.Value.Count; i++)
                    {
                        Logger.LogError($"红点绑定元件为null {binding.Value[i].funId}");
                    }

                    continue;
                }

                if (binding.Value == null)
                {
                    Logger.LogError($"红点绑定数据为null {binding.Key.name} {binding.Key.gameObjectName}");
                    continue;
                }

                // For example, a dot bound to types A and B shows while either one is on, so
                // turning A off leaves it visible if B is still on.
                binding.Key.visible = binding.Value.Find(i => i.state) != null;
            }
        }

        public void AddObjectBind(GObject obj, List<RedPointInfo> listRedInfo)
        {
            if (!_dictObject.ContainsKey(obj))
            {
                _dictObject.Add(obj, listRedInfo);
                // The dot is set at once from the current states, so it is correct before any
                // change arrives.
                obj.visible = listRedInfo.Find(i => i.state) != null;
            }
            else
            {
                Logger.LogError("红点重复绑定元件");
            }
        }

        public bool IsObjectBind(GObject obj)
        {
            return null != obj && _dictObject.ContainsKey(obj);
        }

        public void RemoveObjectBind(GObject obj)
        {
            if (null != obj)
            {
                if (_dictObject.ContainsKey(obj))
                {
                    _dictObject.Remove(obj);
                }
            }
        }
    }
}
