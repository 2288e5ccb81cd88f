/*
 * Runs a poll as a start/stop toggle: AdvanceSession starts a poll when no request is open and
 * otherwise asks for it to close. Starting takes the editor's current question, or a generated
 * ten-answer test question when the editor has none. It builds a QuestionConfig from that question
 * and the configuration store, shows the question on the widget, and gets a request from
 * QuestionFlow wired to this presenter's callbacks. Response callbacks pass each answer on to the
 * reporter and session sub-presenters. The ended callback closes out the sub-presenters, exports
 * the result, shows totals and clears the current poll. StartPresenting must run before anything
 * else, because every other method uses the services it resolves.
 */
using System;
using System.Collections.Generic;
using SelnoNia.Application_Core;
using SelnoNia.Application_Core.XML.Binding;
using SelnoNia.ORBackend.DTO.ResponseLive.Session;
using log4net;

namespace Presentation
{
	public class QuestionPresenter3 : IFirstWorker
	{
		#region MODELS

		private QuizSession m_quizSession;
		private ICustomCommandHandler m_commandHandler;
		private IPrimaryWorker m_primaryWorker;
		private App.Reporting.ISession m_questionFlow;
		private App.Reporting.IEventBus m_eventBus;
		private ResponsePublisher m_responsePublisher;
		private ConfigurationStore m_configurationStore;
		/// <summary>
		/// Set by StartPoll and cleared only by OnQuestionEnded; AdvanceSession reads it to decide
		/// between starting and ending a poll.
		/// </summary>
		private App.Reporting.ISyncVisitor m_currentRequest;
		/// <summary>
		/// The open poll's definition, kept so OnQuestionEnded can export it and build totals from
		/// its texts once the request has ended.
		/// </summary>
		private QuestionDefType m_currentQuestion;

		#endregion MODELS 

		#region VIEWS

		private QuestionWidget m_questionWidget;
		private ResultsPanel m_resultsPanel;

		#endregion VIEWS 

        #region SUBPRESENTERS

		/// <summary>
		/// The sub-presenters are constructed with this object but stay unusable until
		/// StartPresenting calls their Initialize.
		/// </summary>
		private QuestionEditorPresenter m_questionEditorPresenter =
			new QuestionEditorPresenter();
		private QuestionPresenter m_questionPresenter =
			new QuestionPresenter();
		private QuizSession2 m_quizSessionPresenter =
			new QuizSession2();
		private ResponseReporter m_responseReporter =
			new ResponseReporter();
		private QuestionExporter m_questionExporter =
			new QuestionExporter();

		#endregion SUBPRESENTERS 

		#region LOGGING
		private static readonly ILog Logger = LogManager.GetLogger(typeof(QuestionPresenter3));
		#endregion

        /// <summary>
        /// Every service must be resolved first, since SubscribeToMenuCommands and the
        /// sub-presenter setup read m_quizSession; calling this twice would attach the
        /// control-panel advance handler a second time.
        /// </summary>
        public void StartPresenting()
        {
            Logger.Debug("Initializing Presenter");

			m_quizSession = ServiceLocator.Resolve<QuizSession>();
			m_primaryWorker = ServiceLocator.Resolve<IPrimaryWorker>();
			m_eventBus = ServiceLocator.Resolve<App.Reporting.IEventBus>();
			m_responsePublisher = ServiceLocator.Resolve<ResponsePublisher>();
			m_questionWidget = ServiceLocator.Resolve<QuestionWidget>();
			m_commandHandler = ServiceLocator.Resolve<ICustomCommandHandler>();
			m_questionFlow = ServiceLocator.Resolve<App.Reporting.ISession>();
			m_configurationStore = ServiceLocator.Resolve<ConfigurationStore>();
			m_resultsPanel = ServiceLocator.Resolve<ResultsPanel>();

			// Initialized before SubscribeToMenuCommands, which reaches into its ControlPanel and
			// Shell.Menu.
			m_quizSession.Initialize();
			SubscribeToMenuCommands();

			m_questionEditorPresenter.Initialize();
			// Editor edits reach OnQuestionChanged through the same DelegateConverter.AsynchEvent
			// wrapping used for the menu commands.
			m_questionEditorPresenter.QuestionChanged += new EventHandler(DelegateConverter.AsynchEvent<object, EventArgs>(OnQuestionChanged).Invoke);
			m_questionPresenter.Initialize();
			m_quizSessionPresenter.Initialize();
			m_responseReporter.Initialize();
			m_questionExporter.Initialize();
        }

