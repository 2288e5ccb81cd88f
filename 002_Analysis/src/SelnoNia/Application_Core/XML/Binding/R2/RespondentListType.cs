namespace SelnoNia.Application_Core.XML.Binding.R2 {
    using System.Xml.Serialization;


    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/respondentlist")]
    [global::System.Xml.Serialization.XmlRootAttribute("ORRespondentList", Namespace="http://www.ixrito.com/response/respondentlist", IsNullable=false)]
    public class RespondentListType {

        private RespondentHeaderKeyType[] respondentHeaderField;

        private RespondentType[] respondentsField;

        private RespondentGroupType[] groupsField;

        private decimal oRVersionField;

        private decimal respondentListVersionField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayItemAttribute("Key", IsNullable=false)]
        public RespondentHeaderKeyType[] RespondentHeader {
            get {
                return this.respondentHeaderField;
            }
            set {
                this.respondentHeaderField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayItemAttribute("Respondent", IsNullable=false)]
        public RespondentType[] Respondents {
            get {
                return this.respondentsField;
            }
            set {
                this.respondentsField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayItemAttribute("Group", IsNullable=false)]
        public RespondentGroupType[] Groups {
            get {
                return this.groupsField;
            }
            set {
                this.groupsField = value;
            }
        }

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

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/respondentlist")]
    public class RespondentHeaderKeyType {

        private int indexField;

        private string valueField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int Index {
            get {
                return this.indexField;
            }
            set {
                this.indexField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/respondentlist")]
    public class RespondentType {

        private RespondentPropertyType[] propertiesField;

        private GroupRefType[] groupReferencesField;

        private int idField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayItemAttribute("Property", IsNullable=false)]
        public RespondentPropertyType[] Properties {
            get {
                return this.propertiesField;
            }
            set {
                this.propertiesField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayItemAttribute("GroupRef", IsNullable=false)]
        public GroupRefType[] GroupReferences {
            get {
                return this.groupReferencesField;
            }
            set {
                this.groupReferencesField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/respondentlist")]
    public class RespondentPropertyType {

        private int headerKeyIndexField;

        private string valueField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int HeaderKeyIndex {
            get {
                return this.headerKeyIndexField;
            }
            set {
                this.headerKeyIndexField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/respondentlist")]
    public class RespondentGroupType {

        private int idField;

        private string gUIDField;

        private string valueField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string GUID {
            get {
                return this.gUIDField;
            }
            set {
                this.gUIDField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/respondentlist")]
    public class GroupRefType {

        private int idField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
}
