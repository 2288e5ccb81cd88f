namespace SelnoNia.Application_Core.XML.Binding.R2
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ixrito.com/response/questionlist")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.ixrito.com/response/questionlist", IsNullable=false)]
    public partial class ORQuestionList {
        
        private QuestionDefType[] questionsField;
        
        private decimal questionListVersionField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Question", IsNullable=false)]
        public QuestionDefType[] Questions {
            get {
                return this.questionsField;
            }
            set {
                this.questionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal QuestionListVersion {
            get {
                return this.questionListVersionField;
            }
            set {
                this.questionListVersionField = value;
            }
        }
    }
}