		/// <summary>
		/// The request is cleared only when OnQuestionEnded runs, so a second advance before that
		/// callback asks QuestionFlow to close again rather than starting a new poll.
		/// </summary>
		public void AdvanceSession()
		{
			if (m_currentRequest == null)
			{
				StartPoll();
			}
			else
			{
				EndPoll();
			}
		}

		private void SubscribeToMenuCommands()
		{
			m_quizSession.ControlPanel.AdvanceRequested += new EventHandler(DelegateConverter.AsynchEvent<object, EventArgs>(OnAdvanceCommand).Invoke);
			m_quizSession.Shell.Menu.Commands.Register(CommandKind.Show_Control_Panel, new EventHandler(DelegateConverter.AsynchEvent<object, EventArgs>(OnShowControlPanelCommand).Invoke));
			m_quizSession.Shell.Menu.Commands.Register(CommandKind.Show_Connection_Status, new EventHandler(DelegateConverter.AsynchEvent<object, EventArgs>(OnShowConnectionStatusCommand).Invoke));
			m_quizSession.Shell.Menu.Commands.Register(CommandKind.Close, new EventHandler(DelegateConverter.AsynchEvent<object, EventArgs>(OnCloseCommunicationStationCommand).Invoke));
		}

		private void AdvanceFromControlPanel()
		{
			Logger.Debug(LogMessages.Get(20643));
			AdvanceSession();
		}

		/// <summary>
		/// Display the Control panel
		/// </summary>
		private void ShowControlPanel()
		{
			Logger.Debug("AppPresenter.ShowControlPanel");
			// The control panel is opened by sending a command through the handler, not by calling
			// a view.
			m_commandHandler.ExecuteCommand(RemotePadCommand.Reserved3);
		}

		/// <summary>
		/// Display the ConnectionStatus
		/// </summary>
		private void ShowConnectionStatus()
		{
			Logger.Debug("AppPresenter.ShowConnectionStatus");
			m_resultsPanel.Show();
		}

		private void CloseCommunicationStation()
		{
			Logger.Debug("AppPresenter.OnCloseCommunicationStationCommand");
			// Stopping only clears Running; an open poll is not closed here.
			m_quizSession.Station.Running = false;
			Logger.Debug(LogMessages.Get(21124));
		}

		/// <summary>
		/// Example: a prio-ranking question with five answers yields type PriorityRanking with 5
		/// possible answers, while any non-multiple-choice question becomes free text with one
		/// response and a max length of 200. Both kinds get a fixed timeout of 10000, a percentage
		/// of 100 and Responses as the denominator.
		/// </summary>
		private App.Reporting.SessionConfig BuildQuestionConfig(QuestionDefType qDef)
		{
			SessionQuestionStore store = m_primaryWorker.QuestionStore;
			bool anonymous = qDef.Anonymous;
			// The question type is stored as a string and compared against the enum member's name.
			bool isMultipleChoice = qDef.QuestionType == QuestionTypeEnum.MultipleChoice.ToString();
			int timeout = 10000;
			bool logResponses = m_configurationStore.GetBool(CommandSettings.EnableLoggingKey);
			// Responses are logged only when the setting is on and the question is multiple
			// choice.
			logResponses = logResponses && isMultipleChoice;
			Analysis.ResponseDenominatorOption denominator = Analysis.ResponseDenominatorOption.FromEnum(ResponseDenominator.Responses);
			double percentage = 100d;
			Analysis.QuestionConfig options;
			if (isMultipleChoice)
			{
				int numPosibleAnswers = qDef.Answers.Length;
				bool prioRanking = qDef.PrioRanking;
				int multipleResponses = qDef.MultipleResponses;
				bool duplicatesAllowed = qDef.DuplicatesAllowed;
				string bulletStyle = m_configurationStore.GetString(CommandSettings.BulletStyleKey);
				AnswerParser parser = AnswerParser.Parse(bulletStyle);
				// Only the bullet style's validity goes into the options; the default answer is
				// always None.
				bool bulletStyleValid = parser.IsValid();
				QuestionTypeEnum questionType = prioRanking ? QuestionTypeEnum.PriorityRanking : QuestionTypeEnum.MultipleChoice;
				options = new Analysis.QuestionConfig(questionType, anonymous, numPosibleAnswers, multipleResponses, duplicatesAllowed, DefaultAnswerOption.None, bulletStyleValid, -1);
			}
			else
			{
				int maxLength = 200;
				options = new Analysis.QuestionConfig(QuestionTypeEnum.FreeText, anonymous, -1, 1, false, DefaultAnswerOption.None, true, maxLength);
			}
			return new App.Reporting.SessionConfig(options, timeout, denominator, percentage, logResponses, store);
		}

