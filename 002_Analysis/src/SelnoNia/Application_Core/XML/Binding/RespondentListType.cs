namespace SelnoNia.Application_Core.XML.Binding {
    using System.Xml.Serialization;


    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/respondentlist")]
    [global::System.Xml.Serialization.XmlRootAttribute("ORRespondentList", Namespace="http://www.ixrito.com/response/respondentlist", IsNullable=false)]
    public class RespondentListType {

        private RespondentHeadersType respondentHeadersField;

        private RespondentType[] respondentsField;

        private RespondentGroupType[] groupsField;

        private decimal oRVersionField;

        private decimal respondentListVersionField;

        /// <remarks/>
        public RespondentHeadersType RespondentHeaders {
            get {
                return this.respondentHeadersField;
            }
            set {
                this.respondentHeadersField = value;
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
    public class RespondentHeadersType {

        private DeviceIDHeaderType deviceIDHeaderField;

        private LastNameHeaderType lastNameHeaderField;

        private FirstNameHeaderType firstNameHeaderField;

        private UserIDHeaderType userIDHeaderField;

        private VotingWeightHeaderType votingWeightHeaderField;

        private CustomHeaderType[] customHeaderField;

        /// <remarks/>
        public DeviceIDHeaderType DeviceIDHeader {
            get {
                return this.deviceIDHeaderField;
            }
            set {
                this.deviceIDHeaderField = value;
            }
        }

        /// <remarks/>
        public LastNameHeaderType LastNameHeader {
            get {
                return this.lastNameHeaderField;
            }
            set {
                this.lastNameHeaderField = value;
            }
        }

        /// <remarks/>
        public FirstNameHeaderType FirstNameHeader {
            get {
                return this.firstNameHeaderField;
            }
            set {
                this.firstNameHeaderField = value;
            }
        }

        /// <remarks/>
        public UserIDHeaderType UserIDHeader {
            get {
                return this.userIDHeaderField;
            }
            set {
                this.userIDHeaderField = value;
            }
        }

        /// <remarks/>
        public VotingWeightHeaderType VotingWeightHeader {
            get {
                return this.votingWeightHeaderField;
            }
            set {
                this.votingWeightHeaderField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute("CustomHeader")]
        public CustomHeaderType[] CustomHeader {
            get {
                return this.customHeaderField;
            }
            set {
                this.customHeaderField = value;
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

        private DeviceType[] devicesField;

        private CustomPropertyType[] customPropertyField;

        private GroupRefType[] groupReferencesField;

        private int idField;

        private string firstNameField;

        private string lastNameField;

        private string userIDField;

        private int votingWeightField;

        private bool votingWeightSpecifiedField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayItemAttribute("Device", IsNullable=false)]
        public DeviceType[] Devices {
            get {
                return this.devicesField;
            }
            set {
                this.devicesField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute("CustomProperty")]
        public CustomPropertyType[] CustomProperty {
            get {
                return this.customPropertyField;
            }
            set {
                this.customPropertyField = value;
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

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string FirstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string LastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string UserID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int VotingWeight {
            get {
                return this.votingWeightField;
            }
            set {
                this.votingWeightField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VotingWeightSpecified {
            get {
                return this.votingWeightSpecifiedField;
            }
            set {
                this.votingWeightSpecifiedField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/respondentlist")]
    public class DeviceType {

        private string valueField;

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
    public class CustomPropertyType {

        private string idField;

        private string textField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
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
