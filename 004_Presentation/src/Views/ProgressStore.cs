/*
 * The question page: a window whose browser shows the page of the current question, with its
 * lock option. The link that shows and hides the page (AnswerControl) sits in the control panel.
 */
using System;
using System.Windows.Forms;

namespace Presentation
{
    public class ProgressStore
    {
        private readonly WindowForm window = new WindowForm("Question page", 640, 480);
        private readonly WebBrowser browser = new WebBrowser { Dock = DockStyle.Fill };

        public ProgressStore()
        {
            window.Location = new System.Drawing.Point(160, 200);
            Setting = new LockSetting();
            QuestionBrowser = new QuestionBrowser(browser);
            AnswerControl = new AnswerControl("Question page");
            window.Controls.Add(browser);
            window.Controls.Add(Setting.Control);
        }

        public void Initialize()
        {
            Setting.IsLocked = false;
        }

        public LockSetting Setting { get; private set; }

        public IChartView ChartView
        {
            get { return window; }
        }

        public AnswerControl AnswerControl { get; private set; }

        public QuestionBrowser QuestionBrowser { get; private set; }

        public void Show(bool activate)
        {
            window.Show();
            if (activate)
                window.Activate();
        }

        public void Hide()
        {
            window.Hide();
        }
    }

    public class QuestionBrowser
    {
        private readonly WebBrowser browser;

        public QuestionBrowser(WebBrowser browser)
        {
            this.browser = browser;
        }

        public string HtmlContent
        {
            set { browser.DocumentText = value; }
        }
    }

    /// <summary>
    /// The page's lock option; LockChanged tells when the user switches it.
    /// </summary>
    public class LockSetting : ControlPanelState
    {
        public LockSetting() : base(new CheckBox { Text = "Locked", Dock = DockStyle.Top })
        {
            Control.Click += delegate
            {
                if (LockChanged != null)
                    LockChanged(this, new StateChangedArgs(IsLocked, Control.Visible));
            };
        }

        public event EventHandler<StateChangedArgs> LockChanged;

        public bool IsLocked
        {
            get { return ((CheckBox)Control).Checked; }
            set { ((CheckBox)Control).Checked = value; }
        }
    }
}