		public void ResetState()
		{
		}

		/// <summary>
		/// Build and start the poll.  
		/// </summary>
		private void StartPoll()
		{
			Logger.Debug("AppPresenter.StartPoll");

			m_currentQuestion = LoadQuestion();
			m_eventBus.Publish<EventArgs>(LogMessages.Get(21268), this, new EventArgs());
			App.Reporting.SessionConfig config = BuildQuestionConfig(m_currentQuestion);
			ShowQuestion(m_currentQuestion);

			m_currentRequest = m_questionFlow.Attach(config,
												 new EventHandler<App.Reporting.ContextEventArgs>(OnQuestionStarted),
												 new EventHandler<App.Reporting.ContextEventArgs>(OnQuestionEnded),
												 new EventHandler<App.Reporting.ResponseEventArgs>(OnResponseReceived),
												 new EventHandler<App.Reporting.ResponseEventArgs>(OnResponseUpdated),
												 new EventHandler<App.Reporting.ResponseEventArgs>(OnResponseRejected),
												 new EventHandler<App.Reporting.ContextEventArgs>(OnQuestionCancelled));
			// The editor is deactivated for the poll's duration; OnQuestionEnded activates it
			// again with the same request.
			m_questionEditorPresenter.Deactivate(m_currentRequest);
			m_responseReporter.OnResponseAdded(m_currentRequest);
			m_quizSessionPresenter.LoadAnswers(m_currentRequest, m_currentQuestion);
			m_questionPresenter.LoadQuestion(m_currentQuestion);
			App.Reporting.ContextEventArgs args = new App.Reporting.ContextEventArgs(m_currentRequest);
			m_eventBus.Dispatch<App.Reporting.ContextEventArgs>(LogMessages.Get(21295), this, args);
		}

		private void ShowQuestion(QuestionDefType qDef)
		{
			// An inactive publisher is only logged; the question is still shown.
			if (!m_responsePublisher.IsActive)
			{
				Logger.Debug(LogMessages.Get(21318));
			}
			string questionText = qDef.Text;
			if (qDef.QuestionType == QuestionTypeEnum.MultipleChoice.ToString())
			{
				bool prioRanking = qDef.PrioRanking;
				int multipleResponses = qDef.MultipleResponses;
				bool duplicatesAllowed = qDef.DuplicatesAllowed;
				string[] responses = BuildResponseArray(qDef);
				AnswerBulletStyleDTO bulletStyle = BuildAnswerBulletStyle();
				m_questionWidget.ShowMultipleChoice(questionText, responses, bulletStyle, prioRanking, multipleResponses, duplicatesAllowed);
			}
			else if (qDef.QuestionType == QuestionTypeEnum.FreeText.ToString())
			{
				m_questionWidget.ShowText(questionText);
			}
			else
			{
				// Any type other than multiple choice or free text aborts the start.
				throw new ArgumentException(LogMessages.Get(21482) + qDef.QuestionType);
			}
		}

