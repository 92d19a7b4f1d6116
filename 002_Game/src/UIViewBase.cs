/*
 * Base for UI views with a fixed lifecycle of virtual hooks: Awake hides the view, stores the
 * parent, then calls OnInitUIMid and OnCreate. Show and Hide run OnEnable with OnAddUIListener, or
 * OnDisable with OnRemoveUIListener, only when visibility actually changes, while OnShow runs on
 * every Show and OnHide on every Hide. Destroy hides the view, calls OnDestroy and marks it
 * destroyed.
 */
using System;
using FairyGUI;

public class UIViewBase
{
	public bool visible;

	public bool isDestroy;

	public GComponent view;

	public UIViewBase parent;

	public virtual void Awake(GComponent _view, UIViewBase _parent = null, object obj = null)
	{
		view = _view;
		view.visible = false;
		parent = _parent;
		OnInitUIMid();
		OnCreate(obj);
	}

	public virtual void OnInitUIMid()
	{
	}

	public virtual void Show(int pageIdx = 0, object obj = null)
	{
		if (view != null)
		{
			if (!visible)
			{
				view.visible = true;
				visible = true;
				OnEnable();
				OnAddUIListener();
			}
			OnShow(pageIdx, obj);
		}
	}

	public virtual void Hide()
	{
		if (view != null)
		{
			OnHide();
			if (visible)
			{
				view.visible = false;
				visible = false;
				OnDisable();
				OnRemoveUIListener();
			}
		}
	}

	public void AddListener(UIEventType eType, Action<object> action)
	{
		MonoSingleton<UIMgr>.Instance.AddListener(eType, action);
	}

	public void RemoveListener(UIEventType eType, Action<object> action)
	{
		MonoSingleton<UIMgr>.Instance.RemoveListener(eType, action);
	}

	public virtual void Destroy()
	{
		Hide();
		OnDestroy();
		isDestroy = true;
	}

	public virtual void OnCreate(object obj = null)
	{
	}

	public virtual void OnDestroy()
	{
	}

	public virtual void OnEnable()
	{
	}

	public virtual void OnDisable()
	{
	}

	public virtual void OnAddUIListener()
	{
	}

	public virtual void OnRemoveUIListener()
	{
	}

	/// <summary>
	/// The paged overload forwards to the object-only one, so a subclass may override either of
	/// them.
	/// </summary>
	public virtual void OnShow(int pageIdx, object obj = null)
	{
		OnShow(obj);
	}

	public virtual void OnShow(object obj = null)
	{
	}

	public virtual void OnHide()
	{
	}

	public virtual void OnDayReset()
	{
	}
}
