// Stand-in for FairyGUI's Controller: a page switch of a component, with onChanged.
using System.Collections.Generic;

namespace FairyGUI
{
    public class Controller : EventDispatcher
    {
        private int _selectedIndex;
        private int _previousIndex;
        private readonly List<string> _pageNames = new List<string>();

        public string name;
        public GComponent parent { get; internal set; }

        /// <summary>Pages named by the given names, in order.</summary>
        public Controller(string name, IList<string> pageNames)
        {
            this.name = name;
            _pageNames.AddRange(pageNames);
            _selectedIndex = _pageNames.Count > 0 ? 0 : -1;
            _previousIndex = -1;
        }

        public int pageCount
        {
            get { return _pageNames.Count; }
        }

        public int previousIndex
        {
            get { return _previousIndex; }
        }

        public EventListener onChanged
        {
            get { return GetListener("onChanged"); }
        }

        /// <summary>Setting another page calls onChanged.</summary>
        public int selectedIndex
        {
            get { return _selectedIndex; }
            // FairyGUI's setter has the parent component apply the controller to its gears before
            // onChanged; this one only updates the indices and dispatches. It also throws below
            // -1, while FairyGUI checks only the upper bound.
            set
            {
                if (_selectedIndex == value)
                    return;
                if (value < -1 || value >= _pageNames.Count)
                    throw new System.IndexOutOfRangeException("" + value);
                _previousIndex = _selectedIndex;
                _selectedIndex = value;
                DispatchEvent("onChanged", null);
            }
        }

        /// <summary>Changes the page without calling onChanged.</summary>
        public void SetSelectedIndex(int value)
        {
            if (_selectedIndex == value)
                return;
            if (value < -1 || value >= _pageNames.Count)
                throw new System.IndexOutOfRangeException("" + value);
            _previousIndex = _selectedIndex;
            _selectedIndex = value;
        }

        public string selectedPage
        {
            get { return _selectedIndex >= 0 && _selectedIndex < _pageNames.Count ? _pageNames[_selectedIndex] : null; }
            set
            {
                int i = _pageNames.IndexOf(value);
                if (i == -1)
                    i = 0;
                selectedIndex = i;
            }
        }

        public void SetSelectedPage(string value)
        {
            int i = _pageNames.IndexOf(value);
            if (i == -1)
                i = 0;
            SetSelectedIndex(i);
        }

        internal int GetPageIndex(string pageName)
        {
            return _pageNames.IndexOf(pageName);
        }

        internal bool HasPage(string pageName)
        {
            return _pageNames.Contains(pageName);
        }
    }
}
