namespace SelnoNia.Application_Core.XML.Binding
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://www.ixrito.com/appcast")]
    [XmlRootAttribute("AppcastConfig", Namespace="http://www.ixrito.com/appcast", IsNullable=false)]
    public class AppcastConfigType
    {
        
        private ProductType[] productsField;

        public AppcastConfigType()
        {
        }

        /// <remarks/>
        [XmlArrayItemAttribute("Product", IsNullable=false)]
        public ProductType[] Products
        {
            get
            {
                return this.productsField;
            }
            set
            {
                this.productsField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://www.ixrito.com/appcast")]
    public class ProductType
    {
        
        private string idField;
        
        private string nameField;
        
        private string releaseNotesLinkField;
        
        private System.DateTime publicationDateField;
        
        private string uRLField;
        
        private string versionField;
        
        private string shortVersionStringField;
        
        private string dSASignatureField;
        
        private long lengthField;

        public ProductType()
        {
        }

        /// <remarks/>
        public string ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <remarks/>
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public string ReleaseNotesLink
        {
            get
            {
                return this.releaseNotesLinkField;
            }
            set
            {
                this.releaseNotesLinkField = value;
            }
        }

        /// <remarks/>
        public System.DateTime PublicationDate
        {
            get
            {
                return this.publicationDateField;
            }
            set
            {
                this.publicationDateField = value;
            }
        }

        /// <remarks/>
        public string URL
        {
            get
            {
                return this.uRLField;
            }
            set
            {
                this.uRLField = value;
            }
        }

        /// <remarks/>
        public string Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }

        /// <remarks/>
        public string ShortVersionString
        {
            get
            {
                return this.shortVersionStringField;
            }
            set
            {
                this.shortVersionStringField = value;
            }
        }

        /// <remarks/>
        public string DSASignature
        {
            get
            {
                return this.dSASignatureField;
            }
            set
            {
                this.dSASignatureField = value;
            }
        }

        /// <remarks/>
        public long Length
        {
            get
            {
                return this.lengthField;
            }
            set
            {
                this.lengthField = value;
            }
        }
    }
}
