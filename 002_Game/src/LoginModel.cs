/*
 * Holds the account's role list for the character select screen and drives the scene models shown
 * there. RefreshData rebuilds the live and deleted lists from a server SRoleList. It sorts live
 * roles by creation time and stamps each with its position as index. InitRoleList then spawns one
 * SelectRole player per live role, placed by GetUIIndexByRoleIndex. OnClickCharInSelect walks the
 * clicked model forward and sends the previous pick back, tracking progress through each
 * RoleData's selectState. DeleteRole, RecoverRole and DeleteRecoverableRole move roles between the
 * two lists and keep the indexes in step, while server groups and camera switching for the select
 * and create views are kept alongside.
 */
using System.Collections.Generic;
using FairyGUI;
using Google.Protobuf.Collections;
using NetCmd;
using UnityEngine;

public class LoginModel : Singleton<LoginModel>
{
    /// <summary>
    /// Live roles, kept in ascending creation-time order; each entry's index field equals its
    /// position, which slot placement and the click handler rely on.
    /// </summary>
    private List<RoleData> _listRoleData = new List<RoleData>(); //"ListRoleData"）角色列表
    /// <summary>
    /// Roles whose _byDelete is 1; DeleteRole appends here, and RecoverRole and
    /// DeleteRecoverableRole take entries out by position.
    /// </summary>
    private List<RoleData> _listDeleteRoleData = new List<RoleData>(); //"ListDeleteRoleData" 已删除角色列表
    /// <summary>
    /// Null until SetServerInfo runs; GetServerNameById walks it without a null check.
    /// </summary>
    private List<ServerGroupInfo> _serverInfo;
    /// <summary>
    /// Appearance codes that SetEquip writes on every select-screen model; a code absent from a
    /// role's equip string is written as 0.
    /// </summary>
    private static readonly List<PropCode> _listApprPropCode = new List<PropCode>
    {
        PropCode.Attr_HelmItemID,
        PropCode.Attr_ChestItemID,
        PropCode.Attr_HandItemID,
        PropCode.Attr_PantsItemID,
        PropCode.Attr_BootsItemID,
        PropCode.Attr_FashionTotalBodyID, //  #时装(整套)
        PropCode.Attr_FashionHelmID,
        PropCode.Attr_FashionChestID,
        PropCode.Attr_FashionHandID,
        PropCode.Attr_FashionPantsID,
        PropCode.Attr_FashionBootsID,
        PropCode.Attr_FashionEffectID,
        PropCode.Attr_FashionBackID,
        PropCode.Attr_HelmStrengthenLevel,
        PropCode.Attr_ChestStrengthenLevel,
        PropCode.Attr_WeaponStrengthenLevel,
        PropCode.Attr_HandStrengthenLevel,
        PropCode.Attr_PantsStrengthenLevel,
        PropCode.Attr_BootsStrengthenLevel,
        PropCode.Attr_GoldEquipHelmetStrengthenLevel,
        PropCode.Attr_GoldEquipArmorStrengthenLevel,
        PropCode.Attr_GoldEquipWeaponStrengthenLevel,
        PropCode.Attr_GoldEquipGlovesStrengthenLevel,
        PropCode.Attr_GoldEquipLeggingsStrengthenLevel,
        PropCode.Attr_GoldEquipBootsStrengthenLevel,
        PropCode.Attr_ChallengerEquipHelmetStrengthenLevel,
        PropCode.Attr_ChallengerEquipArmorStrengthenLevel,
        PropCode.Attr_ChallengerEquipWeaponStrengthenLevel,
        PropCode.Attr_ChallengerEquipGlovesStrengthenLevel,
        PropCode.Attr_ChallengerEquipLeggingsStrengthenLevel,
        PropCode.Attr_ChallengerEquipBootsStrengthenLevel,
        PropCode.Attr_ConstellationCallOutID,
        PropCode.Attr_HelmStrengthenLevel,
        PropCode.Attr_HelmetShowState
    };

    /// <summary>
    /// The role currently walked forward, compared by reference in OnClickCharInSelect; null after
    /// ClearSelectChar.
    /// </summary>
    private RoleData _selectedRoleData;

