using System.Windows.Forms;
using App.Reporting;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// The plain WinForms report window as ReportGenerator uses it: one option per report type,
    /// the list of formats (Answers), Generate (SubmitButton) and Close (CloseButton). The window
    /// is its own Header; it stays open while AutoConnect (its visibility) is set, and closing it
    /// hides it, so the generator that filled it once at the start can show it again. It owns the
    /// dialogs it asks (Parent).
    /// </summary>
    public class ReportView : WindowItem, IAnswerPanel, IEditableItem
    {
        private readonly FlowLayoutPanel types;
        private readonly ComboBox formatBox;
        private readonly ListItem formats;
        private readonly ButtonItem generate, close;
        private readonly DeviceRequest owner = new DeviceRequest();

        public ReportView()
        {
            Text = "Reports";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(420, 330);
            GroupBox typeBox = new GroupBox();
            typeBox.Text = "Report";
            typeBox.SetBounds(10, 10, 400, 230);
            types = new FlowLayoutPanel();
            types.FlowDirection = FlowDirection.TopDown;
            types.AutoScroll = true;
            types.WrapContents = false;
            types.Dock = DockStyle.Fill;
            typeBox.Controls.Add(types);
            Label formatLabel = new Label();
            formatLabel.Text = "Format";
            formatLabel.SetBounds(10, 253, 60, 20);
            formatBox = new ComboBox();
            formatBox.SetBounds(75, 250, 200, 22);
            Controls.AddRange(new Control[] { typeBox, formatLabel, formatBox });
            formats = new ListItem(formatBox);
            generate = new ButtonItem(AddButton("Generate...", 210, 292, 95));
            close = new ButtonItem(AddButton("Close", 315, 292, 95));
        }

        public void Clear()
        {
            types.Controls.Clear();
            formatBox.Items.Clear();
        }

        public IEditableItem Header { get { return this; } }

        /// <summary>
        /// Adds an option for the report type, titled with its name, its description as tip.
        /// </summary>
        public IActionItem GetAnswerButton(ResponseMessage message)
        {
            RadioButton option = new RadioButton();
            option.Text = message.DeviceId;
            option.AutoSize = true;
            new ToolTip().SetToolTip(option, message.FreeText);
            types.Controls.Add(option);
            return new RadioItem(option);
        }

        public INotifiable SubmitButton { get { return generate; } }
        public INotifiable CloseButton { get { return close; } }
        public IProgressTracker Answers { get { return formats; } }

        /// <summary>
        /// The window offers the PDF format beside Excel.
        /// </summary>
        public bool IsReadOnly { get { return true; } }

        DeviceRequest IEditableItem.Parent { get { return owner; } }

        /// <summary>
        /// Closing the window (Header.Close or the title bar's button) hides it.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
