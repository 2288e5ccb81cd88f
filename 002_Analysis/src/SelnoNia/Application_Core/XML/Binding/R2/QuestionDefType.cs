namespace SelnoNia.Application_Core.XML.Binding.R2 {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/questionlist")]
    public partial class QuestionDefType {
        
        private string textField;
        
        private AnswerDefType[] answersField;
        
        private bool anonymousField;
        
        private bool categorizingField;
        
        private string questionTypeField;
        
        private int multipleResponsesField;
        
        private bool duplicatesAllowedField;
        
        private bool correctAnswerIndField;
        
        private int countdownField;

        public QuestionDefType() {
        }

        /// <remarks/>
        public string Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Answer", IsNullable=false)]
        public AnswerDefType[] Answers {
            get {
                return this.answersField;
            }
            set {
                this.answersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Anonymous {
            get {
                return this.anonymousField;
            }
            set {
                this.anonymousField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Categorizing {
            get {
                return this.categorizingField;
            }
            set {
                this.categorizingField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string QuestionType {
            get {
                return this.questionTypeField;
            }
            set {
                this.questionTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MultipleResponses {
            get {
                return this.multipleResponsesField;
            }
            set {
                this.multipleResponsesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool DuplicatesAllowed {
            get {
                return this.duplicatesAllowedField;
            }
            set {
                this.duplicatesAllowedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool CorrectAnswerInd {
            get {
                return this.correctAnswerIndField;
            }
            set {
                this.correctAnswerIndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Countdown {
            get {
                return this.countdownField;
            }
            set {
                this.countdownField = value;
            }
        }
    }
}