    /// <summary>
    /// Scene spacing between UI slots; a role's x is (2 - slot) * RoleDX, and InitRoleList scales
    /// it by 10000 for ObjAppear.X.
    /// </summary>
    private const float RoleDX = 1f;
    /// <summary>
    /// Position in _listDeleteRoleData that RecoverRole restores; set through SetRecoverIndex and
    /// reset to 0 after a restore.
    /// </summary>
    private int _recoverIndex = 0;

    public void SetServerInfo(List<ServerGroupInfo> serverInfo)
    {
        _serverInfo = serverInfo;
        // The field is set before the broadcast, so listeners of REFRESH_SERVERS_BACK can read the
        // new list through GetServerInfo.
        Singleton<EventCenter>.Instance.Broadcast(EventEnum.REFRESH_SERVERS_BACK, null);
    }

    public List<ServerGroupInfo> GetServerInfo()
    {
        return _serverInfo;
    }

    public void RefreshData(SRoleList roleList)
    {
        // Both lists are emptied first, so each call fully replaces earlier data rather than
        // merging into it.
        _listRoleData.Clear();
        _listDeleteRoleData.Clear();
        for (var i = 0; i < roleList._astRoleList.Count; i++)
        {
            var roleInfo = roleList._astRoleList[i];
            // A new RoleData is built per entry, so scene agents and select states held on the old
            // entries are not carried over.
            var roleData = new RoleData();
            roleData._szRoleName = roleInfo._szRoleName;
            roleData._byJob = roleInfo._byJob;
            roleData._byHair = roleInfo._byHair; //发型//N=BYTE    ;#1~MAX_HAIR  发型(1~150)
            roleData._dwColor = roleInfo._dwColor; //颜色((255,255,255是白色))#0xFFFFFF
            roleData._wLevel = roleInfo._wLevel; //等级
            roleData._bySex = roleInfo._bySex; //0男 1女#玩家性别
            roleData._wJingJie = roleInfo._wJingJie; //阶位        #
            roleData._szDeleteTime = roleInfo._szDeleteTime; //YYYY-M-D hh:mi:ss#删除时间        #0:未删除
            roleData._byDelete = roleInfo._byDelete; //死亡标志		#1:死亡 0:正常
            roleData._dwServerID = roleInfo._dwServerID; //所在服务器ID#
            roleData._szPlayerID = roleInfo._szPlayerID; //玩家角色ID#TNameString=string[255]
            roleData._szCreateTime = roleInfo._szCreateTime; //YYYY-M-D hh:mi:ss#创建时间
            roleData._szEquip = roleInfo._szEquip; //装备ID、戒指ID、强化等级
            roleData._szExpireTime = roleInfo._szExpireTime;
            roleData._byFace = roleInfo._byFace;
            // Only the value 1 counts as deleted; any other value puts the role in the live list.
            if (roleData._byDelete == 1)
            {
                _listDeleteRoleData.Add(roleData);
            }
            else
            {
                _listRoleData.Add(roleData);
            }
        }

        // Sorting also rewrites the index fields, so lookups by index are only valid once this has
        // run.
        SortListRoleData();
    }

    /// <summary>
    /// Resetting to None lets a fresh InitRoleList start with no role stuck in Select, Cancel or
    /// WalkBack.
    /// </summary>
    public void ResetListRoleDataSelectState()
    {
        for (var i = 0; i < _listRoleData.Count; i++)
        {
            _listRoleData[i].selectState = RoleData.EnumSelectState.None;
        }
    }

    private void SortListRoleData()
    {
        if (_listRoleData.Count > 0)
        {
            // Ascending by parsed creation timestamp, so the oldest role lands at index 0, which
            // is the centre slot. List.Sort is unstable, so roles with equal timestamps have no
            // guaranteed order.
            _listRoleData.Sort(delegate(RoleData a, RoleData b)
            {
                var aTime = Singleton<TimeManager>.Instance.ConvertDateStringToTimestamp(a._szCreateTime);
                var bTime = Singleton<TimeManager>.Instance.ConvertDateStringToTimestamp(b._szCreateTime);
                return aTime.CompareTo(bTime);
            });
        }

        // Runs even for an empty list, so index stays consistent after every removal or addition.
        RefreshListRoleDataIndex();
    }

