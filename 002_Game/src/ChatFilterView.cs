/*
 * Lets the player choose which war-message scene types and which territories are shielded in chat.
 * One list shows four fixed scene types; the other shows the current season's territories. A
 * selected button means the messages are shown, and a click stores the opposite as the shield
 * flag. Map buttons are enabled only while war type 18 is not shielded, so toggling type 18
 * redraws the map list.
 */
using FairyGUI;
using System.Collections.Generic;

public class ChatFilterView : UIPanelBase
{
    private MidChatFilterView _uiMid;

    /// <summary>
    /// The order here matches the WarChatType_0 to WarChatType_3 title keys by index.
    /// </summary>
    private EnumSceneType[] _warMsgType =
        new EnumSceneType[4]
        {
            EnumSceneType.MVPMap, EnumSceneType.Normal, EnumSceneType.TerritoryWar, EnumSceneType.YourGuilds
        };

    private CommmonBgCom3 _bgCom;

    private List<TerritoryMeta> _territoryMetaList = new List<TerritoryMeta>();

    public override void OnInitUIMid()
    {
        _uiMid = new MidChatFilterView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitAlphaMaskLayer();
        _bgCom = _uiMid.viewBg as CommmonBgCom3;
        _bgCom.Init(this, "");
        _uiMid.listType.itemRenderer = OnItemRender;
        _uiMid.listType.onClickItem.Add(OnClickItem);

        _uiMid.listMap.itemRenderer = OnItemRenderMap;
        _uiMid.listMap.onClickItem.Add(OnClickItemMap);
    }

    private void OnItemRenderMap(int index, GObject item)
    {
        GButton btn = item as GButton;
        TerritoryMeta meta = _territoryMetaList[index];
        btn.data = meta.TerritoryId;
        btn.title = meta.TerritoryName;
        btn.selected = !Singleton<ChatModel>.Instance.IsShieldTerri(meta.TerritoryId);
        // Every territory button is disabled while war type 18 is shielded.
        btn.enabled = !Singleton<ChatModel>.Instance.IsShieldWarType(18);
    }

    private void OnClickItemMap(EventContext context)
    {
        GButton btn = context.data as GButton;

        int type = (int) btn.data;

        // After a click, a selected button clears the shield and an unselected one sets it.
        Singleton<ChatModel>.Instance.SetShieldTerri(type, btn.selected ? false : true);
    }

    private void OnItemRender(int index, GObject item)
    {
        GButton btn = item as GButton;

        int type = (int) _warMsgType[index];
        btn.data = type;
        btn.title = LanguageManager.Get($"WarChatType_{index}");
        btn.selected = !Singleton<ChatModel>.Instance.IsShieldWarType(type);
    }

    private void OnClickItem(EventContext context)
    {
        GButton btn = context.data as GButton;

        int type = (int) btn.data;

        Singleton<ChatModel>.Instance.SetShieldWarType(type, btn.selected ? false : true);

        // The map list is redrawn so each territory button's enabled state follows the new type 18
        // setting.
        if (type == 18)
        {
            UpdateMapFilter();
        }
    }

    public override void OnShow(object obj)
    {
        // Setting these counts makes both lists call their renderers again, so each button
        // reflects the current shield flags.
        _uiMid.listType.numItems = _warMsgType.Length;

        int seasonId = Singleton<SeasonModel>.Instance.GetCurSeason();

        TerritoryDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.TerritoryDB) as TerritoryDao;

        this._territoryMetaList = dao.QueryAllBySeason(seasonId);

        _uiMid.listMap.numItems = _territoryMetaList.Count;
    }

    private void UpdateMapFilter()
    {
        _uiMid.listMap.numItems = _territoryMetaList.Count;
    }


    public override void OnHide()
    {
    }

    public override void OnClickMask()
    {
        Hide();
    }
}
