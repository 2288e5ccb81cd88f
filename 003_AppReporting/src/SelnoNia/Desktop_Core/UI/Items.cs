using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using App.Reporting;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// A window or panel as IEditableItem: shown, hidden, enabled, redrawn, shown modal; its text is
    /// the Address. Hiding a modal window ends ShowDialog.
    /// </summary>
    public class ControlItem : IEditableItem
    {
        private readonly Control control;

        public ControlItem(Control control)
        {
            this.control = control;
            Form form = control as Form;
            if (form != null)
            {
                form.FormClosing += delegate(object sender, FormClosingEventArgs e)
                {
                    CancelEventHandler handler = Closing;
                    if (handler != null) handler(this, e);
                };
            }
        }

        public event CancelEventHandler Closing;
        public event EventHandler<ResponseChangedEventArgs> ValueChanged;

        public event EventHandler Clicked
        {
            add { control.Click += value; }
            remove { control.Click -= value; }
        }

        public event EventHandler Focused
        {
            add { control.GotFocus += value; }
            remove { control.GotFocus -= value; }
        }

        public event EventHandler Blurred
        {
            add { control.LostFocus += value; }
            remove { control.LostFocus -= value; }
        }

        public void Show() { control.Show(); }
        public void Hide() { control.Hide(); }
        public void Show(DeviceRequest request) { Show(); }
        public void Hide(DeviceRequest request) { Hide(); }
        public void Enable() { control.Enabled = true; }
        public void Disable() { control.Enabled = false; }
        public void Refresh() { control.Refresh(); }
        public void ShowDialog() { ((Form)control).ShowDialog(); }
        public void Reset() { ShowDialog(); }

        /// <summary>
        /// Close, ShowInstructions and ShowCreateParticipant are the IEditableItem members that the
        /// session windows name: a window closes, and it has no help text or participant
        /// form, so those show it.
        /// </summary>
        public void Close()
        {
            Form form = control as Form;
            if (form != null) form.Close(); else Hide();
        }

        public void ShowInstructions() { Show(); }
        public void ShowCreateParticipant() { Show(); }

        public bool AutoConnect
        {
            get { return control.Visible; }
            set { control.Visible = value; }
        }

        public string Name
        {
            get { return control.Name; }
            set { control.Name = value; }
        }

        public bool IsFocusable { get { return control.CanFocus; } }
        public DeviceRequest Parent { get { return null; } }

        public bool IsEnabled
        {
            get { return control.Enabled; }
            set { control.Enabled = value; }
        }

        public bool CanConnect() { return control.Enabled && control.Visible; }

        public string Address
        {
            get { return control.Text; }
            set { control.Text = value; }
        }

        public string Path { get; set; }
    }

    /// <summary>
    /// A drop-down list as IProgressTracker: its choices (AddItem, History, GetValue) and the one
    /// chosen (Current, -1 when none); ProgressChanged is a new choice. Counting and flags are not
    /// for lists and are refused.
    /// </summary>
    public class ListItem : IProgressTracker
    {
        private readonly ComboBox box;

        public ListItem(ComboBox box)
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
            get { return box.SelectedItem ?? -1; }
            set { box.SelectedItem = value; }
        }

        public void AddItem(object item) { box.Items.Add(item); }
        public void SetCurrent(object value) { Current = value; }
        public bool IsComplete { get { return box.SelectedIndex >= 0; } }
        public object GetValue(int position) { return box.Items[position]; }
        public List<object> History { get { return box.Items.Cast<object>().ToList(); } }
        public void Reset() { box.SelectedIndex = -1; }

        public int Total
        {
            get { return box.Items.Count; }
            set { throw new NotSupportedException("A list counts its choices"); }
        }

        public void SetTotal(int index) { Total = index; }
        public void SetFlag(int index, bool value) { throw new NotSupportedException("A list holds no flags"); }
        public bool HasFlag(int index) { return false; }
        public int Attempts { get { return 0; } }

        public bool IsEnabled
        {
            get { return box.Enabled; }
            set { box.Enabled = value; }
        }

        public bool CanConnect() { return box.Enabled && box.Visible; }

        public bool AutoConnect
        {
            get { return box.Visible; }
            set { box.Visible = value; }
        }

        public string Address
        {
            get { return box.Text; }
            set { box.Text = value; }
        }

        public string Path { get; set; }
    }

    /// <summary>
    /// A label as IQuestionItem: Text, and Description alike, is what it shows.
    /// </summary>
    public class LabelItem : IQuestionItem
    {
        private readonly Label label;

        public LabelItem(Label label)
        {
            this.label = label;
        }

        public string Text
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        public string Name
        {
            get { return label.Name; }
            set { label.Name = value; }
        }

        public string Description
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        public string Address { get; set; }
        public string Path { get; set; }
    }
}