    private void RefreshListRoleDataIndex()
    {
        for (var i = 0; i < _listRoleData.Count; i++)
        {
            _listRoleData[i].index = i;
        }
    }

    //获取选角角色数据
    public RoleData GetRoleData(int index)
    {
        // An out-of-range or negative index yields null rather than throwing.
        if (_listRoleData != null && _listRoleData.Count > 0 && _listRoleData.Count > index && index >= 0)
        {
            return _listRoleData[index];
        }

        return null;
    }

    public RoleData GetRoleDataByName(string name)
    {
        // Linear search over live roles only; deleted roles are never found, and the first name
        // match wins.
        for (var i = 0; i < _listRoleData.Count; i++)
        {
            if (_listRoleData[i]._szRoleName == name)
            {
                return _listRoleData[i];
            }
        }

        return null;
    }

    public RoleData GetRoleDataByPlayerId(string playerId)
    {
        // Same linear search as by name, keyed on _szPlayerID.
        for (var i = 0; i < _listRoleData.Count; i++)
        {
            if (_listRoleData[i]._szPlayerID == playerId)
            {
                return _listRoleData[i];
            }
        }

        return null;
    }

    //获取选角角色列表
    public List<RoleData> GetRoleList()
    {
        return _listRoleData;
    }

    //获取选角已删除角色列表
    public List<RoleData> GetDeleteRoleList()
    {
        // Returns null, not an empty list, when nothing is deleted, so callers must null-check.
        if (_listDeleteRoleData.Count > 0)
        {
            return _listDeleteRoleData;
        }

        return null;
    }

    public void DeleteRole(int index)
    {
        // index must be within _listRoleData, since the indexer is read before the null check, and
        // the role's agent must be set because its objId is read below.
        if (_listRoleData[index] != null)
        {
            var data = _listRoleData[index];
            data._byDelete = 1;
            // The delete time is local client time, formatted as year-month-day
            // hour:minute:second.
            var deleteTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            data._szDeleteTime = deleteTime;
            _listDeleteRoleData.Add(data);
            // The scene model is removed before the reference is dropped, so no role keeps
            // pointing at a destroyed agent.
            MonoSingleton<CharManager>.Instance.RemoveAgentById(data.agent.objId);
            data.agent = null;
            // Removal shifts later roles down by one; RefreshListRoleDataIndex then renumbers them
            // so index matches position again.
            _listRoleData.RemoveAt(index);
            RefreshListRoleDataIndex();
            // The selection is cleared because the stored reference could be the role just
            // deleted.
            ClearSelectChar();
            // Places roles by slot: x = (2 - GetUIIndexByRoleIndex(i)) * RoleDX, e.g. i = 0 gives 0
            // and i = 3 gives 2. Every remaining role needs a non-null agent.
            ResetRolePos();
        }
        else
        {
            Logger.LogError("角色信息异常");
        }
    }

    public void SetRecoverIndex(int idx)
    {
        _recoverIndex = idx;
    }
    
    //恢复已经删除的角色
    public void RecoverRole()
    {
        // _recoverIndex must be a valid position in _listDeleteRoleData, or the indexer throws.
        if (_listDeleteRoleData[_recoverIndex] != null)
        {
            var data = _listDeleteRoleData[_recoverIndex];
            data._byDelete = 0;
            data._szDeleteTime = "0";
            // No agent is created here; scene models come only from InitRoleList.
            _listRoleData.Add(data);
            // Re-sorting puts the restored role back at its creation-time position; for example, a
            // role created between the first and second live roles becomes index 1, and later
            // roles shift up.
            SortListRoleData();
            _listDeleteRoleData.RemoveAt(_recoverIndex);
            _recoverIndex = 0;
        }
    }

    //删除可恢复列表中的数据
    public void DeleteRecoverableRole(int idx)
    {
        // Indexes past the end are ignored silently.
        if (idx >= _listDeleteRoleData.Count)
        {
            return;
        }
        _listDeleteRoleData.RemoveAt(idx);
    }

