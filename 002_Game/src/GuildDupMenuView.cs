/*
 * Drives a dungeon command menu whose ctShowType controller switches between collapsed (0), a
 * quick-call list (1) and a direction-message list (2), with a mask button closing any open list.
 * Quick calls come from challenger language keys, territory commands for the player's war side, or
 * the current dungeon's assist config. Sending a call is throttled to once per five seconds and
 * routed by map context. Direction messages are requested on show and re-read from
 * GuildDungeonModel whenever the GuildDupDirectList event fires. _callContent is cleared on hide
 * so UpdateUI reloads it on the next show.
 */
using FairyGUI;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;



	/// <summary>
	/// 工会副本菜单
	/// </summary>
	public class GuildDupMenuView : UIViewBase
	{
		private Controller _ctShowType;
		/// <summary>
		/// 0 means no authority, 1 means manager and 2 means challenger map, as set in UpdateUI.
		/// </summary>
		private Controller _ctIsManager;
		private GComponent _comIndicate;
        private GButton _btnCommand;
        private GButton _btnIndicate;
        private GList _listCall;
        private Controller _ctEmpty;
        private GList _listIndicate;
        private GButton _btnMask;
        private List<string> _callContent = new List<string>();

        /// <summary>
        /// Holds the Time.time of the last sent quick call and is compared against a five-second
        /// gap.
        /// </summary>
        private float _lastCllTime;

        /// <summary>
        /// Replaced by the model's list in UpdateIndicateShow, and IndicateItemRender indexes into
        /// it.
        /// </summary>
        private List<NetCmd.DupDirectInfo> _directInfo = new List<NetCmd.DupDirectInfo>();

        public override void OnCreate(object obj = null)
		{
			_ctShowType = view.GetController("ctShowType");
			_ctIsManager = view.GetController("ctIsManager");
			_comIndicate = view.GetChild("comIndicate").asCom;
            _btnIndicate = view.GetChild("btnIndicate").asButton;
            _btnCommand = view.GetChild("btnCommand").asButton;
            _listCall = view.GetChild("listCall").asList;

            _ctEmpty = _comIndicate.GetController("ctEmpty");
            _listIndicate = _comIndicate.GetChild("listIndicate").asList;

            _listIndicate.itemRenderer = IndicateItemRender;
            _listCall.itemRenderer = CallItemRender;
            _listCall.onClickItem.Set(OnClickCallItem);

            _ctShowType.onChanged.Set(OnShowTypeChange);
            _btnCommand.onClick.Set(OnClickCommand);

            _btnMask = view.GetChild("btnMask").asButton;
            _btnMask.onClick.Set(OnClickMask);
            // Stays hidden until ctShowType enters state 1 or 2.
            _btnMask.visible = false;
        }

        private void OnClickMask(EventContext context)
        {
            // Tapping the mask collapses the menu back to state 0.
            _ctShowType.selectedIndex = 0;
        }

        private void CallItemRender(int index, GObject item)
        {
            // The row index is stored in data so OnClickCallItem can find the matching content.
            var _data = _callContent[index];
            (item as GButton).title = _data;
            (item as GButton).data = index;
        }

        private void IndicateItemRender(int index, GObject item)
        {
            var _item = item as GButton;
            var _data = _directInfo[index];
            var _btnGo = _item.GetChild("btnGo").asButton;
            // Only DirectType 2 shows the go button, but in every case the title ends up as the
            // bracketed timestamp followed by the content.
            if (_data.DirectType == 2)
            {
                _btnGo.visible = true;
            }
            else
            {
                _btnGo.visible = false;
                _item.title = _data.DirectContent;
            }
            _item.title = "【" + TimeManager.Instance.ConvertStampToDateStr(_data.DirectTime) + "】" + _data.DirectContent;
            // Set replaces the previous handler, so a reused list item does not stack click
            // handlers.
            _btnGo.onClick.Set(() =>
            {
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.MapView, 0, false, null, true, false, null);
            });
        }

        private void OnClickCallItem(EventContext context)
        {
            // For example, if the last call was at 10.0 and the click comes at 12.3, disTime is
            // 2.3 and the tip shows 5 - floor(2.3) = 3.
            var disTime = Time.time - _lastCllTime;
            if (disTime < 5)
            {
                ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("GuildDungeon_39", 5 - Mathf.Floor(disTime)));
                return;
            }
            _lastCllTime = Time.time;

            // Reads back the index stored by CallItemRender.
            var _index = (int)((context.data as GButton).data);
            var _content = _callContent[_index];
            if (MapModel.Instance.IsChallengerMap())
            {
                // On a challenger map the third quick call (index 2) appends the hero's position,
                // and every call goes to team chat.
                if (_index == 2)
                {
                    var pos = CharManager.Instance.GetHeroAgent().GetPos();
                    // Builds "mapCode,x,y,z" from the hero position with each coordinate truncated
                    // to an integer.
                    var posStr = $"{MapModel.Instance.mapCode},{(int)pos.x},{(int)pos.y},{(int)pos.z}";
                    _content += LanguageManager.GetFormat("ChatView_4", posStr, MapModel.Instance.mapmeta.MapName, (int)pos.x, (int)pos.y);
                }
                ChatModule.Instance.SendChatMsg(ChatType.Team, _content);
            }
            else if (TerritoryModel.Instance.IsInTerriWar())
            {
                GuildDungeonModule.Instance.SendAddCallNew(_content);
            }
            else
            {
                GuildDungeonModule.Instance.SendAddCall(_content);
            }
            // Collapses the menu after any call that passed the throttle.
            _ctShowType.selectedIndex = 0;
        }

        private void OnClickCommand(EventContext context)
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.MapView, 0, true, true, true);
        }

        private void OnShowTypeChange(EventContext context)
        {
            // State 1 fills the call list. State 2 first clears the model's new-message count,
            // then redraws the direction list and badge.
            if (_ctShowType.selectedIndex == 1)
            {
                UpdateCallList();
            }
            else if (_ctShowType.selectedIndex == 2)
            {
                GuildDungeonModel.Instance.ClearNewDirect();
                UpdateIndicateShow();
                UpdateIndicateList();
            }
            // The mask is visible only while one of the two lists is open.
            _btnMask.visible = _ctShowType.selectedIndex == 1 || _ctShowType.selectedIndex == 2;
        }

        public override void OnShow(object obj = null)
        {
            // Sends the request without waiting for the reply, so UpdateIndicateShow first runs on
            // current model data and again when GuildDupDirectList fires.
            if (TerritoryModel.Instance.IsInTerriWar())
            {
                GuildDungeonModule.Instance.SendReqDirectListNew();
            }
            else
            {
                GuildDungeonModule.Instance.SendReqDirectList();
            }
            UpdateUI();
            UpdateIndicateShow();
        }

        private void UpdateUI(object obj = null)
        {
            // Challenger maps reload ChallengerQuick_1 to ChallengerQuick_4 each time and skip the
            // authority check.
            if (MapModel.Instance.IsChallengerMap())
            {
                _callContent.Clear();
                for (int i = 1; i < 5; i++)
                {
                    _callContent.Add(LanguageManager.Get("ChallengerQuick_" + i));
                }
                _ctIsManager.selectedIndex = 2;
                return;
            }
            bool IsManager = GuildDungeonModel.Instance.IsHaveAuthority();
            _ctIsManager.selectedIndex = IsManager ? 1 : 0;
            // Loads commands only for managers and only when the list is empty, which after OnHide
            // means once per showing.
            if (IsManager && _callContent.Count <= 0)
            {
                if (TerritoryModel.Instance.IsInTerriWar())
                {
                    uint terriId = TerritoryModel.Instance.TerriWarInfo.terriId;
                    long key = TerritoryDao.ConvertKey(SeasonModel.Instance.GetCurSeason(), (int)terriId);
                    TerritoryMeta territoryMeta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryDB, key, true) as TerritoryMeta;
                    EnumIdentity identity = TerritoryModel.Instance.GetTerriWarIdentity((int)terriId);
                    if (identity == EnumIdentity.Attacker)
                    {
                        // Commands are stored as one "|"-separated string, so "A|B|C" becomes
                        // three list rows.
                        _callContent = territoryMeta.AttackQuickCommand.Split("|").ToList();
                    }
                    else if (identity == EnumIdentity.Defender)
                    {
                        _callContent = territoryMeta.DefendQuickCommand.Split("|").ToList();
                    }
                }
                else
                {
                    // The assist config is looked up by the current dungeon id; if it is missing,
                    // the list stays empty.
                    var meta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateAssistDB, DungeonModel.Instance.curDungeonId, true) as DuplicateAssistMeta;
                    if (meta != null)
                    {
                        _callContent = meta.QuickCommand.Split("|").ToList();
                    }
                }
            }
        }

        private void UpdateCallList()
        {
            // Setting numItems makes the list call CallItemRender for each command.
            _listCall.numItems = _callContent.Count;
        }

        private void UpdateIndicateList()
        {
        }

        private void UpdateIndicateShow(object obj = null)
        {
            _directInfo = GuildDungeonModel.Instance.GetDirectList();
            // With no messages, it shows the empty state and hides the new-message badge before
            // returning.
            if (_directInfo.Count == 0)
            {
                _ctEmpty.selectedIndex = 1;
                _btnIndicate.GetController("ctNewMsg").selectedIndex = 0;
                return;
            }
            _ctEmpty.selectedIndex = 0;
            _listIndicate.numItems = _directInfo.Count;
            // The badge and count reflect the model's count of new messages, which is cleared when
            // list 2 is opened.
            int newNum = GuildDungeonModel.Instance.GetNewDirectNum();
            _btnIndicate.GetController("ctNewMsg").selectedIndex = newNum > 0 ? 1 : 0;
            (_btnIndicate.GetChild("txtCount").asTextField).text = newNum.ToString();
        }

        public override void OnHide()
        {
            // Clearing the list makes UpdateUI reload commands on the next show.
            if (_callContent.Count > 0)
            {
                _callContent.Clear();
            }
        }

        public override void OnAddUIListener()
        {
            // Membership changes rerun UpdateUI, so authority and commands are reevaluated, and
            // new direction data refreshes the message list.
            AddListener(UIEventType.GuildMyGuildMebChange, UpdateUI);
            AddListener(UIEventType.GuildDupDirectList, UpdateIndicateShow);
        }

        public override void OnRemoveUIListener()
        {
            RemoveListener(UIEventType.GuildMyGuildMebChange, UpdateUI);
            RemoveListener(UIEventType.GuildDupDirectList, UpdateIndicateShow);
        }
    } 
