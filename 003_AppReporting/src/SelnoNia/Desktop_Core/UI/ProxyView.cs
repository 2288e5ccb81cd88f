using System.Windows.Forms;
using App.Reporting;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// The plain WinForms web proxy dialog: a mode list, address and port, an account switch with
    /// user name, password and domain, and the Test, Save and Cancel buttons.
    /// </summary>
    public class ProxyView : IDeviceView
    {
        private Form form;
        private ChoiceField layout;
        private TextField header, footer, sidebar, content, status;
        private CheckField toolbar;
        private CommandButton width, height, margin;

        public void Render()
        {
            form = new Form();
            form.Text = "Proxy";
            form.ClientSize = new System.Drawing.Size(320, 270);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            int y = 10;
            ComboBox modes = new ComboBox();
            layout = new ChoiceField(modes);
            Place(modes, "Mode", ref y);
            header = new TextField(Place(new TextBox(), "Address", ref y));
            footer = new TextField(Place(new TextBox(), "Port", ref y));
            CheckBox useAccount = new CheckBox();
            useAccount.Text = "Account";
            toolbar = new CheckField(Place(useAccount, "", ref y));
            sidebar = new TextField(Place(new TextBox(), "User", ref y));
            TextBox password = new TextBox();
            password.UseSystemPasswordChar = true;
            content = new TextField(Place(password, "Password", ref y));
            status = new TextField(Place(new TextBox(), "Domain", ref y));
            width = new CommandButton(AddButton("Test", 10, y));
            height = new CommandButton(AddButton("Save", 115, y));
            margin = new CommandButton(AddButton("Cancel", 220, y));
        }

        public Form Model { get { return form; } }
        public ChoiceField Layout { get { return layout; } }
        public TextField Header { get { return header; } }
        public TextField Footer { get { return footer; } }
        public CheckField Toolbar { get { return toolbar; } }
        public TextField Sidebar { get { return sidebar; } }
        public TextField Content { get { return content; } }
        public TextField Status { get { return status; } }
        public CommandButton Width { get { return width; } }
        public CommandButton Height { get { return height; } }
        public CommandButton Margin { get { return margin; } }

        private T Place<T>(T control, string label, ref int y) where T : Control
        {
            Label caption = new Label();
            caption.Text = label;
            caption.SetBounds(10, y + 3, 80, 20);
            control.SetBounds(95, y, 210, 22);
            form.Controls.Add(caption);
            form.Controls.Add(control);
            y += 30;
            return control;
        }

        private Button AddButton(string text, int x, int y)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(x, y, 90, 26);
            form.Controls.Add(button);
            return button;
        }
    }
}