		/// <summary>
		/// The texts keep the order of qDef.Answers, so index i on screen matches answer i.
		/// </summary>
		string[] BuildResponseArray(QuestionDefType qDef)
		{
			List<AnswerDefType> answerList =
				new List<AnswerDefType>(qDef.Answers);
			var ans = answerList.ConvertAll(delegate(AnswerDefType x)
			{
				return x.Text;
			});
			string[] answers = ans.ToArray();
			return answers;
		}
		AnswerBulletStyleDTO BuildAnswerBulletStyle()
		{
			string bulletStyle = m_configurationStore.GetString(CommandSettings.BulletStyleKey);
			AnswerParser parser = AnswerParser.Parse(bulletStyle);
			// The parser is cast to ParseResult<BulletStyle>, and its Value serves as the bullet
			// style DTO.
			AnswerBulletStyleDTO answertypeStyle = (AnswerBulletStyleDTO)((ParseResult<BulletStyle>)parser).Value;
			return answertypeStyle;
		}

		/// <summary>
		/// Totals are shown only for anonymous prio-ranking questions, and the results view is
		/// cleared for all others. The response count is the sum of the returned values: for
		/// example, {3, 0, 2} gives 5.
		/// </summary>
		private void ShowDefaultResponse(App.Reporting.ISyncVisitor request, QuestionDefType qDef)
		{
			if (!m_responsePublisher.Results.IsActive)
			{
				Logger.Debug("AppPresenter.CreateQuestion No default response");
				return;
			}
			App.Reporting.SessionConfig config = request.Config;
			if (config.IsAnonymous && config.PrioRanking)
			{
				Logger.Debug("AppPresenter.CreateQuestion Setting default response for Anonymous and PrioRanking question type");
				int[] values = request.GetSelectedIndexes(true);
				int responseCount = 0;
				foreach (var num in values)
				{
					responseCount += num;
				}
				string questionText = qDef.Text;
				string[] responses = BuildResponseArray(qDef);
				ResultValueFormatDTO format = BuildResultsFormat();
				AnswerBulletStyleDTO bulletStyle = BuildAnswerBulletStyle();
				m_responsePublisher.Results.SetTotalResponses(questionText,
												responses,
												values,
												responseCount,
												bulletStyle,
												format);
			}
			else
			{
				Logger.Debug(LogMessages.Get(21923) + config.IsAnonymous + LogMessages.Get(22147) + config.PrioRanking);
				m_responsePublisher.Results.Clear();
			}
		}

		ResultValueFormatDTO BuildResultsFormat()
		{
			string resultsFormat = m_configurationStore.GetString(RemotePadCommandKeys.LabelFormatKey);
			// Enum.Parse throws when the setting does not exactly name a ResultValueFormatDTO
			// member.
			ResultValueFormatDTO resultsType = (ResultValueFormatDTO)Enum.Parse(typeof(ResultValueFormatDTO), resultsFormat);
			return resultsType;
		}

		/// <summary>
		/// The test question is numbered one past the project's question count, so a project with 4
		/// questions produces the question label followed by ":5". It has ten answers numbered 1 to
		/// 10 through FormatNumber and allows a single response that is not anonymous.
		/// </summary>
		QuestionDefType BuildTestQuestionDef()
		{
			QuestionDefType theQuestionDef = new QuestionDefType();
			int questionCount = m_primaryWorker.Project.Questions.Length;
			int i = questionCount + 1;
			theQuestionDef.QuestionType = QuestionTypeEnum.MultipleChoice.ToString();
			theQuestionDef.Text = App.Reporting.UiStrings.Question + ":" + i;
			List<AnswerDefType> answers = new List<AnswerDefType>();
			for (int i1 = 1; i1 <= 10; i1++)
			{
				AnswerDefType answer = new AnswerDefType();
				answer.Text = App.Reporting.UiStrings.Answer + ":" + AnswerParser.FormatNumber(i1);
				answers.Add(answer);
			}
			theQuestionDef.Answers = answers.ToArray();
			theQuestionDef.MultipleResponses = 1;
			theQuestionDef.Anonymous = false;
			theQuestionDef.Categorizing = false;
			theQuestionDef.DuplicatesAllowed = false;
			theQuestionDef.PrioRanking = false;
			return theQuestionDef;
		}

		private void EndPoll()
		{
			Logger.Debug(LogMessages.Get(22174));
			// This only requests the close; the teardown runs when QuestionFlow raises
			// OnQuestionEnded.
			m_questionFlow.Detach();
		}

