/*
 * Binds the respondent list document for XmlSerializer, in a different XML namespace from the
 * session classes. The root element ORRespondentList maps to RespondentListType, which holds
 * wrapped lists of header keys, respondents and groups plus two decimal attributes. Each
 * RespondentType carries wrapped Property and GroupRef lists and an int ID. A GroupRefType holds
 * only an int ID, and nothing in these classes resolves it to a RespondentGroupType; matching the
 * two by ID is left to the code that reads them.
 */
namespace SelnoNia.Application_Core.XML.Binding.R3 {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/respondentlist")]
    public class RespondentGroupType {
        
        /// <summary>
        /// Integer attribute; a missing one reads as 0, with no Specified flag to tell it apart
        /// from an explicit 0.
        /// </summary>
        private int idField;
        
        /// <summary>
        /// Plain string attribute; its GUID format is not checked on read.
        /// </summary>
        private string gUIDField;
        
        /// <summary>
        /// The group's text content, mapped with XmlText rather than a child element.
        /// </summary>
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
        
        /// <summary>
        /// The only member, so on output a GroupRef element has just this attribute and no content.
        /// </summary>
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
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/respondentlist")]
    public class RespondentType {
        
        /// <summary>
        /// Written as a Properties wrapper with one Property child per entry; null entries are not
        /// written as nil elements.
        /// </summary>
        private RespondentPropertyType[] propertiesField;
        
        /// <summary>
        /// Same wrapped form: a GroupReferences element with GroupRef children.
        /// </summary>
        private GroupRefType[] groupReferencesField;
        
        /// <summary>
        /// The respondent's integer attribute; a missing one reads as 0.
        /// </summary>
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
    public class RespondentHeaderKeyType {
        
        /// <summary>
        /// Integer attribute beside the key's text Value; nothing in these classes links a
        /// property's HeaderKeyIndex to a key's Index.
        /// </summary>
        private int indexField;
        
        /// <summary>
        /// Text content of the Key element.
        /// </summary>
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
    [global::System.Xml.Serialization.XmlRootAttribute("ORRespondentList", Namespace="http://www.ixrito.com/response/respondentlist", IsNullable=false)]
    public class RespondentListType {
        
        /// <summary>
        /// Serialized as a RespondentHeader wrapper whose children are named Key. Because of the
        /// XmlRoot mapping, deserializing as this type needs a root element named ORRespondentList
        /// in the respondent list namespace; any other root makes XmlSerializer throw
        /// InvalidOperationException.
        /// </summary>
        private RespondentHeaderKeyType[] respondentHeaderField;
        
        /// <summary>
        /// Respondents wrapper with Respondent children; stays null when the wrapper is absent.
        /// </summary>
        private RespondentType[] respondentsField;
        
        /// <summary>
        /// Groups wrapper with Group children, following the same rules as the lists above.
        /// </summary>
        private RespondentGroupType[] groupsField;
        
        /// <summary>
        /// Decimal attributes are parsed with culture-invariant XML Schema rules, so "1.5" becomes
        /// exactly 1.5m with no binary rounding, while "1,5" fails deserialization.
        /// </summary>
        private decimal oRVersionField;
        
        /// <summary>
        /// Second decimal attribute, read the same way; a missing one leaves 0m.
        /// </summary>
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
}
