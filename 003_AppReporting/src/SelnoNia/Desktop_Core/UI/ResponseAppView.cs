using System;
using System.Windows.Forms;
using App.Reporting;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// The plain WinForms Response Live login dialog as ResponseAppPresenter uses it. The three
    /// boxes are the server (LeftPanel), the user name (CenterPanel) and the password (RightPanel);
    /// Progress keeps the credentials. The responses come by app only (BackButton), by SMS only
    /// (NextButton) or both (SkipButton); participants need an account (SaveButton) or not
    /// (ExitButton), and then may be asked for their details (Menu); the session code is random
    /// (HelpButton) or custom (SettingsButton). Footer logs in or out, TitleLabel opens the web
    /// proxy dialog, CloseButton closes. StatusIcon shows the session code, HeaderIcon the phones
    /// and FooterIcon the SMS devices connected. Header is the dialog: Reset shows it and returns
    /// when it is closed.
    /// </summary>
    public class ResponseAppView : Form, ISessionView
    {
        private readonly TextItem server, user, password;
        private readonly ToggleItem keepCredentials, askForDetails;
        private readonly OptionItem appOnly, smsOnly, all, accountRequired, noAccount, randomCode, customCode;
        private readonly ButtonItem login, proxy, close;
        private readonly LabelItem sessionCode, phones, smsDevices;
        private readonly ControlItem header;
        private int y = 10;

        public ResponseAppView()
        {
            Text = "Response Live";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            server = new TextItem(Place(new TextBox(), "Server"));
            user = new TextItem(Place(new TextBox(), "User"));
            TextBox passwordBox = new TextBox();
            passwordBox.UseSystemPasswordChar = true;
            password = new TextItem(Place(passwordBox, "Password"));
            keepCredentials = new ToggleItem(Place(new CheckBox(), "Remember"));
            GroupBox responses = Group("Responses");
            appOnly = new OptionItem(Choice(responses, new RadioButton(), "App only", 0));
            smsOnly = new OptionItem(Choice(responses, new RadioButton(), "SMS only", 1));
            all = new OptionItem(Choice(responses, new RadioButton(), "App and SMS", 2));
            GroupBox participants = Group("Participants");
            accountRequired = new OptionItem(Choice(participants, new RadioButton(), "Account required", 0));
            noAccount = new OptionItem(Choice(participants, new RadioButton(), "No account", 1));
            askForDetails = new ToggleItem(Choice(participants, new CheckBox(), "Ask for details", 2));
            GroupBox code = Group("Session code");
            randomCode = new OptionItem(Choice(code, new RadioButton(), "Random", 0));
            customCode = new OptionItem(Choice(code, new RadioButton(), "Custom", 1));
            sessionCode = new LabelItem(Place(new Label(), "Session code"));
            phones = new LabelItem(Place(new Label(), "Phones"));
            smsDevices = new LabelItem(Place(new Label(), "SMS devices"));
            login = new ButtonItem(AddButton("", 10));
            proxy = new ButtonItem(AddButton("Web proxy...", 140));
            close = new ButtonItem(AddButton("Close", 270));
            ClientSize = new System.Drawing.Size(400, y + 46);
            header = new ControlItem(this);
        }

        public IEditableItem Header { get { return header; } }
        public IDeviceEventSource LeftPanel { get { return server; } }
        public IDeviceEventSource CenterPanel { get { return user; } }
        public IDeviceEventSource RightPanel { get { return password; } }
        public INamedToggle Progress { get { return keepCredentials; } }
        public INotifiable TitleLabel { get { return proxy; } }
        public IActionItem BackButton { get { return appOnly; } }
        public IActionItem NextButton { get { return smsOnly; } }
        public IActionItem SkipButton { get { return all; } }
        public IActionItem SaveButton { get { return accountRequired; } }
        public IActionItem ExitButton { get { return noAccount; } }
        public INamedToggle Menu { get { return askForDetails; } }
        public INotifiable Footer { get { return login; } }
        public IActionItem HelpButton { get { return randomCode; } }
        public IActionItem SettingsButton { get { return customCode; } }
        public INotifiable CloseButton { get { return close; } }
        public IQuestionItem HeaderIcon { get { return phones; } }
        public IQuestionItem FooterIcon { get { return smsDevices; } }
        public IQuestionItem StatusIcon { get { return sessionCode; } }

        private T Place<T>(T control, string label) where T : Control
        {
            Label caption = new Label();
            caption.Text = label;
            caption.SetBounds(10, y + 3, 100, 20);
            control.SetBounds(115, y, 270, 22);
            Controls.Add(caption);
            Controls.Add(control);
            y += 28;
            return control;
        }

        private GroupBox Group(string text)
        {
            GroupBox group = new GroupBox();
            group.Text = text;
            group.SetBounds(10, y, 375, 50);
            Controls.Add(group);
            y += 56;
            return group;
        }

        private static T Choice<T>(GroupBox group, T box, string text, int position) where T : ButtonBase
        {
            box.Text = text;
            box.SetBounds(10 + 120 * position, 20, 120, 22);
            group.Controls.Add(box);
            return box;
        }

        private Button AddButton(string text, int x)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(x, y + 10, 115, 26);
            Controls.Add(button);
            return button;
        }
    }

    /// <summary>
    /// A text box as a device event source: Description is its text.
    /// </summary>
    public class TextItem : IDeviceEventSource
    {
        private readonly TextBox box;

        public TextItem(TextBox box)
        {
            this.box = box;
        }

        public string Description { get { return box.Text; } set { box.Text = value; } }
        public event EventHandler TextChanged { add { box.TextChanged += value; } remove { box.TextChanged -= value; } }
        public event EventHandler Connected { add { box.Enter += value; } remove { box.Enter -= value; } }
        public event EventHandler Disconnected { add { box.Leave += value; } remove { box.Leave -= value; } }
        public void Reconnect() { box.Focus(); }
        public bool IsEnabled { get { return box.Enabled; } set { box.Enabled = value; } }
        public bool CanConnect() { return box.Enabled; }
        public bool AutoConnect { get { return box.Visible; } set { box.Visible = value; } }
        public string Address { get { return box.Text; } set { box.Text = value; } }
        public string Path { get; set; }
    }

    /// <summary>
    /// One of a group of options (a radio button): IsEnabled2 is whether it is chosen, Address
    /// its description.
    /// </summary>
    public class OptionItem : IActionItem
    {
        private readonly RadioButton option;

        public OptionItem(RadioButton option)
        {
            this.option = option;
        }

        public bool IsEnabled2 { get { return option.Checked; } set { option.Checked = value; } }
        public event EventHandler Changed { add { option.CheckedChanged += value; } remove { option.CheckedChanged -= value; } }
        public bool IsEnabled3 { get { return option.Visible; } set { option.Visible = value; } }
        public event EventHandler Activated { add { option.Click += value; } remove { option.Click -= value; } }
        public bool IsEnabled { get { return option.Enabled; } set { option.Enabled = value; } }
        public bool CanConnect() { return option.Enabled; }
        public bool AutoConnect { get { return option.Visible; } set { option.Visible = value; } }
        public string Address { get { return option.AccessibleDescription; } set { option.AccessibleDescription = value; } }
        public string Path { get; set; }
    }

    /// <summary>
    /// A check box as a named toggle: IsEnabled2 is whether it is ticked.
    /// </summary>
    public class ToggleItem : INamedToggle
    {
        private readonly CheckBox box;

        public ToggleItem(CheckBox box)
        {
            this.box = box;
        }

        public bool IsEnabled2 { get { return box.Checked; } set { box.Checked = value; } }
        public string Name { get { return box.Name; } set { box.Name = value; } }
        public event EventHandler Changed { add { box.CheckedChanged += value; } remove { box.CheckedChanged -= value; } }
        public bool IsEnabled { get { return box.Enabled; } set { box.Enabled = value; } }
        public bool CanConnect() { return box.Enabled; }
        public bool AutoConnect { get { return box.Visible; } set { box.Visible = value; } }
        public string Address { get { return box.AccessibleDescription; } set { box.AccessibleDescription = value; } }
        public string Path { get; set; }
    }
}
