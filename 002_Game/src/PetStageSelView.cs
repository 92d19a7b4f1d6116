/*
 * Shows a selectable, virtualized list of the player's pets that can be spent on a pet's step-up,
 * and reports the chosen pets back by broadcast. OnCreate wires the list renderer and OK button
 * once, then each OnShow unpacks a five-part tuple, builds and filters the candidate list in one
 * of two modes, sorts it and preselects earlier picks. Clicks keep the selection count within
 * _needCount, and OK sends the chosen object ids, first asking for confirmation when grown pets
 * would return items. OnHide clears the list and selection so the next OnShow starts empty.
 */
using System.Collections.Generic;
using System.Linq;

public class PetStageSelView : UIPanelBase
{
    MidPetStageSelView _uiMid;
    CommmonBgCom3 _commmonBgCom;

    public override void OnInitUIMid() { _uiMid = new MidPetStageSelView(view); }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _commmonBgCom = _uiMid.viewBg as CommmonBgCom3;
        _commmonBgCom.Init(this, "");
        // Keeps the label's original text in data so later updates rebuild the label as that
        // prefix plus a cost string, instead of appending to text that already holds one.
        _uiMid.sel.data = _uiMid.sel.text;
        _uiMid.pets.itemRenderer = OnPetItemRenderer;
        _uiMid.pets.SetVirtual();
        _uiMid.btnOk.onClick.Add(OnClickBtnOK);
    }

    PetPropertyData _pet;
    int _needCount;
    int _consumeNum;
    List<int> _consume;
    List<uint> _excludeId;
    List<uint> _historyId;
    public override void OnShow(object obj = null)
    {
        // obj must be exactly this five-element tuple: the pet being upgraded, a fixed consume
        // count, a consume rule list, object ids to leave out, and object ids to preselect.
        var t = ((PetPropertyData, int, List<int>, List<uint>, List<uint>))obj;
        _pet = t.Item1;
        _consumeNum = t.Item2;
        _consume = t.Item3;
        _excludeId = t.Item4;
        _historyId = t.Item5;
        List<PetPropertyData> list = null;
        // A positive _consumeNum takes priority; the _consume rule list is only used when
        // _consumeNum is zero or less, and with neither the list stays null and nothing is shown.
        if (_consumeNum > 0)
        {
            // A copy is made so the caller's exclude list is not changed when the upgraded pet
            // itself is added.
            var excludes = new List<uint>(_excludeId);
            excludes.Add(_pet.ObjId);
            PetMeta meta = _pet.GetMeta();
            int grade = _pet.GetGrade();
            PetStepUpMeta stepMeta = Singleton<PetModel>.Instance.GetPetStepUpMeta(meta, grade);
            list = Singleton<PetModel>.Instance.GetPetByConsume((int)_pet.GetPetElementProperty(), 0, excludes, null, stepMeta.ConsumeId).Values.ToList();

            var consumeMeta = Singleton<DaoManager>.Instance.Query(DBName.PetDB, stepMeta.ConsumeId) as PetMeta;

            // elePath has to be set before the label is built on the next lines, since the label
            // appends it.
            elePath = LanguageManager.GetFormat("PetUI_50", _pet.GetPetEleIcon());
            _uiMid.title.text = LanguageManager.GetFormat("PetUI_34", _consumeNum.ToString(), consumeMeta.Name);
            _uiMid.sel.text = _uiMid.sel.data + Singleton<ToolManager>.Instance.GetCostStr(0, _consumeNum) + elePath;


            _needCount = _consumeNum;
            // Pets above their base grade, or in a formation, assist formation or fight, are
            // dropped from the candidates.
            list = list.Where(a =>
            {
                if (a.GetGrade() > a.GetBaseGrade())
                {
                    return false;
                }

                if (a.IsFormation())
                {
                    return false;
                }

                if (a.IsAssistFormation())
                {
                    return false;
                }

                if (a.IsFight())
                {
                    return false;
                }

                return true;
            }).ToList();
        }
        else if (_consume.Count > 0)
        {
            PetMeta meta = _pet.GetMeta();
            int grade = _pet.GetGrade();
            PetStepUpMeta stepMeta = Singleton<PetModel>.Instance.GetPetStepUpMeta(meta, grade);
            var excludes = new List<uint>(_excludeId);
            excludes.Add(_pet.ObjId);
            // Pets with the upgraded pet's own index or the step-up consume index are excluded
            // here, so this mode offers only other kinds of pets.
            List<int> excludeidx = new List<int>() { _pet.GetMeta().PetIdx, stepMeta.ConsumeId };
            // The rule list is read at indexes 0 to 2: element, the value GetPetQuaStar turns into
            // quality and star, and the required count passed to SetTitle.
            list = Singleton<PetModel>.Instance.GetPetByConsume(_consume[0], _consume[1], excludes, excludeidx).Values.ToList();
            int[] data = Singleton<PetModel>.Instance.GetPetQuaStar(_consume[1]);
            // Built before SetTitle because SetTitle appends elePath to the selection label.
            elePath = LanguageManager.GetFormat("PetUI_50", Singleton<ToolManager>.Instance.Format(Constant.PetIcon, string.Format("PetEle_{0}", _consume[0])));
            SetTitle(_consume[2], data[0], data[1], _consume[0]);
            list = list.Where(a =>
            {
                if (a.IsFormation())
                {
                    return false;
                }

                if (a.IsAssistFormation())
                {
                    return false;
                }

                if (a.IsFight())
                {
                    return false;
                }

                return true;
            }).ToList();

        }

        // Order is level descending, then pet index ascending, then pet id ascending; for example
        // level 30 comes before level 20, and two level-20 pets with indexes 5 and 3 show 3 first.
        list?.Sort((a, b) =>
        {
            var res = b.GetPetLevel().CompareTo(a.GetPetLevel());
            if (res != 0)
                return res;
            res = (a.GetMeta().PetIdx).CompareTo(b.GetMeta().PetIdx);
            if (res != 0)
                return res;
            return a.GetPetId().CompareTo(b.GetPetId());
        });
        if (list != null)
        {
            _uiMid.pets.data = list;
            // One extra slot past the data is rendered as an add entry that opens the pet gain
            // panel when clicked.
            _uiMid.pets.numItems = list.Count + 1;
            for (int i = 0; i < list.Count; i++)
            {
                PetPropertyData data = list[i];
                // Pets whose object id is in _historyId start out selected, restoring the previous
                // picks.
                if (_historyId.Contains(data.ObjId))
                {
                    _uiMid.pets.AddSelection(i, false);
                }
            }
        }
    }

    string elePath = string.Empty;
    void SetTitle(int count, int que, int star, int ele)
    {
        // Quality is shifted up by one to build the language key, so a quality of 0 reads
        // "PetColorFont_1".
        que++;
        _uiMid.title.text = LanguageManager.GetFormat("PetUI_33", count.ToString(), LanguageManager.Get("PetColorFont_" + que.ToString()),
            star.ToString(), LanguageManager.Get("PetEleFont_" + ele.ToString()));
        _uiMid.sel.text = _uiMid.sel.data + Singleton<ToolManager>.Instance.GetCostStr(0, count) + elePath;
        _needCount = count;
    }

    /// <summary>
    /// The virtual list reuses item objects, so each GObject's PetBtn wrapper is cached here and
    /// created only on first sight.
    /// </summary>
    Dictionary<FairyGUI.GObject, PetBtn> _btnList = new Dictionary<FairyGUI.GObject, PetBtn>();
    void OnPetItemRenderer(int index, FairyGUI.GObject item)
    {
        var list = (List<PetPropertyData>)_uiMid.pets.data;
        PetBtn btn;
        if (!_btnList.TryGetValue(item, out btn))
        {
            btn = new PetBtn(item.asButton);
            _btnList.Add(item, btn);
        }

        // Indexes within the data show a pet; only unlocked pets get radio mode and the selection
        // marker, so locked pets cannot be selected.
        if (index < list.Count)
        {
            var data = list[index];
            btn.petCom.SetData(data);
            btn.prop.url = data.GetPetEleIcon();
            btn.ctStyle.selectedIndex = 0;

            if (data.IsUnLock())
            {
                btn.btn.mode = FairyGUI.ButtonMode.Radio;
                btn.sel.visible = true;
            }
            else
            {
                btn.btn.mode = FairyGUI.ButtonMode.Common;
                btn.sel.visible = false;
            }
        }
        else
        {
            // The trailing index beyond the data uses style 2, the add entry.
            btn.ctStyle.selectedIndex = 2;
            btn.btn.mode = FairyGUI.ButtonMode.Common;
            btn.sel.visible = false;
        }
        btn.btn.data = index;
        btn.btn.onClick.Add(OnClickPet);
    }

    void OnClickPet(FairyGUI.EventContext context)
    {
        var index = (int)(context.sender as FairyGUI.GButton).data;
        var list = (List<PetPropertyData>)_uiMid.pets.data;
        if (index >= list.Count)
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PetGainView);
            return;
        }

        if (list[index].IsUnLock())
        {
            // When the selection count is still no more than _needCount, only the count label is
            // refreshed; otherwise the clicked index is deselected again and a tip is shown.
            if (_uiMid.pets.GetSelection().Count <= _needCount)
            {
                _uiMid.sel.text = _uiMid.sel.data + Singleton<ToolManager>.Instance.GetCostStr(_uiMid.pets.GetSelection().Count, _needCount) + elePath;
                return;
            }
            _uiMid.pets.RemoveSelection(index);
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_16"));
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_17"));
        }
    }

    void OnClickBtnOK(FairyGUI.EventContext context)
    {
        var list = (List<PetPropertyData>)_uiMid.pets.data;
        var sels = _uiMid.pets.GetSelection();
        List<uint> objIds = new List<uint>();
        bool isGrowth = false;
        var items = new List<ItemInfo>();

        // Maps an item id to its position in items so returns from several grown pets merge into
        // one entry; two pets each returning 2 of the same item give one entry of 4.
        Dictionary<int, int> itemIndexById = new Dictionary<int, int>();
        for (int i = 0; i < sels.Count; i++)
        {
            var pet = list[sels[i]];
            objIds.Add(pet.ObjId);
            if (pet.IsGrowth())
            {
                isGrowth = true;
                var returnItems = pet.GetReturnItem(3u);
                for (int j = 0; j < returnItems.Count; j++)
                {
                    if (itemIndexById.TryGetValue(returnItems[j].itemId, out var idx))
                    {
                        items[idx].itemCount += returnItems[j].itemCount;
                    }
                    else
                    {
                        idx = items.Count;
                        itemIndexById.Add(returnItems[j].itemId, idx);
                        items.Add(returnItems[j]);
                    }
                }
            }
        }

        // Confirmation is asked only when a selected pet is grown and returns at least one item;
        // the broadcast and Hide then run from the OK callback.
        if (isGrowth && items.Count > 0)
        {
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("PetUI_23"), () =>
            {
                // The flag is true when the selection came from the _consume rule list rather than
                // from _consumeNum.
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.PetSelStepCost, (objIds, _consumeNum == 0));
                Hide();
            },
            cType: UIParamTipCheck.CtType.OkAndCancel, keepType: UIParamTipCheck.KeepType.Cancel, itemList: items);
            return;
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.PetSelStepCost, (objIds, _consumeNum == 0));
        Hide();
    }

    public override void OnHide()
    {
        base.OnHide();
        // Clears the upgraded pet, the consume data, the selection and the list contents, leaving
        // an empty list for the next OnShow.
        _pet = null;
        _consume = null;
        _consumeNum = 0;
        _uiMid.pets.ClearSelection();
        _uiMid.pets.data = null;
        _uiMid.pets.numItems = 0;
    }

    /// <summary>
    /// Caches the child parts of one list item button, so the renderer looks them up once per item
    /// object.
    /// </summary>
    class PetBtn
    {
        public CommonPetCom petCom;
        public FairyGUI.Controller cAdd;
        public FairyGUI.Controller ctStyle;
        public FairyGUI.GButton btn;
        public FairyGUI.GLoader prop;
        public FairyGUI.GGroup sel;
        public PetBtn(FairyGUI.GButton _btn)
        {
            btn = _btn;
            petCom = btn.GetChild("pet") as CommonPetCom;
            prop = btn.GetChild("prop") as FairyGUI.GLoader;
            sel = btn.GetChild("sel") as FairyGUI.GGroup;
            ctStyle = btn.GetController("ctStyle");
            cAdd = petCom.GetController("cAdd");
        }
    }
}
