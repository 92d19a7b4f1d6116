/*
 * Shows the Show-type buffs of one entity in a FairyGUI list and keeps the list current. Setting
 * Agent, or an EntityBuffChange event that carries that entity's id, runs UpdateUI. UpdateUI
 * either clears the list or stores the filtered buffs in the list's data before setting numItems,
 * so the item renderer can read them back by index and pass each one to a MainBuffItemCom. The
 * owner must pair OnAddUIListener with OnRemoveUIListener.
 */
using System.Linq;

public class MainBuffCom : FairyGUI.GComponent
{
    public const string URL = "ui://Main/MainBuffCom";

    private FairyGUI.GList lsitBuffFixed;
    private Entity _agent;
    public Entity Agent
    {
        get => _agent;
        set
        {
            // Assigning the entity that is already set skips the rebuild.
            if (_agent == value)
                return;
            _agent = value;
            UpdateUI();
        }
    }

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        lsitBuffFixed = GetChild("lsitBuffFixed").asList;
        lsitBuffFixed.itemRenderer = OnBuffItemRenderer;
    }

    public void UpdateUI()
    {
        // A missing or destroyed agent empties the list and also drops the reference.
        if (Agent == null || Agent.isDestroy)
        {
            Reset();
            return;
        }

        UpdateBuff();
    }

    public void OnAddUIListener()
    {
        UIMgr.Instance.AddListener(UIEventType.EntityBuffChange, OnBuffChange);
    }

    public void OnRemoveUIListener()
    {
        UIMgr.Instance.RemoveListener(UIEventType.EntityBuffChange, OnBuffChange);
    }

    // 显示类buff
    private void UpdateBuff()
    {
        var buffList = Agent.GetComponent<ComBuff>(true).GetBuffList().Where(b => b.GetBuffShowType() == EnumBuffShowType.Show).ToList();
        // data must be set before numItems, because setting numItems renders the items and
        // OnBuffItemRenderer reads this list back from the parent's data.
        lsitBuffFixed.data = buffList;
        lsitBuffFixed.numItems = buffList.Count;
    }

    private void OnBuffItemRenderer(int index, FairyGUI.GObject item)
    {
        var buffList = (item.parent as FairyGUI.GList)?.data as System.Collections.Generic.List<BuffBase>;
        SetBuffItem(item, buffList[index]);
    }
    private void SetBuffItem(FairyGUI.GObject item, BuffBase buffBase)
    {
        var buffItem = item as MainBuffItemCom;
        buffItem.SetBuffBase(buffBase, Agent);
    }

    private void Reset()
    {
        // Writes the field rather than Agent, so clearing does not go back through the setter.
        this._agent = null;
        this.lsitBuffFixed.numItems = 0;
        this.lsitBuffFixed.data = null;
    }

    //------------------监听buff添加删除 刷新
    private void OnBuffChange(object objId)
    {
        if (_agent == null)
        {
            return;
        }

        // The payload must be a boxed uint, since unboxing any other type throws; events for other
        // entities are ignored.
        if ((uint)objId != Agent.objId)
        {
            return;
        }
        
        UpdateUI();
    }
}
