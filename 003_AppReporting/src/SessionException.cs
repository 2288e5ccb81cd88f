/*
 * Exception that carries the AnswerMode it concerns along with the message and an optional inner
 * exception, exposed through Session.
 */
using System;
namespace App.Reporting
{
	public class SessionException : Exception
	{
		private AnswerMode session;public SessionException (AnswerMode session, string message, Exception innerException): base(message, innerException)
		{
			this.session = session;
		}
		public SessionException (AnswerMode session, string message): base(message)
		{
			this.session = session;
		}
		public AnswerMode Session
		{
			get
			{
				return session;
			}
		}
	}
}
