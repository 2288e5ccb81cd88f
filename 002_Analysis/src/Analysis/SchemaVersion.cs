using System;
using System.Xml.Schema;

namespace Analysis
{
    /// <summary>
    /// One version of one kind of XML document: its number, the binding class it reads into and
    /// the schemas that describe it.
    /// </summary>
    public class SchemaVersion
    {
        private readonly int version;
        private readonly Type bindingType;
        private readonly XmlSchemaSet schemaSet;
        private readonly bool processSchemaSet;

        public SchemaVersion(int version, Type bindingType, XmlSchemaSet schemaSet, bool processSchemaSet)
        {
            if (bindingType == null)
                throw new ArgumentNullException("bindingType");
            if (schemaSet == null)
                throw new ArgumentNullException("schemaSet");

            this.version = version;
            this.bindingType = bindingType;
            this.schemaSet = schemaSet;
            this.processSchemaSet = processSchemaSet;
        }

        /// <summary>
        /// The version number the document carries.
        /// </summary>
        public int Version
        {
            get { return version; }
        }

        /// <summary>
        /// The version number, as the upgrade chain counts its steps.
        /// </summary>
        public int Id
        {
            get { return version; }
        }

        public Type BindingType
        {
            get { return bindingType; }
        }

        public XmlSchemaSet SchemaSet
        {
            get { return schemaSet; }
        }

        /// <summary>
        /// Whether a document of this version is validated against SchemaSet when it is read.
        /// </summary>
        public bool ProcessSchemaSet
        {
            get { return processSchemaSet; }
        }

        public override bool Equals(object obj)
        {
            SchemaVersion other = obj as SchemaVersion;
            if (other == null)
                return false;

            return version == other.version && bindingType == other.bindingType;
        }

        public override int GetHashCode()
        {
            return version ^ bindingType.GetHashCode();
        }

        public override string ToString()
        {
            return bindingType.FullName + " v" + version;
        }
    }
}
