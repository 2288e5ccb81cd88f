using System;
using SelnoNia.ORBackend.DTO.ResponseLive.Session;
using SelnoNia.ResponseLive.Message;
using SelnoNia.ResponseLive.Service;
using log4net;

namespace App.Reporting {
	
	/// <summary>
	/// WCF Client where all service calls should be implemented that support 
	/// logging
	/// </summary>
	public class ResponseLiveSessionClient {

		#region Members

		/// <summary>
		/// static Logger
		/// </summary>
		private static readonly ILog Log =
			LogManager.GetLogger(typeof(ResponseLiveSessionClient));

		#endregion

		#region SetTestSessionQuestion

		/// <summary>
		/// Creates a new SetSessionQuestionRequest with the given Tickets
		/// and sets the Title, Answers and sends them to the ServiceClient.
		/// 
		/// Then creates a new StartPollingRequest with the given Tickets 
		/// and calls StartPolling on ServiceClient
		/// </summary>
		/// <param name="userTicket">User Ticket</param>
		/// <param name="sessionTicket">Session Ticket</param>
		/// <param name="sessionId">Internal Session Id</param>
		/// <param name="title">Title to show below the Question</param>
		/// <param name="answers">Array of Answers it's string content will be displayed instead of the MultipleChoiceBullets</param>
		/// <param name="answerBulletStyle"><see cref="SelnoNia.ORBackend.DTO.ResponseLive.Session.AnswerBulletStyleDTO"/>AnswerBulletStyle to use</param>
		/// <param name="multipleResponsesAllowed">Question allows multiple answers</param>
		/// <param name="multipleResponses">How many Answers are allowed</param>
		/// <param name="duplicatesAllowed">Question allows duplicate answers</param>
		/// <param name="sessionMgmtClient">A <see cref="IResponseLiveService"/></param>
		/// <exception cref="ArgumentNullException">SessionMgmtClient is null</exception>
		/// <exception cref="ArgumentException">Title is null or empty</exception>
		/// <exception cref="ArgumentNullException">Answers is null</exception>
		/// <exception cref="ArgumentException">Multiple Responses must be at least 1</exception>
		/// <returns>true if successful</returns>
		public bool SendMultipleChoiceQuestion(long userTicket, long sessionTicket, String sessionId,
			String title, string[] answers,
            AnswerBulletStyleDTO answerBulletStyle,
            bool multipleResponsesAllowed, int multipleResponses, bool duplicatesAllowed,
			IResponseLiveService sessionMgmtClient) {

			// This check sits outside the try, so a null client always throws instead of being
			// logged.
			if (sessionMgmtClient == null) {
				throw new ArgumentNullException("sessionMgmtClient");
			}
			// Only null and the empty string are rejected, so a whitespace-only title passes.
			if (title == null || string.Empty.Equals(title)) {
				throw new ArgumentException("A title must be submitted");
			}
			// An empty answers array is accepted and sent as it is.
			if (answers == null) {
				throw new ArgumentNullException("answers");
			}
			// This check runs whether or not multipleResponsesAllowed is set, so callers must pass
			// at least 1 even for a single-answer question.
			if (multipleResponses < 1) {
				throw new ArgumentException("Multiple Responses must be at least 1 but was: "
					+ multipleResponses + ". This can also mean that flag multipleResponsesAllowed is off");
			}
            
			// The argument checks above sit outside the try, so they reach the caller as
			// exceptions. Everything from here on is logged and turned into a false return.
			try {
				SetSessionQuestionRequest setSessionQuestionReq = new SetSessionQuestionRequest();
                QuestionDTO questionDTO = new QuestionDTO();
                // The question type depends only on the multipleResponsesAllowed flag, while
                // multipleResponses is sent in both cases.
                questionDTO.QuestionType = multipleResponsesAllowed ? 2
                    : 1 ;                
                setSessionQuestionReq.Question = questionDTO;
				MultipleChoiceDTO multipleChoiceDTO = new MultipleChoiceDTO();
				questionDTO.MultipleChoice = multipleChoiceDTO;
                AddTicketsAndSessionIdToRequest(setSessionQuestionReq,
					userTicket, sessionTicket, sessionId);
                questionDTO.Title = title;
                multipleChoiceDTO.Answers = answers;
                multipleChoiceDTO.AnswerBulletStyle = answerBulletStyle;
                multipleChoiceDTO.MultipleResponses = multipleResponses;
				multipleChoiceDTO.DuplicatesAllowed = duplicatesAllowed;
				// Every answer is joined into the debug message, so the message grows with the
				// number and length of the answers.
				Log.Debug("SetSessionQuestionMC[QuestionType: "
                    + questionDTO.QuestionType + ", Title " + title + ", Answers "
					+ EnumerableHelper.Join<string>(answers, ", ") + ", AnswerBulletStyle "
					+ setSessionQuestionReq.Question.MultipleChoice.AnswerBulletStyle
					+ ", MultipleResponses "
					+ setSessionQuestionReq.Question.MultipleChoice.MultipleResponses
					+ ", DuplicatesAllowed "
					+ setSessionQuestionReq.Question.MultipleChoice.DuplicatesAllowed);
				// The question must be set before polling starts. If this call throws,
				// StartPolling is never reached and the method returns false.
				sessionMgmtClient.SetSessionQuestion(setSessionQuestionReq);
				Log.Debug("SetSessionQuestion successful");
	
				StartPollingRequest startPollingRequest = new StartPollingRequest();
				AddTicketsAndSessionIdToRequest(startPollingRequest,
					userTicket, sessionTicket, sessionId);
				Log.Debug("Calling StartPolling for session " + sessionId);
                // If only this call fails, the question has already been set on the session, yet
                // the method still returns false.
                sessionMgmtClient.StartPolling(startPollingRequest);
				Log.Debug("StartPolling successful for session " + sessionId);

				return true;
			} catch (Exception e) {
				Log.Error("Could not SetSessionQuestionMC for session " + sessionId, e);
				return false;
			}
		}

