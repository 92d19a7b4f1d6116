/*
 * In-scene editor for PVP areas that places marker objects at grid points and saves them per scene
 * as binary files of int32 values under Application.dataPath/AssetsPackage/ScenePVPData. Client
 * mode keeps a flat set of cube points, each with a width and a range. Server mode keeps areas
 * keyed by a range key, each with a cylinder centre and cylinder child points. Enabling the editor
 * loads the current mode's file, and switching modes or scenes clears all markers and reloads.
 * LoadSceneClientPVPData and LoadSceneServerPVPData read the same files into plain data without
 * creating objects. Init must run before any point is added, because markers are parented to the
 * root it creates.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;

///场景PVP编辑器
public class ScenePVPEditorModel : Singleton<ScenePVPEditorModel>
{
    public override void Dispose()
    {
    }

    /// <summary>
    /// point holds world x in x and world z in y. Height is not stored; it is sampled again from
    /// the scene on load.
    /// </summary>
    struct PVPPointData
    {
        public Vector2 point;
        public GameObject go;
        public int wide;
        public int range;
    }
    /// <summary>
    /// A class rather than a struct, so an instance returned by TryGetValue can be edited in place,
    /// as SetGridRange and SetServerCentrePoint do.
    /// </summary>
    class PVPServerPointData
    {
        public Vector2 point;
        public GameObject go;
        public int wide;
        public int range;
        public Dictionary<int, PVPPointData> childs;
    }
    #region data
    Queue<GameObject>                   _queuePool = new Queue<GameObject>();
    bool                                _isEnable = false;
    Transform                           _tfRoot = null;
    /// <summary>
    /// Width for new points, kept between 1 and 20 by SetGridWidth.
    /// </summary>
    byte                                _gridWidth = 10;
    /// <summary>
    /// Range for new points, only ever 1 or 3.
    /// </summary>
    byte                                _gridRange = 1;
    /// <summary>
    /// Client points keyed by truncated x * 10000 + truncated z, as computed in AddPoint.
    /// </summary>
    Dictionary<int, PVPPointData>       _dictPVPPoint = new Dictionary<int, PVPPointData>();
    bool                                _isServerMode = false;

    Queue<GameObject> _queueServerPool = new Queue<GameObject>();
    /// <summary>
    /// Area currently being edited in server mode; a byte, so 0 to 255.
    /// </summary>
    byte _rangeKey;
    /// <summary>
    /// Keys are the range keys; after LoadServer they are the file order 0..count-1.
    /// </summary>
    Dictionary<uint, PVPServerPointData> _dictServerPVPPoint = new Dictionary<uint, PVPServerPointData>();
    #endregion
    public bool isEnable
    {
        get { return _isEnable; }
        // Enabling loads the file for the current mode. Disabling asks for confirmation only when
        // client points exist; server areas are cleared without a prompt.
        set
        {
            if (_isEnable == value)
                return;

            if (value)
            {
                _isEnable = true;
                Load();
            }
            else
            {
                if(_dictPVPPoint.Count > 0)
                {
                    Singleton<ToolManager>.Instance.ShowCheck(null,
                    "关闭PVP场景编辑器将导致未保存的数据丢失，是否继续？",
                    () =>
                    {
                        // The flag stays true until the user confirms; cancelling leaves the
                        // editor enabled with its points.
                        _isEnable = false;
                        Clear();
                    }, null);
                }
                else
                {
                    _isEnable = false;
                    Clear();
                }
            }
        }
    }

    public byte gridWidth
    {
        get { return _gridWidth; }
    }

    public byte gridRange
    {
        get { return _gridRange; }
    }

    public bool IsServerMode
    {
        get { return _isServerMode; }
    }

    public byte RangeKey
    {
        get { return _rangeKey; }
    }

    public override void Init()
    {
        //初始化场景Root节点
        var go = new GameObject("ScenePVPRoot");
        // The root survives scene loads, so OnSwitchScene has to clear and reload the markers
        // explicitly.
        GameObject.DontDestroyOnLoad(go);
        _tfRoot = go.transform;
    }

    public void SetGridWidth(int width)
    {
        if (!_isEnable)
            return;

        // Width applies only to points added afterwards; existing markers keep their size.
        if (width <= 0 || width > 20)
            return;
        if (_gridWidth == width)
            return;
        _gridWidth = (byte)width;
    }
    public void SetGridRange(int range)
    {
        if (!_isEnable)
            return;

        // Any value other than 1 or 3 is ignored. In server mode the current area's range is
        // updated too, because PVPServerPointData is a reference type.
        if (range != 1 && range != 3)
            return;
        _gridRange = (byte)range;
        PVPServerPointData data;
        if (IsServerMode && _dictServerPVPPoint.TryGetValue(_rangeKey, out data))
        {
            data.range = _gridRange;
        }
    }

    //-----------------------------------

    void LoadClient()
    {
        // Format: an int count, then for each point x, z, wide and range as int32. If the file is
        // missing, nothing is loaded and no tip is shown.
        string path = string.Format("{0}/AssetsPackage/ScenePVPData/{1}.bytes",
            Application.dataPath, MonoSingleton<LoadSceneManager>.Instance.sceneId);

        if (!File.Exists(path))
            return;

        BinaryReader br = null;
        try
        {
            br = new BinaryReader(File.Open(path, FileMode.Open));
            int len = br.ReadInt32();
            for (ushort i = 0; i < len; ++i)
            {

                float x, z, y;
                // Coordinates are stored as whole numbers, so a point read back sits on an integer
                // x and z.
                x = br.ReadInt32();
                z = br.ReadInt32();
                y = Singleton<MapManager>.Instance.GetHeightFromScene(new Vector3(x, 0, z));

                int wide = br.ReadInt32();
                int range = br.ReadInt32();
                // Goes to the client branch of AddPoint because Load only calls this outside
                // server mode. Duplicate keys and points at x or z <= 0 are dropped.
                AddPoint(new Vector3(x, y, z), wide, range);
            } 
            br.Close();
        }
        catch (Exception ex)
        {
            Logger.LogError("读取失败:" + ex.Message);
            if (br != null)
                br.Close();
            return;
        }
        string str = "读取成功:" + path;
        Singleton<ToolManager>.Instance.ShowLineTip(str);
        Logger.LogDebug(str);
    }

    void LoadServer()
    {
        // Format: an int area count. Each area has an int child count, then centre x, z, wide and
        // range, then one x, z, wide triple per child.
        string path = string.Format("{0}/AssetsPackage/ScenePVPData/BattleArea_{1}.bytes",
            Application.dataPath, MonoSingleton<LoadSceneManager>.Instance.sceneId);

        if (!File.Exists(path))
            return;

        BinaryReader br = null;
        // The clear is needed because AddNewPvPServerData uses Dictionary.Add, which throws on a
        // key that already exists.
        _dictServerPVPPoint.Clear();
        try
        {
            br = new BinaryReader(File.Open(path, FileMode.Open));
            int len = br.ReadInt32();
            for (ushort i = 0; i < len; ++i)
            {
                // Areas get keys from their position in the file, so the keys are renumbered
                // 0..count-1 whatever they were when saved.
                AddNewPvPServerData(i);
                int childCnt = br.ReadInt32();
                int centreRange;
                {
                    float x, z, y;
                    x = br.ReadInt32();
                    z = br.ReadInt32();
                    y = Singleton<MapManager>.Instance.GetHeightFromScene(new Vector3(x, 0, z));

                    int wide = br.ReadInt32();
                    centreRange = br.ReadInt32();
                    // The loop index is passed as the range key so the centre and its children
                    // land in that area rather than the current one.
                    SetServerCentrePoint(new Vector3(x, y, z), wide, centreRange, i);
                }
                for(ushort j = 0; j < childCnt; ++j)
                {
                    float x, z, y;
                    x = br.ReadInt32();
                    z = br.ReadInt32();
                    y = Singleton<MapManager>.Instance.GetHeightFromScene(new Vector3(x, 0, z));

                    int wide = br.ReadInt32();
                    // Children get no range of their own; they take the area's centre range.
                    AddPoint(new Vector3(x, y, z), wide, centreRange, i);
                }
            }
            br.Close();
        }
        catch (Exception ex)
        {
            Logger.LogError("读取失败:" + ex.Message);
            if (br != null)
                br.Close();
            return;
        }
        string str = "读取成功:" + path;
        Singleton<ToolManager>.Instance.ShowLineTip(str);
        Logger.LogDebug(str);
    }

    void SaveClient()
    {
        string path = string.Format("{0}/AssetsPackage/ScenePVPData/{1}.bytes",
            Application.dataPath, MonoSingleton<LoadSceneManager>.Instance.sceneId);

        BinaryWriter bw = null;
        try
        {
            // FileMode.Create replaces any existing file for this scene.
            bw = new BinaryWriter(new FileStream(path, FileMode.Create));
            bw.Write(_dictPVPPoint.Count);
            foreach (var data in _dictPVPPoint.Values)
            {
                bw.Write((int)data.point.x);
                // point.y is the world z, so this writes x then z, truncated to int.
                bw.Write((int)data.point.y);
                bw.Write(data.wide);
                bw.Write(data.range);
            }
            bw.Close();
        }
        catch (Exception ex)
        {
            Logger.LogError("保存失败:" + ex.Message);
            if (bw != null)
                bw.Close();
            return;
        }
        string str = "保存成功:" + path;
        Singleton<ToolManager>.Instance.ShowLineTip(str);
        Logger.LogDebug(str);
    }


    void SaveServer()
    {
        string path = string.Format("{0}/AssetsPackage/ScenePVPData/BattleArea_{1}.bytes",
            Application.dataPath, MonoSingleton<LoadSceneManager>.Instance.sceneId);

        BinaryWriter bw = null;
        try
        {
            // Areas with no children are left out, so an area that has only a centre is lost on
            // save.
            var list = _dictServerPVPPoint.Values.Where((PVPServerPointData data) => { return data.childs.Count > 0; }).ToList();
            bw = new BinaryWriter(new FileStream(path, FileMode.Create));
            bw.Write(list.Count);
            foreach (var data in list)
            {
                // The child count is written first so the reader knows how many triples follow the
                // centre.
                bw.Write(data.childs.Count);
                bw.Write((int)data.point.x);
                bw.Write((int)data.point.y);
                bw.Write(data.wide);
                bw.Write(data.range);
                foreach(var childData in data.childs.Values)
                {
                    bw.Write((int)childData.point.x);
                    bw.Write((int)childData.point.y);
                    bw.Write(childData.wide);
                }
            }
            bw.Close();
        }
        catch (Exception ex)
        {
            Logger.LogError("保存失败:" + ex.Message);
            if (bw != null)
                bw.Close();
            return;
        }
        string str = "保存成功:" + path;
        Singleton<ToolManager>.Instance.ShowLineTip(str);
        Logger.LogDebug( str);
    }

    //----------------------------------------------
    public void Load()
    {
        if (_isServerMode)
            LoadServer();
        else
            LoadClient();
    }

    public void Save()
    {
        if (_isServerMode)
            SaveServer();
        else
            SaveClient();
    }

    //----------------------------------------------
    public MapRangeData LoadSceneClientPVPData()
    {
        // Returns an empty MapRangeData when the file is missing. On a read error it logs, keeps
        // the points read so far, and still writes the success debug line.
        MapRangeData mapData = new MapRangeData();
        string path = string.Format("{0}/AssetsPackage/ScenePVPData/{1}.bytes",
          Application.dataPath, MonoSingleton<LoadSceneManager>.Instance.sceneId);
        if (File.Exists(path))
        {
            BinaryReader br = null;
            try
            {
                br = new BinaryReader(File.Open(path, FileMode.Open));
                int len = br.ReadInt32();
                for (ushort i = 0; i < len; ++i)
                {
                    float x, z;
                    x = br.ReadInt32();
                    z = br.ReadInt32();

                    int wide = br.ReadInt32();
                    int range = br.ReadInt32();
                    // Quaternion serves here as a four-float holder: x, z, wide and range.
                    mapData.Add(new Quaternion(x, z, wide, range));
                }
                br.Close();
            }
            catch (Exception ex)
            {
                Logger.LogError("读取失败:" + ex.Message);
                if (br != null)
                    br.Close();
            }
            Logger.LogDebug( "读取成功:" + path);
        }
        return mapData;
    }

    public List<MapServerRangeData> LoadSceneServerPVPData()
    {
        List<MapServerRangeData> listMapServerRangeData = new List<MapServerRangeData>();
        string path = string.Format("{0}/AssetsPackage/ScenePVPData/BattleArea_{1}.bytes",
        Application.dataPath, MonoSingleton<LoadSceneManager>.Instance.sceneId);
        if (File.Exists(path))
        {
            BinaryReader br = null;
            // The open is outside the try, so an exception while opening the file reaches the
            // caller instead of being logged.
            br = new BinaryReader(File.Open(path, FileMode.Open));
            try
            {
                int len = br.ReadInt32();
                for (ushort i = 0; i < len; ++i)
                {
                    MapServerRangeData serverData = new MapServerRangeData();
                    listMapServerRangeData.Add(serverData);

                    int childCnt = br.ReadInt32();
                    {
                        float x, z;
                        x = br.ReadInt32();
                        z = br.ReadInt32();

                        int wide = br.ReadInt32();
                        int range = br.ReadInt32();
                        // The two-argument Vector3 constructor gives z = 0, so the world z is
                        // carried in y.
                        serverData.centrePoint = new Vector3(x, z);
                        serverData.centreR = wide;
                        serverData.range = range;
                    }
                    for (ushort j = 0; j < childCnt; ++j)
                    {
                        float x, z;
                        x = br.ReadInt32();
                        z = br.ReadInt32();

                        int range = br.ReadInt32();
                        // Children are packed as (x, z, third value), and the third value is the
                        // child's wide as written by SaveServer.
                        serverData.Add(new Vector3(x, z, range));
                    }
                }
                br.Close();
            }
            catch (Exception ex)
            {
                Logger.LogError("读取失败:" + ex.Message);
                if (br != null)
                    br.Close();
            }
            Logger.LogDebug( "读取成功:" + path);
        }
        return listMapServerRangeData;
    }

    void ClearClient()
    {
        // Markers go back to the pool, deactivated, rather than being destroyed.
        foreach (PVPPointData data in _dictPVPPoint.Values)
        {
            Add2ClientPool(data.go);
        }
        _dictPVPPoint.Clear();
    }

    void ClearServer()
    {
        foreach(PVPServerPointData serverData in _dictServerPVPPoint.Values)
        {
            // An area created without a centre has a null go; Add2ServerPool skips it.
            Add2ServerPool(serverData.go);
            foreach(PVPPointData data in serverData.childs.Values)
            {
                Add2ServerPool(data.go);
            }
        }
        _dictServerPVPPoint.Clear();
    }

    void Clear()
    {
        // Both modes are cleared, so after a mode switch no markers from the other mode remain.
        ClearClient();
        ClearServer();
    }

    //---------------------------------------

    GameObject GetFromClientPool()
    {
        // A pooled object is reactivated but keeps its last transform; callers set position and
        // scale afterwards.
        if (_queuePool.Count > 0)
        {
            GameObject go = _queuePool.Dequeue();
            go.SetActive(true);
            return go;
        }
        // Client markers are cubes and server markers are cylinders, and separate pools keep the
        // two shapes from mixing.
        return GameObject.CreatePrimitive(PrimitiveType.Cube);
    }

    GameObject GetFromServerPool()
    {
        if (_queueServerPool.Count > 0)
        {
            GameObject go = _queueServerPool.Dequeue();
            go.SetActive(true);
            return go;
        }
        return GameObject.CreatePrimitive(PrimitiveType.Cylinder);
    }

    void Add2ClientPool(GameObject go)
    {
        go.SetActive(false);
        _queuePool.Enqueue(go);
    }

    void Add2ServerPool(GameObject go)
    {
        if (go == null)
            return;
        go.SetActive(false);
        _queueServerPool.Enqueue(go);
    }

    public void AddPoint(Vector3 point)
    {
        // Uses the current grid width and range.
        AddPoint(point, gridWidth, gridRange);
    }

    public void AddPoint(Vector3 point,int wide,int range, int rangeKey = -1)
    {
        if (point.x <= 0 || point.z <= 0)
            return;

        // The key truncates both coordinates: x 12.7 and z 34.2 give 12 * 10000 + 34 = 120034.
        // Points in the same whole-number cell share a key, so only the first is kept.
        int key = (int)point.x * 10000 + (int)point.z;

        if (_isServerMode)
        {
            // A rangeKey of -1 means the area being edited. A missing area is created on demand.
            uint serverkey = (rangeKey == -1 ? _rangeKey : (uint)rangeKey);
            PVPServerPointData serverData;
            if(!_dictServerPVPPoint.TryGetValue(serverkey,out serverData))
            {
                serverData = AddNewPvPServerData(serverkey);
            }
            if (serverData.childs.ContainsKey(key))
                return;
            GameObject go = GetFromServerPool();
            go.SetParent(_tfRoot);
            PVPPointData pointData = new PVPPointData();
            pointData.point = new Vector2(point.x, point.z);
            pointData.wide = wide;
            pointData.range = range;
            pointData.go = go;
            // The marker uses the exact float position including height, while the key uses
            // truncated values.
            pointData.go.transform.position = point;
            // The cylinder primitive is one unit across, so scaling by wide * 2 gives a radius of
            // wide. Client cubes are scaled by wide itself.
            pointData.go.transform.localScale = new Vector3(wide * 2, 2, wide * 2);
            serverData.childs.Add(key, pointData);
        }
        else
        {
            if (_dictPVPPoint.ContainsKey(key))
                return;

            GameObject go = GetFromClientPool();
            go.SetParent(_tfRoot);

            PVPPointData data = new PVPPointData();
            data.point = new Vector2(point.x, point.z);
            data.wide = wide;
            data.range = range;
            data.go = go;
            data.go.transform.position = point;
            data.go.transform.localScale = new Vector3(wide, 2, wide);
            _dictPVPPoint.Add(key, data);
        }
    }

    /// <summary>
    /// Does nothing outside server mode. It creates the area and its centre marker if needed, then
    /// overwrites the centre's position, width and range.
    /// </summary>
    public void SetServerCentrePoint(Vector3 point, int wide, int range, int rangeKey = -1)
    {
        if (point.x <= 0 || point.z <= 0)
            return;

        if (_isServerMode)
        {
            uint key = (rangeKey == -1 ? _rangeKey : (uint)rangeKey);
            PVPServerPointData serverData;
            if (!_dictServerPVPPoint.TryGetValue(key, out serverData))
            {
                serverData = AddNewPvPServerData(key);
            }
            if (serverData.go == null)
            {
                serverData.go = GetFromServerPool();
                serverData.go.SetParent(_tfRoot);
            }
            serverData.point = new Vector2(point.x, point.z);
            serverData.wide = wide;
            serverData.range = range;
            serverData.go.transform.position = point;
            serverData.go.transform.localScale = new Vector3(wide * 2, 2, wide * 2);
        }
    }

    public void RemoveClientPoint(Vector3 point)
    {
        // No check for positive coordinates here; RemovePoint performs it before calling.
        int key = (int)point.x * 10000 + (int)point.z;
        if (!_dictPVPPoint.ContainsKey(key))
            return;

        PVPPointData data = _dictPVPPoint[key];
        Add2ClientPool(data.go);
        _dictPVPPoint.Remove(key);
    }

    public void RemoveServerPoint(Vector3 point)
    {
        int key = (int)point.x * 10000 + (int)point.z;
        PVPServerPointData serverData;
        // Removing from an area that does not exist yet creates an empty one as a side effect.
        if (!_dictServerPVPPoint.TryGetValue(_rangeKey, out serverData))
        {
            serverData = AddNewPvPServerData(_rangeKey);
        }
        if (!serverData.childs.ContainsKey(key))
            return;

        PVPPointData data = serverData.childs[key];
        Add2ServerPool(data.go);
        serverData.childs.Remove(key);
    }

    public void RemovePoint(Vector3 point)
    {
        if (point.x <= 0 || point.z <= 0)
            return;
        if (_isServerMode)
            RemoveServerPoint(point);
        else
            RemoveClientPoint(point);
    }

    public void ChangeVisible()
    {
        // Toggles the visibility of the current area's centre marker, creating the area and marker
        // if absent. In client mode it does nothing.
        if (_isServerMode)
        {
            PVPServerPointData serverData;
            if (!_dictServerPVPPoint.TryGetValue(_rangeKey, out serverData))
            {
                serverData = AddNewPvPServerData(_rangeKey);
            }
            if (serverData.go == null)
            {
                serverData.go = GetFromServerPool();
                serverData.go.SetParent(_tfRoot);
            }
            serverData.go.SetActive(!serverData.go.activeSelf);
        }
    }

    public void ChangeMode()
    {
        Singleton<ToolManager>.Instance.ShowCheck(null,
        "切换编辑模式将导致未保存的数据丢失，是否继续？",
        () =>
        {
            // These steps run only after confirmation: the mode flips, every marker is cleared,
            // and the new mode's file is loaded.
            _isServerMode = !_isServerMode;
            Clear();
            Load();
            if (_isServerMode)
            {
                // Server mode always starts on area 0. A new area 0 gets wide 1, and an existing
                // one sets the grid range to its saved range.
                _rangeKey = 0;
                PVPServerPointData serverData;
                if (!_dictServerPVPPoint.TryGetValue(_rangeKey, out serverData))
                {
                    serverData = AddNewPvPServerData(_rangeKey);
                    serverData.wide = 1;
                }
                else
                {
                    _gridRange = (byte)serverData.range;
                }
            }
        }, null);
    }

    public void SetRangeKey(int rangeKey)
    {
        if (!IsServerMode)
            return;
        // The comparison happens before the byte cast, so 256 passes this check and becomes 0 at
        // the cast.
        if (rangeKey < 0 || rangeKey == _rangeKey)
            return;

        _rangeKey = (byte)rangeKey;
        PVPServerPointData serverData;
        // Switching to an area that does not exist leaves gridRange unchanged and creates no area.
        if (_dictServerPVPPoint.TryGetValue(_rangeKey, out serverData))
        {
            _gridRange = (byte)serverData.range;
        }
    }

    public void OnSwitchScene()
    {
        // Reloads using the new scene's id, but only while the editor is enabled.
        if (!_isEnable)
            return;
        Clear();
        Load();
    }

    /// <summary>
    /// A new area takes the current grid range and has no centre marker until one is set or
    /// toggled. Dictionary.Add throws on an existing key, so callers check for the key first or
    /// clear the dictionary.
    /// </summary>
    PVPServerPointData AddNewPvPServerData(uint key)
    {
        var serverData = new PVPServerPointData();
        serverData.childs = new Dictionary<int, PVPPointData>();
        serverData.range = _gridRange;
        _dictServerPVPPoint.Add(key, serverData);
        return serverData;
    }
}
