// Stand-in for FairyGUI's PackageItem: one item (component or image) of a package.
using FairyGUI.Utils;

namespace FairyGUI
{
    public class PackageItem
    {
        public UIPackage owner;
        public PackageItemType type;
        public string id;
        public string name;
        public int width;
        public int height;

        /// <summary>The extension attribute: button, label, progressbar, slider, combobox, or null.</summary>
        internal string objectType;

        internal XML componentData;
    }
}
