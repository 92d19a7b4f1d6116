
/*
 * Shows a pet book filtered by element property. OnCreate loads every book pet from the pet DAO,
 * hooks each property button, and sets up a virtual list whose renderer draws _showPetMetas. A
 * click on a property button reads that button's "ctProp" controller page as the filter key.
 * UpdatePetList rebuilds the shown list from it, and UpdataUI resizes the list and scrolls back to
 * the top. Item components are cached per list object so OnHide can clear each one.
 */
using FairyGUI;
using UnityEngine;
using System.Collections.Generic;
public class PetBookView : UIPanelBase
{
	private const string AllKey = "All";
	
	private MidPetBookView _uiMid;
	private string nowSelProp = AllKey;
	private CommmonBgCom _commmonBgCom;

	private List<PetMeta> _petMetas = new List<PetMeta>();
	private List<PetMeta> _showPetMetas = new List<PetMeta>();
	/// <summary>
	/// Keyed by list object because the virtual list reuses a small pool of objects, so each one is
	/// cast and stored once, however often it is re-rendered.
	/// </summary>
	private Dictionary<GObject, PetBookItemCom> _petBookItems = new Dictionary<GObject, PetBookItemCom>();
	private GList _petList;
	public override void OnInitUIMid()
	{
		_uiMid = new MidPetBookView(view);		
	}
	
	public override void OnCreate(object obj = null)
	{
		InitMaskLayer();
		_commmonBgCom = _uiMid.imgBg as CommmonBgCom;
		_commmonBgCom.Init(this, "");
		
		for (int i = 0; i < _uiMid.propList.numItems; i++)
		{
			_uiMid.propList.GetChildAt(i).asButton.onClick.Add(OnClickPropItem);
		}
		
		_petList = _uiMid.petList.GetChild("petList") as GList;
		_petList.itemRenderer = OnPetRenderer;
		_petList.scrollPane.onScroll.Set((EventContext e) =>
		{
			// percX reaches 1 only when the list is scrolled fully to its right end, so the hint
			// arrow hides there and shows at any other offset.
			var show = _petList.scrollPane.percX != 1;
			if (show != _uiMid.array.visible)
			{
				_uiMid.array.visible = show;
			}
		});
		_petList.SetVirtual();
		
		_uiMid.btnGotoAward.onClick.Add(OnClickGotoAward);

		_petMetas = (Singleton<DaoManager>.Instance.GetDao(DBName.PetDB) as PetDao).GetAllBooksPet();
		// Marks the first property button as selected without scrolling to it. nowSelProp already
		// starts as AllKey.
		_uiMid.propList.AddSelection(0, false);
		UpdatePetList(nowSelProp);
		UpdataUI();
	}

	public override void OnShow(int pageIdx, object obj = null)
	{
		MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
	}

	public void UpdataUI()
	{
		// Setting numItems makes the virtual list re-render its visible rows through
		// OnPetRenderer.
		_petList.numItems = _showPetMetas.Count;
		
		_petList.ScrollToView(0);
	}
	private void OnPetRenderer(int index,GObject item)
	{
		PetBookItemCom com;
		if (!_petBookItems.TryGetValue(item,out com))
		{
			com = item as PetBookItemCom;
			_petBookItems.Add(item, com);
		}
		com.SetData(_showPetMetas[index]);
	}
	private void OnClickPropItem(EventContext context)
	{
		var key = (context.sender as GButton).GetController("ctProp").selectedPage;
		// Clicking the already-active filter does nothing, so the list keeps its scroll position.
		if (key != nowSelProp)
		{
			nowSelProp = key;
			UpdatePetList(nowSelProp);
			UpdataUI();
		}
	}
	private void UpdatePetList(string nowSelProp)
	{
		_showPetMetas.Clear();
		for (int i = 0; i < _petMetas.Count; i++)
		{
			// The enum's name is compared with the controller page name. A pet with property
			// "Fire" shows under "Fire" and also under "All".
			if (_petMetas[i].ElementProperty.ToString() == nowSelProp || nowSelProp == AllKey)
			{
				_showPetMetas.Add(_petMetas[i]);
			}
		}
	}
	
	private void OnClickGotoAward(EventContext context)
	{
		MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PetBookAwardView, 0, false, null, true, false, null);
	}

	public override void OnHide()
	{
		base.OnHide();
		foreach (var com in _petBookItems.Values)
		{
			com.Clear();
		}
	}
}
