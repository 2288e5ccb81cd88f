using System;
using Analysis;

namespace SelnoNia.Application_Core.XML.Binding
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixrito.com/response/respondentlist")]
    public class VotingWeightHeaderType : HeaderBase
    {
        public const int MAX_VOTING_WEIGHT = 100000;
        public const int DEFAULT_VOTING_WEIGHT = 1;

        private int indexField;

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override int HeaderIndex
        {
            get
            {
                return Index;
            }
            set
            {
                Index = value;
            }
        }

        public override string DisplayName
        {
            get { return Analysis.ResourceStrings.System_Header_Voting_Weight; }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            VotingWeightHeaderType objVWH = obj as VotingWeightHeaderType;
            if (objVWH == null)
                return false;

            return this.Index == objVWH.Index;
        }

        public override int GetHashCode()
        {
            return Index.GetHashCode();
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Index
        {
            get
            {
                return this.indexField;
            }
            set
            {
                this.indexField = value;
            }
        }
    }
}
