/*
 * Builds the XML namespace prefix and URI pairs used when serializing the application's documents,
 * once, in a static constructor, and groups them into XmlSerializerNamespaces sets. Each
 * XmlQualifiedName here carries the prefix as its name and the namespace URI as its namespace,
 * both read from resource strings. Passing one of the sets to XmlSerializer.Serialize controls
 * which prefixes are declared on the root element.
 */
namespace Analysis
{
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;
    using SelnoNia.Application_Core.XML.Binding;

    public class XmlNamespaces
    {
        public static XmlQualifiedName XsdNamespace;

        public static XmlQualifiedName XsiNamespace;

        public static XmlQualifiedName IxritoResponseNamespace;

        public static XmlQualifiedName IxritoQuestionListNamespace;

        public static XmlQualifiedName IxritoSessionNamespace;

        public static XmlSerializerNamespaces DefaultNamespaces;

        public static XmlSerializerNamespaces SchemaInstanceNamespaces;

        public static XmlSerializerNamespaces IxritoResponseNamespaces;

        public static XmlSerializerNamespaces IxritoQuestionListNamespaces;

        public static XmlSerializerNamespaces IxritoSessionNamespaces;

        /// <summary>
        /// Runs before first access to any field. The sets are built after the qualified names
        /// because each set copies those names when it is created, so reordering would put null
        /// entries into them.
        /// </summary>
        static XmlNamespaces()
        {
            XsdNamespace = new XmlQualifiedName(global::ResourceStrings.GetString(64022),
                global::ResourceStrings.GetString(6775));

            XsiNamespace = new XmlQualifiedName(global::ResourceStrings.GetString(64029),
                global::ResourceStrings.GetString(64034));

            IxritoResponseNamespace = new XmlQualifiedName(global::ResourceStrings.GetString(6850),
                global::ResourceStrings.GetString(6855));

            IxritoQuestionListNamespace = new XmlQualifiedName(global::ResourceStrings.GetString(64119),
                global::ResourceStrings.GetString(64126));

            IxritoSessionNamespace = new XmlQualifiedName(global::ResourceStrings.GetString(64201),
                global::ResourceStrings.GetString(64206));

            // The default set declares both the XSD prefix and the response namespace, while each
            // other set declares a single namespace.
            DefaultNamespaces = new XmlSerializerNamespaces(new XmlQualifiedName[]
            {
                XsdNamespace,
                IxritoResponseNamespace
            });

            SchemaInstanceNamespaces = new XmlSerializerNamespaces(new XmlQualifiedName[]
            {
                XsiNamespace,
            });

            IxritoResponseNamespaces = new XmlSerializerNamespaces(new XmlQualifiedName[]
            {
                IxritoResponseNamespace,
            });

            IxritoQuestionListNamespaces = new XmlSerializerNamespaces(new XmlQualifiedName[]
            {
                IxritoQuestionListNamespace,
            });

            IxritoSessionNamespaces = new XmlSerializerNamespaces(new[]
            {
                IxritoSessionNamespace,
            });
        }
    }
}
