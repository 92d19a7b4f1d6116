// Stand-in for FairyGUI's UIObjectFactory: which class is made for a package item, a kind of child, a loader.
using System;
using System.Collections.Generic;

namespace FairyGUI
{
    public class UIObjectFactory
    {
        private static readonly Dictionary<string, Type> _packageItemExtensions = new Dictionary<string, Type>();
        private static Type _loaderType;

        /// <summary>Objects built from the item at url are of the given class (it needs a parameterless constructor).</summary>
        public static void SetPackageItemExtension(string url, Type type)
        {
            _packageItemExtensions[url] = type;
        }

        public static void SetLoaderExtension(Type type)
        {
            _loaderType = type;
        }

        internal static GObject NewObject(PackageItem item)
        {
            Type type;
            // Only the name form of the URL is looked up here. FairyGUI also matches an extension
            // registered under the item's id-based URL.
            if (_packageItemExtensions.TryGetValue(UIPackage.URLPrefix + item.owner.name + "/" + item.name, out type))
                return (GObject)Activator.CreateInstance(type);
            switch (item.objectType)
            {
                case "button":
                    return new GButton();
                case "label":
                    return new GLabel();
                case "progressbar":
                    return new GProgressBar();
                case "slider":
                    return new GSlider();
                case "combobox":
                    return new GComboBox();
                default:
                    return new GComponent();
            }
        }

        /// <summary>A new object for a child element of a component, by its tag; null for an unknown tag.</summary>
        internal static GObject NewObject(string tag)
        {
            switch (tag)
            {
                case "component":
                    return new GComponent();
                case "button":
                    return new GButton();
                case "label":
                    return new GLabel();
                case "progressbar":
                    return new GProgressBar();
                case "slider":
                    return new GSlider();
                case "combobox":
                    return new GComboBox();
                case "list":
                    return new GList();
                case "tree":
                    return new GTree();
                case "text":
                    return new GTextField();
                case "richtext":
                    return new GRichTextField();
                case "input":
                    return new GTextInput();
                case "image":
                    return new GImage();
                case "loader":
                    return _loaderType != null ? (GObject)Activator.CreateInstance(_loaderType) : new GLoader();
                case "graph":
                    return new GGraph();
                case "group":
                    return new GGroup();
                case "movieclip":
                    return new GMovieClip();
                default:
                    return null;
            }
        }
    }
}