		#endregion

		#region SetTestSessionNPSQuestion

		/// <summary>
		/// Creates a new SetSessionQuestionRequest with the given Tickets
		/// and sets the Title and sends it to the ServiceClient.
		/// 
		/// Then creates a new StartPollingRequest with the given Tickets 
		/// and calls StartPolling on ServiceClient
		/// </summary>
		/// <returns>true if successful</returns>
		public bool SendTextQuestion(long userTicket, long sessionTicket, String sessionId,
			String title, IResponseLiveService sessionMgmtClient) {
			
			if (sessionMgmtClient == null) {
				throw new ArgumentNullException("sessionMgmtClient");
			}
			if (title == null || string.Empty.Equals(title)) {
				throw new ArgumentException("A title must be submitted");
			}

			try {
				SetSessionQuestionRequest setSessionQuestionReq = new SetSessionQuestionRequest();
				QuestionDTO questionDTO = new QuestionDTO();
                // A text question carries no MultipleChoice part, only the title and the type.
                questionDTO.QuestionType = 3 ;
				setSessionQuestionReq.Question = questionDTO;
				AddTicketsAndSessionIdToRequest(setSessionQuestionReq,
					userTicket, sessionTicket, sessionId);
                questionDTO.Title = title;
                Log.Debug("SetSessionQuestionNPS[QuestionType: " + questionDTO.QuestionType + ", Title " + title);

				// As in the multiple-choice path, polling starts only after the question has been
				// set.
				sessionMgmtClient.SetSessionQuestion(setSessionQuestionReq);
				Log.Debug("SetSessionQuestion successful");

				StartPollingRequest startPollingRequest = new StartPollingRequest();
				AddTicketsAndSessionIdToRequest(startPollingRequest,
					userTicket, sessionTicket, sessionId);
				Log.Debug("Calling StartPolling for session " + sessionId);
                sessionMgmtClient.StartPolling(startPollingRequest);
				Log.Debug("StartPolling successful for session " + sessionId);

				return true;
			} catch (Exception e) {
				Log.Error("Could not SetSessionQuestionMC for session " + sessionId, e);
				return false;
			}
		}

		#endregion