		private void OnQuestionStarted(object sender, App.Reporting.ContextEventArgs e)
		{
		}

		private void OnQuestionEnded(object sender, App.Reporting.ContextEventArgs e)
		{
			// The control panel stays disabled for the whole teardown. The current question and
			// request are cleared last, because the export and ShowDefaultResponse still read
			// m_currentQuestion.
			App.Reporting.IPollSession handle = e.Context;
			App.Reporting.ISyncVisitor request = (App.Reporting.ISyncVisitor)handle;
			((ControlPanelState)m_quizSession.ControlPanel).Enabled = false;
			m_responseReporter.OnResponseRemoved(request);
			m_quizSessionPresenter.EndSession(request);
			m_questionExporter.SubmitQuestion(request, m_currentQuestion);
			m_questionEditorPresenter.Activate(request);
			ShowDefaultResponse(request, m_currentQuestion);
			m_eventBus.Dispatch<App.Reporting.ContextEventArgs>(LogMessages.Get(22235), this, e);
			m_currentRequest = null;
			m_currentQuestion = null;
			((ControlPanelState)m_quizSession.ControlPanel).Enabled = true;
		}

		private void OnQuestionCancelled(object sender, App.Reporting.ContextEventArgs e)
		{
		}

		/// <summary>
		/// An accepted answer is added to the reporter's results and passed to the session
		/// presenter.
		/// </summary>
		public void OnResponseReceived(object sender, App.Reporting.ResponseEventArgs e)
		{
			ResponseType response = e.ResponseKind;
			App.Reporting.IPollSession handle = e.Context;
			App.Reporting.ISyncVisitor request = (App.Reporting.ISyncVisitor)handle;
			m_responseReporter.OnResponseAdded(response, request);
			m_quizSessionPresenter.OnResponseAccepted(response, request);
		}

		public void OnResponseUpdated(object sender, App.Reporting.ResponseEventArgs e)
		{
			ResponseType response = e.ResponseKind;
			App.Reporting.IPollSession handle = e.Context;
			App.Reporting.ISyncVisitor request = (App.Reporting.ISyncVisitor)handle;
			// An updated answer goes to the reporter's removal path and to the session presenter's
			// timed-out path.
			m_responseReporter.OnResponseRemoved(response, request);
			m_quizSessionPresenter.OnResponseTimedOut(response, request);
		}

		private void OnResponseRejected(object sender, App.Reporting.ResponseEventArgs e)
		{
			ResponseType response = e.ResponseKind;
			App.Reporting.IPollSession handle = e.Context;
			App.Reporting.ISyncVisitor request = (App.Reporting.ISyncVisitor)handle;
			// A rejected answer is passed only to the session presenter; the reporter does not
			// receive it.
			m_quizSessionPresenter.OnResponseRejected(response, request);
		}

		QuestionDefType LoadQuestion()
		{
			QuestionDefType theQuestionDef = m_questionEditorPresenter.CurrentQuestion;
			// With no question selected in the editor, a generated test question is used, so
			// starting a poll always has a definition.
			if (theQuestionDef == null)
			{
				theQuestionDef = BuildTestQuestionDef();
			}

			return theQuestionDef;
		}

		private void RefreshQuestion()
		{
			Logger.Debug(LogMessages.Get(22258));
			// Uses the same fallback as StartPoll, so the preview shows the generated test
			// question when the editor is empty.
			QuestionDefType theQuestion = LoadQuestion();
			m_questionPresenter.LoadQuestion(theQuestion);
		}

		private void OnQuestionChanged(object sender, EventArgs e)
		{
			RefreshQuestion();
		}

		private void OnAdvanceCommand(object sender, EventArgs e)
		{
			AdvanceFromControlPanel();
		}

		private void OnShowControlPanelCommand(object sender, EventArgs e)
		{
			ShowControlPanel();
		}

		private void OnShowConnectionStatusCommand(object sender, EventArgs e)
		{
			ShowConnectionStatus();
		}

		private void OnCloseCommunicationStationCommand(object sender, EventArgs e)
		{
			CloseCommunicationStation();
		}
	}
}
