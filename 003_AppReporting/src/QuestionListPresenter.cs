/*
 * Keeps a tracker's question items in step with a survey client's session and relays changes over
 * an event bus. Initialize must run first: it resolves every collaborator from the service locator
 * and wires the client's events, and the handlers below depend on those fields. A disconnect
 * rebuilds the items from the session, new data adds one item, and an error runs the clear step.
 * Start disables every item and pause enables them again. Adding an item publishes on the received
 * channel; a confirmed delete rewrites and saves the session, then publishes on the sent channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Analysis;
using log4net;
using SelnoNia.Application_Core.XML.Binding;
namespace App.Reporting
{
	public class QuestionListPresenter:IMessageBus
	{
		private IQuestionGroup questionGroup;
		private IEventBus eventBus;
		private IInvoker invoker;
		private ISurveyClient surveyClient;
		private IQuestionTracker tracker;
		/// <summary>
		/// Add and remove resolve the bus from the service locator rather than using the eventBus
		/// field, so subscribing does not need Initialize; the channel key matches the one
		/// PublishReceived uses, and Sent does the same with PublishSent's key.
		/// </summary>
		public event EventHandler<QuestionChangedEventArgs> Received{
			add
			{
				IEventBus bus = ServiceLocator.Create2<IEventBus>();
				bus.Subscribe<QuestionChangedEventArgs>(StringResources.ReadString(5244), value);
			}
			remove
			{
				IEventBus bus = ServiceLocator.Create2<IEventBus>();
				bus.Unsubscribe<QuestionChangedEventArgs>(StringResources.ReadString(5244), value);
			}
		}
		public event EventHandler<QuestionChangedEventArgs> Sent{
			add
			{
				IEventBus bus = ServiceLocator.Create2<IEventBus>();
				bus.Subscribe<QuestionChangedEventArgs>(StringResources.ReadString(5285), value);
			}
			remove
			{
				IEventBus bus = ServiceLocator.Create2<IEventBus>();
				bus.Unsubscribe<QuestionChangedEventArgs>(StringResources.ReadString(5285), value);
			}
		}
		private static readonly ILog Log = LogManager.GetLogger(typeof (QuestionListPresenter));
		public void Initialize()
		{
			Log.Debug(StringResources.ReadString(5330));
			surveyClient = ServiceLocator.Create2<ISurveyClient>();
			invoker = ServiceLocator.Create2<IInvoker>();
			surveyClient.Disconnected += new EventHandler<LifecycleArgs>(OnDisconnected);
			surveyClient.DataReceived += new EventHandler<DataEventArgs>(OnDataReceived);
			surveyClient.ErrorOccurred += new EventHandler<LifecycleArgs>(OnErrorOccurred);
			surveyClient.Started += new EventHandler<EventArgs>(OnStarted);
			surveyClient.Paused += new EventHandler<ContextEventArgs>(OnPaused);
			questionGroup = ServiceLocator.Create2<IQuestionGroup>();
			eventBus = ServiceLocator.Create2<IEventBus>();
			tracker = ServiceLocator.Create2<IQuestionTracker>();
		}
		/// <summary>
		/// Rebuilds the items from the session carried by the event: the clear step runs first,
		/// then each question is added with its array position as index, so three questions give
		/// indexes 0, 1 and 2 and three received events.
		/// </summary>
		private void ReloadQuestions(LifecycleArgs args)
		{
			Log.Debug(StringResources.ReadString(5393));
			SessionBase session = args.Session;
			ClearQuestions();
			ORSession sessionData = ((ISessionHolder<ORSession>)session).Content;
			for(int i = 0 ;i < sessionData.Questions.Length;i++)
			{
				int index = i;
				QuestionType question = sessionData.Questions[index];
				AddQuestion(question, index);
			}
		}
		private void ClearQuestions()
		{
			Log.Debug(StringResources.ReadString(5484));
			tracker.MoveNext();
			Log.Debug(StringResources.ReadString(5597));
		}
		private void PublishReceived(QuestionType question, int index)
		{
			eventBus.Publish<QuestionChangedEventArgs>(StringResources.ReadString(5244), this, new QuestionChangedEventArgs(question, index));
		}
		private void PublishSent(QuestionType question, int index)
		{
			eventBus.Publish<QuestionChangedEventArgs>(StringResources.ReadString(5285), this, new QuestionChangedEventArgs(question, index));
		}
		/// <summary>
		/// The session comes from the question group, not from the event args, and the last slot of
		/// its question array is the index: four questions give 3, and an empty array gives -1.
		/// </summary>
		private void HandleDataReceived(DataEventArgs args)
		{
			Log.Debug(StringResources.ReadString(5702));
			QuestionType question = args.Question;
			SessionBase session = questionGroup.Current;
			ORSession sessionData = ((ISessionHolder<ORSession>)session).Content;
			int index = sessionData.Questions.Length - 1;
			AddQuestion(question, index);
		}
		private void HandleError(LifecycleArgs args)
		{
			Log.Debug(StringResources.ReadString(5785));
			ClearQuestions();
		}
		private void DisableQuestions()
		{
			SetQuestionsEnabled(false);
		}
		private void EnableQuestions(ContextEventArgs args)
		{
			SetQuestionsEnabled(true);
		}
		/// <summary>
		/// Fills the item at the index with a timestamp in a resource-defined format, a newline and
		/// the question text. It then hooks that item's Changed event to the delete flow and
		/// publishes on the received channel.
		/// </summary>
		private void AddQuestion(QuestionType question, int index)
		{
			tracker.SetQuestionType(question);
			DateTime dateTime = question.DateTime;
			string stamp = dateTime.ToString(StringResources.ReadString(5878));
			IQuestionItem item = tracker.GetQuestionItem(index);
			string text = stamp + System.Environment.NewLine + question.Text;
			item.Text = text;
			INotifiable notifiable = tracker.GetItem(index);
			notifiable.Changed += new EventHandler(OnDeleteRequested);
				// The local function captures this call's question, so a Changed raise on the item
				// deletes the question that item was built from.
				void OnDeleteRequested(object sender, EventArgs e)
				{
					DeleteQuestion(question);
				}

			PublishReceived(question, index);
		}
		private void DeleteQuestion(QuestionType question)
		{
			Log.Debug(StringResources.ReadString(5881) + question.ID + StringResources.ReadString(6073));
			// The delete goes on only when the invoker returns true for the warning text and the
			// client title; otherwise it logs and returns with the session unchanged.
			if(invoker.Contains(UiStrings.Delete_Session_Question_Warning, surveyClient.Title, null))
			{

			}
			else
			{
				Log.Debug(StringResources.ReadString(6142) + question.ID);
				return;
			}
			Log.Debug(StringResources.ReadString(6288) + question.ID + StringResources.ReadString(6446));
			int index = tracker.CountByType(question);
			tracker.SetIndex(index);
			SessionBase session = questionGroup.Current;
			((ISessionHolder<ORSession>)session).Update(delegate(ORSession sessionData)
			{
				QuestionType[] questions = sessionData.Questions;
				List<QuestionType> remaining = new List<QuestionType>(questions);
				// List.Remove drops only the first element equal to the question; if none matches,
				// nothing is removed, but renumbering still runs.
				remaining.Remove(question);
				Log.Debug(StringResources.ReadString(139076) + remaining.Count + StringResources.ReadString(139240));
				// IDs are rewritten to run from 1 with no gaps: removing ID 2 from IDs 1 to 4
				// leaves IDs 1, 2 and 3.
				for (int i = 0; i < remaining.Count; i++)
				{
					QuestionType current = remaining[i];
					current.ID = i + 1;
				}
				Log.Debug(StringResources.ReadString(139307) + remaining.Count + StringResources.ReadString(139240));
				sessionData.Questions = remaining.ToArray();
			}

);
			Log.Debug(StringResources.ReadString(6525));
			// Saving comes after the update, so the stored session holds the shortened array
			// before the sent event goes out.
			session.Save();
			PublishSent(question, index);
		}
		private void SetQuestionsEnabled(bool enabled)
		{
			int count = tracker.GetCount();
			for(int i = 0 ;i < count;i++)
			{
				INotifiable item = tracker.GetItem(i);
				item.IsEnabled = enabled;
			}
		}
		private void OnDisconnected(object sender, LifecycleArgs e)
		{
			ReloadQuestions(e);
		}
		private void OnDataReceived(object sender, DataEventArgs e)
		{
			HandleDataReceived(e);
		}
		private void OnErrorOccurred(object sender, LifecycleArgs e)
		{
			HandleError(e);
		}
		private void OnStarted(object sender, EventArgs e)
		{
			DisableQuestions();
		}
		private void OnPaused(object sender, ContextEventArgs e)
		{
			EnableQuestions(e);
		}
			}
}
