namespace SelnoNia.Application_Core.XML.Binding
{
	using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.responsesystem.example/response/questionlist", AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.responsesystem.example/response/questionlist", IsNullable=false)]
    public partial class ORQuestionList
	{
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.responsesystem.example/response/questionlist")]
    public partial class QuestionDefType
	{
        
        private string textField;
        
        private AnswerDefType[] answersField;
        
        private bool anonymousField;
        
        private bool categorizingField;
        
        private string questionTypeField;
        
        private int multipleResponsesField;
        
        private bool duplicatesAllowedField;
        
        private bool correctAnswerIndField;
        
        private int countdownField;
        
        private bool prioRankingField;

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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool PrioRanking {
            get {
                return this.prioRankingField;
            }
            set {
                this.prioRankingField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.responsesystem.example/response/questionlist")]
    public partial class AnswerDefType
	{
        
        private string textField;
        
        private double pointsField;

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
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Points {
            get {
                return this.pointsField;
            }
            set {
                this.pointsField = value;
            }
        }
    }
}
