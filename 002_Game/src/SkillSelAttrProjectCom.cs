/*
 * Drives the scheme-selection combo box and the editable scheme name in the skill view. Schemes
 * are listed in reverse order, so list position i maps to scheme id maxCount - i. Ids above the
 * number of owned schemes are grayed, and picking one offers an unlock instead of a switch.
 * SetSelAttrProjectCom fills the items and wires the focus, change and rename handlers, calling
 * Update first to read maxCount from the global table. The handlers read the shared count,
 * maxCount and meta fields when they fire.
 */
using System;
using FairyGUI;
using UnityEngine;

/// <summary>
/// 技能方案选择
/// </summary>
public class SkillSelAttrProjectCom
{
    public FairyGUI.GComboBox comBox;
    public FairyGUI.GTextInput title;

    public FairyGUI.Controller cDesc;
    public FairyGUI.GComponent _view { get; }
    public GComponent _attrProject { get; }

    /// <summary>
    /// Global table row that holds the scheme cap and the unlock cost string; set by Update.
    /// </summary>
    private GlobalMeta meta;
    /// <summary>
    /// Scheme ids up to this value are treated as owned.
    /// </summary>
    private int count;
    private int maxCount;

    private int NowSchemeId { get { return Singleton<SkillModule>.Instance.NowSchemeId; } }

    public SkillSelAttrProjectCom(FairyGUI.GComponent view, FairyGUI.GComponent attrProject)
    {
        _view = view;
        _attrProject = attrProject;

        cDesc = attrProject.GetController("cDesc");
        comBox = attrProject.GetChild("comBox") as GComboBox;
        title = comBox.GetChild("title").asTextInput;
    }

    public void Update()
    {
        meta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
        maxCount = meta.MaxSchemeCount;
    }

    public void SetSelAttrProjectCom()
    {
        Update();

        comBox.items = GetItems();
        count = Singleton<SkillModule>.Instance.DictMySkillSchemeData.Count;
        // Set replaces any earlier handler, so calling this method again does not stack callbacks.
        comBox.onFocusIn.Set(() =>
        {
            var list = comBox.dropdown.GetChild("list") as GList;
            for (var i = 0; i < list.numItems; i++)
            {
                // Example: with maxCount 5 and count 2, rows 0 to 2 map to ids 5, 4 and 3 and are
                // grayed, while rows 3 and 4 map to ids 2 and 1.
                var index = maxCount - i;
                list.GetChildAt(i).grayed = index > count;
            }
        });
        comBox.onChanged.Set((x) =>
        {
            // Switching to an owned scheme asks for confirmation first; picking the scheme already
            // in use does nothing.
            var index = maxCount - comBox.selectedIndex;
            if (index <= count)
            {
                if (NowSchemeId != index)
                {
                    Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("SkillView_SkillFactionResetDesc5"), () =>
                    {
                        Singleton<SkillModule>.Instance.ReqSelSkillSchemeOpt(index);
                    });
                }
            }
            else
            {
                // The unlock cost is read as "itemId:amount": the first part names the item in the
                // prompt and the second is the amount shown.
                var costArr = meta.SkillSchemeUnlockCost.Split(':');
                var itemDatas = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, Convert.ToInt32(costArr[0])) as ItemMeta;
                var str = string.Format(LanguageManager.Get("SkillView_SkillUnLocalScheme"), itemDatas.Name, costArr[1]);
                // The selection snaps back to the current scheme at once, so the box never shows a
                // locked scheme as chosen.
                comBox.selectedIndex = maxCount - NowSchemeId;
                Singleton<ToolManager>.Instance.ShowCheck("", str, () =>
                {
                    // The global row is fetched again when the player confirms, and the key count
                    // is checked against it.
                    var globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
                    var unlockArr = globalMeta.SkillSchemeUnlockCost.Split(':');
                    Singleton<DaoManager>.Instance.Query(DBName.ItemDB, Convert.ToInt32(unlockArr[0]));
                    //如果钥匙数量可用
                    if (Singleton<ItemModel>.Instance.CheckItemCount(int.Parse(unlockArr[0]), int.Parse(unlockArr[1])))
                    {
                        //如果等级不足
                        if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Level) < globalMeta.SkillSchemeUnlockFactionLevel)
                        {
                            // Unlocks the next id, count + 1; the second argument is 0 when the
                            // hero's level is below the unlock level and 1 otherwise. Nothing is
                            // sent if the key check fails.
                            Singleton<SkillModule>.Instance.ReqUnLockSkillSchemeOpt(count + 1, 0);
                        }
                        else
                        {
                            Singleton<SkillModule>.Instance.ReqUnLockSkillSchemeOpt(count + 1, 1);
                        }
                    }
                });
            }
        });

        // Row of the current scheme, e.g. scheme 1 with maxCount 5 is row 4.
        comBox.selectedIndex = maxCount - NowSchemeId;

        // The name comes from GetSchemeNameBySchemeId(0) and falls back to the default name when
        // empty.
        title.text = GetSchemeName(Singleton<SkillModule>.Instance.GetSchemeNameBySchemeId(0));
        title.onFocusOut.Set(() =>
        {
            // Renames only when the text differs from that name and contains no sensitive word;
            // the request targets the current scheme id.
            if (title.text != Singleton<SkillModule>.Instance.GetSchemeNameBySchemeId(0))
            {
                if (Singleton<ToolManager>.Instance.IsContainsSensitiveWord(title.text))
                {
                    return;
                }
                Singleton<SkillModule>.Instance.ReqReNameSkillSchemeOpt(NowSchemeId, title.text); //c) 玩法方案操作（重命名）
            }
        });
    }

    public void SetDesc(int selIndex)
    {
        cDesc.selectedIndex = selIndex;
    }

    private string[] GetItems()
    {
        count = Singleton<SkillModule>.Instance.DictMySkillSchemeData.Count;

        var schemeNames = new string[maxCount];
        for (var i = 0; i < maxCount; i++)
        {
            var index = maxCount - i;
            // Ids above count, or ids missing from the dictionary, get the default name.
            if (index <= count && Singleton<SkillModule>.Instance.DictMySkillSchemeData.TryGetValue(index, out SkillSchemeData _data))
            {
                schemeNames[i] = GetSchemeName(_data.schemeName);
            }
            else
            {
                schemeNames[i] = LanguageManager.Get("SkillView_SkillFactionDefaultName");
            }
        }

        return schemeNames;
    }

    private string GetSchemeName(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return LanguageManager.Get("SkillView_SkillFactionDefaultName");
        }
        else
        {
            return name;
        }
    }
}
