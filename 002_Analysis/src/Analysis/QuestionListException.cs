namespace Analysis
{
	using System;
	
	/// <summary>
	/// Carries the id of the question that caused the failure along with the message.
	/// </summary>
	public class QuestionListException : System.Exception
	{
		private string questionId;
		
		public QuestionListException(string message, string questionId) : base(message)
		{
			// A null question id is rejected, so Detail is never null.
			if (questionId == null)
			{
				throw new System.ArgumentNullException("QuestionID Is Null");
			}
			this.questionId = questionId;
		}
		
		public QuestionListException(string message, System.Exception innerException, string questionId) : base(message, innerException)
		{
			if (questionId == null)
			{
				throw new System.ArgumentNullException("QuestionID Is Null");
			}
			this.questionId = questionId;
		}
		
		/// <summary>
		/// Gets the question ID.
		/// </summary>
		/// <value>The question ID.</value>
		public string Detail
		{
			get
			{
				return questionId;
			}
		}
	}
}
