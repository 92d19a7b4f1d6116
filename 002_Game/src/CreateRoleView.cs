/*
 * Character-creation screen that previews one role per job and submits the chosen name, job, sex,
 * hair and face to LoginModule. OnShow builds four preview entities through CharManager. OnUpdate
 * waits until all of them finish loading before showing the selected one and reporting loading
 * complete. The ctJob and ctSex controllers both route to OnControllerChanged, which reloads the
 * CharacterCreationMeta for the selected job, rebuilds the hair, face and attribute choices,
 * regenerates a random name and resets try-on outfits. _entities is indexed by ctJob.selectedIndex
 * throughout, so the preview list and the controller must stay in the same order.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using Google.Protobuf.Collections;
using System.Numerics;
using NetCmd;
using Random = System.Random;


/// <summary>
/// 创建角色界面
/// </summary>
public class CreateRoleView : UIPanelBase
{
    // 界面控件
    private MidCreateRoleView _uiMid;

    /// <summary>
    /// True from OnShow until OnUpdate sees every preview entity loaded; while it is set, drag
    /// rotation is ignored.
    /// </summary>
    private bool _isLoadingRole;
    /// <summary>
    /// Hair ids from the meta's JobFair string split on ';', indexed by _curHairIndex and passed to
    /// CreateRole.
    /// </summary>
    private string[] _arrayJobHair;
    private string[] _arrayJobFace;
    /// <summary>
    /// Born-attribute entries split on '|'; RenderPropItem reads each one as 'propId,value'.
    /// </summary>
    private string[] _arrayProp;
    /// <summary>
    /// Each max index is the array length minus one, and the Set*Index methods wrap the current
    /// index within 0..max.
    /// </summary>
    private int _curHairIndex;
    private int _maxHairIndex;
    private int _curFaceIndex;
    private int _maxFaceIndex;
    
    private bool _isInTryOn;    // 是否试穿中

    // 职业角色列表
    private List<Entity> _entities;
    /// <summary>
    /// Random-name rows loaded once in OnCreate; only their count is used, and single rows are
    /// queried again by index.
    /// </summary>
    private List<IMeta> _metas;

    private CharacterCreationMeta _characterCreationMeta;

    // ---------------------- 手动拖拽 ---------------------------
    private bool _isValidTurn;
    /// <summary>
    /// Touch x and model Y angle captured when a drag starts, so each move sets the angle relative
    /// to the start instead of adding up increments.
    /// </summary>
    private float _posTurnStartX;
    private float _eulerTurnStartY;

    public override void OnInitUIMid()
    {
        _uiMid = new MidCreateRoleView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.btnBack.onClick.Set(OnClickBack);
        _uiMid.btnNext.onClick.Set(OnClickBtnNext);
        _uiMid.btnCreate.onClick.Set(OnClickConfirm);
        _uiMid.ctSex.onChanged.Set(OnControllerChanged);
        _uiMid.ctJob.onChanged.Set(OnControllerChanged);
        _uiMid.listProp.itemRenderer = RenderPropItem;
        _uiMid.btnLastHair.onClick.Set(OnClickBtnLastHair);
        _uiMid.btnNextHair.onClick.Set(OnClickBtnNextHair);
        _uiMid.btnLastFace.onClick.Set(OnClickBtnLastFace);
        _uiMid.btnNextFace.onClick.Set(OnClickBtnNextFace);
        _uiMid.btnTryOn.onClick.Set(OnClickTryOn);
        _uiMid.btnRevert.onClick.Set(OnClickRevert);
        _uiMid.btnRandom.onClick.Set(OnRandomName);
        _uiMid.graphTurn.onTouchBegin.Set(OnTurnTouchBegin);
        _uiMid.graphTurn.onTouchMove.Set(OnTurnTouchMove);
        _uiMid.graphTurn.onTouchEnd.Set(OnTurnTouchEnd);

        _metas = DaoManager.Instance.QueryAll(DBName.CharacterRandomNameDB);
        _uiMid.inputName.onFocusOut.Set(OnInputFinish);
    }

    private void OnInputFinish(EventContext context)
    {
    }

    /// <summary>
    /// Draws two independent indexes with Random.Next(1, count), whose upper bound is exclusive, so
    /// with 50 rows each index falls in 1..49. The first row gives the given name and the second
    /// the family name, joined by '·', using the Man or Woman columns for the selected sex.
    /// </summary>
    private void OnRandomName()
    {
        //重新设置名字
        int minNum = 1;
        string randomName = "";
        if(_metas.Count > 0)
        {
            int charactorCount = _metas.Count;
            Random ra = new Random();
            int index = ra.Next(minNum, charactorCount);
            CharacterRandomNameMeta metaName = DaoManager.Instance.Query(DBName.CharacterRandomNameDB, index) as CharacterRandomNameMeta;

            index = ra.Next(minNum, charactorCount);
            CharacterRandomNameMeta metaFamilyName = DaoManager.Instance.Query(DBName.CharacterRandomNameDB, index) as CharacterRandomNameMeta;

            int sex = GetSelectJobAndSex().sexId;
            // If the given-name row is missing, the input keeps its text; a sex that is neither
            // Boy nor Girl writes an empty name.
            if(metaName != null)
            {
                // 判断是男孩还是女孩
                if(sex == (int)EnumSex.Boy)
                {
                    randomName = metaName.RandomNameMan + "·" + metaFamilyName.RandomFamilyMan;
                }
                else if(sex == (int)EnumSex.Girl)
                {
                    randomName = metaName.RandomNameWoman + "·" + metaFamilyName.RandomFamilyWoman;
                }
                _uiMid.inputName.text = randomName;
            }
        }
    }

    private void OnTurnTouchBegin(EventContext context)
    {
        if (_isLoadingRole)
            return;

        _isValidTurn = true;
        // Capturing the touch keeps move and end events coming to graphTurn after the finger
        // leaves it.
        context.CaptureTouch();
        _posTurnStartX = context.inputEvent.position.x;
        Entity e = _entities[_uiMid.ctJob.selectedIndex];
        _eulerTurnStartY = e.GetAngleY();
    }

    private void OnTurnTouchMove(EventContext context)
    {
        // Ignored unless a drag began on graphTurn, or when more than two fingers are down.
        if (!_isValidTurn || Stage.inst.touchCount > 2)
            return;

        // Half a unit per pixel, inverted: from a start angle of 30, dragging 100 px right sets 30
        // - 50 = -20.
        float displayX = context.inputEvent.position.x - _posTurnStartX;
        _entities[_uiMid.ctJob.selectedIndex].SetAngleY(_eulerTurnStartY - (displayX * 0.5f));
    }

    private void OnTurnTouchEnd(EventContext context)
    {
        _isValidTurn = false;
    }

    // 显示
    public override void OnShow(int pageIdx, object obj = null)
    {
        // The loading flag is set before the entities are created so OnUpdate starts polling them;
        // UpdateUI(0) then selects the first job.
        _isLoadingRole = true;
        _isInTryOn = false;
        _entities = InitRoleList();
        UpdateUI(0);
    }

    /// <summary>
    /// Creates preview players for job ids 1 to 4, with jobs 3 and 4 as Girl. A job whose creation
    /// meta or entity is not found is skipped, so the list can hold fewer than four.
    /// </summary>
    private List<Entity> InitRoleList()
    {
        int animationVariation = 0;
        List<Entity> entities = new List<Entity>();
        for (int i = 1; i <= 4; i++)
        {
            int jobId = i;
            int sex = (int)EnumSex.Boy;
            if(jobId == 3 || jobId == 4)
            {
                sex = (int)EnumSex.Girl;
            }
                        
            int characterId = CharacterCreationDao.ConvertId(sex, jobId);
            CharacterCreationMeta meta = DaoManager.Instance.Query(DBName.CharacterCreationDB, characterId) as CharacterCreationMeta;
            if(meta !=null )
            {
                // Each preview gets a fresh object id from CharManager and is looked up by that id
                // after CreatePlayer.
                uint id = MonoSingleton<CharManager>.Instance.GetNewId();
                RepeatedField<PerProperty> lst = new RepeatedField<PerProperty>();
                ObjAppear objAppear = new ObjAppear();
                objAppear.X = 40000;
                objAppear.Y = -35000;
                objAppear.H = 0;
                objAppear.ObjID = id;
                objAppear.ObjType = 0;
                objAppear.Rotation = 1; // 朝向
                PlayerPropertyData plyrPro = new PlayerPropertyData(lst, id);
                plyrPro.SetIntValue(PropCode.Attr_Job, jobId);
                plyrPro.SetIntValue(PropCode.Attr_Sex, sex);
                // The pre-increment gives the created previews the values 1, 2, 3, 4 in creation
                // order.
                plyrPro.SetIntValue(PropCode.Attr_CharOnUIClient, ++animationVariation);    // 动画变化
                MonoSingleton<CharManager>.Instance.CreatePlayer(objAppear, plyrPro, EnumEntityType.CreateRole);
                
                Entity entity = MonoSingleton<CharManager>.Instance.GetAgentByObjId(id);
                if (entity != null)
                {
                    // ComAction playback is forbidden on each preview; idle is started later
                    // through ComActionPlayer in OnEntityChange.
                    entity.GetComponent<ComAction>()?.ForbidPlay(true);
                    entities.Add(entity);
                }
            }
        }
        return entities;
    }

    public override void OnUpdate()
    {
        // Returns at the first entity still loading, so the block below runs once per OnShow, on
        // the first frame where all are ready; an empty list passes at once.
        if (_isLoadingRole)
        {
            for (int i = 0, count = _entities.Count; i < count; ++i)
            {
                if (!_entities[i].isInitFinish)
                    return;
            }

            //所有模型加载完毕
            OnEntityChange();
            // Reports loading progress as 1 of 1, that is, complete.
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpdateLoadingPrg, new UIEventParm.LoadingPrg(1, 1));
            _isLoadingRole = false;
        }
    }

    public void OnClickBtnNext()
    {
        // 切换到下一个页面
        _uiMid.ctTab.selectedIndex = 1;
    }
    
    public void OnClickConfirm()
    {
        // Checks run in this order: an empty name shows CreateRoleView_1, a space shows the
        // sensitive-word tip, and a sensitive word returns without a tip here. Only then is
        // CreateRole sent with the hair and face ids at the current indices.
        if(!string.IsNullOrEmpty(_uiMid.inputName.text))
        {
            //检查是否有非法字符
            if (_uiMid.inputName.text.Contains(" "))
            {
                ToolManager.Instance.ShowTipLineByLanguageId("Tip_Sensitive_Word");
                return;
            }

            // 检查玩家角色昵称是否包含敏感词
            if (SensitiveChecker.Instance.IsContainsSensitiveWord(_uiMid.inputName.text))
            {
                return;
            }
            var (jobId, sexId) = GetSelectJobAndSex();
            
            MonoSingleton<LoginModule>.Instance.CreateRole(_uiMid.inputName.text, Convert.ToInt32(_arrayJobHair[_curHairIndex]), jobId, sexId, 1, "", Convert.ToInt32(_arrayJobFace[_curFaceIndex]));
        }
        else
        {
            ToolManager.Instance.ShowTipLineByLanguageId("CreateRoleView_1");
        }
    }

    public void OnClickBack()
    {
        MonoSingleton<CharManager>.Instance.RemoveAll(false, false);
        LoginModel.Instance.EnterSelectRole();
    }

    /// <summary>
    /// Each entry is 'propId,value', e.g. '12,300' gives propId 12 and value 300. An empty entry
    /// leaves the recycled cell's labels unchanged. The background shows on odd rows only.
    /// </summary>
    private void RenderPropItem(int index, GObject obj)
    {
        GComponent com = obj.asCom;
        GImage imgBG = com.GetChild("imgBG").asImage;
        GTextField labName = com.GetChild("labName").asTextField;
        GTextField labValue = com.GetChild("labValue").asTextField;
        string propInfo = _arrayProp[index];
        if (propInfo != "")
        {
            int propId = Convert.ToInt32(propInfo.Split(",")[0]);
            int propValue = Convert.ToInt32(propInfo.Split(",")[1]);
            string propName = ToolManager.Instance.GetPropNameById(propId);
            labName.text = propName;
            labValue.text = ToolManager.Instance.GetPropValueById((PropCode)propId, propValue);
        }
        imgBG.visible = index % 2 == 1;
    }

    /// <summary>
    /// 点击上一个发型
    /// </summary>
    private void OnClickBtnLastHair()
    {
        SetHairIndex(_curHairIndex - 1);
    }

    /// <summary>
    /// 点击下一个发型
    /// </summary>
    private void OnClickBtnNextHair()
    {
        SetHairIndex(_curHairIndex + 1);
    }

    /// <summary>
    /// 点击上一个脸型
    /// </summary>
    private void OnClickBtnLastFace()
    {
        SetFaceIndex(_curFaceIndex - 1);
    }

    /// <summary>
    /// 点击下一个脸型
    /// </summary>
    private void OnClickBtnNextFace()
    {
        SetFaceIndex(_curFaceIndex + 1);
    }

    /// <summary>
    /// Wraps both ways: with three hair ids (max 2), index -1 becomes 2 and 3 becomes 0. The label
    /// is 1-based, and the chosen id is written to the selected preview's player data.
    /// </summary>
    private void SetHairIndex(int index)
    {
        _curHairIndex = index;
        if (_curHairIndex < 0)
        {
            _curHairIndex = _maxHairIndex;
        }
        else if (_curHairIndex > _maxHairIndex)
        {
            _curHairIndex = 0;
        }
        _uiMid.textIndexHair.text = (_curHairIndex + 1).ToString();
        _entities[_uiMid.ctJob.selectedIndex].GetPlayerData().SetIntValue(PropCode.Attr_Appr_Hair, Convert.ToInt32(_arrayJobHair[_curHairIndex]));
    }

    /// <summary>
    /// Same wrapping as SetHairIndex, but writes the face id to Attr_Appr_Face.
    /// </summary>
    private void SetFaceIndex(int index)
    {
        _curFaceIndex = index;
        if (_curFaceIndex < 0)
        {
            _curFaceIndex = _maxFaceIndex;
        }
        else if (_curFaceIndex > _maxFaceIndex)
        {
            _curFaceIndex = 0;
        }
        _uiMid.textIndexFace.text = (_curFaceIndex + 1).ToString();
        _entities[_uiMid.ctJob.selectedIndex].GetPlayerData().SetIntValue(PropCode.Attr_Appr_Face, Convert.ToInt32(_arrayJobFace[_curFaceIndex]));
    }

    public override void OnHide()
    {
        ClearTryOnAppr();
    }

    /// <summary>
    /// 点击职业变更时可刷新
    /// </summary>
    private void UpdateUI(object obj = null)
    {
        // obj must be a boxed int job index, or the cast throws; the cleared name is normally
        // refilled by OnRandomName inside OnControllerChanged.
        int jobIndex = (int)obj;
        _uiMid.ctJob.selectedIndex = jobIndex;
        _uiMid.inputName.text = "";
        OnControllerChanged();
    }

    private void OnControllerChanged()
    {        
        OnRandomName();         // 修改了职业，重新刷新生成随机数名字

        // Goes back to the first tab, which OnClickBtnNext switches to tab 1.
        _uiMid.ctTab.selectedIndex = 0;
        // Config id comes from the job's sex (as the preview models and the created role use) and job index + 1.
        int jobIndex = _uiMid.ctJob.selectedIndex + 1;
        int id = CharacterCreationDao.ConvertId(GetSelectJobAndSex().sexId, jobIndex);
        _characterCreationMeta = DaoManager.Instance.Query(DBName.CharacterCreationDB, id) as CharacterCreationMeta;

        // A missing meta leaves the previous hair, face and attribute arrays in place.
        if (_characterCreationMeta != null)
        {
            string jobHair = _characterCreationMeta.JobFair;
            string jobFace = _characterCreationMeta.JobFace;
            string bornAttribute = _characterCreationMeta.BornAttribute;
            _arrayJobHair = jobHair.Split(";");
            _arrayJobFace = jobFace.Split(";");
            _arrayProp = bornAttribute.Split("|");
            _uiMid.listProp.numItems = _arrayProp.Length;
            // The max indices must be set before SetHairIndex(0) and SetFaceIndex(0), which wrap
            // against them and write the first ids to the preview.
            _maxHairIndex = _arrayJobHair.Length - 1;
            SetHairIndex(0);
            _maxFaceIndex = _arrayJobFace.Length - 1;
            SetFaceIndex(0);
            _uiMid.JobDesCom.GetChild("labDes").text = _characterCreationMeta.JobTxt;
        }
        // ClearTryOnAppr then zeroes the fashion, hair and face props on every preview, and
        // OnEntityChange shows only the selected one.
        ClearTryOnAppr();
        OnEntityChange();
    }

    /// <summary>
    /// 显示角色变化
    /// 通过控制 图片是否显示来控制 显示 或者 隐藏
    /// </summary>
    public void OnEntityChange()
    {
        // Hides through the 'CreateRole' key, which differs from the 'CreateRoleRevert' key used
        // by OnClickRevert. The visible preview is also restarted on looping idle.
        for (int i = 0; i < _entities.Count; i++)
        {
            if (_entities[i] != null)
            {
                if (i != _uiMid.ctJob.selectedIndex)
                    _entities[i].SetHide(true, "CreateRole");
                else
                {
                    _entities[i].SetHide(false, "CreateRole");
                    _entities[i].GetComponent<ComActionPlayer>()?.PlayActionByPriority(EnumActionType.Idle, WrapMode.Loop);
                }
            }
        }
    }

    /// <summary>
    /// JobTryAppr is a comma-separated list of FashionDB ids. Each entry's ItemIdx is written to
    /// the prop for its EquipPos, while Shoulder, Finger and any other slot write nothing.
    /// int.Parse throws on a non-numeric entry.
    /// </summary>
    public void OnClickTryOn()
    {
        if (_characterCreationMeta != null)
        {
            PlayerPropertyData plyrData = _entities[_uiMid.ctJob.selectedIndex].GetPlayerData();
            string[] tryOnAppr = _characterCreationMeta.JobTryAppr.Split(',');
            FashionMeta fashionMeta;
            for (int i = 0, iMax = tryOnAppr.Length; i < iMax; ++i)
            {
                fashionMeta = DaoManager.Instance.Query(DBName.FashionDB, int.Parse(tryOnAppr[i])) as FashionMeta;
                switch (fashionMeta.EquipPos)
                {
                    case EnumApprType.Shoulder:
                        break;
                    case EnumApprType.Finger:
                        break;
                    case EnumApprType.Helm:
                        plyrData.SetIntValue(PropCode.Attr_FashionHelmID, fashionMeta.ItemIdx);
                        break;
                    case EnumApprType.Chest:
                        plyrData.SetIntValue(PropCode.Attr_FashionChestID, fashionMeta.ItemIdx);
                        break;
                    case EnumApprType.Weapon:
                        plyrData.SetIntValue(PropCode.Attr_FashionWeaponID, fashionMeta.ItemIdx);
                        break;
                    case EnumApprType.Hand:
                        plyrData.SetIntValue(PropCode.Attr_FashionHandID, fashionMeta.ItemIdx);
                        break;
                    case EnumApprType.Pants:
                        plyrData.SetIntValue(PropCode.Attr_FashionPantsID, fashionMeta.ItemIdx);
                        break;
                    case EnumApprType.Boots:
                        plyrData.SetIntValue(PropCode.Attr_FashionBootsID, fashionMeta.ItemIdx);
                        break;
                    default:
                        break;
                }
            }
            _isInTryOn = true;
        }
    }

    public void OnClickRevert()
    {
        if (_characterCreationMeta != null)
        {
            // The entity is hidden and its six fashion props are zeroed, then a CallLater callback
            // shows it again with looping idle. The lambda holds this entity, so it is the one
            // shown again even if the job changes first. Hair and face keep their chosen values.
            Entity entity = _entities[_uiMid.ctJob.selectedIndex];
            entity.SetHide(true, "CreateRoleRevert");
            PlayerPropertyData plyrData = entity.GetPlayerData();
            plyrData.SetIntValue(PropCode.Attr_FashionHelmID, 0);
            plyrData.SetIntValue(PropCode.Attr_FashionChestID, 0);
            plyrData.SetIntValue(PropCode.Attr_FashionWeaponID, 0);
            plyrData.SetIntValue(PropCode.Attr_FashionHandID, 0);
            plyrData.SetIntValue(PropCode.Attr_FashionPantsID, 0);
            plyrData.SetIntValue(PropCode.Attr_FashionBootsID, 0);
            Timers.inst.CallLater((_) =>
            {
                entity.SetHide(false, "CreateRoleRevert");
                entity.GetComponent<ComActionPlayer>()?.PlayActionByPriority(EnumActionType.Idle, WrapMode.Loop);
            });
            _isInTryOn = false;
        }
    }

    /// <summary>
    /// Uses the same job-to-sex mapping as InitRoleList and maps job i to _entities[i - 1]. An
    /// entity is touched only when a creation meta exists and the list holds at least i entries.
    /// Zeroes the six fashion props plus hair and face.
    /// </summary>
    public void ClearTryOnAppr()
    {
        for (int i = 1; i <= 4; i++)
        {
            int jobId = i;
            int sex = (int)EnumSex.Boy;
            if (jobId == 3 || jobId == 4)
            {
                sex = (int)EnumSex.Girl;
            }
            int characterId = CharacterCreationDao.ConvertId(sex, jobId);
            CharacterCreationMeta meta = DaoManager.Instance.Query(DBName.CharacterCreationDB, characterId) as CharacterCreationMeta;
            if (meta != null)
            {
                int k = 0;
                if (_entities.Count >= i)
                {
                    PlayerPropertyData plyrData = _entities[i - 1].GetPlayerData();
                    plyrData.SetIntValue(PropCode.Attr_FashionHelmID, 0);
                    plyrData.SetIntValue(PropCode.Attr_FashionChestID, k);
                    plyrData.SetIntValue(PropCode.Attr_FashionWeaponID, k);
                    plyrData.SetIntValue(PropCode.Attr_FashionHandID, k);
                    plyrData.SetIntValue(PropCode.Attr_FashionPantsID, k);
                    plyrData.SetIntValue(PropCode.Attr_FashionBootsID, k);
                    plyrData.SetIntValue(PropCode.Attr_Appr_Hair, k);
                    plyrData.SetIntValue(PropCode.Attr_Appr_Face, k);
                }                
            }
        }
        _isInTryOn = false;
    }

    //获取jobId 和 sexId
    private (int jobId, int sexId) GetSelectJobAndSex()
    {
        // ctJob indices 0 to 4 map to jobs in this order, and any other index falls back to
        // Berserker. Valkyrie and Elementalist are Girl, so index 2 returns (Valkyrie, Girl) as
        // ints.
        EnumJob cur_job = EnumJob.Berserker;
        if (_uiMid.ctJob.selectedIndex == 0)
        {
            cur_job = EnumJob.Berserker;
        }
        else if (_uiMid.ctJob.selectedIndex == 1)
        {
            cur_job = EnumJob.Dragon;
        }
        else if (_uiMid.ctJob.selectedIndex == 2)
        {
            cur_job = EnumJob.Valkyrie;
        }
        else if (_uiMid.ctJob.selectedIndex == 3)
        {
            cur_job = EnumJob.Elementalist;
        }
        else if (_uiMid.ctJob.selectedIndex == 4)
        {
            cur_job = EnumJob.Shadow;
        }

        EnumSex cur_sex = EnumSex.Boy;
        if (cur_job == EnumJob.Valkyrie || cur_job == EnumJob.Elementalist)
        {
            cur_sex = EnumSex.Girl;
        }

        return ((int)cur_job, (int)cur_sex);
    }
}
