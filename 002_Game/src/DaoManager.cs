/*
 * Loads every JSON config table named by DBName, one at a time through async callbacks, and turns
 * each into a DaoBase found by reflection that Query and QueryAll then answer from. InitDao must
 * set the flag that Init checks. Init then chains LoadNext, which reports progress to the UI and
 * skips the season tables. InitSeasonDB loads those once a season is known, with hall message
 * handling paused until they finish. Parsed JSON waits in _dictJsons until GetDB hands it out, and
 * daos live in _dictDao, built on demand if not during loading.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using LitJson;
using UnityEngine;

public class DaoManager : Singleton<DaoManager>
{
    private static bool _isAllowInit = false;

    private static bool _isInited = false;

    /// <summary>
    /// True only after Init has run and every name has been counted, skipped season tables
    /// included; with 30 names it stays false until _loadCount reaches 30.
    /// </summary>
    public static bool isLoadedAll
    {
        get => _isInited && _loadCount == _maxCount;
    }

    public static void InitDao()
    {
        _isAllowInit = true;
        Instance.Startup();
    }

    public override void Init()
    {
        if (!_isAllowInit)
        {
            Logger.LogError("不允许初始化配置");
        }

        // The guard stops a second Init from restarting the chain or resetting the counters. The
        // loading bar starts at 0.1, and LoadNext raises it to 0.5.
        if (!_isInited)
        {
            Logger.LogDebug("加载配置开始");
            _isInited = true;
            _dbNames = Enum.GetNames(typeof(DBName));
            _maxCount = _dbNames.Length;
            
            float progress = 0.1f;
            MonoSingleton<UIMgr>.Instance.Broadcast(
                UIEventType.UpdateLoadingPrg, 
                new UIEventParm.LoadingPrg(progress));
                    
            LoadNext();
        }
    }

    /// <summary>
    /// Each call starts one load, and its callback calls LoadNext again, so tables load strictly in
    /// DBName order with one request pending at a time.
    /// </summary>
    private void LoadNext()
    {
        if (_loadCount >= _maxCount)
        {
            Logger.LogDebug("加载配置全部完成");
            return;
        }
        string dbName = _dbNames[_loadCount];
        DBName eName = (DBName)Enum.Parse(typeof(DBName), dbName);
        // Season tables are counted as loaded without being read, so isLoadedAll can turn true
        // before InitSeasonDB runs.
        if (_seasonDB.Contains(eName))
        {
            _loadCount++;
            if (Application.isEditor)
            {
                Logger.LogDebug("跳过加载配置" + dbName);
            }
            LoadNext();
            return;
        }
        ResLoadManager.LoadAsync<TextAsset>(GetDBPath(dbName), (ta) =>
        {
            _dictJsons.Add(eName, JsonMapper.ToObject(ta.text));
            // When GlobalVar.isSH is false, the dao is built at once; otherwise the first GetDao
            // or Query for the table builds it. The season test here always passes, because season
            // tables never reach this callback.
            if (!GlobalVar.isSH && !_seasonDB.Contains(eName))
            {
                CreateDaoInstance(eName);
            }
            
            _loadCount++;
            if (Application.isEditor)
            {
                Logger.LogDebug($"加载配置完成{dbName}({_loadCount}/{_maxCount})");
            }

            // Multiplying by 0.4f first keeps the math in float rather than integer division: with
            // 20 tables and 5 loaded, 0.1 + 0.4 * 5 / 20 = 0.2.
            float progress = 0.1f + 0.4f * _loadCount / _maxCount;
            MonoSingleton<UIMgr>.Instance.Broadcast(
                UIEventType.UpdateLoadingPrg,
                new UIEventParm.LoadingPrg(progress));
            
            LoadNext();
        });
    }

    public string GetDBPath(string dbName)
    {
        return $"Config/ConfigCN/{dbName}.json";
    }

    /// <summary>
    /// Removes the JSON as it returns it, so each table's data can be taken once; a second call, or
    /// one made before loading, logs an error and returns null.
    /// </summary>
    public JsonData GetDB(DBName dbName)
    {
        if (_dictJsons.ContainsKey(dbName))
        {
            JsonData data;
            _dictJsons.Remove(dbName, out data);
            return data;
        }
        else
        {
            Logger.LogError($"GetDB({dbName})失败，数据不存在或已被获取过");
            return null;
        }
    }

    /// <summary>
    /// Maps the enum name to a type by replacing DB with Dao (ItemDB becomes ItemDao), and Replace
    /// changes every DB in the name. Season tables are refused while the season is -1. An existing
    /// dao is kept; if no type matches or the constructor throws, nothing is stored and the error
    /// is only logged.
    /// </summary>
    public void CreateDaoInstance(DBName name)
    {
        if (Singleton<SeasonModel>.Instance.GetCurSeason() == -1 && _seasonDB.Contains(name))
        {
            Logger.LogError($"未收到赛季信息就读取了赛季相关配置 {name}");
            return;
        }
        if (!_dictDao.ContainsKey(name))
        {
            Type classType = Type.GetType(name.ToString().Replace("DB", "Dao"));
            if (classType != null)
            {
                try
                {
                    System.Object instance = Activator.CreateInstance(classType);
                    _dictDao.Add(name, (DaoBase)instance);
                }
                catch (Exception e)
                {
                    Logger.LogError($"初始化配置({name})失败:{e.Message}");
                }
            }
        }
    }

    /*****赛季配置 Begin******/
    private Dictionary<DBName, JsonData> _dictJsons = new Dictionary<DBName, JsonData>();
    private Dictionary<DBName, DaoBase> _dictDao = new Dictionary<DBName, DaoBase>();
    /// <summary>
    /// Season-dependent tables: the startup load skips them, and InitSeasonDB reloads them whenever
    /// the season changes.
    /// </summary>
    private static List<DBName> _seasonDB = new List<DBName>{
        DBName.MonsterInvadeDB, DBName.MonsterInvadeTimeDB, DBName.MonthAwardDB, 
        DBName.PostureBaseDB, DBName.PostureDB, DBName.PvpActivityDB};

    /// <summary>
    /// Does nothing if the season equals the last one loaded, and since _season starts at 0, a
    /// season of 0 triggers no load. Otherwise it pauses hall message handling and drops the old
    /// season daos so CreateDaoInstance rebuilds them. It then starts the season load chain.
    /// </summary>
    public void InitSeasonDB()
    {
        int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        if (_season != curSeason)
        {
            MonoSingleton<HallConnector>.Instance.PauseHandleReceiveData(true);
            _season = curSeason;
            for (int i = 0; i < _seasonDB.Count; i++)
            {
                if (_dictDao.ContainsKey(_seasonDB[i]))
                {
                    _dictDao.Remove(_seasonDB[i]);
                }
            }

            Logger.LogDebug("加载赛季配置开始");
            _loadSeasonDBCount = 0;
            _maxSeasonDBCount = _seasonDB.Count;
            LoadNextSeasonDB();
        }
    }

    /// <summary>
    /// Uses the same one-at-a-time chain as LoadNext but with no progress updates. Each dao is
    /// built right after its JSON is stored, and hall message handling resumes only once the last
    /// season table is processed.
    /// </summary>
    private void LoadNextSeasonDB()
    {
        if (_loadSeasonDBCount >= _maxSeasonDBCount)
        {
            Logger.LogDebug("加载赛季配置全部完成");
            MonoSingleton<HallConnector>.Instance.PauseHandleReceiveData(false);
            return;
        }
        DBName eName = _seasonDB[_loadSeasonDBCount];
        string dbName = eName.ToString();
        ResLoadManager.LoadAsync<TextAsset>(GetDBPath(dbName), (ta) =>
        {
            // Dictionary.Add throws if this table's JSON from an earlier load was never taken by
            // GetDB.
            _dictJsons.Add(eName, JsonMapper.ToObject(ta.text));
            CreateDaoInstance(eName);
            _loadSeasonDBCount++;
            if (Application.isEditor)
            {
                Logger.LogDebug($"加载赛季配置完成{dbName}({_loadSeasonDBCount}/{_maxSeasonDBCount})");
            }
            LoadNextSeasonDB();
        });
    }