    //选常角色界面上的角色
    public Entity GetEntity(int index)
    {
        // Returns the scene model of a live role, or null when index is past the end or no model
        // was attached.
        if (index >= _listRoleData.Count)
        {
            return null;
        }

        return _listRoleData[index].agent;
    }

    //根据角色index获取ui上的角色位置
    public int GetUIIndexByRoleIndex(int index)
    {
        // Maps role order to a UI slot so the oldest role stands in the middle and later ones
        // alternate sides: 0→2, 1→1, 2→3, 3→0, 4→4, and any other index gives -1. With x = (2 -
        // slot) * RoleDX this places roles at x 0, 1, -1, 2 and -2, while -1 would give x 3.
        var uiIndex = -1;
        if (index == 0)
        {
            uiIndex = 2;
        }
        else if (index == 1)
        {
            uiIndex = 1;
        }
        else if (index == 2)
        {
            uiIndex = 3;
        }
        else if (index == 3)
        {
            uiIndex = 0;
        }
        else if (index == 4)
        {
            uiIndex = 4;
        }

        return uiIndex;
    }

    public void InitRoleList(bool isCountChange)
    {
        Logger.Log("初始化选角角色场景模型");
        ResetListRoleDataSelectState();
        // When the count changed, old models are removed and the selection is cleared before new
        // ones are made; when false, existing agents are not removed here.
        if (isCountChange)
        {
            Logger.Log("清理旧模型");
            foreach (var roleData in _listRoleData)
            {
                if (roleData.agent != null)
                {
                    MonoSingleton<CharManager>.Instance.RemoveAgentById(roleData.agent.objId);
                }
            }

            ClearSelectChar();
        }

        // Counts only the models actually created and drives their placement, so a role without a
        // CharacterCreationMeta is skipped and takes no slot.
        var cameraCharNum = 0;
        if (_listRoleData.Count > 0)
        {
            foreach (var roleData in _listRoleData)
            {
                var job = roleData._byJob;
                var sex = roleData._bySex;
                // Looks up the creation config for this sex and job; without it the role gets no
                // model and its agent field is left as it was.
                var id = CharacterCreationDao.ConvertId(sex, job);
                var dao = Singleton<DaoManager>.Instance.Query(DBName.CharacterCreationDB, id) as CharacterCreationMeta;
                if (dao != null)
                {
                    var monsterId = MonoSingleton<CharManager>.Instance.GetNewId();
                    var objAppper = new ObjAppear();
                    // Example: the first created model gets slot 2, so X = (2 - 2) * 1 * 10000 =
                    // 0; the fourth gets slot 0, so X = 20000.
                    objAppper.X = (int)((2 - GetUIIndexByRoleIndex(cameraCharNum)) * RoleDX * 10000);
                    objAppper.Y = 0;
                    objAppper.H = 0;
                    cameraCharNum++;
                    objAppper.ObjID = monsterId;
                    objAppper.ObjType = (int)ObjType.Player;
                    objAppper.Rotation = 1;
                    var list = new RepeatedField<PerProperty>();
                    var playerWrap = new PlayerPropertyData(list, monsterId);
                    playerWrap.SetIntValue(PropCode.Attr_Appr_Hair, roleData._byHair);
                    playerWrap.SetIntValue(PropCode.Attr_Appr_Face, roleData._byFace);
                    SetEquip(playerWrap, roleData._szEquip);
                    playerWrap.SetIntValue(PropCode.Attr_Job, job);
                    playerWrap.SetIntValue(PropCode.Attr_Sex, sex);
                    playerWrap.SetIntValue(PropCode.Attr_SpeedRate, 100);
                    // Written after the increment, so the first model gets 1, the second 2, and so
                    // on.
                    playerWrap.SetIntValue(PropCode.Attr_CharOnUIClient, cameraCharNum);
                    
                    // The display name combines the job's icon text, the role name and the level
                    // through the SelectRoleView_2 format.
                    string name =LanguageManager.GetFormat("SelectRoleView_2", Constant.JobIconText[(EnumJob)job], roleData._szRoleName, roleData._wLevel.ToString(), null, null);
                    playerWrap.SetStrValue(PropCode.Attr_DisplayName, name);
                    MonoSingleton<CharManager>.Instance.CreatePlayer(objAppper, playerWrap, EnumEntityType.SelectRole);
                    var entity = MonoSingleton<CharManager>.Instance.GetAgentByObjId(monsterId);
                    if (entity != null)
                    {
                        var action = entity.GetComponent<ComAction>();
                        if (action != null)
                        {
                            // The new model's ComAction has ForbidPlay(true) applied right after
                            // creation.
                            action.ForbidPlay(true);
                        }
                    }

                    // If the lookup returned null, the role's agent becomes null and GetEntity
                    // returns null for it.
                    roleData.agent = entity;
                }
            }
        }

        Logger.Log("初始化选角角色场景模型完成");
    }

