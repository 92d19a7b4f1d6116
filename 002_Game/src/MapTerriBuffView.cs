/*
 * Lists the buffs of a territory resource point and opens a tip for the one clicked. OnShow takes
 * a TerritoryMeta and stores its buff combination ids. Setting numItems then makes the list call
 * the renderer once per index. The renderer stores each combination id on its item, and the click
 * handler reads it back from there.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// 战区资源点增益
/// </summary>
public class MapTerriBuffView : UIPanelBase
{
    private GList _buffList;
        private List<int> _buff = new List<int>();

        public override void OnCreate(object obj = null)
        {
            InitAlphaMaskLayer();
            InitMaskOnClickClose();

            _buffList = view.GetChild("buffList") as GList;
            _buffList.itemRenderer = OnBuffItemRenaderer;
            _buffList.onClickItem.Set(OnClickBuffItem);
        }

        public override void OnShow(object obj = null)
        {
            if (obj == null)
            {
                Hide();
                return;
            }

            TerritoryMeta meta = (TerritoryMeta)obj;
            _buff.Clear();
            // The list now holds what GetTerritoryBuff returns, and its Count sets how many rows
            // render.
            _buff = meta.GetTerritoryBuff();

            _buffList.numItems = _buff.Count;
            ShowPopup();
        }

        /// <summary>
        /// 渲染增益
        /// </summary>
        private void OnBuffItemRenaderer(int index, GObject gObject)
        {
            var item = (GLabel)gObject;
            var buffCombinationId = _buff[index];
            var combinationMeta =
                Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, buffCombinationId) as
                    BuffCombinationMeta;
            // Each row goes from combination id to one buff id through GetBuffIDInGuildChamber,
            // and its name and icon come from that buff, while the row keeps the combination id.
            var buffId = combinationMeta.GetBuffIDInGuildChamber();
            var buffMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffDB, buffId) as BuffMeta;
            item.data = buffCombinationId;
            item.icon = Singleton<ToolManager>.Instance.GetBuffIconUrl(buffMeta.IconId);
            item.title = buffMeta.Name;
        }

        /// <summary>
        /// 点击单个Buff
        /// </summary>
        private void OnClickBuffItem(EventContext context)
        {
            // The tip panel receives the combination id, not the buff id, flagged with isBuff.
            var buffCombinationId = (int)((GLabel)context.data).data;
            GameData data = new GameData();
            data["isBuff"] = true;
            data["buffId"] = buffCombinationId;
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildSkillTipView, 0, false, data);
        }
    
}
