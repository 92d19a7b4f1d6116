/*
 * Panel for using one guild strategy on a territory. OnShow takes a ParamStrategyOpt with strategy
 * and territory ids, then loads the strategy row and the cost row keyed by both ids. It fills in
 * the name, text, cost, state and cooldown. Confirming runs checks in a fixed order: action
 * authority, open weekday and hours, per-type limits, cooldown, then guild score against cost. The
 * first check that fails stops the chain, and the cost check stops without a tip when the cost row
 * is missing. When every check passes a confirm dialog opens, and only its accept sends
 * SendUseTerritoryStrategy with the cost worked out during the checks.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 战区战略操作
/// </summary>
public class MapTerriStrategyOptView : UIPanelBase
{
    private MidMapTerriStrategyOptView _uiMid;
        private ParamStrategyOpt _param;
        private CommonNumberControlCom _numCtrl;
        /// <summary>
        /// Cost row for the current strategy and territory. It is cleared on hide, and while it is
        /// null CheckCostEnough returns false without a tip, so confirming does nothing.
        /// </summary>
        TerritoryStrategyCostMeta _costMeta;
        /// <summary>
        /// Row of the selected strategy; when UpdateUI's query finds nothing, it returns before
        /// touching any text.
        /// </summary>
        TerritoryStrategyMeta _strategyMeta;

        public override void OnInitUIMid()
        {
            _uiMid = new MidMapTerriStrategyOptView(view);
        }

        public override void OnCreate(object obj = null)
        {
            InitMaskLayer();
            InitBtnClose(_uiMid.btnClose);
            InitBackImg(_uiMid.imgBg, "UI/AABigPic/bg_teriStrategy.png");
            
            _uiMid.btnConfirm.onClick.Set(OnClickConfirm);

            // Number control for choosing a custom amount; UpdateUI shows it only for raids and
            // sets its range there.
            _numCtrl = new CommonNumberControlCom(_uiMid.numCtrl, null, true);
        }

        /// <summary>
        /// 点击确定
        /// </summary>
        private void OnClickConfirm()
        {
            //1.玩家权限 
            if (!Singleton<GuildModel>.Instance.IsHaveActAuthority())
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_Strategy_14");
                return;
            }

            //2.时间
            if (!CheckIsInTime())
            {
                return;
            }

            //3.战略类型限制
            if (CheckIsLimitByStrategyType((EnumStrategyType)_param.strategyId))
            {
                return;
            }

            //3.CD
            if (CheckIsInCD())
            {
                return;
            }

            //4. 资源是否足够
            int cost = 0;
            // cost is only meaningful once this returns true, and the dialog callback below
            // captures it.
            if (!CheckCostEnough(out cost))
            {
                return;
            }

            //突袭 轰炸 分享收益 援助防守 拒战
            EnumStrategyType strategyType = (EnumStrategyType)_param.strategyId;
            var tipLanguageId = "";
            // Raid, bombard, share income and help defense use the same message format, and refuse
            // battle has its own; any other type leaves the message empty.
            if (strategyType == EnumStrategyType.Raid)
            {
                tipLanguageId = LanguageManager.GetFormat("TerriTory_Strategy_8", cost, _strategyMeta.StrategyName);
            }
            else if (strategyType == EnumStrategyType.Bombard || strategyType == EnumStrategyType.ShareIncome || strategyType == EnumStrategyType.HelpDefense)
            {
                tipLanguageId = LanguageManager.GetFormat("TerriTory_Strategy_8", cost, _strategyMeta.StrategyName);
            }
            else if (strategyType == EnumStrategyType.RefuseBattle)
            {
                tipLanguageId = LanguageManager.GetFormat("TerriTory_Strategy_26", cost, _strategyMeta.StrategyName);
            }
            
            // The request is sent only from the accept callback of this confirm dialog.
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), tipLanguageId, () =>
            {
                Singleton<TerritoryModule>.Instance.SendUseTerritoryStrategy((uint)_param.terriId, (uint)_param.strategyId, (uint)cost);
            });
        }

        /// <summary>
        ///  按照战略类型，是否是这个类型的第一个
        /// </summary>
        private bool CheckIsLimitByStrategyType(EnumStrategyType strategyType)
        {
            // Help defense is refused while the territory's AttackerId is 0. It is also refused
            // when a record for this strategy already exists (lookup with false); every other type
            // passes this check.
            if (strategyType == EnumStrategyType.HelpDefense )
            {
                if (Singleton<TerritoryModel>.Instance.GetTerriInfoByTerriId(_param.terriId).AttackerId== 0)
                {
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_Strategy_28");
                    return true;
                }
                if (Singleton<TerritoryModel>.Instance.GetTerriStrategyInfo(_param.terriId,_param.strategyId, false) !=null)
                {
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_Strategy_29");
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 检查是否在指定时间
        /// </summary>
        private bool CheckIsInTime()
        {
            int curDay = Singleton<TimeManager>.Instance.GetCurWeekDay();
            // OpenHour must hold at least a start and an end separated by a comma, and both go to
            // JudgeInTime2.
            var openHours = _strategyMeta.OpenHour.Split(",");
            // The weekday test is a substring match on the raw OpenWeekday text, so day 3 against
            // "1,3,5" passes.
            if (_strategyMeta.OpenWeekday.Contains(curDay.ToString()) && 
                Singleton<TimeManager>.Instance.JudgeInTime2(openHours[0],openHours[1]))
            {
                //战区战当天不允许使用
                if (_strategyMeta.StrategyId == 1 && Singleton<TerritoryModel>.Instance.IsTerriWarOpenOnToday())
                {
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_Strategy_19");
                    return false;
                }

                return true;
            }

            // Outside the window, the tip names every open weekday joined with "、", then the hours
            // and the strategy name.
            var openWeekdays = _strategyMeta.OpenWeekday.Split(",");
            List<string> openWeekdaysStr = new List<string>();
            for (int i = 0; i < openWeekdays.Length; i++)
            {
                var curWeekDayStr = Singleton<TimeManager>.Instance.GetWeekDayStr(int.Parse(openWeekdays[i]));
                openWeekdaysStr.Add(curWeekDayStr);
            }

            var tip = LanguageManager.GetFormat("TerriTory_Strategy_15",string.Join("、", openWeekdaysStr),
                openHours[0],openHours[1],_strategyMeta.StrategyName);
            Singleton<ToolManager>.Instance.ShowLineTip(tip);
            return false;
        }

        /// <summary>
        /// 是否CD冷却中
        /// </summary>
        private bool CheckIsInCD()
        {
            var endTime =  Singleton<GuildModel>.Instance.GetStrategyCDTime((EnumStrategyType)_param.strategyId);
            // The cooldown is active while the stored end time is still ahead of server time: an
            // end of 1000 with now at 940 leaves 60 seconds.
            if (endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
            {
                var tip = LanguageManager.GetFormat("TerriTory_Strategy_16",_strategyMeta.StrategyName,Singleton<TimeManager>.Instance.GetCountdownTime2(endTime, false));
                Singleton<ToolManager>.Instance.ShowLineTip(tip);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 检查是否足够
        /// </summary>
        private bool CheckCostEnough(out int cost)
        {
            int stragetyId = _param.strategyId;
            cost = 0;
            if (_costMeta == null)
            {
                return false;
            }

            // The table cost is the default, and strategy id 1 replaces it with the amount chosen
            // on the number control.
            cost = _costMeta.CostOklaScore;
            if (stragetyId == 1)
            {
                cost = _numCtrl.value;
            }

            // The cost is checked against the guild score, so a score of 400 with a cost of 500
            // fails with a tip.
            if (Singleton<GuildModel>.Instance.GetGuildAoKeLaScore() < cost)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_Strategy_17");
                return false;
            }

            return true;
        }

        public override void OnShow(object obj = null)
        {
            // A show without an argument keeps the previous _param and only reloads the cost row
            // that OnHide cleared; the texts are not refreshed.
            if (obj == null)
            {
                if (_costMeta == null)
                {
                    _costMeta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryStrategyCostDB, TerritoryStrategyCostDao.ConvertId(_param.strategyId, _param.terriId)) as TerritoryStrategyCostMeta;
                }
                return;
            }

            _param = (ParamStrategyOpt)obj;
            UpdateUI();
        }

        private void UpdateUI()
        {
            _strategyMeta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryStrategyDB, _param.strategyId) as TerritoryStrategyMeta;
            if (_strategyMeta == null)
            {
                return;
            }

            _uiMid.txtName.text = _strategyMeta.StrategyName;
            _uiMid.txtContent.text = _strategyMeta.StrategyText;

            var strategyCostId = TerritoryStrategyCostDao.ConvertId(_param.strategyId, _param.terriId);
            _costMeta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryStrategyCostDB, strategyCostId) as TerritoryStrategyCostMeta;
            if (_costMeta == null) return;

            EnumStrategyType strategyType = (EnumStrategyType)_param.strategyId;

            _uiMid.numCtrl.visible = strategyType == EnumStrategyType.Raid;
            // Page 1 of ctState means this strategy already has a record on the territory (lookup
            // with true), and page 0 means it does not.
            bool hasSelect = Singleton<TerritoryModel>.Instance.GetTerriStrategyInfo(_param.terriId, _param.strategyId, true) != null;
            _uiMid.ctState.selectedIndex = hasSelect ? 1 : 0;

            if (strategyType == EnumStrategyType.Raid) //突袭
            {
                _uiMid.txtCost.text = LanguageManager.GetFormat("TerriTory_Strategy_2", _costMeta.CostOklaScore);
                // The upper bound is the larger of guild score and table cost, so it is never
                // below the cost: a score of 300 with a cost of 500 gives 500.
                var max = System.Math.Max((int)Singleton<GuildModel>.Instance.GetGuildAoKeLaScore(), _costMeta.CostOklaScore);
                _numCtrl.SetRange(max, _costMeta.CostOklaScore, _costMeta.CostOklaScore);
                _numCtrl.SetInputLength(10);

                if (hasSelect)
                {
                    _uiMid.txtTip.text = LanguageManager.Get("TerriTory_Strategy_5");
                }
            }
            else if (strategyType == EnumStrategyType.Bombard) //轰炸
            {
                _uiMid.txtCost.text = LanguageManager.GetFormat("TerriTory_Strategy_3", _costMeta.CostOklaScore);
                if (hasSelect)
                {
                    _uiMid.txtTip.text = LanguageManager.Get("TerriTory_Strategy_6");
                }
            }
            else if (strategyType == EnumStrategyType.ShareIncome) //分享收益
            {
                _uiMid.txtCost.text = LanguageManager.GetFormat("TerriTory_Strategy_4", _costMeta.CostOklaScore);
                if (hasSelect)
                {
                    _uiMid.txtTip.text = LanguageManager.Get("TerriTory_Strategy_7");
                }
            }
            else if (strategyType == EnumStrategyType.RefuseBattle) //拒战
            {
                _uiMid.txtCost.text = LanguageManager.GetFormat("TerriTory_Strategy_24", _costMeta.CostOklaScore);
                if (hasSelect)
                {
                    _uiMid.txtTip.text = LanguageManager.GetFormat("TerriTory_Strategy_25", _strategyMeta.StrategyName);
                }
            }
            else if (strategyType == EnumStrategyType.HelpDefense) //援助防守
            {
                _uiMid.txtCost.text = LanguageManager.GetFormat("TerriTory_Strategy_33", _costMeta.CostOklaScore);
                if (hasSelect)
                {
                    _uiMid.txtTip.text = LanguageManager.GetFormat("TerriTory_Strategy_25", _strategyMeta.StrategyName);
                }
            }

            var endTime =  Singleton<GuildModel>.Instance.GetStrategyCDTime(strategyType);
            // This is the same cooldown test as CheckIsInCD, shown here as a countdown or, when
            // over, the ready text.
            if (endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
            {
                _uiMid.txtCD.text = LanguageManager.GetFormat("TerriTory_Strategy_1",Singleton<TimeManager>.Instance.GetCountdownTime(endTime, false, false));
            }
            else
            {
                _uiMid.txtCD.text = LanguageManager.Get("TerriTory_Strategy_13");
            }
        }

        public override void OnHide()
        {
            // Clearing the row means a show without an argument reloads it for the stored ids.
            _costMeta = null;
        }
    
}
