/*
 * Shows and collects territory income for the guild. OnShow takes an optional territory id: a
 * nonzero id shows that one territory's rewards, and zero or null sums the rewards of every
 * territory from GetMyAllTerriInfo. GetRewards supplies the rewards by reading the season's
 * territory row and scaling its guild and member income by the territory's total time. The levy
 * button sends one Deploy operation carrying the same id and closes the panel.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// 战区征收
/// </summary>
public class MapTerriLevyView : UIPanelBase
{
    private MidMapTerriLevyView _uiMid;
        private CommmonBgCom2 _commmonBgCom;
        private List<ItemInfo> _guildReward = new List<ItemInfo>();
        private List<ItemInfo> _memberReward = new List<ItemInfo>();
        private int _terriId;

        public override void OnCreate(object obj = null)
        {
            _uiMid = new MidMapTerriLevyView(view);

            InitAlphaMaskLayer();
            InitMaskOnClickClose();

            _commmonBgCom = _uiMid.bg as CommmonBgCom2;
            _commmonBgCom.Init(this, "");

            view.Center();
            _uiMid.btnLevy.onClick.Set(OnClickLevy);
        }

        /// <summary>
        /// 点击征收
        /// </summary>
        private void OnClickLevy(EventContext context)
        {
            // EnumTdOptType.Deploy with a territory id collects that territory; with 0 it collects them
            // all.
            if (_terriId != 0)
            {
                //公会上交指定部署的战区收益
                Singleton<TerritoryModule>.Instance.SendTerritoryOpt((int)EnumTdOptType.Deploy, (uint)_terriId, 0);
            }
            else
            {
                //公会上交部署的所有战区收益
                Singleton<TerritoryModule>.Instance.SendTerritoryOpt((int)EnumTdOptType.Deploy, 0, 0);
            }
            Hide();
        }

        public override void OnShow(object obj = null)
        {
            // Resetting first means a show without an argument falls back to collecting everything
            // instead of reusing the previous id.
            _terriId = 0;
            if (obj != null)
            {
                _terriId = (int)obj;
            }

            UpdateUI();
        }

        /// <summary>
        /// 更新界面
        /// </summary>
        private void UpdateUI()
        {
            var curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
            // With no current season only a tip appears and the reward lists are not rebuilt, so
            // they keep what the previous show put in them.
            if (curSeason <= 0)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Season_58");
                return;
            }
            if (_terriId != 0)
            {
                (_guildReward, _memberReward) = GetRewards(curSeason, _terriId);

                _uiMid.txtlevyDes.text = LanguageManager.Get("TerriTory_30");
                _uiMid.txtTip.visible = false;
                _uiMid.btnLevy.title = LanguageManager.Get("TerriTory_38");
            }
            else
            {
                var terriDeployList = Singleton<TerritoryModel>.Instance.GetMyAllTerriInfo();
                _guildReward.Clear();
                _memberReward.Clear();
                // Each territory's lists are appended as they are, so an item earned from two
                // territories appears twice before the MargeItemRewards step below.
                for (int i = 0; i < terriDeployList.Count; i++)
                {
                    (List<ItemInfo> guildReward, List<ItemInfo> memberReward) = GetRewards(curSeason, terriDeployList[i].terrId);
                    if (guildReward.Count > 0)
                    {
                        _guildReward.AddRange(guildReward);
                    }

                    if (memberReward.Count > 0)
                    {
                        _memberReward.AddRange(memberReward);
                    }
                }

                // MargeItemRewards receives the concatenated lists, and its results replace them
                // before display.
                _guildReward = Singleton<ToolManager>.Instance.MargeItemRewards(_guildReward);
                _memberReward = Singleton<ToolManager>.Instance.MargeItemRewards(_memberReward);
                _uiMid.txtlevyDes.text = LanguageManager.GetFormat("TerriTory_31", terriDeployList.Count);
                _uiMid.txtTip.visible = true;
                _uiMid.btnLevy.title = LanguageManager.Get("TerriTory_37");
            }
            Singleton<UIHelper>.Instance.SetItemList(_uiMid.listReward, _guildReward, true);
            Singleton<UIHelper>.Instance.SetItemList(_uiMid.listReward2, _memberReward, true);
        }

        /// <summary>
        /// 获取奖励
        /// </summary>
        private (List<ItemInfo>, List<ItemInfo>) GetRewards(int season, int terriId)
        {
            List<ItemInfo> guildReward = new List<ItemInfo>();
            List<ItemInfo> memberReward = new List<ItemInfo>();

            // Table rows are keyed by season and territory together, so one territory can pay
            // differently in each season.
            var key = TerritoryDao.ConvertKey(season,terriId);
            var terriMeta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryDB, key) as TerritoryMeta;
            if (terriMeta == null)
            {
                return (guildReward, memberReward);
            }

            var time = Singleton<TerritoryModel>.Instance.GetTotalTime(terriId);
            // A territory with zero total time yields two empty lists, just like one with no table
            // row.
            if (time == 0)
            {
                return (guildReward, memberReward);
            }

            // Income strings are split into item entries on "," and into fields on ":".
            guildReward = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(terriMeta.GuildIncome, ",", ":", true);
            memberReward = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(terriMeta.MemberIncome, ",", ":", true);
            for (int i = 0; i < guildReward.Count; i++)
            {
                // Counts scale linearly with time: a count of 5 with time 3 becomes 15.
                guildReward[i].itemCount *= time;
            }

            for (int i = 0; i < memberReward.Count; i++)
            {
                memberReward[i].itemCount *= time;
            }

            return (guildReward, memberReward);
        }
    
}
