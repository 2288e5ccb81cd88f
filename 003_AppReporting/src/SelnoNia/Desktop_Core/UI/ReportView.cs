using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using App.Reporting;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// The plain WinForms report window as ReportGenerator uses it: one option per report type,
    /// the list of formats (Answers), Generate (SubmitButton) and Close (CloseButton). The window
    /// is its own Header; it stays open while AutoConnect (its visibility) is set, and closing it
    /// hides it, so the generator that filled it once at the start can be shown again.
    /// </summary>
    public class ReportView : Form, IAnswerPanel, IEditableItem
    {
        private readonly FlowLayoutPanel types;
        private readonly ReportFormatList formats;
        private readonly ReportButton generate, close;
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
            ComboBox formatBox = new ComboBox();
            formatBox.SetBounds(75, 250, 200, 22);
            formats = new ReportFormatList(formatBox);
            Button generateButton = new Button();
            generateButton.Text = "Generate...";
            generateButton.SetBounds(210, 292, 95, 26);
            Button closeButton = new Button();
            closeButton.Text = "Close";
            closeButton.SetBounds(315, 292, 95, 26);
            Controls.AddRange(new Control[] { typeBox, formatLabel, formatBox, generateButton, closeButton });
            generate = new ReportButton(generateButton);
            close = new ReportButton(closeButton);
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
            return new ReportOption(option);
        }

        public INotifiable SubmitButton { get { return generate; } }
        public INotifiable CloseButton { get { return close; } }
        public IProgressTracker Answers { get { return formats; } }

        /// <summary>
        /// The window offers the PDF format beside Excel.
        /// </summary>
        public bool IsReadOnly { get { return true; } }

        /// <summary>
        /// Closing the window (its Close button or the title bar's) hides it.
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

        // The window as the Header item.
        public bool IsEnabled { get { return Enabled; } set { Enabled = value; } }
        public bool CanConnect() { return Visible; }
        public bool AutoConnect { get { return Visible; } set { Visible = value; } }
        public string Address { get { return Text; } set { Text = value; } }
        public string Path { get; set; }
        public event EventHandler<ResponseChangedEventArgs> ValueChanged;
        event EventHandler IEditableItem.Clicked { add { Click += value; } remove { Click -= value; } }
        event EventHandler IEditableItem.Focused { add { GotFocus += value; } remove { GotFocus -= value; } }
        event EventHandler IEditableItem.Blurred { add { LostFocus += value; } remove { LostFocus -= value; } }
        void IEditableItem.Show(DeviceRequest request) { Show(); }
        void IEditableItem.Hide(DeviceRequest request) { Hide(); }
        void IEditableItem.Enable() { Enabled = true; }
        void IEditableItem.Disable() { Enabled = false; }
        void IEditableItem.Close() { Hide(); }
        bool IEditableItem.IsFocusable { get { return CanFocus; } }
        DeviceRequest IEditableItem.Parent { get { return owner; } }
    }

    /// <summary>
    /// A report type's option (a radio button): IsEnabled3 is whether it is chosen, Activated its
    /// click.
    /// </summary>
    public class ReportOption : IActionItem
    {
        private readonly RadioButton option;

        public ReportOption(RadioButton option)
        {
            this.option = option;
        }

        public bool IsEnabled3 { get { return option.Checked; } set { option.Checked = value; } }
        public event EventHandler Activated { add { option.Click += value; } remove { option.Click -= value; } }
        public bool IsEnabled { get { return option.Enabled; } set { option.Enabled = value; } }
        public bool CanConnect() { return option.Enabled; }
        public bool AutoConnect { get { return option.Visible; } set { option.Visible = value; } }
        public string Address { get { return option.Text; } set { option.Text = value; } }
        public string Path { get; set; }
    }

    /// <summary>
    /// A button: Changed is its click, Description its text, AutoConnect whether it shows.
    /// </summary>
    public class ReportButton : INotifiable
    {
        private readonly Button button;

        public ReportButton(Button button)
        {
            this.button = button;
        }

        public event EventHandler Changed { add { button.Click += value; } remove { button.Click -= value; } }
        public string Description { get { return button.Text; } set { button.Text = value; } }
        public bool IsEnabled { get { return button.Enabled; } set { button.Enabled = value; } }
        public bool CanConnect() { return button.Enabled; }
        public bool AutoConnect { get { return button.Visible; } set { button.Visible = value; } }
        public string Address { get { return button.Text; } set { button.Text = value; } }
        public string Path { get; set; }
    }

    /// <summary>
    /// A drop-down list of choices as a tracker: Current is the chosen item, SelectedIndex its
    /// position. The items are kept as given (a blank hidden string reads null and shows as an
    /// empty line).
    /// </summary>
    public class ReportFormatList : IProgressTracker
    {
        private readonly ComboBox box;
        private readonly List<object> items = new List<object>();
        private readonly HashSet<int> flags = new HashSet<int>();

        public ReportFormatList(ComboBox box)
        {
            this.box = box;
            box.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public void AddItem(object item)
        {
            items.Add(item);
            box.Items.Add(item == null ? string.Empty : item.ToString());
        }

        public int SelectedIndex { get { return box.SelectedIndex; } set { box.SelectedIndex = value; } }
        public object Current { get { return box.SelectedIndex < 0 ? null : items[box.SelectedIndex]; } set { SelectedIndex = items.IndexOf(value); } }
        public void SetCurrent(object value) { Current = value; }
        public int Total { get; set; }
        public void SetTotal(int index) { Total = index; }
        public bool IsComplete { get { return box.SelectedIndex >= 0; } }
        public void SetFlag(int index, bool value) { if (value) flags.Add(index); else flags.Remove(index); }
        public bool HasFlag(int index) { return flags.Contains(index); }
        public object GetValue(int position) { return items[position]; }
        public List<object> History { get { return new List<object>(items); } }
        public int Attempts { get { return 0; } }
        public event EventHandler ProgressChanged { add { box.SelectedIndexChanged += value; } remove { box.SelectedIndexChanged -= value; } }

        public void Reset()
        {
            items.Clear();
            box.Items.Clear();
        }

        public bool IsEnabled { get { return box.Enabled; } set { box.Enabled = value; } }
        public bool CanConnect() { return box.Enabled; }
        public bool AutoConnect { get { return box.Visible; } set { box.Visible = value; } }
        public string Address { get; set; }
        public string Path { get; set; }
    }
}
