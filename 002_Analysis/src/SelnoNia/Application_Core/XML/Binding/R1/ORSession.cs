namespace SelnoNia.Application_Core.XML.Binding.R1 {
    using System.Xml.Serialization;


    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ixrito.com/response/session")]
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.ixrito.com/response/session", IsNullable=false)]
    public class ORSession {

        private decimal oRVersionField;

        private decimal sessionVersionField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ORVersion {
            get {
                return this.oRVersionField;
            }
            set {
                this.oRVersionField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal SessionVersion {
            get {
                return this.sessionVersionField;
            }
            set {
                this.sessionVersionField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/respondentlist")]
    [global::System.Xml.Serialization.XmlRootAttribute("ORRespondentList", Namespace="http://www.ixrito.com/response/respondentlist", IsNullable=false)]
    public class RespondentListType {

        private decimal oRVersionField;

        private decimal respondentListVersionField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ORVersion {
            get {
                return this.oRVersionField;
            }
            set {
                this.oRVersionField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal RespondentListVersion {
            get {
                return this.respondentListVersionField;
            }
            set {
                this.respondentListVersionField = value;
            }
        }
    }
}
