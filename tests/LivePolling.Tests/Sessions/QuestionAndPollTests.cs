using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Analysis;
using App.Reporting;
using SelnoNia.Application_Core.XML.Binding;
using SelnoNia.Desktop_Core.Module.Response;
using SelnoNia.Desktop_Core.UI;
using Xunit;

namespace LivePolling.Tests.Sessions
{
    /// <summary>
    /// The questions asked (job 5) through QuestionListPresenter and QuestionListView, the poll
    /// window (jobs 6 and 7) and the one-time poll's rules.
    /// </summary>
    [Collection("Presentation004")]
    public class QuestionAndPollTests : IDisposable
    {
        private readonly SessionServices services = new SessionServices("session.xml");

        public void Dispose()
        {
            services.Dispose();
        }

        /// <summary>
        /// Test bus: the application's topics are hidden strings and read blank, so handlers are
        /// kept by topic and event data type.
        /// </summary>
        private class TypedBus : IEventBus
        {
            private readonly Dictionary<string, List<Delegate>> handlers = new Dictionary<string, List<Delegate>>();

            public void Initialize() { }

            public void Subscribe<T>(string eventName, EventHandler<T> handler) where T : EventArgs
            {
                string key = eventName + typeof(T).Name;
                if (!handlers.ContainsKey(key)) handlers[key] = new List<Delegate>();
                handlers[key].Add(handler);
            }

            public void Unsubscribe<T>(string eventName, EventHandler<T> handler) where T : EventArgs
            {
                handlers[eventName + typeof(T).Name].Remove(handler);
            }

            public void Publish<T>(string eventName, object sender, T args) where T : EventArgs
            {
                List<Delegate> list;
                if (handlers.TryGetValue(eventName + typeof(T).Name, out list))
                    foreach (EventHandler<T> handler in list.ToArray()) handler(sender, args);
            }

            public void Dispatch<T>(string eventName, object sender, T args) where T : EventArgs
            {
                Publish(eventName, sender, args);
            }
        }

        [Fact]
        public void QuestionsAskedAppearAndADeletedOneIsRemovedWithTheIdsRenumbered()
        {
            TypedBus bus = new TypedBus();
            ServiceLocator.Register<IEventBus>(bus);
            QuestionListView view = new QuestionListView();
            view.Show();
            ServiceLocator.Register<IQuestionTracker>(view);
            QuestionListPresenter presenter = new QuestionListPresenter();
            presenter.Initialize();
            QuestionType[] asked = services.Session.Document.Questions;
            asked[1].ID = 2;
            QuestionType third = SessionServices.Read("session.xml").Questions[0];
            third.ID = 3;
            services.Session.FilePath = Path.Combine(services.Folder, "session.xml");
            services.Session.Document.Questions = new QuestionType[0];
            foreach (QuestionType question in new[] { asked[0], asked[1], third })
            {
                services.Session.Document.Questions = ActivityLog.Append(question, services.Session.Document.Questions);
                bus.Publish("", this, new DataEventArgs(question));
            }
            Assert.Equal(3, view.GetCount());
            Assert.EndsWith("Which day?", view.GetQuestionItem(1).Text);

            RespondentListTests.Click(view.Controls[0].Controls[1], "Delete");
            Assert.Equal(new[] { asked[0], third }, services.Session.Document.Questions);
            Assert.Equal(new[] { 1, 2 }, services.Session.Document.Questions.Select(q => q.ID));
            Assert.True(File.Exists(services.Session.FilePath));
            Assert.Equal(2, view.GetCount());

            services.Invoker.Answer = false;
            RespondentListTests.Click(view.Controls[0].Controls[1], "Delete");
            Assert.Equal(2, services.Session.Document.Questions.Length);
            view.Dispose();
        }

        [Fact]
        public void APollWindowGetsSimulatedResponsesAndAddsItsQuestionToTheSession()
        {
            ChannelManager channelManager = new ChannelManager();
            ServiceLocator.Register<ISession>(channelManager);
            ServiceLocator.Register<ISessionSource>(new ItemProvider());
            channelManager.Close();
            PollWindow window = new PollWindow();
            window.Show();
            ServiceLocator.Register<IInvoker>(new FormsInvoker(window));
            NumericUpDown[] numbers = window.Controls.OfType<NumericUpDown>().ToArray();
            numbers[0].Value = 3;
            numbers[1].Value = 4;
            window.Controls.OfType<CheckBox>().Single().Checked = true;

            window.StartButton.PerformClick();
            for (int i = 0; i < 200 && !window.Status.StartsWith("Responses: 4"); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.StartsWith("Responses: 4 (received 4,", window.Status);
            Assert.Equal(4, window.Counts.Substring("Choices: ".Length).Split(',').Sum(int.Parse));
            // Closing the window during the poll ends it as Stop does.
            window.Close();

            QuestionType added = services.Session.Document.Questions.Last();
            Assert.Equal(3, added.ID);
            Assert.True(added.Anonymous);
            Assert.Equal(3, added.Answers.Length);
            Assert.Equal(4, added.Responses.Quantity);
            Assert.All(added.Responses.Response, r => Assert.InRange(r.Part.Single().IntVal, 1, 3));
            window.Dispose();
        }

        private static ResponseType Choice(string device, int value)
        {
            ResponseType response = ResponseHelper.CreateResponse(device, 10);
            ResponseHelper.AddPart(ResponseHelper.CreateIntPart(value, 10), response);
            return response;
        }

        [Fact]
        public void TheOneTimePollCountsChoicesAndRefusesOthers()
        {
            ResponsePoll poll = new ResponsePoll(3, true);
            Assert.Throws<ArgumentException>(() => poll.AddResponse(Choice("A", 1)));
            poll.Start();
            Assert.Throws<ArgumentException>(() => poll.Start());
            poll.AddResponse(Choice("A", 1));
            poll.AddResponse(Choice("B", 3));
            poll.AddResponse(Choice("C", 3));
            Assert.False(poll.ValidateResponse(Choice("D", 4)));
            Assert.Throws<ArgumentException>(() => poll.AddResponse(Choice("D", 4)));
            ResponseType two = Choice("E", 2);
            ResponseHelper.AddPart(ResponseHelper.CreateIntPart(1, 10), two);
            Assert.Throws<ArgumentException>(() => poll.AddResponse(two));
            poll.Flush();
            Assert.Equal(PollState.Stopped, poll.Poll);
            Assert.Throws<ArgumentException>(() => poll.AddResponse(Choice("F", 2)));
            Assert.Equal(new[] { 1, 0, 2 }, poll.GetSelectedIndexes(true));
        }
    }
}
