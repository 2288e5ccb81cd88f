using System.Collections.Generic;
using System.Xml;

namespace Analysis
{
    /// <summary>
    /// One node of an XML document with the prefixes its XPath expressions use; every node
    /// selected from it shares those prefixes.
    /// </summary>
    public class XmlNodeWrapper
    {
        private readonly XmlNode node;
        private readonly XmlNamespaceManager namespaces;

        public XmlNodeWrapper(XmlDocument document)
            : this(document, new XmlNamespaceManager(document.NameTable))
        {
        }

        private XmlNodeWrapper(XmlNode node, XmlNamespaceManager namespaces)
        {
            this.node = node;
            this.namespaces = namespaces;
        }

        public void AddNamespace(string prefix, string uri)
        {
            namespaces.AddNamespace(prefix, uri);
        }

        /// <summary>
        /// The first node the expression selects, or null.
        /// </summary>
        public XmlNodeWrapper SelectSingleNode(string xpath)
        {
            XmlNode found = node.SelectSingleNode(xpath, namespaces);
            return found == null ? null : new XmlNodeWrapper(found, namespaces);
        }

        public List<XmlNodeWrapper> SelectNodes(string xpath)
        {
            List<XmlNodeWrapper> found = new List<XmlNodeWrapper>();
            foreach (XmlNode selected in node.SelectNodes(xpath, namespaces))
                found.Add(new XmlNodeWrapper(selected, namespaces));
            return found;
        }

        /// <summary>
        /// The text of the first node the expression selects, or null.
        /// </summary>
        public string GetString(string xpath)
        {
            XmlNode found = node.SelectSingleNode(xpath, namespaces);
            return found == null ? null : found.InnerText;
        }

        public List<string> GetStrings(string xpath)
        {
            List<string> texts = new List<string>();
            foreach (XmlNode selected in node.SelectNodes(xpath, namespaces))
                texts.Add(selected.InnerText);
            return texts;
        }

        public double? GetDouble(string xpath)
        {
            string text = GetString(xpath);
            return text == null ? (double?)null : XmlConvert.ToDouble(text);
        }

        public List<double> GetDoubles(string xpath)
        {
            return GetStrings(xpath).ConvertAll(text => XmlConvert.ToDouble(text));
        }

        public int? GetInt(string xpath)
        {
            string text = GetString(xpath);
            return text == null ? (int?)null : XmlConvert.ToInt32(text);
        }

        public bool? GetBool(string xpath)
        {
            string text = GetString(xpath);
            return text == null ? (bool?)null : XmlConvert.ToBoolean(text);
        }
    }
}
