/*
 * Binds one respondent property for XmlSerializer: an integer header key index read from an
 * attribute, and the property's value read from the element's text content.
 */
namespace SelnoNia.Application_Core.XML.Binding.R3 {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/respondentlist")]
    public class RespondentPropertyType {
        
        /// <summary>
        /// An absent attribute leaves this at 0 after deserialization, the same as an explicit 0,
        /// since there is no Specified companion.
        /// </summary>
        private int headerKeyIndexField;
        
        /// <summary>
        /// Mapped with XmlText, so it holds the element's character data rather than an attribute
        /// or child element.
        /// </summary>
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
}
