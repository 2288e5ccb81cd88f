/*
 * Keeps the current question's displayed response count in step with the request as responses are
 * added or removed. Each response hook passes the request's ResponseCount to one private helper,
 * which rewrites NoOfCurrentResponses on the session's current question inside an AccessSafe call.
 * Initialize must run first so both resolved services exist, and it resets the display to a count
 * of zero.
 */
using SelnoNia.Application_Core;
using log4net;
using SelnoNia.Resource;
using SelnoNia.Application_Core.XML.Binding;

namespace Presentation
{
	public class ResponseReporter{
		private QuizSession _orSessionController;
		private ConfigurationSource _questionsRepository;

		private static readonly ILog log = LogManager.GetLogger(typeof (ResponseReporter));

		public void Initialize()
		{
			log.Debug("Entering");

			_orSessionController = ServiceLocator.Resolve<QuizSession> ();
			_questionsRepository = ServiceLocator.Resolve<ConfigurationSource> ();

			remaining (false, 0, 0);
		}

		public void OnResponseAdded(QuestionRequest request)
		{
			remaining (true, request.ResponseCount, request.Slide.ExpectedResponses);
		}

		public void OnResponseRemoved(QuestionRequest request)
		{
			remaining (false, request.ResponseCount, request.Slide.ExpectedResponses);
		}

		public void OnResponseAdded(ResponseType response, QuestionRequest request)
		{
			remaining (true, request.ResponseCount, request.Slide.ExpectedResponses);
		}

		public void OnResponseRemoved(ResponseType response, QuestionRequest request)
		{
			remaining (true, request.ResponseCount, request.Slide.ExpectedResponses);
		}

		/// <summary>
		/// The text is CommandKind.No_Of_Responses, then a resource string, then count, so a count
		/// of 3 makes the text end in "3".
		/// </summary>
		private void remaining(bool added, int count, int expectedResponses)
		{
			_questionsRepository.AccessSafe(() => {
					_orSessionController.CurrentQuestion.NoOfCurrentResponses = CommandKind.No_Of_Responses + LogMessages.GetString(17025) + count.ToString();
			});
		}
	}
}
