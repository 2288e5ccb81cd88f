namespace SelnoNia.Application_Core.XML.Binding {
    using System.Xml.Serialization;


    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/results")]
    [global::System.Xml.Serialization.XmlRootAttribute("ORResults", Namespace="http://www.ixrito.com/response/results", IsNullable=false)]
    public class ResultsType {

        private string titleField;

        private ResultType[] resultsField;

        private decimal resultsVersionField;

        private int noOfParticipantsField;

        private int weightedNoOfParticipantsField;

        private int noOfRespondersField;

        private int weightedNoOfRespondersField;

        private int noOfResponsesField;

        private int weightedNoOfResponsesField;

        /// <remarks/>
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayItemAttribute("Result", IsNullable=false)]
        public ResultType[] Results {
            get {
                return this.resultsField;
            }
            set {
                this.resultsField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ResultsVersion {
            get {
                return this.resultsVersionField;
            }
            set {
                this.resultsVersionField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int NoOfParticipants {
            get {
                return this.noOfParticipantsField;
            }
            set {
                this.noOfParticipantsField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int WeightedNoOfParticipants {
            get {
                return this.weightedNoOfParticipantsField;
            }
            set {
                this.weightedNoOfParticipantsField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int NoOfResponders {
            get {
                return this.noOfRespondersField;
            }
            set {
                this.noOfRespondersField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int WeightedNoOfResponders {
            get {
                return this.weightedNoOfRespondersField;
            }
            set {
                this.weightedNoOfRespondersField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int NoOfResponses {
            get {
                return this.noOfResponsesField;
            }
            set {
                this.noOfResponsesField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int WeightedNoOfResponses {
            get {
                return this.weightedNoOfResponsesField;
            }
            set {
                this.weightedNoOfResponsesField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/results")]
    public class ResultType {

        private string textField;

        private string idField;

        private int countField;

        private int weightedCountField;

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
        public int Count {
            get {
                return this.countField;
            }
            set {
                this.countField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int WeightedCount {
            get {
                return this.weightedCountField;
            }
            set {
                this.weightedCountField = value;
            }
        }
    }
}
