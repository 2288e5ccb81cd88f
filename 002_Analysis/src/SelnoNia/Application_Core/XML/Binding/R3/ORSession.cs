using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;

namespace SelnoNia.Application_Core.XML.Binding.R3 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ixrito.com/response/session")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.ixrito.com/response/session", IsNullable=false)]
    public class ORSession {

        private QuestionType[] questionsField;

        private RespondentListType respondentListField;

        private decimal oRVersionField;

        private decimal sessionVersionField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Question", IsNullable=false)]
        public QuestionType[] Questions {
            get {
                return this.questionsField;
            }
            set {
                this.questionsField = value;
            }
        }
        
        /// <remarks/>
        public RespondentListType RespondentList {
            get {
                return this.respondentListField;
            }
            set {
                this.respondentListField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ORVersion {
            get {
                return this.oRVersionField;
            }
            set {
                this.oRVersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal SessionVersion {
            get {
                return this.sessionVersionField;
            }
            set {
                this.sessionVersionField = value;
            }
        }
    }
}
