/*
 * Reads typed settings from direct children of an XML document's root element. The document is
 * loaded once, and each accessor trims the element's text before parsing it.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace Spolecne
{
    public class XmlLoader
    {
        private readonly XElement root;

        public XmlLoader(string path)
        {
            this.root = XDocument.Load(path).Root;
        }

        public String ElementAsString(string name)
        {
            // A missing element makes Element return null, and reading Value then throws
            // NullReferenceException.
            return root.Element(name).Value.Trim();
        }

        public bool ElementAsBool(string name)
        {
            return Boolean.Parse(ElementAsString(name));
        }

        public int ElementAsInt(string name)
        {
            return Int32.Parse(ElementAsString(name));
        }

        public int[] ElementAsInts(string name)
        {
            // "1, 2,3" gives [1,2,3], because int.Parse accepts surrounding spaces. An empty
            // element throws FormatException.
            return ElementAsString(name).Split(',').Select(int.Parse).ToArray();
        }

        public TEnum ElementAsEnum<TEnum>(string name) where TEnum : struct
        {
            // The true argument makes enum name matching ignore case.
            return Enum.Parse<TEnum>(ElementAsString(name), true);
        }
    }
}