		/// <summary>
		/// Calls StopPolling
		/// </summary>
		/// <exception cref="ArgumentNullException">SessionMgmtClient is null</exception>
		public SessionDataDTO StopPollingAndGetSessionData(long userTicket, long sessionTicket, string sessionId,
			IResponseLiveService sessionMgmtClient) {

			// This is checked before the try, so a null client throws instead of returning null.
			if (sessionMgmtClient == null) {
				throw new ArgumentNullException("sessionMgmtClient");
			}

			// Any service failure, including a response with no data, is logged and returned as
			// null. Callers must handle null as well as an empty SessionData.
			try {
				StopPollingRequest req = new StopPollingRequest();
				AddTicketsAndSessionIdToRequest(req,
					userTicket, sessionTicket, sessionId);
				Log.Debug("Calling StopPolling for session " + sessionId);
				StopPollingResponse resp = sessionMgmtClient.StopPolling(req);
				// The session data is passed back exactly as the service returned it, and it may
				// itself be null.
				SessionDataDTO sessionDRespChoiceEntriesList = resp.SessionData;
				Log.Debug("StopPolling successful for session " + sessionId);
				return sessionDRespChoiceEntriesList;
			} catch (Exception e) {
				Log.Error("Could not stop polling for session " + sessionId, e);
				return null;
			}
		}
		#region Results DisplayQuestionResult
		/// <summary>
		/// Calls DisplayQuestionResult
		/// </summary>
		/// <exception cref="ArgumentNullException">SessionMgmtClient is null</exception>
		/// <exception cref="ArgumentException">Title is null or empty</exception>
		/// <exception cref="ArgumentNullException">Answers is null</exception>
		/// <exception cref="ArgumentNullException">AnswerResults is null</exception>
		/// <exception cref="ArgumentException">Result denominator is smaller 0</exception>
		public void ShowQuestionResult(long userTicket, long listenerTicket,
			string sessionId, string title, string[] answers, int[] answerResults,
            int resultDenominator, AnswerBulletStyleDTO answerBulletStyle, ResultValueFormatDTO resultValueFormat,
			IResponseLiveService sessionMgmtClient) {
			if (sessionMgmtClient == null) {
				throw new ArgumentNullException("sessionMgmtClient");
			}
			if (title == null || string.Empty.Equals(title)) {
				throw new ArgumentException("A title must be submitted");
			}
			if (answers == null) {
				throw new ArgumentNullException("answers");
			}
			if (answerResults == null) {
				throw new ArgumentNullException("answerResults");
			}
			// Zero is accepted as a denominator, and only negative values are rejected.
			if (resultDenominator < 0) {
				throw new ArgumentException("Result denominator must be at least 0 but was: "
					+ resultDenominator + ".");
			}
			// Failures are only logged and the method returns normally, so callers cannot tell
			// whether the result was shown.
			try {
				DisplayQuestionResultRequest req = new DisplayQuestionResultRequest();
				AddTicketsAndSessionIdToRequest(req,
					userTicket, listenerTicket, sessionId);
				req.Title = title;
				req.Answers = answers;
				// The service takes answer results as doubles, so the int counts are widened into
				// a new array. Array.Copy does the int-to-double conversion, e.g. [3, 5, 0]
				// becomes [3.0, 5.0, 0.0]. The caller's array is left unchanged, and an empty
				// array gives an empty copy.
				double[] answerResultsCopy = new double[answerResults.Length];
				System.Array.Copy(answerResults, answerResultsCopy, answerResults.Length);
				req.AnswerResults = answerResultsCopy;
				req.ResultDenominator = resultDenominator;
				req.ResultValueFormat = resultValueFormat;
                req.AnswerBulletStyle = answerBulletStyle;
                
				Log.Debug("Calling DisplayQuestionResult for session " + sessionId);
				SuccessResponse resp = sessionMgmtClient.DisplayQuestionResult(req);                
				Log.Debug("DisplayQuestionResult successful for session " + sessionId);
			} catch (Exception e) {
				Log.Error("Could not Display Question Result for session " + sessionId, e);
			}
		}

		#endregion

		#region DisplayWelcomeMessageResult
		/// <summary>
		/// Displays the welcome screen in the Slide Presentation
		/// </summary>
		/// <exception cref="ArgumentNullException">SessionMgmtClient is null</exception>
		public void ShowWelcomeMessage(long userTicket, long listenerTicket,
			string sessionId, IResponseLiveService sessionMgmtClient) {
			if (sessionMgmtClient == null) {
				throw new ArgumentNullException("sessionMgmtClient");
			}

			// A failed call is only logged and never reaches the caller.
			try {
				DisplayWelcomeMessageRequest req = new DisplayWelcomeMessageRequest();
				AddTicketsAndSessionIdToRequest(req,
					userTicket, listenerTicket, sessionId);
				Log.Debug("Calling DisplayWelcomeMessage for session " + sessionId);
				SuccessResponse resp = sessionMgmtClient.DisplayWelcomeMessage(req);
				Log.Debug("DisplayWelcomeMessage successful for session " + sessionId);
			} catch (Exception e) {
				Log.Error("Could not Display WelcomeMessage for session " + sessionId, e);
			}
		}

		#endregion

		#region SetTestSessionIdle Command

		/// <summary>
		/// Sends the SetSessionIdle Command to the service
		/// </summary>
		public void SetSessionIdle(long userTicket, long sessionTicket,
			string sessionId, IResponseLiveService sessionMgmtClient) {
			if (sessionMgmtClient == null) {
				throw new ArgumentNullException("sessionMgmtClient");
			}

			// A failed call is only logged, and the caller gets no signal that the session was not
			// set idle.
			try {
				SetSessionIdleRequest req = new SetSessionIdleRequest();
				AddTicketsAndSessionIdToRequest(req,
					userTicket, sessionTicket, sessionId);
				Log.Debug("Calling SetTestSessionIdle for session " + sessionId + "...");
				sessionMgmtClient.SetSessionIdle(req);
				Log.Debug("SetTestSessionIdle for session " + sessionId + " successful");
			} catch (Exception e) {
				Log.Error("Could not SetTestSessionIdle for session " + sessionId + ".", e);
			}
		}

		#endregion

		#region Private utility methods

		/// <summary>
		/// Add the Tickets to the given request
		/// </summary>
		private void AddTicketsAndSessionIdToRequest(ISessionRequest req, long userTicket,
				long sessionTicket, string sessionId) {
			// Every request built in this class goes through this method, so any field added to
			// ISessionRequest has to be set here to reach all calls.
			req.UserTicket = userTicket;
			req.SessionTicket = sessionTicket;
			req.SessionId = sessionId;
		}

		#endregion

	}
}