    private void SetEquip(PlayerPropertyData data, string equipInfo)
    {
        var dictInfo = new Dictionary<PropCode, int>();
        // equipInfo is a ';'-separated list of "code:value" pairs.
        var equipString = equipInfo.Split(';');
        for (int i = 0, len = equipString.Length; i < len; i++)
        {
                var equipItem = equipString[i].Split(":");
            // Pairs with value "0" or without exactly one ':' are skipped; for example, "12:40"
            // keeps 40 for code 12 if code 12 is in _listApprPropCode, while "12:0" is dropped.
            // Non-numeric parts make int.Parse throw, and a code repeated in the string makes
            // Dictionary.Add throw.
            if (equipItem.Length == 2 && equipItem[1] != "0")
            {
                var propValue = (PropCode)int.Parse(equipItem[0]);
                if (_listApprPropCode.Contains(propValue))
                {
                    dictInfo.Add(propValue, int.Parse(equipItem[1]));
                }
            }
        }
        // Every listed appearance code is then written, so codes with no entry are set to 0 rather
        // than keeping earlier values.
        for (int j = 0, len = _listApprPropCode.Count; j < len; j++)
        {
            if(dictInfo.ContainsKey(_listApprPropCode[j]))
            {
                data.SetIntValue(_listApprPropCode[j], dictInfo[_listApprPropCode[j]]);
            }
            else
            {
                data.SetIntValue(_listApprPropCode[j], 0);
            }
        }
    }