/*****赛季配置 End******/

    public DaoBase GetDao(DBName name)
    {
        // Builds the dao on demand; if it could not be built, the indexer throws
        // KeyNotFoundException rather than returning null.
        CreateDaoInstance(name);
        return _dictDao[name];
    }

    public T GetDao<T>(DBName name) where T : DaoBase
    {
        return GetDao(name) as T;
    }

    public T Query<T>(DBName name, Int32 key, bool isLogError = true) where T : class, IMeta
    {
        return Query(name, key, isLogError) as T;
    }

    public T Query<T>(DBName name, long key, bool isLogError = true) where T : class, IMeta
    {
        return Query(name, key, isLogError) as T;
    }

    /// <summary>
    /// Once a GlobalDB row is cached, it is returned for any key. Unlike the other Query overloads,
    /// this one returns null when the dao cannot be built instead of throwing.
    /// </summary>
    public IMeta Query(DBName name, Int32 key, bool isLogError = true)
    {
        if (name == DBName.GlobalDB && _globalMeta != null)
        {
            return _globalMeta;
        }

        CreateDaoInstance(name);
        if (!_dictDao.ContainsKey(name))
        {
            return null;
        }

        IMeta meta = _dictDao[name].Query(key);
        if (meta == null && isLogError)
        {
            //拿类并做检查
            Type clsType = _dictDao[name].GetType();
            // On a miss with logging on, daos that have a public ConvertId get their non-public
            // ParseId called by reflection to print the key readably. Without ParseId, an extra
            // error is logged along with the raw key.
            if (clsType.GetMethod("ConvertId", BindingFlags.Public | BindingFlags.Instance) != null)
            {
                MethodInfo parseId = clsType.GetMethod("ParseId", BindingFlags.NonPublic | BindingFlags.Instance);
                if (parseId != null)
                {
                    string result = (string)parseId.Invoke(_dictDao[name], new object[] { key });
                    Logger.LogError("配置表" + name + "中找不到key为 " + result + " 的配置");
                }
                else
                {
                    Logger.LogError("配置表类" + clsType.Name + "中缺少方法(ParseId)的定义，请联系前端处理！");
                    Logger.LogError("配置表" + name + "中找不到key为 " + key + " 的配置");
                }
            }
            else
            {
                Logger.LogError("配置表" + name + "中找不到key为 " + key + " 的配置");
            }
        }
        else if (name == DBName.GlobalDB)
        {
            // Reached for GlobalDB when the lookup succeeded, or when it missed with logging off,
            // in which case null is stored and the cache stays unset.
            _globalMeta = meta;
        }

        return meta;
    }

    public IMeta Query(DBName name, long key, bool isLogError = true)
    {
        if (name == DBName.GlobalDB && _globalMeta != null)
        {
            return _globalMeta;
        }

        CreateDaoInstance(name);
        // Indexes _dictDao directly, so a table whose dao could not be built throws
        // KeyNotFoundException here.
        IMeta meta = _dictDao[name].Query(key);
        if (meta == null && isLogError)
        {
            //拿类并做检查
            Type clsType = _dictDao[name].GetType();
            if (clsType.GetMethod("ConvertId", BindingFlags.Public | BindingFlags.Instance) != null)
            {
                MethodInfo parseId = clsType.GetMethod("ParseId", BindingFlags.NonPublic | BindingFlags.Instance);
                if (parseId != null)
                {
                    string result = (string)parseId.Invoke(_dictDao[name], new object[] { key });
                    Logger.LogError("配置表" + name + "中找不到key为 " + result + " 的配置");
                }
                else
                {
                    Logger.LogError("配置表类" + clsType.Name + "中缺少方法(ParseId)的定义，请联系前端处理！");
                    Logger.LogError("配置表" + name + "中找不到key为 " + key + " 的配置");
                }
            }
            else
            {
                Logger.LogError("配置表" + name + "中找不到key为 " + key + " 的配置");
            }
        }
        else if (name == DBName.GlobalDB)
        {
            _globalMeta = meta;
        }

        return meta;
    }

    public IMeta Query(DBName name, string key, bool isLogError = true)
    {
        if (name == DBName.GlobalDB && _globalMeta != null)
        {
            return _globalMeta;
        }

        CreateDaoInstance(name);
        IMeta meta = _dictDao[name].Query(key);
        if (meta == null && isLogError)
        {
            //拿类并做检查
            Type clsType = _dictDao[name].GetType();
            if (clsType.GetMethod("ConvertId", BindingFlags.Public | BindingFlags.Instance) != null)
            {
                MethodInfo parseId = clsType.GetMethod("ParseId", BindingFlags.NonPublic | BindingFlags.Instance);
                if (parseId != null)
                {
                    string result = (string)parseId.Invoke(_dictDao[name], new object[] { key });
                    Logger.LogError("配置表" + name + "中找不到key为 " + result + " 的配置");
                }
                else
                {
                    Logger.LogError("配置表类" + clsType.Name + "中缺少方法(ParseId)的定义，请联系前端处理！");
                    Logger.LogError("配置表" + name + "中找不到key为 " + key + " 的配置");
                }
            }
            else
            {
                Logger.LogError("配置表" + name + "中找不到key为 " + key + " 的配置");
            }
        }
        else if (name == DBName.GlobalDB)
        {
            _globalMeta = meta;
        }

        return meta;
    }

    public IMeta Query(DBName name, GameData key, bool isLogError = true)
    {
        if (name == DBName.GlobalDB && _globalMeta != null)
        {
            return _globalMeta;
        }

        CreateDaoInstance(name);
        IMeta meta = _dictDao[name].Query(key);
        if (meta == null && isLogError)
        {
            Type clsType = _dictDao[name].GetType();
            if (clsType.GetMethod("ConvertId", BindingFlags.Public | BindingFlags.Instance) != null)
            {
                MethodInfo parseId = clsType.GetMethod("ParseId", BindingFlags.NonPublic | BindingFlags.Instance);
                if (parseId != null)
                {
                    string result = (string)parseId.Invoke(_dictDao[name], new object[] { key });
                    Logger.LogError("配置表" + name + "中找不到key为 " + result + " 的配置");
                }
                else
                {
                    Logger.LogError("配置表类" + clsType.Name + "中缺少方法(ParseId)的定义，请联系前端处理！");
                    Logger.LogError("配置表" + name + "中找不到key为 " + key + " 的配置");
                }
            }
            else
            {
                Logger.LogError("配置表" + name + "中找不到key为 " + key + " 的配置");
            }
        }
        else if (name == DBName.GlobalDB)
        {
            _globalMeta = meta;
        }

        return meta;
    }

    /// <summary>
    /// Builds the dao if needed, then indexes it directly, so a missing dao throws.
    /// </summary>
    public List<IMeta> QueryAll(DBName name)
    {
        CreateDaoInstance(name);
        return _dictDao[name].QueryAll();
    }
    
    private string[] _dbNames;
    private Int32 _season;
    /// <summary>
    /// Static counters shared by the startup load and isLoadedAll, while _dbNames and _season
    /// belong to the instance.
    /// </summary>
    private static Int32 _loadCount = 0;
    private static Int32 _maxCount = 0;

    private static Int32 _loadSeasonDBCount = 0;
    private static Int32 _maxSeasonDBCount = 0;
    /// <summary>
    /// GlobalDB row cached by Query; nothing here clears it, so it survives season reloads.
    /// </summary>
    private IMeta _globalMeta = null;
}
