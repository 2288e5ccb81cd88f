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
        private readonly TextBoxItem server, user, password;
        private readonly RadioItem keepCredentials, askForDetails;
        private readonly RadioItem appOnly, smsOnly, all, accountRequired, noAccount, randomCode, customCode;
        private readonly ButtonItem login, proxy, close;
        private readonly LabelItem sessionCode, phones, smsDevices;
        private readonly ControlItem header;
        private int y = 10;

        public ResponseAppView()
        {
            Text = "Response Live";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            server = new TextBoxItem(Place(new TextBox(), "Server"));
            user = new TextBoxItem(Place(new TextBox(), "User"));
            TextBox passwordBox = new TextBox();
            passwordBox.UseSystemPasswordChar = true;
            password = new TextBoxItem(Place(passwordBox, "Password"));
            keepCredentials = new RadioItem(Place(new CheckBox(), "Remember"));
            GroupBox responses = Group("Responses");
            appOnly = new RadioItem(Choice(responses, new RadioButton(), "App only", 0));
            smsOnly = new RadioItem(Choice(responses, new RadioButton(), "SMS only", 1));
            all = new RadioItem(Choice(responses, new RadioButton(), "App and SMS", 2));
            GroupBox participants = Group("Participants");
            accountRequired = new RadioItem(Choice(participants, new RadioButton(), "Account required", 0));
            noAccount = new RadioItem(Choice(participants, new RadioButton(), "No account", 1));
            askForDetails = new RadioItem(Choice(participants, new CheckBox(), "Ask for details", 2));
            GroupBox code = Group("Session code");
            randomCode = new RadioItem(Choice(code, new RadioButton(), "Random", 0));
            customCode = new RadioItem(Choice(code, new RadioButton(), "Custom", 1));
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
}
