// Stand-in for FairyGUI's GComboBox: items and values chosen from a dropdown list, with onChanged.
using System.Collections.Generic;
using FairyGUI.Utils;

namespace FairyGUI
{
    public class GComboBox : GComponent
    {
        private readonly List<string> _items = new List<string>();
        private readonly List<string> _values = new List<string>();
        private int _selectedIndex = -1;
        private string _title;
        private string _icon;
        private GObject _titleObject;
        private GObject _iconObject;
        private GList _list;
        private string _dropdownURL;

        public GComponent dropdown;
        public PopupDirection popupDirection { get; set; }

        internal override void ConstructExtension(XML xml)
        {
            _titleObject = GetChild("title");
            _iconObject = GetChild("icon");
            _dropdownURL = xml != null ? UIPackage.NormalizeURL(xml.GetAttribute("dropdown"), xml.packageName) : null;
            if (_title != null)
                title = _title;
            CreateDropdown();
        }

        public EventListener onChanged
        {
            get { return GetListener("onChanged"); }
        }

        public string title
        {
            get { return _titleObject != null ? _titleObject.text : _title; }
            set
            {
                _title = value;
                if (_titleObject != null)
                    _titleObject.text = value;
            }
        }

        public override string text
        {
            get { return title; }
            set { title = value; }
        }

        public override string icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                if (_iconObject != null)
                    _iconObject.icon = value;
            }
        }

        public string[] items
        {
            get { return _items.ToArray(); }
            set
            {
                _items.Clear();
                if (value != null)
                    _items.AddRange(value);
                if (_items.Count > 0)
                {
                    if (_selectedIndex >= _items.Count)
                        _selectedIndex = _items.Count - 1;
                    else if (_selectedIndex == -1)
                        _selectedIndex = 0;
                    title = _items[_selectedIndex];
                }
                else
                {
                    title = string.Empty;
                    _selectedIndex = -1;
                }
                UpdateDropdownList();
            }
        }

        public string[] values
        {
            get { return _values.ToArray(); }
            set
            {
                _values.Clear();
                if (value != null)
                    _values.AddRange(value);
            }
        }

        public List<string> valueList
        {
            get { return _values; }
        }

        public int selectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex == value)
                    return;
                _selectedIndex = value;
                title = value >= 0 && value < _items.Count ? _items[value] : string.Empty;
            }
        }

        public string value
        {
            get { return _selectedIndex >= 0 && _selectedIndex < _values.Count ? _values[_selectedIndex] : null; }
            set
            {
                int index = _values.IndexOf(value);
                if (index == -1 && value == null)
                    index = _values.IndexOf(string.Empty);
                selectedIndex = index;
            }
        }

        /// <summary>Fills the dropdown's list with the items.</summary>
        public void UpdateDropdownList()
        {
            CreateDropdown();
            if (_list == null)
                return;
            _list.RemoveChildrenToPool();
            for (int i = 0; i < _items.Count; i++)
            {
                GObject item = _list.defaultItem != null ? _list.AddItemFromPool() : _list.AddChild(new GButton());
                item.name = i < _values.Count ? _values[i] : string.Empty;
                item.text = _items[i];
            }
            _list.selectedIndex = _selectedIndex;
        }

        /// <summary>The dropdown comes from the package's dropdown URL, or is a component holding a list named "list".</summary>
        private void CreateDropdown()
        {
            if (dropdown == null)
            {
                dropdown = _dropdownURL != null ? UIPackage.CreateObjectFromURL(_dropdownURL) as GComponent : null;
                // Without a dropdown from the package this stub builds a bare one holding a list,
                // while FairyGUI's combo box only warns and has no dropdown.
                if (dropdown == null)
                {
                    dropdown = new GComponent();
                    GList list = new GList();
                    list.name = "list";
                    dropdown.AddChild(list);
                }
                _list = dropdown.GetChild("list") as GList;
                if (_list != null)
                    _list.onClickItem.Add(OnClickItem);
            }
        }

        private void OnClickItem(EventContext context)
        {
            int index = _list.GetChildIndex((GObject)context.data);
            if (dropdown.parent != null)
                GRoot.inst.HidePopup(dropdown);
            _selectedIndex = -1;
            selectedIndex = index;
            DispatchEvent("onChanged", null);
        }

        /// <summary>A click on the box opens the dropdown under it.</summary>
        internal override void OnEvent(EventContext context)
        {
            if (context.type != "onClick" || context.sender != this)
                return;
            UpdateDropdownList();
            // The dropdown keeps its own width here; FairyGUI's combo box sets it to the box's
            // width before showing it.
            GRoot.inst.ShowPopup(dropdown, this, popupDirection);
        }
    }
}
