/*
 * Binds a session question document for XmlSerializer. A QuestionType carries its text, a
 * timestamp, a wrapped list of AnswerType entries and a Responses block, with its settings as XML
 * attributes; the Responses block holds ResponseType elements, each made of ResponsePartType
 * parts. Properties without an attribute marker map to child elements named after the property,
 * the rest to attributes. Optional values that must be told apart from their defaults use the
 * Specified pattern, where an XML-ignored boolean records whether the value was present.
 */
namespace SelnoNia.Application_Core.XML.Binding.R3 {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/session")]
    public class QuestionType {
        
        /// <summary>
        /// Read from a Text child element, since the property has no attribute marker; a null value
        /// omits the element on output.
        /// </summary>
        private string textField;
        
        /// <summary>
        /// Serialized as an xs:dateTime child element; a missing element leaves the type's default,
        /// DateTime.MinValue.
        /// </summary>
        private System.DateTime dateTimeField;
        
        /// <summary>
        /// Serialized inside an Answers wrapper element with one Answer child per entry; the array
        /// stays null when the wrapper is absent, and IsNullable=false means null entries are not
        /// written as nil elements.
        /// </summary>
        private AnswerType[] answersField;
        
        /// <summary>
        /// A single Responses child element; its type is declared anonymous, so it has no named
        /// schema type of its own and appears only nested here.
        /// </summary>
        private QuestionTypeResponses responsesField;
        
        /// <summary>
        /// This and the other value-type attributes below have no Specified companion, so a missing
        /// attribute reads as 0 or false, exactly like one written that way.
        /// </summary>
        private int idField;
        
        /// <summary>
        /// Kept as a plain string; no GUID format check is made when reading.
        /// </summary>
        private string slideGUIDField;
        
        /// <summary>
        /// Integer attribute; a non-numeric value makes deserialization fail rather than fall back
        /// to 0.
        /// </summary>
        private int pPSlideIDField;
        
        private int pPSlideIndexField;
        
        /// <summary>
        /// Free-form string attribute with no value checks here.
        /// </summary>
        private string pPAnswerBulletStyleField;
        
        /// <summary>
        /// Boolean attributes accept the XML Schema forms true, false, 1 and 0; any other text
        /// fails deserialization.
        /// </summary>
        private bool anonymousField;
        
        private bool categorizingField;
        
        /// <summary>
        /// Held as a string, so no set of allowed values is enforced on read.
        /// </summary>
        private string slideTypeField;
        
        /// <summary>
        /// An int attribute; nothing here checks it against the Response elements actually present.
        /// </summary>
        private int expectedResponsesField;
        
        /// <summary>
        /// An int attribute, not a boolean like DuplicatesAllowed and PrioRanking below.
        /// </summary>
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
        /// <summary>
        /// Child element, unlike ID and Points, which are attributes.
        /// </summary>
        private string textField;
        
        /// <summary>
        /// Integer attribute; a missing one reads as 0.
        /// </summary>
        private int idField;
        
        /// <summary>
        /// Parsed with culture-invariant XML Schema number rules: Points="1.5" reads as 1.5
        /// whatever the machine locale, while "1,5" fails deserialization.
        /// </summary>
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
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/session", AnonymousType=true)]
    public class QuestionTypeResponses {
        
        /// <summary>
        /// Response elements sit directly under the Responses element with no extra wrapper, unlike
        /// the Answers list.
        /// </summary>
        private ResponseType[] responseField;
        
        /// <summary>
        /// PollStart and PollEnd are raw 64-bit integer attributes; no conversion to a date happens
        /// in this class.
        /// </summary>
        private long pollStartField;
        
        private long pollEndField;
        
        /// <summary>
        /// Read as given; nothing here checks it against the length of Response.
        /// </summary>
        private int quantityField;
        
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
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/session")]
    public class ResponseType {
        
        /// <summary>
        /// Part elements sit directly inside each Response element without a wrapper.
        /// </summary>
        private ResponsePartType[] partField;
        
        /// <summary>
        /// A string attribute here, unlike the int ID attributes of QuestionType and AnswerType, so
        /// non-numeric identifiers are accepted.
        /// </summary>
        private string idField;
        
        /// <summary>
        /// Optional attribute governed by RespondentIDSpecified: when serializing, the attribute is
        /// written only if that flag is true, and reading sets the flag when the attribute is
        /// present.
        /// </summary>
        private int respondentIDField;
        
        private bool respondentIDFieldSpecified;
        
        /// <summary>
        /// Long attribute, not converted to a date in this class.
        /// </summary>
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
            // Excluded from the XML itself; it tells a present RespondentID="0" (value 0, flag
            // true) from a missing one (value 0, flag false).
            get {
                return this.respondentIDFieldSpecified;
            }
            // Code building responses must set this to true after assigning RespondentID, or the
            // value is dropped on output.
            set {
                this.respondentIDFieldSpecified = value;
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
        
        /// <summary>
        /// Child element rather than an attribute, made optional through IntValSpecified in the
        /// same way as RespondentID.
        /// </summary>
        private int intValField;
        
        private bool intValFieldSpecified;
        
        /// <summary>
        /// Child element; a null value omits it on output, so a part may carry an int, a string,
        /// both or neither.
        /// </summary>
        private string stringValField;
        
        /// <summary>
        /// Attribute, like Time on ResponseType, kept per part as a long.
        /// </summary>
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
                return this.intValFieldSpecified;
            }
            // Stays false when no IntVal element is read, in which case IntVal holds 0 only as the
            // type's default.
            set {
                this.intValFieldSpecified = value;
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