    //选取角色界面点击角色
    public void OnClickCharInSelect(int index)
    {
        Logger.Log(string.Format("选择角色界面点击角色:{0}", index));
        var entity = GetEntity(index);
        // Clicks on missing or destroyed models, and clicks while the login module is entering the
        // game, are ignored.
        if (entity == null || entity.isDestroy)
        {
            return;
        }

        if (MonoSingleton<LoginModule>.Instance.isInEnter)
        {
            return;
        }

        var selectRoleData = GetRoleData(index);
        // Clicking the role that is already selected does nothing.
        if (_selectedRoleData == selectRoleData)
        {
            return;
        }

        // A role in Cancel can't be picked again until its delayed walk back begins and sets
        // WalkBack.
        if (selectRoleData.selectState == RoleData.EnumSelectState.Cancel)
        {
            return;
        }

        Logger.Log("Broadcast UpdateSelectRoleIndex");
        // The UI is told the new index before any model moves.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpdateSelectRoleIndex, index);
        //居中角色相关逻辑
        if (_selectedRoleData != null)
        {
            var lastRoleData = _selectedRoleData;
            // The previous role is set to Cancel and plays CancelSelectRole once. After the delay
            // handed to the callback, a one-shot timer sets WalkBack and walks it to its slot at z
            // 0. On arrival it returns to None and turns to face the point at z 5 in front of its
            // slot.
            lastRoleData.selectState = RoleData.EnumSelectState.Cancel;
            var lastAgent = lastRoleData.agent;
            var comAction = lastAgent.GetComponent<ComAction>();
            comAction.PlayActionByPriority(EnumActionType.CancelSelectRole, WrapMode.Once, false, 1, 1f, 0, "", (time) =>
            {
                Timers.inst.Add(time, 1, (object param) =>
                {
                    // The agent may be destroyed during the delay, for example by DeleteRole or
                    // InitRoleList, so it is checked before moving.
                    if (lastAgent == null || lastAgent.isDestroy)
                    {
                        return;
                    }

                    lastRoleData.selectState = RoleData.EnumSelectState.WalkBack;
                    var targetPos = Vector3.zero;
                    // lastRoleData.index is read when the timer fires, so a renumbering in between
                    // sends the role to its new slot.
                    targetPos.x = (2 - GetUIIndexByRoleIndex(lastRoleData.index)) * RoleDX;
                    var comMove = lastAgent.GetComponent<ComMove>();
                    comMove.SetTargetPos(EnumMoveType.WALK, targetPos, 1, () =>
                    {
                        if (lastAgent == null || lastAgent.isDestroy)
                        {
                            return;
                        }

                        lastRoleData.selectState = RoleData.EnumSelectState.None;
                        var pos = Vector3.zero;
                        pos.x = (2 - GetUIIndexByRoleIndex(lastRoleData.index)) * RoleDX;
                        pos.z = 5;
                        lastAgent.GetComponent<ComTweenDir>().TurnToLookAtPos(pos, false, null, false);
                    });
                    comAction.StopActionByPriority(EnumActionType.CancelSelectRole);
                });
            });
            comAction.StopActionByPriority(EnumActionType.Walk);
        }

        _selectedRoleData = selectRoleData;
        _selectedRoleData.selectState = RoleData.EnumSelectState.Select;

        var target = Vector3.zero;
        // The new selection walks forward to z 1 at its own slot's x; for example, index 1 goes to
        // x 1.
        target.x = (2 - GetUIIndexByRoleIndex(index)) * RoleDX;
        target.z = 1;
        var comM = entity.GetComponent<ComMove>();
        comM.SetTargetPos(EnumMoveType.WALK, target, 1);
    }

    public void ClearSelectChar()
    {
        _selectedRoleData = null;
    }

    private void ResetRolePos()
    {
        for (int i = 0, len = _listRoleData.Count; i < len; i++)
        {
            _listRoleData[i].agent.SetPos(new Vector3((2 - GetUIIndexByRoleIndex(i)) * RoleDX, 0, 0));
        }
    }

    //获取区服名
    public string GetServerNameById(int serverId)
    {
        // Returns an empty string if no group has a server with this id; SetServerInfo must have
        // run, since foreach over a null list throws.
        string serverName = "";
        var infoList = GetServerInfo();
        foreach (var groupInfo in infoList)
        {
            foreach (var info in groupInfo.listServerInfo)
            {
                if (info.serverId == serverId)
                {
                    serverName = info.showName;
                    return serverName;
                }
            }
        }
        
        return   serverName;

    }

    public void EnterSelectRole()
    {
        Logger.Log("进入选角");
        // Hides the create camera, shows the select camera and binds it as the FairyGUI camera,
        // shows the HideInCreate objects, then opens SelectRoleView.
        var mainCamera = GameObject.Find("Main Camera");
        mainCamera.transform.Find("CreateCamera").SetVisible(false);
        var selectCamera = mainCamera.transform.Find("SelectCamera");
        selectCamera.SetVisible(true);
        CameraManager.BindFGUICamera(selectCamera);
        GameObject.FindWithTag("SceneRoot").transform.Find("HideInCreate").SetVisible(true);
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SelectRoleView, 0, false, null, true, false, null);
    }
    public void EnterCreateRole()
    {
        Logger.Log("进入创角");
        // Mirror of EnterSelectRole: the create camera becomes active and the HideInCreate objects
        // are hidden before CreateRoleView opens.
        var mainCamera = GameObject.Find("Main Camera");
        mainCamera.transform.Find("SelectCamera").SetVisible(false);
        var createCamera = mainCamera.transform.Find("CreateCamera");
        createCamera.SetVisible(true);
        CameraManager.BindFGUICamera(createCamera);
        GameObject.FindWithTag("SceneRoot").transform.Find("HideInCreate").SetVisible(false);
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.CreateRoleView, 0, false, null, true, false, null);
    }
}
