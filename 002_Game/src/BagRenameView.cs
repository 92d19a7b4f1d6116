/*
 * Rename dialog: the rename button validates the typed name and, after the player confirms, sends
 * a rename request through CharModule.
 */
using FairyGUI;
using System;

public class BagRenameView : UIPanelBase
    {
        MidBagRenameView _uiMid;

        public override void OnInitUIMid()
        {
            _uiMid  = new MidBagRenameView(view);
        }
        public override void OnCreate(object obj = null)
        {
            InitMaskLayer();
            InitBtnClose(_uiMid.btnClose);
            _uiMid.btnRename.onClick.Set(OnClickBtnRename);
            _uiMid.inputName.onFocusOut.Set(OnInputFinish);
        }

        private void OnInputFinish(EventContext context)
        {
        }

        public override void OnShow(int pageIdx, object obj = null)
        {
            
        }

        public override void OnHide()
        {
            
        }

        /// <summary>
        /// Checks run in order and the first failure returns: at least one rename item, non-empty
        /// text (tip BagRenameView_1), no space character anywhere (sensitive-word tip), then the
        /// sensitive-word checker. This method shows no tip of its own for the item check or the
        /// checker.
        /// </summary>
        private void OnClickBtnRename(object obj)
        {
            if (!Singleton<ItemModel>.Instance.CheckItemCount(Constant.ItemId.Rename, 1))
            {
                return;
            }
            if (_uiMid.inputName.text == "")
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BagRenameView_1"));
                return;
            }
            if (_uiMid.inputName.text.Contains(" "))
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Tip_Sensitive_Word");
                return;
            }
            if (Singleton<SensitiveChecker>.Instance.IsContainsSensitiveWord(_uiMid.inputName.text))
            {
                return;
            }
            // The confirm callback reads inputName.text when the player confirms, not when the
            // button was clicked, so the name sent is whatever the field holds at that moment.
            Singleton<ToolManager>.Instance.ShowCheck("", string.Format(LanguageManager.Get("BagRenameView_2"), _uiMid.inputName.text), () => {
                Singleton<CharModule>.Instance.ReqRename(_uiMid.inputName.text);
            });
        }
    }
