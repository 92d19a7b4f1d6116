/*
 * Lists every attribute that awakening can roll for one job, grade and equipment position, with
 * each attribute's chance and its value at the grade's top level. SetData reads the awaken row,
 * sums the weights of all its entries and sizes the list. The list renderer then hands each entry,
 * with the shared grade and weight total, to a per-item wrapper that looks up and formats the
 * attribute.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;

public class ChallengerEquipAwakenSheetCom : GComponent
{
    public const string URL = "ui://ChallengerEquipFeed/AwakenSheetCom";
    /// <summary>
    /// Wraps one list row; created once per list GObject and cached in _itemDatabase, so recycled
    /// rows reuse their wrapper.
    /// </summary>
    private class ChallengerAwakenSheetItem
    {
        private GTextField _name;
        private GTextField _per;
        private GTextField _val;
        public ChallengerAwakenSheetItem(GComponent com)
        {
            _name = com.GetChild("name").asTextField;
            _per = com.GetChild("per").asTextField;
            _val = com.GetChild("val").asTextField;
        }

        public void SetData(int grade, int databaseId, int per, int wight)
        {
            var meta = (ChallengerEquipAttrDbMeta)Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAttrDbDB, ChallengerEquipAttrDbDao.ConvertId(1, databaseId, 1));
            if (meta == null) return;
            var challengerEquipGradeMeta = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipGradeMeta(grade);
            // Uses the grade's LvMax when the grade row exists, else the level of the level-1
            // attribute row.
            var lv = challengerEquipGradeMeta != null ? challengerEquipGradeMeta.LvMax : meta.Lv;
            var idMeta = (ChallengerEquipAttrDbMeta)Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAttrDbDB, ChallengerEquipAttrDbDao.ConvertId(1, databaseId, lv));
            // The Attribute field is parsed as "attributeId:value" and both parts must be
            // integers.
            var attrParts = idMeta.Attribute.Split(":");
            var attrId = int.Parse(attrParts[0]);
            var val = int.Parse(attrParts[1]);
            var metaData = (AttributeDisplayMeta)Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, attrId);
            _name.text = metaData.Display;
            // Chance is this weight over the total, with three decimals: weight 25 of total 200
            // shows "12.500%".
            _per.text = $"{(per / (float)wight) * 100f:f3}%";
            _val.text = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrId, val);
        }
    }

    private Dictionary<GObject, ChallengerAwakenSheetItem> _itemDatabase = new Dictionary<GObject, ChallengerAwakenSheetItem>();
    private GList _list;
    private GTextField _name;

    private Dictionary<int, List<int>> _attributeDatabase;

    private int _grade;
    private int _wight;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        _list = GetChild("list").asList;
        _name = GetChild("name").asTextField;

        _list.itemRenderer = OnItemRenderer;
    }

    private void OnItemRenderer(int index, GObject item)
    {
        if (!_itemDatabase.TryGetValue(item, out var com))
        {
            com = new ChallengerAwakenSheetItem(item.asCom);
            _itemDatabase.Add(item, com);
        }

        // Each entry holds the attribute database id at index 0 and its weight at index 1; entries
        // are read by list index.
        var attributeEntry = _attributeDatabase[index];
        com.SetData(_grade, attributeEntry[0], attributeEntry[1], _wight);
    }

    public void SetData(int job, int grade, int equipPos)
    {
        // _grade and _wight must be set before numItems, because setting numItems renders rows
        // that read them.
        _grade = grade;
        var meta = (ChallengerEquipAwakenMeta)Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAwakenDB, ChallengerEquipAwakenDao.ConvertId(job, 1, equipPos));
        if (meta == null)
        {
            _list.numItems = 0;
            return;
        }
        _wight = 0;
        _attributeDatabase = meta.AttributeDatabase;
        for (var i = 0; i < _attributeDatabase.Count; i++)
        {
            _wight += _attributeDatabase[i][1];
        }
        _list.numItems = _attributeDatabase.Count;

        
        var gradeMeta = (ChallengerEquipGradeMeta)Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipGradeDB, grade);
        var equipGridName = LanguageManager.Get($"EquipPos_{equipPos}");
        // When no grade row exists, only the position name is shown.
        _name.text = gradeMeta?.Name + equipGridName;

    }
}
