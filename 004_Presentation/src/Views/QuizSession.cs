/*
 * The quiz view: the question being polled (QuestionWidget), its number of responses, the chart
 * and lock options and a menu of commands; and the control panel that starts and stops a poll.
 */
using System;
using System.Windows.Forms;

namespace Presentation
{
    public class QuizSession : IQuizHost
    {
        private readonly QuizView view = new QuizView();

        public QuizSession()
        {
            ControlPanel = new ControlPanel();
            Shell = new QuizShell(view.Menu);
            Station = new Station(view);
            CurrentQuestion = new CurrentQuestion(view.Responses);
            ChartState = new ChartState(view.ChartOption);
            Worker = new LockWorker(view.LockOption);
            Widget = new QuestionWidget(view.Question, view.Answers);
        }

        public void Initialize()
        {
            Station.Running = true;
        }

        public QuizView View { get { return view; } }
        public ControlPanel ControlPanel { get; private set; }
        public QuizShell Shell { get; private set; }
        public Station Station { get; private set; }
        public CurrentQuestion CurrentQuestion { get; private set; }
        public ChartState ChartState { get; private set; }
        public LockWorker Worker { get; private set; }
        public QuestionWidget Widget { get; private set; }

        public void NotifyNavigation()
        {
            view.Show();
            view.Activate();
        }
    }

    public class QuizView : WindowForm
    {
        public readonly MenuStrip Menu = new MenuStrip();
        public readonly Label Question = new Label { Dock = DockStyle.Top, Height = 40, Font = new System.Drawing.Font("Sans", 14) };
        public readonly Label Answers = new Label { Dock = DockStyle.Fill };
        public readonly Label Responses = new Label { Dock = DockStyle.Bottom, Height = 24 };
        public readonly CheckBox ChartOption = new CheckBox { Text = "Show the results chart", AutoSize = true };
        public readonly CheckBox LockOption = new CheckBox { Text = "Locked", AutoSize = true };

        public QuizView()
            : base("Quiz", 520, 380)
        {
            Location = new System.Drawing.Point(80, 300);
            FlowLayoutPanel options = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 28 };
            options.Controls.Add(ChartOption);
            options.Controls.Add(LockOption);
            Controls.Add(Answers);
            Controls.Add(Question);
            Controls.Add(Responses);
            Controls.Add(options);
            Controls.Add(Menu);
            MainMenuStrip = Menu;
            VisibleChanged += delegate
            {
                if (!Visible && Closed != null)
                    Closed(this, EventArgs.Empty);
            };
            Resize += delegate
            {
                if (WindowState == FormWindowState.Minimized && Minimized != null)
                    Minimized(this, EventArgs.Empty);
            };
        }

        public new event EventHandler Closed;

        public event EventHandler Minimized;
    }

    /// <summary>
    /// Starts and stops the poll (AdvanceRequested); it also holds the question page's link.
    /// </summary>
    public class ControlPanel : ControlPanelState, IActivatable
    {
        private readonly Button advance = new Button { Text = "Start / stop poll", AutoSize = true };

        public ControlPanel() : base(new FlowLayoutPanel())
        {
            Control.Controls.Add(advance);
            advance.Click += delegate
            {
                if (AdvanceRequested != null)
                    AdvanceRequested(this, EventArgs.Empty);
            };
        }

        public event EventHandler AdvanceRequested;

        public void Activate()
        {
            advance.Focus();
        }
    }

    public class QuizShell
    {
        public QuizShell(MenuStrip menu)
        {
            Menu = new QuizMenu(menu);
        }

        public QuizMenu Menu { get; private set; }
    }

    public class QuizMenu
    {
        public QuizMenu(MenuStrip menu)
        {
            Commands = new MenuCommands(menu);
        }

        public MenuCommands Commands { get; private set; }
    }

    public class MenuCommands
    {
        private readonly MenuStrip menu;

        public MenuCommands(MenuStrip menu)
        {
            this.menu = menu;
        }

        public void Register(string text, EventHandler handler)
        {
            menu.Items.Add(text, null, handler);
        }
    }

    /// <summary>
    /// The quiz station: when it stops running, the quiz view closes.
    /// </summary>
    public class Station
    {
        private readonly Form view;
        private bool running;

        public Station(Form view)
        {
            this.view = view;
        }

        public bool Running
        {
            get { return running; }
            set
            {
                running = value;
                if (!running)
                    view.Hide();
            }
        }
    }

    public class CurrentQuestion
    {
        private readonly Label responses;

        public CurrentQuestion(Label responses)
        {
            this.responses = responses;
        }

        public string NoOfCurrentResponses
        {
            get { return responses.Text; }
            set { responses.Text = value; }
        }
    }

    /// <summary>
    /// Whether the results chart is shown, as the quiz view's option shows it.
    /// </summary>
    public class ChartState
    {
        private readonly CheckBox option;

        public ChartState(CheckBox option)
        {
            this.option = option;
            option.CheckedChanged += delegate
            {
                if (Changed != null)
                    Changed(this, EventArgs.Empty);
            };
        }

        public event EventHandler Changed;

        public bool IsChartVisible
        {
            get { return option.Checked; }
            set { option.Checked = value; }
        }
    }

    /// <summary>
    /// The quiz view's lock option; Unlocked tells when the user switches it.
    /// </summary>
    public class LockWorker
    {
        private readonly CheckBox option;

        public LockWorker(CheckBox option)
        {
            this.option = option;
            option.Click += delegate
            {
                if (Unlocked != null)
                    Unlocked(this, EventArgs.Empty);
            };
        }

        public event EventHandler Unlocked;

        public bool LockCondition
        {
            get { return option.Checked; }
            set { option.Checked = value; }
        }
    }

    /// <summary>
    /// Shows the polled question in the quiz view: its text and its answers with their bullets.
    /// </summary>
    public class QuestionWidget
    {
        private readonly Label question;
        private readonly Label answers;

        public QuestionWidget(Label question, Label answers)
        {
            this.question = question;
            this.answers = answers;
        }

        public void ShowMultipleChoice(string text, string[] answerTexts, SelnoNia.ORBackend.DTO.ResponseLive.Session.AnswerBulletStyleDTO bulletStyle, bool prioRanking, int multipleResponses, bool duplicatesAllowed)
        {
            question.Text = text;
            Analysis.BulletStyleInfo bullets = Analysis.BulletStyleInfo.FromStyle((SelnoNia.Application_Core.BulletStyle)bulletStyle);
            System.Text.StringBuilder lines = new System.Text.StringBuilder();
            for (int i = 0; i < answerTexts.Length; i++)
                lines.AppendLine((bullets == null ? (i + 1) + "." : bullets.FormatLabel(i + 1)) + " " + answerTexts[i]);
            answers.Text = lines.ToString();
        }

        public void ShowText(string text)
        {
            question.Text = text;
            answers.Text = string.Empty;
        }
    }
}
