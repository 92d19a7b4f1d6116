// Stand-in for FairyGUI.Utils.XML: an XML element (a package's component description, a strings file).
using System.Collections.Generic;
using System.Xml.Linq;

namespace FairyGUI.Utils
{
    public class XML
    {
        internal readonly XElement _element;

        /// <summary>The package the element comes from (bare names in it are items of that package).</summary>
        internal string packageName;

        public XML(string XmlString)
        {
            _element = XElement.Parse(XmlString);
        }

        internal XML(XElement element, string packageName)
        {
            _element = element;
            this.packageName = packageName;
        }

        public string name
        {
            get { return _element.Name.LocalName; }
        }

        public string GetAttribute(string attrName)
        {
            XAttribute attr = _element.Attribute(attrName);
            return attr != null ? attr.Value : null;
        }

        internal IEnumerable<XML> Elements()
        {
            foreach (XElement e in _element.Elements())
                yield return new XML(e, packageName);
        }
    }
}
