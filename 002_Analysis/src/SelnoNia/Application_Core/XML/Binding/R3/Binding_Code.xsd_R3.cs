namespace SelnoNia.Application_Core.XML.Binding.R3
{
	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;
	
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ixrito.com/response/questionlist")]
	[XmlRootAttribute(Namespace="http://www.ixrito.com/response/questionlist", IsNullable=false)]
	[GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	public partial class ORQuestionList
	{
		
		private QuestionDefType[] questionsField;
		
		private decimal questionListVersionField;
		
		/// <remarks/>
		[XmlArrayItemAttribute("Question", IsNullable=false)]
		public QuestionDefType[] Questions
		{
			get
			{
				return this.questionsField;
			}
			set
			{
				this.questionsField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttributeAttribute()]
		public decimal QuestionListVersion
		{
			get
			{
				return this.questionListVersionField;
			}
			set
			{
				this.questionListVersionField = value;
			}
		}
	}
	
	/// <remarks/>
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlTypeAttribute(Namespace="http://www.ixrito.com/response/questionlist")]
	[GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	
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
		public string Text
		{
			get
			{
				return this.textField;
			}
			set
			{
				this.textField = value;
			}
		}
		
		/// <remarks/>
		[XmlArrayItemAttribute("Answer", IsNullable=false)]
		public AnswerDefType[] Answers
		{
			get
			{
				return this.answersField;
			}
			set
			{
				this.answersField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttributeAttribute()]
		public bool Anonymous
		{
			get
			{
				return this.anonymousField;
			}
			set
			{
				this.anonymousField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttributeAttribute()]
		public bool Categorizing
		{
			get
			{
				return this.categorizingField;
			}
			set
			{
				this.categorizingField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttributeAttribute()]
		public string QuestionType
		{
			get
			{
				return this.questionTypeField;
			}
			set
			{
				this.questionTypeField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttributeAttribute()]
		public int MultipleResponses
		{
			get
			{
				return this.multipleResponsesField;
			}
			set
			{
				this.multipleResponsesField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttributeAttribute()]
		public bool DuplicatesAllowed
		{
			get
			{
				return this.duplicatesAllowedField;
			}
			set
			{
				this.duplicatesAllowedField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttributeAttribute()]
		public bool CorrectAnswerInd
		{
			get
			{
				return this.correctAnswerIndField;
			}
			set
			{
				this.correctAnswerIndField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttributeAttribute()]
		public int Countdown
		{
			get
			{
				return this.countdownField;
			}
			set
			{
				this.countdownField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttributeAttribute()]
		public bool PrioRanking
		{
			get
			{
				return this.prioRankingField;
			}
			set
			{
				this.prioRankingField = value;
			}
		}
	}
	
	/// <remarks/>
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlTypeAttribute(Namespace="http://www.ixrito.com/response/questionlist")]
	[GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	public partial class AnswerDefType
	{
		
		private string textField;
		
		private double pointsField;
		
		/// <remarks/>
		public string Text
		{
			get
			{
				return this.textField;
			}
			set
			{
				this.textField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttributeAttribute()]
		public double Points
		{
			get
			{
				return this.pointsField;
			}
			set
			{
				this.pointsField = value;
			}
		}
	}
}
