/*
 * Job selection screen used during role creation. InitData reads one CharacterCreationMeta for
 * each job id from 1 to 5 into a dictionary and labels the five list buttons. The current job
 * index is 0-based (job id = index + 1) and drives the caption under the list. OnShow resets the
 * index to 0, and the UpdateSelectRoleIndex UI event sets it afterwards. Back switches scene and
 * returns to the role select panel.
 */
using LGame;
using System.Collections.Generic;

/// <summary>
/// Show argument that carries entities; OnShow keeps them only when a non-null param is passed.
/// </summary>
public class ParamSelectJobView
{
    public List<Entity> entities;
    public ParamSelectJobView(List<Entity> _entities)
    {
        entities = _entities;
    }
}

/// <summary>
/// 选职业界面
/// </summary>
public class SelectJobView : UIPanelBase
{
    /// <summary>
    /// Keyed by job id from 1 to 5; an id with no table row is simply absent.
    /// </summary>
    private Dictionary<int, CharacterCreationMeta> _dicCharacterCreationMeta = new Dictionary<int, CharacterCreationMeta>();
    private List<Entity> entityList;
    private FairyGUI.GGraph graph_turn;

    private MidSelectJobView _uiMid;
    private int curSelectedIndex;
    public override void OnInitUIMid()
    {
        _uiMid = new MidSelectJobView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.btnConfirm.onClick.Set(OnClickConfirm);
        _uiMid.btnBack.onClick.Set(OnClickBack);
        _uiMid.listJob.onClickItem.Set(OnClickItem);
        _uiMid.ctSelected.onChanged.Set(OnControllerChanged);
        graph_turn = view.GetChild("graph_turn") as FairyGUI.GGraph;
        graph_turn.onClick.Set(OnClickGraphTurn);
        InitData();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        UpdateUI();
        ParamSelectJobView param = obj as ParamSelectJobView;
        if(param != null)
        {
            entityList = param.entities;
        }
        curSelectedIndex = 0;
        _uiMid.ctSelected.selectedIndex = curSelectedIndex;
        // Called directly so the caption is filled from curSelectedIndex on every show, even when
        // the controller index did not change.
        OnControllerChanged();
    }

    private void UpdateUI(object obj = null)
    {

    }

    private void InitData()
    {
        for (int i = 0; i < 5; i++)
        {
            int id = i + 1;
            // Builds the table key from 1 and the job id.
            int key = CharacterCreationDao.ConvertId(1, id);
            CharacterCreationMeta characterCreationMeta = Singleton<DaoManager>.Instance.Query(DBName.CharacterCreationDB, key, true) as CharacterCreationMeta;
            if (characterCreationMeta != null)
            {
                _dicCharacterCreationMeta.Add(id, characterCreationMeta);
                // Button i belongs to job id i + 1. A button whose meta is missing keeps its
                // default title and icon.
                FairyGUI.GButton btn = _uiMid.listJob.GetChildAt(i).asButton;
                btn.title = characterCreationMeta.JobName;
                btn.icon = Constant.JobIconText[(EnumJob)id];
            }
        }
    }

    public void OnClickConfirm()
    {
    }

    public void OnControllerChanged()
    {
        // Index 0 maps to job id 1; for example, index 2 reads the meta for id 3.
        int jobId = curSelectedIndex + 1;
        CharacterCreationMeta characterCreationMeta;
        if (_dicCharacterCreationMeta.TryGetValue(jobId, out characterCreationMeta))
        {
            if (characterCreationMeta != null)
            {
                _uiMid.labJob.text = LanguageManager.GetFormat("SelectJobView_1", characterCreationMeta.JobName);
            }
        }
    }

    private void OnClickGraphTurn()
    {
        AIModel.Instance.OnClickScene(EnumEntityType.CreateRole);
    }

    public override void OnHide()
    {
        
    }

    private void OnClickItem()
    {
        
    }

    public void OnClickBack()
    {
        // The role select panel and the full loading progress are sent only from the scene switch
        // callback.
        MonoSingleton<LoadSceneManager>.Instance.SwitchScene("52", () =>
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SelectRoleView);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpdateLoadingPrg, new UIEventParm.LoadingPrg(1.0f, 1.0f));
        });
    }

    public void OnUpdateSelectJobIndex(object param)
    {
        // param must be a boxed int.
        curSelectedIndex = (int)param;
        _uiMid.ctSelected.selectedIndex = curSelectedIndex;
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.UpdateSelectRoleIndex, OnUpdateSelectJobIndex);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.UpdateSelectRoleIndex, OnUpdateSelectJobIndex);
    }
}
