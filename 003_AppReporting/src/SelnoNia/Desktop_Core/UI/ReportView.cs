using System;
using System.Collections.Generic;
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
        private readonly FormatList formats;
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
            formats = new FormatList(formatBox);
            generate = new ButtonItem(AddButton("Generate...", 210, 292, 95));
            close = new ButtonItem(AddButton("Close", 315, 292, 95));
        }

        public void Clear()
        {
            types.Controls.Clear();
            formats.Reset();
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

    /// <summary>
    /// The list of formats as IProgressTracker: its choices (AddItem, History, GetValue) and the
    /// one chosen (Current). The choices are kept as the presenter gives them: a format's name is a
    /// hidden string that reads null, which the drop-down list shows as an empty line.
    /// </summary>
    public class FormatList : IProgressTracker
    {
        private readonly ComboBox box;
        private readonly List<object> items = new List<object>();

        public FormatList(ComboBox box)
        {
            this.box = box;
            box.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public event EventHandler ProgressChanged
        {
            add { box.SelectedIndexChanged += value; }
            remove { box.SelectedIndexChanged -= value; }
        }

        public object Current
        {
            get { return box.SelectedIndex < 0 ? null : items[box.SelectedIndex]; }
            set { box.SelectedIndex = items.IndexOf(value); }
        }

        public void AddItem(object item)
        {
            items.Add(item);
            box.Items.Add(item == null ? string.Empty : item);
        }

        public void SetCurrent(object value) { Current = value; }
        public bool IsComplete { get { return box.SelectedIndex >= 0; } }
        public object GetValue(int position) { return items[position]; }
        public List<object> History { get { return new List<object>(items); } }

        public void Reset()
        {
            items.Clear();
            box.Items.Clear();
        }

        public int Total
        {
            get { return items.Count; }
            set { throw new NotSupportedException("A list counts its choices"); }
        }

        public void SetTotal(int index) { Total = index; }
        public void SetFlag(int index, bool value) { throw new NotSupportedException("A list holds no flags"); }
        public bool HasFlag(int index) { return false; }
        public int Attempts { get { return 0; } }
        public bool IsEnabled { get { return box.Enabled; } set { box.Enabled = value; } }
        public bool CanConnect() { return box.Enabled && box.Visible; }
        public bool AutoConnect { get { return box.Visible; } set { box.Visible = value; } }
        public string Address { get { return box.Text; } set { box.Text = value; } }
        public string Path { get; set; }
    }
}
