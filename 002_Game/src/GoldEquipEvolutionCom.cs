/*
 * Drives the evolution cost panel for one equipment position and grade, reading the
 * GoldEquipEvolutionMeta row for that grade. It lists the consume items and lets the player add or
 * remove extra probability material, limited by MaxMatNum and by the owned count. It also lets the
 * player toggle a best option that needs one star item. The send button rechecks costs and the
 * star item, then chains one to three confirmation dialogs before calling SendGoldEquipUnlockSlot
 * with the position, material count and toggle state. _pos and _selPro persist between SetData
 * calls, and toggle changes are broadcast as GoldEquipBestSelChange so the owning view can redraw.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

public class GoldEquipEvolutionCom : GComponent
{
    public const string URL = "ui://GoldEquipFeed/GoldEquipEvolutionCom";

    GTextField _pro;
    GButton _btnSend;
    GList _costList;

    CommonItemCom _proItem;
    CommonItemCom _bestItem;

    GComponent _proadd;
    GButton _jia;
    GButton _jian;
    GTextField _addnum;

    GButton _bestToggle;
    string _proStr = string.Empty;

    int _pos;
    int _grade;

    int _selPro;

    GoldEquipEvolutionMeta _evolutionMeta;

    List<ItemInfo> _cost;

    public override void ConstructFromXML(XML xml)
    {
        _pro = GetChild("pro").asTextField;
        // Appends a coloured {0} placeholder to the layout's label text; UpdataProText fills it
        // with the probability.
        _proStr = _pro.text + "[color=#628D3E]{0}[/color]";
        _btnSend = GetChild("btnSend").asButton;
        _costList = GetChild("costList").asList;
        _proItem = GetChild("proItem") as CommonItemCom;
        _bestItem = GetChild("bestItem") as CommonItemCom;
        _bestToggle = GetChild("bestToggle").asButton;
        _proadd = GetChild("proadd").asCom;
        _jia = _proadd.GetChild("jia").asButton;
        _jian = _proadd.GetChild("jian").asButton;
        _addnum = _proadd.GetChild("addnum").asTextField;

        _btnSend.onClick.Add(OnClickSend);
        _proItem.AddClickShowTip();
        _bestItem.AddClickShowTip();
        _costList.itemRenderer = OnCostItemRenderer;

        _bestToggle.onChanged.Add(OnClickToggle);

        _jia.onClick.Add(OnClickAdd);
        _jian.onClick.Add(OnClickSub);

    }

    public void SetData(int pos,int grade)
    {
        // The meta is replaced even when pos is 0. In that case only the material count and toggle
        // are reset, while _pos, _grade, _cost, the cost list and the labels keep their earlier
        // values.
        _evolutionMeta = (GoldEquipEvolutionMeta)Singleton<DaoManager>.Instance.Query(DBName.GoldEquipEvolutionDB, grade);
        if (pos == 0)
        {
            _selPro = 0;
            _bestToggle.selected = false;
            return;
        }
        else if (pos != _pos)
        {
            _selPro = 0;
            _bestToggle.selected = false;
        }
        else
        {
            if (!Singleton<ItemModel>.Instance.CheckItemCount(_evolutionMeta.MatID, _selPro,false))
            {
                _selPro = (int)Singleton<ItemModel>.Instance.GetItemCount(_evolutionMeta.MatID,false);
            }
        }

        _pos = pos;
        _grade = grade;
        _cost = _evolutionMeta.EvolutionConsume;
        _costList.numItems = _evolutionMeta.EvolutionConsume.Count;
        // The send button's red point follows IsGradeMeet for the stored position and grade.
        Singleton<RedManager>.Instance.SetBtnRedPointState(_btnSend, Singleton<GoldEquipModel>.Instance.IsGradeMeet(_pos,_grade), 30f, 0f);
        int id = _evolutionMeta.StarItemID;

        ItemMeta meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, id) as ItemMeta;

        _bestItem.SetData(_evolutionMeta.StarItemID, 1,false,true,true);

        _bestToggle.title = LanguageManager.Get("GoldEquipUI_42");

        UpdataProText();
    }
    //是否绝品

    public bool IsBest()
    {
        return _bestToggle.selected;
    }

    void OnClickToggle(EventContext context)
    {
        // Turning the toggle on is undone if one star item is not owned. Every change, including
        // turning it off, is broadcast.
        if (_bestToggle.selected)
        {
            if(!Singleton<ItemModel>.Instance.CheckItemCount(_evolutionMeta.StarItemID, 1, true))
            {
                _bestToggle.selected = false;
            }
        }
        
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GoldEquipBestSelChange, null);
    }

    void OnClickAdd(EventContext context)
    {
        // Each press adds one material, provided the next count is still owned.
        if(_selPro == _evolutionMeta.MaxMatNum)
        {
            //达到最大了
            return;
        }

        if(!Singleton<ItemModel>.Instance.CheckItemCount(_evolutionMeta.MatID, _selPro+1,false))
        {
           
            return;
        }

        _selPro++;

        UpdataProText();

    }

    void OnClickSub(EventContext context)
    {
        if (_selPro == 0)
        {
            //达到最小了
            return;
        }
      
        _selPro--;

        UpdataProText();
    }

    public void UpdataProText()
    {
        // Each extra material is shown as 5 percent. A base probability of 30 with 2 materials
        // reads "30%+（10%）".
        if (_selPro > 0)
        {
            _pro.text = string.Format(_proStr, string.Format("{0}%+（{1}%）", _evolutionMeta.EvolutionProbability, 5 * _selPro));
        }
        else
        {
            _pro.text = string.Format(_proStr, string.Format("{0}%", _evolutionMeta.EvolutionProbability));
        }

        _addnum.text = _selPro.ToString();
        // The material item icon shows MatID with the selected count.
        _proItem.SetData(_evolutionMeta.MatID, _selPro,false, true,true);
    }
    void OnClickSend(EventContext context)
    {
        // _cost stays null until SetData has run with a nonzero position.
        if (_cost == null)
        {
            return;
        }

        for (int i = 0; i < _cost.Count; i++)
        {
            var cost = _cost[i];
            // Any cost the player cannot cover stops the send here.
            if (!Singleton<ItemModel>.Instance.CheckItemCount(cost.itemId, cost.itemCount))
            {
                return;
            }
        }

        // With best selected and fewer than MaxMatNum materials, there are two confirmations when
        // the awaken star equals MaxStar and three otherwise. Every other path has a single
        // confirmation.
        if (IsBest())
        {
            if (!Singleton<ItemModel>.Instance.CheckItemCount(_bestItem.GetItemMeta().ItemIdx, 1))
            {
                // If the star item is gone, the toggle is cleared and broadcast so the view
                // redraws, and nothing is sent.
                _bestToggle.selected = false;
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GoldEquipBestSelChange, null);
                return;
            }

            if (_selPro < _evolutionMeta.MaxMatNum)
            {
                ItemPropertyData itemPropertyData = Singleton<GoldEquipModel>.Instance.GetEquipDataByPos(_pos);
                // The awaken row id combines the hero's job, the grade, the current awaken star
                // and the position through ConvertId.
                int id = GoldEquipAwakenDao.ConvertId(
                    (int)Singleton<HeroModel>.Instance.GetJob(), _grade,
                    itemPropertyData.GetAwakenStar(), _pos);

                var meta = (GoldEquipAwakenMeta)Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAwakenDB, id);

                if (itemPropertyData.GetAwakenStar() == meta.MaxStar)
                {
                    Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("GoldEquipUI_46"),
                        () =>
                        {
                            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("GoldEquipUI_40"),
                                () =>
                                {
                                    // The lambdas read _pos, _selPro and the toggle when the final
                                    // dialog is confirmed, not when send was clicked.
                                    Singleton<GoldEquipModule>.Instance.SendGoldEquipUnlockSlot(_pos, _selPro,
                                        _bestToggle.selected);
                                },
                                null);
                        }, null);
                }
                else
                {
                    Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("GoldEquipUI_47"),
                        () =>
                        {
                            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("GoldEquipUI_46"),
                                () =>
                                {
                                    Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("GoldEquipUI_40"),
                                        () =>
                                        {
                                            Singleton<GoldEquipModule>.Instance.SendGoldEquipUnlockSlot(_pos, _selPro,
                                                _bestToggle.selected);
                                        },
                                        null);
                                }, null);
                        }, null);
                }
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("GoldEquipUI_40"),
                    () =>
                    {
                        Singleton<GoldEquipModule>.Instance.SendGoldEquipUnlockSlot(_pos, _selPro,
                            _bestToggle.selected);
                    },
                    null);
            }
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("GoldEquipUI_40"),
                () =>
                {
                    Singleton<GoldEquipModule>.Instance.SendGoldEquipUnlockSlot(_pos, _selPro,
                        _bestToggle.selected);
                },
                null);
        }
    }

    void OnCostItemRenderer(int index, GObject item)
    {
        // Each list cell is a CommonItemCostCom filled from the matching _cost entry.
        var convert = item as CommonItemCostCom;
        convert.SetData(_cost[index]);
    }
}
