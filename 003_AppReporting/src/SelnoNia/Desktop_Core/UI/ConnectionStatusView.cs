using System.Windows.Forms;
using App.Reporting;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// The plain connection status window of ConnectionStatusMonitor: its text (Title) is the
    /// Response Live session code and the receiver's channel code, or no connection. Source is the
    /// window itself: a click on it is the item's click, and it shows (AutoConnect) while it is
    /// open. Closing it hides it and counts as a click, so the next showing shows it again.
    /// </summary>
    public class ConnectionStatusView : WindowItem, IBindable
    {
        private readonly Label text = new Label();

        public ConnectionStatusView()
        {
            Text = "Connection status";
            ClientSize = new System.Drawing.Size(300, 80);
            StartPosition = FormStartPosition.CenterScreen;
            text.Dock = DockStyle.Fill;
            text.Click += delegate { OnClick(System.EventArgs.Empty); };
            Controls.Add(text);
            FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Hide();
                    OnClick(System.EventArgs.Empty);
                }
            };
        }

        public IEditableItem Source { get { return this; } }

        public string Title
        {
            get { return text.Text; }
            set { text.Text = value; }
        }
    }
}
