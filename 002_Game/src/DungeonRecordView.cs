/*
 * Shows a dungeon settlement screen: the dungeon name, the clear time and one row per player with
 * damage dealt, damage taken and healing, each as a value, a bar and a share of the team total.
 * OnShow takes a Hashtable holding the settlement proto, the team totals, the row indices of the
 * best player in each category and an optional close callback. Rows are drawn by
 * OnRenderListRankItem from the proto's HurtList. When the panel is disabled, the close callback
 * runs while a dungeon id is still set, unless a scene change has already cleared it.
 */
using FairyGUI;
using System.Collections;
using NetCmd;
using Proto;
using TALNEZOGame;
using Module.Team;

public class DungeonRecordView : UIPanelBase
{
    private MidDungeonRecordView _uiMid;
    /// <summary>
    /// Keys read here: "proto", "closeCallback", "maxIndexHurt", "maxIndexBrHurt",
    /// "maxIndexTreatment" (boxed int) and "totalHurt", "totalBeHurt", "totalTreatment" (boxed
    /// long). The casts need exactly those boxed types.
    /// </summary>
    private Hashtable _htData;
    private NetCmd.DuplicationSettlement _proto;

    public override void OnInitUIMid()
    {
        _uiMid = new MidDungeonRecordView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        (_uiMid.comBg as CommmonBgCom2).Init(this);
        _uiMid.listRank.itemRenderer = OnRenderListRankItem;
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnSceneChangeBegin, OnSceneChangeBegin);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnSceneChangeBegin, OnSceneChangeBegin);
    }
    /// <summary>
    /// Clears the close callback when a scene change begins, so that closing the panel during the
    /// change does not invoke it.
    /// </summary>
    public void OnSceneChangeBegin(object obj = null)
    {
        if(_htData!=null)
            _htData["closeCallback"]= null;
    }

    public override void OnShow(object obj = null)
    {
        _htData = (Hashtable)obj;
        _proto = (NetCmd.DuplicationSettlement)_htData["proto"];
        DuplicateMeta meta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, _proto.DmID) as DuplicateMeta;

        // When the dungeon's type name equals its title, the name is shown once; otherwise it is
        // shown as "Type:Title".
        string name1 = Singleton<DungeonModel>.Instance.GetDungeonNameByType(meta.Type);
        if (name1 == meta.Title)
        {
            _uiMid.txtDungeonName.text = name1;
        }
        else
        {
            _uiMid.txtDungeonName.text = string.Format("{0}:{1}", name1, meta.Title);
        }
        // The proto time is in milliseconds and integer division drops the remainder. For example,
        // 95500 becomes 95 seconds.
        _uiMid.txtTime.text = LanguageManager.GetFormat("DungeonRecord_1", Singleton<TimeManager>.Instance.ConvertSecToTimeStr(_proto.Time / 1000));
        _uiMid.listRank.numItems = _proto.HurtList.Count;
    }

    private void OnRenderListRankItem(int index, GObject obj)
    {
        GComponent com = obj.asCom;
        DuplicationHurt info = _proto.HurtList[index];
        // Players are looked up in the current team by id. A row whose player is not found is
        // hidden but keeps its slot.
        TeamMemberInfo memInfo = Singleton<TeamModel>.Instance.GetTeamMebInfoById(info.PlayerId.ToString());
        if (memInfo == null)
        {
            com.visible = false;
            return;
        }
        com.visible = true;
        CommonPlayerHeadCom head = com.GetChild("comPlayerHead").asCom as CommonPlayerHeadCom;
        head.SetData(memInfo.Job,memInfo.Sex, true, memInfo.PlayerName, memInfo.Level);
        com.GetChild("txtName").asTextField.text = memInfo.PlayerName;
        com.GetChild("txtHurt").asTextField.text = info.Hurt.ToString();
        com.GetChild("txtBeHurt").asTextField.text = info.BearHurt.ToString();
        com.GetChild("txtTreatment").asTextField.text = info.Treatment.ToString();
        
        // The "best" markers are shown on the row whose index equals the stored index for that
        // category.
        com.GetChild("groupBestHurt").asGroup.visible = (int)_htData["maxIndexHurt"] == index;
        com.GetChild("groupBestBeHurt").asGroup.visible = (int)_htData["maxIndexBrHurt"] == index;
        com.GetChild("groupBestTreatment").asGroup.visible = (int)_htData["maxIndexTreatment"] == index;

        GProgressBar hurtBar = com.GetChild("barHurt").asProgress;
        hurtBar.max = (long)_htData["totalHurt"];
        hurtBar.value = info.Hurt;
        com.GetChild("txtPercentHurt")
            .asTextField.text = string.Format("{0}%", (hurtBar.value / hurtBar.max * 100).ToString("f2"));

        GProgressBar beHurtBar = com.GetChild("barBeHurt").asProgress;
        beHurtBar.max = (long)_htData["totalBeHurt"];
        beHurtBar.value = info.BearHurt;
        com.GetChild("txtPercentBeHurt")
            .asTextField.text = string.Format("{0}%", (beHurtBar.value / beHurtBar.max * 100).ToString("f2"));

        GProgressBar curedBar = com.GetChild("barTreatment").asProgress;
        curedBar.max = (long)_htData["totalTreatment"];
        curedBar.value = info.Treatment;
        com.GetChild("txtPercentTreatment")
            .asTextField.text = string.Format("{0}%", (curedBar.value / curedBar.max * 100).ToString("f2"));
    }

    public override void OnDisable()
    {
        base.OnDisable();

        // The callback is invoked only while the model still reports a dungeon id above zero. The
        // ?. skips a null or cleared callback.
        if (Singleton<DungeonModel>.Instance.curDungeonId > 0)
            ((System.Action)_htData["closeCallback"])?.Invoke();
    }
}
