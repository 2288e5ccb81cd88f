/*
 * Turns a question request that carries responses into a stored, numbered question in the current
 * session. SubmitQuestion drops requests without responses; otherwise createNewQuestion copies the
 * definition's text and answers and the slide's behaviour settings. It then records respondents
 * unless the slide is anonymous, saves the question into the session document, registers it in the
 * response index and publishes it on the event bus. Initialize must run first to resolve the
 * worker and bus.
 */
using System.Collections.Generic;
using SelnoNia.Application_Core;
using SelnoNia.Application_Core.XML.Binding;
using log4net;
using SelnoNia.Util;

namespace Presentation
{
	public class QuestionExporter
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(QuestionExporter));

		private IPrimaryWorker _backendLifecycleController;
		private App.Reporting.IEventBus _eventBus;

		public void Initialize()
		{
			log.Debug("Entering");
			_backendLifecycleController = ServiceLocator.Resolve<IPrimaryWorker>();
			_eventBus = ServiceLocator.Resolve<App.Reporting.IEventBus>();
		}

		public void SubmitQuestion(App.Reporting.ISyncVisitor serviceEvent, QuestionDefType def)
		{
			// A request with an empty Responses list stores and publishes nothing; it is only
			// logged.
			if ( serviceEvent.Responses.Count > 0 )
			{
				createNewQuestion(serviceEvent, def);
			}
			else
			{
				log.Debug("No responses hence ignoring this question");
			}
		}

		private void createNewQuestion(App.Reporting.ISyncVisitor serviceEvent, QuestionDefType def)
		{
			log.Debug("Entering");

			System.DateTime time = System.DateTime.Now; 
			// Get onto the slide Def and from there get other meta data
			App.Reporting.SessionConfig slideDef = serviceEvent.Settings;

			// Create a question
			QuestionType question = new QuestionType();
			question.Text = def.Text;
			question.DateTime = time;
			// Each question gets a newly created slide identity string rather than one taken from
			// the request.
			string slideguid = new SlideIdentity().ToString();
			question.SlideGUID = slideguid;
			question.PPSlideIndex = 1; // dummy default value for internal storage
			question.PPSlideID = 1; // dummy default value for internal storage
			question.Categorizing = def.Categorizing;
			question.PrioRanking 	= def.PrioRanking;

			// Set by exactly one branch below; any type other than MultipleChoice or FreeText
			// throws before the session is touched, and free text questions keep no Answers.
			ORSlideType questionORSlideType;

			// Create answers for a Multiple choice
			if(def.QuestionType == QuestionTypeEnum.MultipleChoice.ToString())
			{
				questionORSlideType = ORSlideType.OR_QUESTION_SLIDE;
				string bulletStyle = BulletStyle.ppBulletArabicPeriod.ToString();
				question.PPAnswerBulletStyle = bulletStyle;
				question.Answers = constructAnswersForModel(def);

			}
			// Create answers for a freeTextQuestion

			else if(def.QuestionType == QuestionTypeEnum.FreeText.ToString())
			{
				// Free Text have no possible answers
				questionORSlideType = ORSlideType.OR_FREE_TEXT_SLIDE;
			}

			else throw new System.Exception("Unknown question type: " + def.QuestionType);


			// The following values a copies from the SlideDef that the speaker entered to dictate his wishes for the behavior of the slide.
			question.SlideType = questionORSlideType.ToString();
			question.ExpectedResponses = slideDef.InitialRows;
			question.Responses = App.Reporting.QuestionPollMapper.ToResponses(serviceEvent);
			question.Anonymous = slideDef.IsAnonymous;
			question.MultipleResponses = slideDef.LiveFrequency;
			question.DuplicatesAllowed = slideDef.DuplicatesAllowed;

			// The question is added the participants into their repository.
			SessionQuestionStore session = _backendLifecycleController.Session;
			ResponseStore repository = ((SessionHandle)session).Repository;
			ResponseIndex index = repository.Index;

			// Respondents go into the repository before the question is saved, and anonymous
			// slides skip this step entirely.
			if(!slideDef.IsAnonymous)
			{
				IList<RespondentType> respondents = serviceEvent.Respondents;
				repository.addRespondents(respondents);
			}
			((ContextWrapper<ORSession>)session).Modify(new Callback<ORSession>(orSession => {
				// Numbering runs inside the save callback so it counts the stored list: with no
				// questions the ID is 1, with 4 stored it becomes 5.
				question.ID = orSession.Questions == null ? 1 : orSession.Questions.Length + 1;
				orSession.Questions = ArrayHelper.Append<QuestionType>(question, orSession.Questions);
			}));
			index.Register(question);

			// Stays null when the slide hides results, so subscribers get the task without chart
			// data. Showing results is the question config's seventh option (002's IsHidden).
			int[] chart = null;
			if (serviceEvent.Settings.Question.IsHidden)
			{
				bool drawChart = true;
				chart = serviceEvent.GetSelectedIndexes(drawChart);
			}
			// Publish the fact that a question have been constructed
			_eventBus.Publish<JobTask>("createNewQuestion", this, new JobTask((SessionHandle)session, question, chart));
			log.Debug("Leaving");
		}

		/// <summary>
		/// Maps each answer definition to a model answer with 1-based IDs in definition order, so
		/// the third definition gets ID 3; text and points are copied unchanged.
		/// </summary>
		private AnswerType[] constructAnswersForModel(QuestionDefType def)
		{
			AnswerDefType[] answers = def.Answers;
			AnswerType[] targetAnswers = new AnswerType[answers.Length];
			for(int i = 0; i < answers.Length ; i++)
			{
				var element = answers[i];
				int id = i + 1 ;
				var targetAnswer = new AnswerType();
				targetAnswer.ID = id;
				targetAnswer.Text = element.Text;
				targetAnswer.Points = element.Points;
				targetAnswers[i] = targetAnswer;
			}

			return targetAnswers;
		}
	}
}
