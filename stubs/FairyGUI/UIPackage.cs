// Stand-in for FairyGUI's UIPackage: loads packages from their XML description and builds objects from their items.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Keeps packages by name in a static table; items are built into objects from their XML, with
    /// child elements, controllers, gears and group memberships attached before the component's own
    /// construction hooks run. Package data here is plain XML read from disk, whereas FairyGUI
    /// reads its binary package format.
    /// </summary>
    public class UIPackage
    {
        public delegate void CreateObjectCallback(GObject result);

        /// <summary>Item URLs are URLPrefix + package name + "/" + item name.</summary>
        public const string URLPrefix = "ui://";

        private static readonly Dictionary<string, UIPackage> _packageInstByName = new Dictionary<string, UIPackage>();
        private static XML _stringsSource;

        private readonly Dictionary<string, PackageItem> _itemsByName = new Dictionary<string, PackageItem>();

        public string name { get; private set; }
        public string id { get; private set; }
        public string assetPath { get; private set; }

        /// <summary>Loads descFilePath + ".xml" (a package element holding component and image elements); a package already added is returned as it is.</summary>
        public static UIPackage AddPackage(string descFilePath)
        {
            // The description comes from a file on disk with an .xml suffix, unlike FairyGUI,
            // which loads the binary description asset through Resources from the same path.
            string file = descFilePath + ".xml";
            XElement root = XElement.Parse(File.ReadAllText(file));
            string pkgName = (string)root.Attribute("name") ?? Path.GetFileName(descFilePath);
            UIPackage pkg;
            if (_packageInstByName.TryGetValue(pkgName, out pkg))
                return pkg;
            pkg = new UIPackage();
            pkg.name = pkgName;
            // Package and item ids are just their names in this stub, so GetById and GetByName
            // find the same packages; FairyGUI keeps generated ids separate from names.
            pkg.id = pkgName;
            pkg.assetPath = descFilePath;
            // components, and <image name="..." width=".." height=".."/> at package level: an image item (blank, only its pixel size)
            foreach (XElement e in root.Elements())
            {
                if (e.Name != "component" && e.Name != "image")
                    continue;
                PackageItem item = new PackageItem();
                item.owner = pkg;
                item.name = (string)e.Attribute("name");
                item.id = item.name;
                if (e.Name == "component")
                {
                    item.type = PackageItemType.Component;
                    item.objectType = (string)e.Attribute("extension");
                    item.componentData = new XML(e, pkgName);
                }
                else
                {
                    item.type = PackageItemType.Image;
                    item.width = (int?)e.Attribute("width") ?? 0;
                    item.height = (int?)e.Attribute("height") ?? 0;
                }
                if (item.name != null && !pkg._itemsByName.ContainsKey(item.name))
                    pkg._itemsByName.Add(item.name, item);
            }
            _packageInstByName.Add(pkgName, pkg);
            return pkg;
        }

        /// <summary>Packages come from their XML files here (AddPackage(path)); asset bundles carry none.</summary>
        public static UIPackage AddPackage(AssetBundle bundle)
        {
            // Loading from an asset bundle always throws in this stub, unlike FairyGUI, which
            // reads the package description and resources from the bundle; the two-bundle overload
            // throws the same way.
            throw new NotSupportedException("FairyGUI stand-in: UI packages load from <path>.xml with AddPackage(path), not from asset bundles");
        }

        public static UIPackage AddPackage(AssetBundle desc, AssetBundle res)
        {
            return AddPackage(desc);
        }

        public static UIPackage GetByName(string name)
        {
            UIPackage pkg;
            return name != null && _packageInstByName.TryGetValue(name, out pkg) ? pkg : null;
        }

        public static UIPackage GetById(string id)
        {
            return GetByName(id);
        }

        public static void RemovePackage(string packageIdOrName)
        {
            if (!_packageInstByName.Remove(packageIdOrName))
                throw new Exception("unknown package: " + packageIdOrName);
        }

        public static void RemoveAllPackages()
        {
            _packageInstByName.Clear();
        }

        public static void SetStringsSource(XML source)
        {
            _stringsSource = source;
        }

        public static GObject CreateObject(string pkgName, string resName)
        {
            UIPackage pkg = GetByName(pkgName);
            return pkg != null ? pkg.CreateObject(resName) : null;
        }

        /// <summary>Builds the object in a later frame and passes it to the callback (null when the package has no such item).</summary>
        public static void CreateObjectAsync(string pkgName, string resName, CreateObjectCallback callback)
        {
            Timers.inst.CallLater(p => callback(CreateObject(pkgName, resName)));
        }

        public static GObject CreateObjectFromURL(string url)
        {
            PackageItem item = GetItemByURL(url);
            return item != null ? item.owner.CreateObject(item) : null;
        }

        public static string GetItemURL(string pkgName, string resName)
        {
            UIPackage pkg = GetByName(pkgName);
            // URLs built here always take the form package name, slash, item name; FairyGUI's
            // GetItemURL builds them from the package and item ids with no slash.
            return pkg != null && pkg.GetItem(resName) != null ? URLPrefix + pkgName + "/" + resName : null;
        }

        public static PackageItem GetItemByURL(string url)
        {
            if (url == null || !url.StartsWith(URLPrefix))
                return null;
            int pos = url.IndexOf('/', URLPrefix.Length);
            if (pos < 0)
                return null;
            UIPackage pkg = GetByName(url.Substring(URLPrefix.Length, pos - URLPrefix.Length));
            return pkg != null ? pkg.GetItem(url.Substring(pos + 1)) : null;
        }

        /// <summary>A full item URL: kept when it is one, else the item of that name in the given package.</summary>
        internal static string NormalizeURL(string url, string pkgName)
        {
            if (string.IsNullOrEmpty(url))
                return null;
            if (url.StartsWith(URLPrefix))
                return url;
            return URLPrefix + pkgName + "/" + url;
        }

        public PackageItem GetItem(string itemName)
        {
            PackageItem item;
            return itemName != null && _itemsByName.TryGetValue(itemName, out item) ? item : null;
        }

        public GObject CreateObject(string resName)
        {
            PackageItem item = GetItem(resName);
            if (item == null)
            {
                Debug.LogError("FairyGUI: resource not found - " + resName + " in " + name);
                return null;
            }
            return CreateObject(item);
        }

        internal GObject CreateObject(PackageItem item)
        {
            GObject obj = UIObjectFactory.NewObject(item);
            obj.packageItem = item;
            obj.gameObjectName = item.name;
            GComponent com = obj as GComponent;
            if (com != null)
                Construct(com, item.componentData);
            return obj;
        }

        /// <summary>Adds the element's children, controllers and transitions, then lets the component bind them (ConstructFromXML).</summary>
        private void Construct(GComponent com, XML xml)
        {
            List<KeyValuePair<GObject, XML>> gears = new List<KeyValuePair<GObject, XML>>();
            List<KeyValuePair<GObject, XML>> members = new List<KeyValuePair<GObject, XML>>();
            foreach (XML e in xml.Elements())
            {
                string childName = e.GetAttribute("name") ?? string.Empty;
                if (e.name == "gearDisplay" || e.name == "Button")
                    continue;
                if (e.name == "controller")
                {
                    com.AddController(new Controller(childName, ParsePages(e.GetAttribute("pages"))));
                    continue;
                }
                if (e.name == "transition")
                {
                    float duration;
                    float.TryParse(e.GetAttribute("duration"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out duration);
                    com.AddTransition(new Transition(com, childName, duration));
                    continue;
                }
                GObject child = CreateChild(e);
                if (child == null)
                    continue;
                child.name = childName;
                com.AddChild(child);
                foreach (XML g in e.Elements())
                {
                    if (g.name == "gearDisplay" || g.name == "Button")
                        gears.Add(new KeyValuePair<GObject, XML>(child, g));
                }
                if (e.GetAttribute("selectionController") != null)
                    gears.Add(new KeyValuePair<GObject, XML>(child, e));
                if (e.GetAttribute("group") != null)
                    members.Add(new KeyValuePair<GObject, XML>(child, e));
            }
            // group="g" in a child's element: the child is a member of the component's group g and hides with it
            foreach (KeyValuePair<GObject, XML> member in members)
                member.Key.group = com.GetChild(member.Value.GetAttribute("group")) as GGroup;
            // <gearDisplay controller="c" pages="0,2"/> in a child's element: the child shows only on those pages of the component's controller c
            // <Button controller="c" page="1"/> in a button's element: a tap moves c to that page; a list's selectionController="c": its selection and c follow each other
            foreach (KeyValuePair<GObject, XML> gear in gears)
            {
                string cname = gear.Value.GetAttribute(gear.Value.name == "Button" || gear.Value.name == "gearDisplay" ? "controller" : "selectionController");
                Controller c = com.GetController(cname);
                if (c == null)
                {
                    Debug.LogError("FairyGUI: no controller " + cname + " for " + gear.Value.name + " of " + gear.Key.name + " in " + name);
                    continue;
                }
                if (gear.Value.name == "Button")
                {
                    GButton btn = gear.Key as GButton;
                    btn.relatedPageId = gear.Value.GetAttribute("page");
                    btn.relatedController = c;
                    continue;
                }
                if (gear.Value.name != "gearDisplay")
                {
                    ((GList)gear.Key).selectionController = c;
                    continue;
                }
                List<int> pages = new List<int>();
                foreach (string page in (gear.Value.GetAttribute("pages") ?? string.Empty).Split(','))
                {
                    int i = c.GetPageIndex(page);
                    if (i >= 0)
                        pages.Add(i);
                }
                gear.Key.SetDisplayGear(c, pages);
            }
            com.opaque = true;
            // Every constructed component gets a scroll pane in this stub, unlike FairyGUI, which
            // creates one only for components whose overflow is set to scroll, so scrollPane is
            // never null here after construction.
            if (com.scrollPane == null)
                com.scrollPane = new ScrollPane(com);
            com.ConstructExtension(xml);
            com.ConstructFromXML(xml);
        }

        private GObject CreateChild(XML e)
        {
            GObject obj;
            string src = NormalizeURL(e.GetAttribute("src"), name);
            if (src != null)
            {
                PackageItem item = GetItemByURL(src);
                if (item == null)
                {
                    Debug.LogError("FairyGUI: resource not found - " + src + " (" + e.name + " " + e.GetAttribute("name") + " in " + name + ")");
                    return null;
                }
                obj = item.owner.CreateObject(item);
            }
            else
            {
                obj = UIObjectFactory.NewObject(e.name);
                if (obj == null)
                {
                    Debug.LogError("FairyGUI: unknown element <" + e.name + "> in package " + name);
                    return null;
                }
                GComponent com = obj as GComponent;
                if (com != null)
                    Construct(com, e);
            }
            GList list = obj as GList;
            if (list != null && e.GetAttribute("item") != null)
                list.defaultItem = NormalizeURL(e.GetAttribute("item"), name);
            // text="..." is the text the package gives the child (an input's starting value)
            if (e.GetAttribute("text") != null)
                obj.text = e.GetAttribute("text");
            // visible="false": the child starts hidden, as the package saves it (a mark the code shows)
            if (e.GetAttribute("visible") == "false")
                obj.visible = false;
            // size="w,h": the child's size, as the package saves it (where a tap must land on it)
            if (e.GetAttribute("size") != null)
            {
                string[] size = e.GetAttribute("size").Split(',');
                obj.SetSize(float.Parse(size[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(size[1], System.Globalization.CultureInfo.InvariantCulture));
            }
            return obj;
        }

        /// <summary>pages="3" gives pages 0..2 (named "0".."2"); pages="a,b" names them.</summary>
        private static List<string> ParsePages(string pages)
        {
            List<string> names = new List<string>();
            int count;
            if (int.TryParse(pages, out count))
            {
                for (int i = 0; i < count; i++)
                    names.Add(i.ToString());
            }
            else if (!string.IsNullOrEmpty(pages))
            {
                names.AddRange(pages.Split(','));
            }
            return names;
        }
    }
}
