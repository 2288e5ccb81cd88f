/*
 * Keeps the current question's displayed response count in step with the request as responses are
 * added or removed. Each response hook passes the request's Quantity to one private helper,
 * which rewrites NoOfCurrentResponses on the session's current question inside an AccessSafe call.
 * Initialize must run first so both resolved services exist, and it resets the display to a count
 * of zero.
 */
using SelnoNia.Application_Core;
using log4net;
using SelnoNia.Application_Core.XML.Binding;

namespace Presentation
{
	public class ResponseReporter{
		private QuizSession _orSessionController;
		private App.Reporting.IInvoker _questionsRepository;

		private static readonly ILog log = LogManager.GetLogger(typeof (ResponseReporter));

		public void Initialize()
		{
			log.Debug("Entering");

			_orSessionController = ServiceLocator.Resolve<QuizSession> ();
			_questionsRepository = ServiceLocator.Resolve<App.Reporting.IInvoker> ();

			remaining (false, 0, 0);
		}

		public void OnResponseAdded(App.Reporting.ISyncVisitor request)
		{
			remaining (true, request.Quantity, request.Settings.InitialRows);
		}

		public void OnResponseRemoved(App.Reporting.ISyncVisitor request)
		{
			remaining (false, request.Quantity, request.Settings.InitialRows);
		}

		public void OnResponseAdded(ResponseType response, App.Reporting.ISyncVisitor request)
		{
			remaining (true, request.Quantity, request.Settings.InitialRows);
		}

		public void OnResponseRemoved(ResponseType response, App.Reporting.ISyncVisitor request)
		{
			remaining (true, request.Quantity, request.Settings.InitialRows);
		}

		/// <summary>
		/// The text is CommandKind.No_Of_Responses, then a resource string, then count, so a count
		/// of 3 makes the text end in "3".
		/// </summary>
		private void remaining(bool added, int count, int expectedResponses)
		{
			_questionsRepository.Invoke(() => {
					_orSessionController.CurrentQuestion.NoOfCurrentResponses = CommandKind.No_Of_Responses + LogMessages.GetString(17025) + count.ToString();
			});
		}
	}
}
