using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Analysis;
using App.Reporting;
using SelnoNia.Application_Core;
using SelnoNia.Application_Core.XML.Binding;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// A poll of one multiple-choice question in the current session: Start attaches it to the
    /// registered ISession, so every response source (the simulation among them) answers it; a
    /// one-time poll (ResponsePoll) counts the choices of the single answers received. Stop detaches
    /// it and adds the question, with the poll's responses (QuestionPollMapper), to the session;
    /// closing the window during a poll stops it the same way.
    /// </summary>
    public class PollWindow : Form
    {
        private readonly NumericUpDown answers = new NumericUpDown();
        private readonly NumericUpDown expected = new NumericUpDown();
        private readonly CheckBox anonymous = new CheckBox();
        private readonly Button start = new Button();
        private readonly Button stop = new Button();
        private readonly Label status = new Label();
        private readonly Label counts = new Label();
        private ResponsePoll choices;
        private int received, updated, rejected;

        public PollWindow()
        {
            Text = "Poll";
            ClientSize = new Size(360, 230);
            StartPosition = FormStartPosition.CenterScreen;
            Place("Answers", answers, 10);
            answers.Minimum = 2;
            answers.Maximum = 10;
            answers.Value = 4;
            IQuestionGroup questionGroup = ServiceLocator.Resolve<IQuestionGroup>();
            int respondents = RespondentListHelper.GetRespondentCount(questionGroup.Session.RespondentList);
            Place("Expected responses", expected, 40);
            expected.Maximum = 100;
            expected.Value = respondents > 0 ? respondents : 10;
            anonymous.Text = "Anonymous";
            anonymous.Checked = respondents == 0;
            anonymous.SetBounds(10, 70, 150, 22);
            start.Text = "Start";
            start.SetBounds(10, 100, 80, 26);
            stop.Text = "Stop";
            stop.SetBounds(95, 100, 80, 26);
            stop.Enabled = false;
            status.SetBounds(10, 135, 340, 40);
            counts.SetBounds(10, 180, 340, 40);
            Controls.AddRange(new Control[] { anonymous, start, stop, status, counts });
            start.Click += delegate { Start(); };
            stop.Click += delegate { Stop(); };
            FormClosing += delegate { if (stop.Enabled) Stop(); };
        }

        public Button StartButton { get { return start; } }
        public Button StopButton { get { return stop; } }
        public string Status { get { return status.Text; } }
        public string Counts { get { return counts.Text; } }

        private void Place(string text, Control control, int y)
        {
            Label label = new Label();
            label.Text = text;
            label.SetBounds(10, y + 3, 130, 20);
            control.SetBounds(145, y, 80, 22);
            Controls.Add(label);
            Controls.Add(control);
        }

        private void Start()
        {
            SessionBase session = ServiceLocator.Resolve<IQuestionGroup>().Current;
            QuestionConfig question = new QuestionConfig(QuestionTypeEnum.MultipleChoice, anonymous.Checked, (int)answers.Value, 1, false, DefaultAnswerOption.None, false, -1);
            SessionConfig config = new SessionConfig(question, 10000, ResponseDenominatorOption.FromEnum(ResponseDenominator.Responses), 0, true, session);
            config.InitialRows = (int)expected.Value;
            choices = new ResponsePoll((int)answers.Value, true);
            choices.Start();
            received = updated = rejected = 0;
            ServiceLocator.Resolve<ISession>().Attach(config, null, null, OnReceived, OnUpdated, OnRejected, null);
            start.Enabled = false;
            stop.Enabled = true;
            ShowCounts(0);
        }

        private void OnReceived(object sender, ResponseEventArgs e)
        {
            received++;
            ResponseType response = e.ResponseKind;
            if (response.Part != null && response.Part.Length == 1 && response.Part[0].IntValSpecified)
                choices.AddResponse(ResponseHelper.CloneResponse(response));
            ShowCounts(e.Context.RetryCount);
        }

        private void OnUpdated(object sender, ResponseEventArgs e)
        {
            updated++;
            ShowCounts(e.Context.RetryCount);
        }

        private void OnRejected(object sender, ResponseEventArgs e)
        {
            rejected++;
            ShowCounts(e.Context.RetryCount);
        }

        private void ShowCounts(int held)
        {
            status.Text = "Responses: " + held + " (received " + received + ", updated " + updated + ", rejected " + rejected + ")";
            counts.Text = "Choices: " + string.Join(", ", choices.GetSelectedIndexes(true));
        }

        private void Stop()
        {
            ISyncVisitor poll = ServiceLocator.Resolve<ISession>().Detach();
            choices.Flush();
            start.Enabled = true;
            stop.Enabled = false;
            if (poll == null)
                return;
            IQuestionGroup questionGroup = ServiceLocator.Resolve<IQuestionGroup>();
            QuestionType question = new QuestionType();
            question.Text = "Poll " + DateTime.Now.ToString("HH:mm:ss");
            question.DateTime = poll.PollStart.Value;
            question.SlideGUID = Guid.NewGuid().ToString();
            question.SlideType = ORSlideType.OR_QUESTION_SLIDE.ToString();
            question.PPAnswerBulletStyle = BulletStyle.ppBulletArabicPeriod.ToString();
            question.Anonymous = poll.Settings.IsAnonymous;
            question.MultipleResponses = poll.Settings.LiveFrequency;
            question.ExpectedResponses = poll.Settings.InitialRows;
            question.Answers = Enumerable.Range(1, poll.Settings.AnswerCount).Select(i => new AnswerType { ID = i, Text = "Answer " + i }).ToArray();
            question.Responses = QuestionPollMapper.ToResponses(poll);
            ((ContextWrapper<ORSession>)questionGroup.Current).Update(session =>
            {
                question.ID = session.Questions == null ? 1 : session.Questions.Length + 1;
                session.Questions = ActivityLog.Append(question, session.Questions);
            });
            questionGroup.Current.Save();
            status.Text = "Question " + question.ID + " added to the session with " + question.Responses.Quantity + " responses";
        }
    }
}
