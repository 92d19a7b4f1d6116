/*
 * Lists the attribute pool of a gold-equipment awakening for one job, grade and slot, taken from
 * the level-1 GoldEquipAwakenMeta. Each row shows an entry's name, its share of the total weight,
 * its max-level value and a toggle that marks it for saving. SetData stores the keys and total
 * weight before setting numItems, because the item renderer reads them for every row. Rows wrap
 * their list objects in cached AwakenSheetItem helpers.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;


/// <summary>
/// 觉醒属性列表
/// </summary>
public class AwakenSheetCom : GComponent {
    public const string URL = "ui://GoldEquipFeed/AwakenSheetCom";

    private GList _list;
    private GTextField _name;
    /// <summary>
    /// Wrappers are cached per list row object, so a reused row does not look up its children
    /// again.
    /// </summary>
    private Dictionary<GObject, AwakenSheetItem> _itemDatabase = new Dictionary<GObject, AwakenSheetItem>();

    /// <summary>
    /// Read by keys 0..Count-1; each entry is [attribute database id, weight].
    /// </summary>
    private Dictionary<int, List<int>> _attributeDatabase;
    private int _grade;
    private int _job;
    private int _equipPos;
    private int _wight;

    public override void ConstructFromXML(XML xml) {
      base.ConstructFromXML(xml);
      _list = GetChild("list").asList;
      _name = GetChild("name").asTextField;
      _list.itemRenderer = OnItemRenderer;
    }

    private void OnItemRenderer(int index, GObject item) {
      if (!_itemDatabase.TryGetValue(item, out AwakenSheetItem _awakenSheetItem))
      {
        _awakenSheetItem = new AwakenSheetItem(item.asCom);
        _itemDatabase.Add(item, _awakenSheetItem);
      }
      
      var entry = _attributeDatabase[index];
      _awakenSheetItem.SetData(_job, _equipPos, _grade, entry[0], entry[1], _wight);
    }

    public void SetData(int job,int grade, int equipPos) {
        _job = job;
        _grade = grade;
        _equipPos = equipPos;
        var awakenEquipDao = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAwakenDB, GoldEquipAwakenDao.ConvertId(job, grade, 1, equipPos)) as GoldEquipAwakenMeta;
        // With no config row, the list is emptied and the title keeps its earlier text.
        if (awakenEquipDao==null)
        {
          _list.numItems = 0;
          return;
        }

        _wight = 0;
        _attributeDatabase = awakenEquipDao.AttributeDatabase;
        // Weights of 20, 30 and 50 sum to 100, so the second entry later shows 30.000%.
        for (int i = 0; i < _attributeDatabase.Count; i++)
        {
          _wight += _attributeDatabase[i][1];
        }
        _list.numItems = _attributeDatabase.Count;
        var gradeMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipGradeDB, grade) as GoldEquipGradeMeta;
        var equipPosStr = LanguageManager.Get($"EquipPos_{equipPos}");
        _name.text = gradeMeta?.Name + equipPosStr;
    }

    class AwakenSheetItem
    {
      private GTextField _name;
      private GTextField _per;
      private GTextField _val;
      private GButton _btnSave;
      public AwakenSheetItem(GComponent com)
      {
        _name = com.GetChild("name").asTextField;
        _per = com.GetChild("per").asTextField;
        _val = com.GetChild("val").asTextField;
        _btnSave = com.GetChild("btnSave").asButton;
      }

      public void SetData(int job,int equipPos,int grade, int databaseId, int per, int wight)
      {
        // The level-1 row supplies LvMax; the value shown comes from the row at that max level,
        // stored as "id:value".
        var databaseMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAttributeDatabaseDB,GoldEquipAttributeDatabaseDao.ConvertId(1,grade,databaseId, 1)) as GoldEquipAttributeDatabaseMeta;
        if (databaseMeta == null)
        {
          return;
        }
        var databaseMetaMax = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAttributeDatabaseDB,GoldEquipAttributeDatabaseDao.ConvertId(1,grade,databaseId, databaseMeta.LvMax)) as GoldEquipAttributeDatabaseMeta;
        var attributeDisplayIdAndVal = databaseMetaMax.Attribute.Split(":");
        int attributeDisplayId = int.Parse(attributeDisplayIdAndVal[0]);
        int val =  int.Parse(attributeDisplayIdAndVal[1]);
        var attrMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, attributeDisplayId) as AttributeDisplayMeta;
        _name.text = attrMeta.Display;
        // A zero total weight makes this float division give infinity or NaN rather than throw.
        _per.text = $"{(per / (float)wight)*100:f3}%";
        _val.text = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attributeDisplayId,val);
        _btnSave.selected = Singleton<GoldEquipModel>.Instance.GetSaveAwakenAttrTip(job,equipPos,(int)attrMeta.Attribute);
        // Set replaces the handler of a reused row. If saving fails the toggle is turned back off,
        // and the change is broadcast in every case.
        _btnSave.onClick.Set(() =>
        {
          if (_btnSave.selected)
          {
            if (!Singleton<GoldEquipModel>.Instance.SaveAwakenAttrTip(job, equipPos, (int)attrMeta.Attribute))
            {
              _btnSave.selected = false;
            }
          }
          else
          {
            Singleton<GoldEquipModel>.Instance.CancelSaveAwakenAttrTip(job, equipPos, (int)attrMeta.Attribute);
          }
          MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GoldEquiqAwakenLockTipAttrChange);
        });
      }
    }

}
