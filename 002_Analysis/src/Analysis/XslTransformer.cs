using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace Analysis
{
    /// <summary>
    /// Applies an XSL stylesheet, given as text, to an XML document given as text.
    /// </summary>
    public static class XslTransformer
    {
        public static string Transform(string xml, string xsl)
        {
            XslCompiledTransform transform = new XslCompiledTransform();
            using (XmlReader xslReader = XmlReader.Create(new StringReader(xsl)))
            {
                transform.Load(xslReader);
            }

            using (XmlReader xmlReader = XmlReader.Create(new StringReader(xml)))
            using (StringWriter output = new StringWriter())
            {
                transform.Transform(xmlReader, null, output);
                return output.ToString();
            }
        }
    }
}
