/*
 * Lays out prize items in two columns. Item widgets are kept in a pool that grows but never
 * shrinks. With an odd count, the first item sits alone in the top row and the rest fill pairs of
 * rows below. Each shown item is filled from its ItemInfo and set to show a tip when clicked.
 */
using FairyGUI;
using FairyGUI.Utils;
using System.Collections.Generic;

public class CommonPrizeCom : GComponent
{
    public const string URL = "ui://Common/CommonPrizeCom";

    private int _singleX = 100;
    private int _posX1 = 25;
    private int _posX2 = 170;
    private int _baseY = 40;
    private int _spaceY = 140;
    /// <summary>
    /// Pool of item widgets; only the first _itemInfos.Count are visible after UpdateList.
    /// </summary>
    private List<CommonItemCom> _itemList = new List<CommonItemCom>();
    private List<ItemInfo> _itemInfos = new List<ItemInfo>();

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
    }

    public void SetData(List<ItemInfo> datas)
    {
        // The list is stored as given; call SetData again to refresh after changing it.
        _itemInfos = datas;
        UpdateList();
    }

    private void UpdateList()
    {
        // Hide everything first so pooled items beyond the new count stay hidden.
        for (int i = 0; i < _itemList.Count; i++)
        {
            _itemList[i].visible = false;
        }
        CommonItemCom itemCom = null;
        int count = _itemInfos.Count;
        // With an odd count the first item takes a row of its own and shifts every later item down
        // one row.
        bool isSingle = count % 2 != 0;
        for (int i = 0; i < count; i++)
        {
            if (i < _itemList.Count)
            {
                itemCom = _itemList[i];
                itemCom.visible = true;
            }
            else
            {
                // The pool grows here when there are more items than widgets; extra widgets are
                // later hidden, not removed.
                itemCom = UIPackage.CreateObject("Common", "CommonItemCom").asCom as CommonItemCom;
                AddChild(itemCom);
                _itemList.Add(itemCom);
            }
            itemCom.SetData(_itemInfos[i].itemId, _itemInfos[i].itemCount);
            itemCom.AddClickShowTip();
            // For 3 items: item 0 goes to (100, 40), item 1 to (170, 180) and item 2 to (25, 180).
            if (i == 0 && isSingle)
            {
                itemCom.x = _singleX;
                itemCom.y = _baseY;
            }
            else
            {
                // Even indices go to the left column at _posX1 and odd indices to the right at
                // _posX2. For 4 items this gives rows (25, 170) at y 40 and (25, 170) at y 180.
                if ((i + 1) % 2 != 0)
                { 
                    itemCom.x = _posX1;
                }
                else
                {
                    itemCom.x = _posX2;
                }
                int yCount;
                if (isSingle)
                {
                    // Index i + 1 here accounts for the lone first row; for example, i = 2 gives
                    // row 1.
                    yCount = (int)System.Math.Floor((i + 1) / 2.0f);
                }
                else
                {
                    yCount = (int)System.Math.Floor(i / 2.0f);
                }
                itemCom.y = _baseY + yCount * _spaceY;
            }
        }
    }
}
