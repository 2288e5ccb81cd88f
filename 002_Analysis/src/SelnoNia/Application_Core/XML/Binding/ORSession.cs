namespace SelnoNia.Application_Core.XML.Binding {
    using System.Xml.Serialization;


    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ixrito.com/response/session")]
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.ixrito.com/response/session", IsNullable=false)]
    public class ORSession {

        private QuestionType[] questionsField;

        private RespondentListType respondentListField;

        private decimal oRVersionField;

        private decimal sessionVersionField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayItemAttribute("Question", IsNullable=false)]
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
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/session")]
    public class QuestionType {

        private string textField;

        private System.DateTime dateTimeField;

        private AnswerType[] answersField;

        private QuestionTypeResponses responsesField;

        private int idField;

        private string slideGUIDField;

        private int pPSlideIDField;

        private int pPSlideIndexField;

        private string pPAnswerBulletStyleField;

        private bool anonymousField;

        private bool categorizingField;

        private string slideTypeField;

        private int expectedResponsesField;

        private int multipleResponsesField;

        private bool duplicatesAllowedField;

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
        public System.DateTime DateTime {
            get {
                return this.dateTimeField;
            }
            set {
                this.dateTimeField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayItemAttribute("Answer", IsNullable=false)]
        public AnswerType[] Answers {
            get {
                return this.answersField;
            }
            set {
                this.answersField = value;
            }
        }

        /// <remarks/>
        public QuestionTypeResponses Responses {
            get {
                return this.responsesField;
            }
            set {
                this.responsesField = value;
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
        public string SlideGUID {
            get {
                return this.slideGUIDField;
            }
            set {
                this.slideGUIDField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int PPSlideID {
            get {
                return this.pPSlideIDField;
            }
            set {
                this.pPSlideIDField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int PPSlideIndex {
            get {
                return this.pPSlideIndexField;
            }
            set {
                this.pPSlideIndexField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string PPAnswerBulletStyle {
            get {
                return this.pPAnswerBulletStyleField;
            }
            set {
                this.pPAnswerBulletStyleField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Anonymous {
            get {
                return this.anonymousField;
            }
            set {
                this.anonymousField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Categorizing {
            get {
                return this.categorizingField;
            }
            set {
                this.categorizingField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string SlideType {
            get {
                return this.slideTypeField;
            }
            set {
                this.slideTypeField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int ExpectedResponses {
            get {
                return this.expectedResponsesField;
            }
            set {
                this.expectedResponsesField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int MultipleResponses {
            get {
                return this.multipleResponsesField;
            }
            set {
                this.multipleResponsesField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool DuplicatesAllowed {
            get {
                return this.duplicatesAllowedField;
            }
            set {
                this.duplicatesAllowedField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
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
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/session")]
    public class AnswerType {

        private string textField;

        private int idField;

        private double pointsField;

        private bool defaultAnswerField;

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
        public double Points {
            get {
                return this.pointsField;
            }
            set {
                this.pointsField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool DefaultAnswer {
            get {
                return this.defaultAnswerField;
            }
            set {
                this.defaultAnswerField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ixrito.com/response/session")]
    public class QuestionTypeResponses {

        private ResponseType[] responseField;

        private long pollStartField;

        private long pollEndField;

        private int quantityField;

        private double fixedResponseDenominatorField;

        private bool fixedResponseDenominatorSpecifiedField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute("Response")]
        public ResponseType[] Response {
            get {
                return this.responseField;
            }
            set {
                this.responseField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public long PollStart {
            get {
                return this.pollStartField;
            }
            set {
                this.pollStartField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public long PollEnd {
            get {
                return this.pollEndField;
            }
            set {
                this.pollEndField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public double FixedResponseDenominator {
            get {
                return this.fixedResponseDenominatorField;
            }
            set {
                this.fixedResponseDenominatorField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FixedResponseDenominatorSpecified {
            get {
                return this.fixedResponseDenominatorSpecifiedField;
            }
            set {
                this.fixedResponseDenominatorSpecifiedField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/session")]
    public class ResponseType {

        private ResponsePartType[] partField;

        private string idField;

        private int respondentIDField;

        private bool respondentIDSpecifiedField;

        private long timeField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute("Part")]
        public ResponsePartType[] Part {
            get {
                return this.partField;
            }
            set {
                this.partField = value;
            }
        }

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
        public int RespondentID {
            get {
                return this.respondentIDField;
            }
            set {
                this.respondentIDField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RespondentIDSpecified {
            get {
                return this.respondentIDSpecifiedField;
            }
            set {
                this.respondentIDSpecifiedField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public long Time {
            get {
                return this.timeField;
            }
            set {
                this.timeField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/session")]
    public class ResponsePartType {

        private int intValField;

        private bool intValSpecifiedField;

        private string stringValField;

        private long timeField;

        /// <remarks/>
        public int IntVal {
            get {
                return this.intValField;
            }
            set {
                this.intValField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IntValSpecified {
            get {
                return this.intValSpecifiedField;
            }
            set {
                this.intValSpecifiedField = value;
            }
        }

        /// <remarks/>
        public string StringVal {
            get {
                return this.stringValField;
            }
            set {
                this.stringValField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public long Time {
            get {
                return this.timeField;
            }
            set {
                this.timeField = value;
            }
        }
    }
}
