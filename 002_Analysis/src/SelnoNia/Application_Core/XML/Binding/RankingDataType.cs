namespace SelnoNia.Application_Core.XML.Binding {
    using System.Xml.Serialization;


    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/rankingdata")]
    [global::System.Xml.Serialization.XmlRootAttribute("ORRankingData", Namespace="http://www.ixrito.com/response/rankingdata", IsNullable=false)]
    public class RankingDataType {

        private string firstCriterionField;

        private string secondCriterionField;

        private string thirdCriterionField;

        private AutoCreatedRankingQuestionsConfigType autoCreatedQuestionsConfigField;

        private ExistingRankingQuestionsConfigType existingQuestionsConfigField;

        private RankedItemType[] rankedItemsField;

        private RankingQuestionType[] rankingQuestionsField;

        private string guidField;

        private decimal rankingDataVersionField;

        /// <remarks/>
        public string FirstCriterion {
            get {
                return this.firstCriterionField;
            }
            set {
                this.firstCriterionField = value;
            }
        }

        /// <remarks/>
        public string SecondCriterion {
            get {
                return this.secondCriterionField;
            }
            set {
                this.secondCriterionField = value;
            }
        }

        /// <remarks/>
        public string ThirdCriterion {
            get {
                return this.thirdCriterionField;
            }
            set {
                this.thirdCriterionField = value;
            }
        }

        /// <remarks/>
        public AutoCreatedRankingQuestionsConfigType AutoCreatedQuestionsConfig {
            get {
                return this.autoCreatedQuestionsConfigField;
            }
            set {
                this.autoCreatedQuestionsConfigField = value;
            }
        }

        /// <remarks/>
        public ExistingRankingQuestionsConfigType ExistingQuestionsConfig {
            get {
                return this.existingQuestionsConfigField;
            }
            set {
                this.existingQuestionsConfigField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayItemAttribute("RankedItem", IsNullable=false)]
        public RankedItemType[] RankedItems {
            get {
                return this.rankedItemsField;
            }
            set {
                this.rankedItemsField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayItemAttribute("RankingQuestion", IsNullable=false)]
        public RankingQuestionType[] RankingQuestions {
            get {
                return this.rankingQuestionsField;
            }
            set {
                this.rankingQuestionsField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Guid {
            get {
                return this.guidField;
            }
            set {
                this.guidField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal RankingDataVersion {
            get {
                return this.rankingDataVersionField;
            }
            set {
                this.rankingDataVersionField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/rankingdata")]
    public class AutoCreatedRankingQuestionsConfigType {

        private PairedComparisonType pairedComparisonField;

        /// <remarks/>
        public PairedComparisonType PairedComparison {
            get {
                return this.pairedComparisonField;
            }
            set {
                this.pairedComparisonField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/rankingdata")]
    public class PairedComparisonType {

        private bool includeNoPreferenceField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IncludeNoPreference {
            get {
                return this.includeNoPreferenceField;
            }
            set {
                this.includeNoPreferenceField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/rankingdata")]
    public class ExistingRankingQuestionsConfigType {

        private NormalizedCriteriaValuesType normalizedCriteriaValuesField;

        /// <remarks/>
        public NormalizedCriteriaValuesType NormalizedCriteriaValues {
            get {
                return this.normalizedCriteriaValuesField;
            }
            set {
                this.normalizedCriteriaValuesField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/rankingdata")]
    public class NormalizedCriteriaValuesType {

        private double firstCriterionMaxValueField;

        private double secondCriterionMaxValueField;

        private bool secondCriterionMaxValueSpecifiedField;

        private double thirdCriterionMaxValueField;

        private bool thirdCriterionMaxValueSpecifiedField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public double FirstCriterionMaxValue {
            get {
                return this.firstCriterionMaxValueField;
            }
            set {
                this.firstCriterionMaxValueField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public double SecondCriterionMaxValue {
            get {
                return this.secondCriterionMaxValueField;
            }
            set {
                this.secondCriterionMaxValueField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SecondCriterionMaxValueSpecified {
            get {
                return this.secondCriterionMaxValueSpecifiedField;
            }
            set {
                this.secondCriterionMaxValueSpecifiedField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public double ThirdCriterionMaxValue {
            get {
                return this.thirdCriterionMaxValueField;
            }
            set {
                this.thirdCriterionMaxValueField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ThirdCriterionMaxValueSpecified {
            get {
                return this.thirdCriterionMaxValueSpecifiedField;
            }
            set {
                this.thirdCriterionMaxValueSpecifiedField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/rankingdata")]
    public class RankedItemType {

        private string nameField;

        private string guidField;

        private double firstCriterionValueField;

        private double secondCriterionValueField;

        private bool secondCriterionValueSpecifiedField;

        private double thirdCriterionValueField;

        private bool thirdCriterionValueSpecifiedField;

        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Guid {
            get {
                return this.guidField;
            }
            set {
                this.guidField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public double FirstCriterionValue {
            get {
                return this.firstCriterionValueField;
            }
            set {
                this.firstCriterionValueField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public double SecondCriterionValue {
            get {
                return this.secondCriterionValueField;
            }
            set {
                this.secondCriterionValueField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SecondCriterionValueSpecified {
            get {
                return this.secondCriterionValueSpecifiedField;
            }
            set {
                this.secondCriterionValueSpecifiedField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public double ThirdCriterionValue {
            get {
                return this.thirdCriterionValueField;
            }
            set {
                this.thirdCriterionValueField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ThirdCriterionValueSpecified {
            get {
                return this.thirdCriterionValueSpecifiedField;
            }
            set {
                this.thirdCriterionValueSpecifiedField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/rankingdata")]
    public class RankingQuestionType {

        private string questionGuidField;

        private string firstRankedItemField;

        private string secondRankedItemField;

        private int criterionField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string QuestionGuid {
            get {
                return this.questionGuidField;
            }
            set {
                this.questionGuidField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string FirstRankedItem {
            get {
                return this.firstRankedItemField;
            }
            set {
                this.firstRankedItemField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string SecondRankedItem {
            get {
                return this.secondRankedItemField;
            }
            set {
                this.secondRankedItemField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int Criterion {
            get {
                return this.criterionField;
            }
            set {
                this.criterionField = value;
            }
        }
    }
}
