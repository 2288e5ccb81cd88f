/*
 * An exception carrying a message and a title, optionally wrapping an inner exception, all
 * forwarded to QuestionListException.
 */
using System;

namespace Analysis
{
	public class AppException : QuestionListException
	{
		public AppException(string message, string title)
			: base(message, title)
		{
		}

		public AppException(string message, Exception exception, string title)
			: base(message, exception, title)
		{
		}
	}
}
