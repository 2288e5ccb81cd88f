using System.Windows.Forms;
using App.Reporting;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// The plain WinForms session upload dialog as SessionUploadPresenter uses it: user name
    /// (LeftPanel), password (RightPanel) and Remember (Progress); the session to upload, the current
    /// one (NextButton) or a file (BackButton) typed in CenterPanel or chosen with Browse...
    /// (SkipButton); the name to store it under (Footer); Upload (Menu), Web proxy... (TitleLabel) and
    /// Close (CloseButton). Header is the dialog. Refresh builds the dialog afresh, so each opening
    /// starts with fresh controls and the presenter's handlers of the last opening go with it.
    /// </summary>
    public class SessionUploadView : IDetailView
    {
        private ControlItem header;
        private TextBoxItem user, password, file, name;
        private RadioItem remember, currentSession, sessionFile;
        private ButtonItem browse, upload, proxy, close;
        private Form form;
        private int y;

        public void Refresh()
        {
            form = new Form();
            form.Text = "Upload session";
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            y = 10;
            user = new TextBoxItem(Place(new TextBox(), "User"));
            TextBox passwordBox = new TextBox();
            passwordBox.UseSystemPasswordChar = true;
            password = new TextBoxItem(Place(passwordBox, "Password"));
            remember = new RadioItem(Place(new CheckBox(), "Remember"));
            currentSession = new RadioItem(Place(new RadioButton(), "Current session"));
            sessionFile = new RadioItem(Place(new RadioButton(), "Session file"));
            TextBox fileBox = Place(new TextBox(), "File");
            fileBox.Width = 180;
            file = new TextBoxItem(fileBox);
            browse = new ButtonItem(AddButton("Browse...", 300, y - 29));
            name = new TextBoxItem(Place(new TextBox(), "Session name"));
            upload = new ButtonItem(AddButton("Upload", 10, y + 10));
            proxy = new ButtonItem(AddButton("Web proxy...", 140, y + 10));
            close = new ButtonItem(AddButton("Close", 270, y + 10));
            form.ClientSize = new System.Drawing.Size(400, y + 46);
            header = new ControlItem(form);
        }

        public IEditableItem Header { get { return header; } }
        public IDeviceEventSource LeftPanel { get { return user; } }
        public IDeviceEventSource RightPanel { get { return password; } }
        public INamedToggle Progress { get { return remember; } }
        public INotifiable TitleLabel { get { return proxy; } }
        public IDeviceEventSource CenterPanel { get { return file; } }
        public IActionItem BackButton { get { return sessionFile; } }
        public IActionItem NextButton { get { return currentSession; } }
        public INotifiable SkipButton { get { return browse; } }
        public IDeviceEventSource Footer { get { return name; } }
        public INotifiable Menu { get { return upload; } }
        public INotifiable CloseButton { get { return close; } }

        private T Place<T>(T control, string label) where T : Control
        {
            Label caption = new Label();
            caption.Text = label;
            caption.SetBounds(10, y + 3, 100, 20);
            control.SetBounds(115, y, 270, 22);
            form.Controls.Add(caption);
            form.Controls.Add(control);
            y += 28;
            return control;
        }

        private Button AddButton(string text, int x, int top)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(x, top, 115, 26);
            form.Controls.Add(button);
            return button;
        }
    }
}
