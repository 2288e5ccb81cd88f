namespace SelnoNia.Application_Core.XML.Binding {
    using System.Xml.Serialization;


    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/oauthclientlist")]
    [global::System.Xml.Serialization.XmlRootAttribute("OAuthClientList", Namespace="http://www.ixrito.com/response/oauthclientlist", IsNullable=false)]
    public class OAuthClientListType {

        private ClientType[] clField;

        private decimal oAuthClientListVersionField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute("cl")]
        public ClientType[] cl {
            get {
                return this.clField;
            }
            set {
                this.clField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal OAuthClientListVersion {
            get {
                return this.oAuthClientListVersionField;
            }
            set {
                this.oAuthClientListVersionField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/oauthclientlist")]
    public class ClientType {

        private string[] scField;

        private string pnField;

        private string idField;

        private string shField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute("sc")]
        public string[] sc {
            get {
                return this.scField;
            }
            set {
                this.scField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string pn {
            get {
                return this.pnField;
            }
            set {
                this.pnField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string sh {
            get {
                return this.shField;
            }
            set {
                this.shField = value;
            }
        }
    }
}
