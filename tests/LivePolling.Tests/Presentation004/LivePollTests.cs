using System;
using System.Linq;
using System.Reflection;
using App.Reporting;
using Presentation;
using SelnoNia.Application_Core;
using SelnoNia.Application_Core.XML.Binding;
using Xunit;

namespace LivePolling.Tests.Presentation004
{
    /// <summary>
    /// The live poll and what it shows. QuestionPresenter3 starts a poll by posting on the event
    /// bus under a hidden topic, which reads blank and which the bus refuses; the test takes
    /// StartPoll's later steps itself, through QuestionPresenter3's own members, on a poll whose
    /// responses are simulated.
    /// </summary>
    [Collection("Presentation004")]
    public class LivePollTests : IDisposable
    {
        private readonly PresentationStart start = new PresentationStart();
        private readonly object presenter;

        public LivePollTests()
        {
            presenter = start.Get<IFirstWorker>();
        }

        public void Dispose()
        {
            start.Dispose();
        }

        private object Call(string method, params object[] args)
        {
            return presenter.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(presenter, args);
        }

        private T Field<T>(string name)
        {
            return (T)presenter.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(presenter);
        }

        private EventHandler<TArgs> Handler<TArgs>(string method) where TArgs : EventArgs
        {
            return (EventHandler<TArgs>)Delegate.CreateDelegate(typeof(EventHandler<TArgs>), presenter, method);
        }

        private QuestionDefType EditorQuestion()
        {
            QuestionBankView bank = (QuestionBankView)start.Get<IListCommands>();
            QuestionEditModel editor = start.Get<QuestionEditModel>();
            PresentationStart.Click(bank.AddButton.Control);
            editor.QuestionTextCell.Text = "Best pet?";
            editor.GetAnswerTextCell(0).Text = "Cat";
            PresentationStart.Click(editor.GetAnswerTextCell(1).Control);
            editor.GetAnswerTextCell(1).Text = "Dog";
            return start.Store.Questions.Questions[0];
        }

        [Fact]
        public void PollOnTheEditorsQuestionCountsDrawsAndIsStoredInTheSession()
        {
            Assert.Throws<TargetInvocationException>(() => Call("AdvanceSession"));

            // A session with five respondents, each with a keypad.
            start.Store.ApplyChange(session => session.RespondentList = new RespondentListType
            {
                Respondents = Enumerable.Range(1, 5).Select(i => new RespondentType
                {
                    ID = i,
                    GroupReferences = new GroupRefType[0],
                    Devices = new[] { new DeviceType { Value = "#" + (0xA00000 + i).ToString("X6") } }
                }).ToArray()
            });
            start.Store.Refresh();
            QuestionDefType question = EditorQuestion();
            Assert.Same(question, Field<QuestionEditorPresenter>("m_questionEditorPresenter").CurrentQuestion);
            SessionConfig config = (SessionConfig)Call("BuildQuestionConfig", question);
            Call("ShowQuestion", question);
            ISyncVisitor poll = start.Get<ISession>().Attach(config,
                Handler<ContextEventArgs>("OnQuestionStarted"), Handler<ContextEventArgs>("OnQuestionEnded"),
                Handler<ResponseEventArgs>("OnResponseReceived"), Handler<ResponseEventArgs>("OnResponseUpdated"),
                Handler<ResponseEventArgs>("OnResponseRejected"), Handler<ContextEventArgs>("OnQuestionCancelled"));
            presenter.GetType().GetField("m_currentRequest", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(presenter, poll);
            presenter.GetType().GetField("m_currentQuestion", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(presenter, question);
            Field<QuestionEditorPresenter>("m_questionEditorPresenter").Deactivate(poll);
            Field<ResponseReporter>("m_responseReporter").OnResponseAdded(poll);
            Field<QuizSession2>("m_quizSessionPresenter").LoadAnswers(poll, question);

            // The question in the quiz view (E23: the bullet style setting is a 002 style).
            QuizSession quiz = start.Get<QuizSession>();
            Assert.Equal("Best pet?", quiz.View.Question.Text);
            Assert.StartsWith("A) Cat", quiz.View.Answers.Text);
            Assert.False(start.Get<IStatusSource>().IsEnabled);

            // Five simulated responses are counted and drawn while the poll runs.
            ChartWindow chart = (ChartWindow)start.Get<IChartLabelView>();
            FieldInfo bars = typeof(ChartWindow).GetField("bars", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.True(PresentationStart.WaitFor(() => poll.Quantity == 5 && ((int[])bars.GetValue(chart)).Sum() == 5));
            Assert.EndsWith("5", quiz.CurrentQuestion.NoOfCurrentResponses);

            // Ending the poll stores it; the teardown then stops at its own hidden bus topic.
            Assert.Throws<ArgumentException>(() => start.Get<ISession>().Detach());
            QuestionType stored = start.Store.Value.Questions.Single();
            Assert.Equal("Best pet?", stored.Text);
            Assert.Equal(new[] { "Cat", "Dog" }, stored.Answers.Select(a => a.Text).ToArray());
            Assert.Equal(5, stored.Responses.Quantity);
            // E17, E24: an editor's question is polled, stored, and recognised by 002's scoring.
            Assert.True(Analysis.ResponseScoring.IsSupportedQuestion(stored));
            Assert.Equal(5, start.Store.Value.RespondentList.Respondents.Length);
        }

        [Fact]
        public void QuestionPageIsDrawnFromHiddenMarkupAndResponseCountIsShown()
        {
            // The page's markup is hidden and reads blank: the empty page holds only the tags the
            // code writes itself, and a question's text stops at the hidden escapes.
            QuestionPresenter2 page = (QuestionPresenter2)start.Get<IQuestionRunner>();
            Assert.Throws<ArgumentException>(() => page.ApplyQuestionType(EditorQuestion()));
            QuizSession quiz = start.Get<QuizSession>();
            Assert.Equal(CommandKind.No_Of_Responses + "0", quiz.CurrentQuestion.NoOfCurrentResponses);
        }
    }
}
