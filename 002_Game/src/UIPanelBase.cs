/*
 * Base class for full panels built on UIViewBase. It adds optional tabbed sub-pages, background
 * image loaders, a money bar, a close button, a full-screen mask and scale-and-fade open/close
 * tweens. Show runs the base visibility step, starts the open tween, refreshes every tab and opens
 * the requested page, then assigns background URLs and registers with UIUnloadManager. Hide either
 * plays the close tween, whose completion calls HideWithoutAni, or calls HideWithoutAni at once;
 * that method clears backgrounds, hides the current page and asks UIMgr to close the panel.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using SDK;
using UnityEngine;

public class UIPanelBase : UIViewBase
{
	private UIPanelState _panelState;

	public Action showCallback;

	public Controller ctPage;

	public Dictionary<int, UISubViewBase> dictPage = new Dictionary<int, UISubViewBase>();

	public CommonMoneyBarCom moneyBar;

	public Dictionary<GLoader, string> dictImgBgs = new Dictionary<GLoader, string>();

	public GButton btnClose;

	/// <summary>
	/// Holds the running open or close tween; its userData string names which one it is, and null
	/// means no animation is live.
	/// </summary>
	private GTweener _twOpenClose;

	public UIPanelType panelType { get; set; }

	public UIPanelState panelState
	{
		get
		{
			return _panelState;
		}
		set
		{
			if (value != _panelState)
			{
				_panelState = value;
			}
		}
	}

	public int curPageIdx { get; set; }

	public UIPanelBase lastUICtrl { get; set; }

	private GComponent _maskLayer { get; set; }

	public void Init(UIPanelType uType)
	{
		panelType = uType;
		panelState = UIPanelState.Loading;
	}

	public override void Awake(GComponent _view, UIViewBase _parent = null, object obj = null)
	{
		base.Awake(_view, _parent, obj);
		// Scaling about the centre needs a centred pivot, so this is done only for panel types
		// that enable the open/close animation.
		if (panelType.aniOpenClose)
		{
			view.pivot = new Vector2(0.5f, 0.5f);
			view.Center();
		}
	}

	public void InitPageController(Controller _ctPage)
	{
		ctPage = _ctPage;
		ctPage.onChanged.Add(OnPageChange);
	}

	public virtual void OnPageChange(EventContext context)
	{
		// If the newly selected tab's function is closed (its button hidden), the controller is
		// set back to the previous page and nothing else changes.
		if (!dictPage[ctPage.selectedIndex].IsFunOpen())
		{
			ctPage.SetSelectedIndex(curPageIdx);
			return;
		}
		// The old page must be hidden using curPageIdx before that field is overwritten.
		dictPage[curPageIdx].Hide();
		curPageIdx = ctPage.selectedIndex;
		dictPage[curPageIdx].Show();
	}

	public override void Show(int pageIdx = 0, object obj = null)
	{
		base.Show(pageIdx, obj);
		PlayOpenAni();
		// Tabs are refreshed first because IsFunOpen reads the visibility that UpdateTabState just
		// set; pageIdx must be a key of dictPage, or the indexer throws.
		if (dictPage.Count > 0)
		{
			foreach (KeyValuePair<int, UISubViewBase> item in dictPage)
			{
				item.Value.UpdateTabState();
			}
			if (!dictPage[pageIdx].IsFunOpen())
			{
				// A closed requested page hides the whole panel instead of falling back to another
				// page.
				Hide();
				return;
			}
			curPageIdx = pageIdx;
			dictPage[pageIdx].Show(0, obj);
			ctPage.SetSelectedIndex(curPageIdx);
		}
		foreach (KeyValuePair<GLoader, string> dictImgBg in dictImgBgs)
		{
			// URLs are set on every Show and cleared in HideWithoutAni, so the loaders hold
			// content only while the panel is shown.
			dictImgBg.Key.url = dictImgBg.Value;
		}
		if (moneyBar != null)
		{
			moneyBar.OnEnable();
		}
		UIUnloadManager.Register(panelType.pkgName, panelType.name);
	}

	private void PlayOpenAni()
	{
		if (!panelType.aniOpenClose)
		{
			return;
		}
		// A new open tween starts unless one is already running, and a running close tween is
		// killed first. The tween restarts at 0.3 and reaches 1 over 0.3 seconds with cubic
		// ease-out, and the first value is applied immediately.
		if (_twOpenClose == null || (string)_twOpenClose.userData != "PlayOpenAni")
		{
			KillTwOpenClose();
			_twOpenClose = GTween.To(0.3f, 1f, 0.3f);
			_twOpenClose.SetUserData("PlayOpenAni");
			_twOpenClose.SetEase(EaseType.CubicOut);
			_twOpenClose.OnUpdate(OnUpdateTweenerOpenClose);
			_twOpenClose.OnComplete(OnCompleteTweenerOpenClose);
			OnUpdateTweenerOpenClose();
		}
	}

	private void OnUpdateTweenerOpenClose()
	{
		if (visible)
		{
			float tweenValue = (float)_twOpenClose.value.d;
			// Scale is UIMgr's UI scale multiplied by the tween value, so at value 0.3 the panel
			// draws at 30 percent of that scale and 30 percent opacity.
			view.scale = MonoSingleton<UIMgr>.Instance.GetUIScale() * tweenValue;
			view.alpha = tweenValue;
		}
	}

	private void OnCompleteTweenerOpenClose()
	{
		KillTwOpenClose();
	}

	private void KillTwOpenClose()
	{
		if (_twOpenClose != null)
		{
			_twOpenClose.Kill(complete: false);
			_twOpenClose = null;
		}
	}

	private void PlayCloseAni()
	{
		if (!panelType.aniOpenClose)
		{
			return;
		}
		// The close tween runs from 1 to 0.3 with cubic ease-in, and its completion calls
		// HideWithoutAni, so the actual hide and ClosePanel happen only after the animation ends.
		if (_twOpenClose == null || (string)_twOpenClose.userData != "PlayCloseAni")
		{
			KillTwOpenClose();
			_twOpenClose = GTween.To(1f, 0.3f, 0.3f);
			_twOpenClose.SetUserData("PlayCloseAni");
			_twOpenClose.SetEase(EaseType.CubicIn);
			_twOpenClose.OnUpdate(delegate()
			{
				if (visible)
				{
					float tweenValue = (float)_twOpenClose.value.d;
					view.scale = MonoSingleton<UIMgr>.Instance.GetUIScale() * tweenValue;
					view.alpha = tweenValue;
				}
			});
			_twOpenClose.OnComplete(HideWithoutAni);
		}
	}

	public bool IsPlayAniEnd()
	{
		// Both tweens end by setting the field to null, through KillTwOpenClose directly or
		// through HideWithoutAni.
		return _twOpenClose == null;
	}

	public override void OnShow(int pageIdx, object obj = null)
	{
		base.OnShow(pageIdx, obj);
	}

	public virtual void OnUpdate()
	{
	}

	public override void Hide()
	{
		// The animation is skipped, and the panel closed at once, when UIMgr.CheckNextUI returns
		// true for this panel.
		if (panelType.aniOpenClose && !MonoSingleton<UIMgr>.Instance.CheckNextUI(this))
		{
			PlayCloseAni();
		}
		else
		{
			HideWithoutAni();
		}
		// UIUnloadManager is told immediately, even while the close tween plays, so the unload
		// delay counts from this call.
		UIUnloadManager.HideUI(panelType.name);
	}

	public void HideWithoutAni()
	{
		KillTwOpenClose();
		if (moneyBar != null)
		{
			moneyBar.OnDisable();
		}
		foreach (KeyValuePair<GLoader, string> dictImgBg in dictImgBgs)
		{
			dictImgBg.Key.url = string.Empty;
		}
		if (dictPage.Count > 0 && dictPage.ContainsKey(curPageIdx))
		{
			dictPage[curPageIdx].Hide();
		}
		base.Hide();
		MonoSingleton<UIMgr>.Instance.ClosePanel(this);
	}

	public void HideNoBack()
	{
		// The back list is cleared before closing; HideWithoutAni does not notify UIUnloadManager,
		// so that notice is sent here.
		MonoSingleton<UIMgr>.Instance.ClearBackUI();
		HideWithoutAni();
		UIUnloadManager.HideUI(panelType.name);
	}

	public override void Destroy()
	{
		base.Destroy();
		if (view != null)
		{
			view.RemoveFromParent();
			view.Dispose();
			view = null;
		}
		// Only a Loaded panel moves to NeedDestroy; any other state is left unchanged.
		if (panelState == UIPanelState.Loaded)
		{
			panelState = UIPanelState.NeedDestroy;
		}
	}

	public override void OnDestroy()
	{
		foreach (UISubViewBase value in dictPage.Values)
		{
			value.OnDestroy();
		}
		base.OnDestroy();
	}

	public virtual void OnClickMask()
	{
	}

	protected void InitMaskLayer()
	{
		InitMaskLayer(new Color(0f, 0f, 0f, 0.9f));
	}

	protected void InitAlphaMaskLayer()
	{
		InitMaskLayer(new Color(0f, 0f, 0f, 0f));
	}

	private void InitMaskLayer(Color col)
	{
		_maskLayer = UIPackage.CreateObject("Common", "fullScreenBack").asCom;
		_maskLayer.GetChild("mask").asGraph.color = col;
		// Adding 50000 to each root dimension and then centring lets the mask extend past every
		// screen edge, and the size relation keeps it following root resizes.
		_maskLayer.SetSize(GRoot.inst.width + 50000f, GRoot.inst.height + 50000f);
		_maskLayer.AddRelation(GRoot.inst, RelationType.Size);
		_maskLayer.onClick.Set(OnClickMask);
		// Index 0 puts the mask behind all of the panel's own children.
		view.AddChildAt(_maskLayer, 0);
		_maskLayer.Center();
	}

	public void InitBackImg(string objPath, string imgPath)
	{
		GLoader loader = view.GetChild(objPath).asLoader;
		InitBackImg(loader, imgPath);
	}

	public void InitBackImg(GLoader loader, string imgPath)
	{
		// Dictionary.Add throws if the same loader is registered twice.
		dictImgBgs.Add(loader, imgPath);
	}

	public void InitBtnClose(string btnPath)
	{
		InitBtnClose(view.GetChild(btnPath).asButton);
	}

	public void InitBtnClose(GButton btn)
	{
		btnClose = btn;
		// Set replaces any existing click handler rather than adding one.
		btnClose.onClick.Set(Hide);
	}

	public void InitMaskOnClickClose()
	{
		// Uses Add, so OnClickMask still runs as well; this does nothing unless InitMaskLayer was
		// called first.
		_maskLayer?.onClick.Add(Hide);
	}

	public void InitMoneyBar(GComponent comMoneyBar, MoneyTypeInfo[] moneyTypes = null)
	{
		moneyBar = new CommonMoneyBarCom(comMoneyBar, moneyTypes);
	}

	public void ShowPopup(GObject target = null, PopupDirection dir = PopupDirection.Auto)
	{
		Vector2 poupPosition = GRoot.inst.GetPoupPosition(view, target, dir);
		view.xy = poupPosition;
	}
}
