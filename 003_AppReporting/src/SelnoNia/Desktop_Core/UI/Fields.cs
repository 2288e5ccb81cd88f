using System;
using System.Windows.Forms;
using App.Reporting;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// A text box as a presenter sees it: its value, whether it can be edited, and leaving it.
    /// </summary>
    public class TextField
    {
        private readonly TextBox box;

        public TextField(TextBox box)
        {
            this.box = box;
        }

        public event EventHandler LostFocus
        {
            add { box.Leave += value; }
            remove { box.Leave -= value; }
        }

        public string Value
        {
            get { return box.Text; }
            set { box.Text = value; }
        }

        public bool IsEnabled
        {
            get { return box.Enabled; }
            set { box.Enabled = value; }
        }
    }

    /// <summary>
    /// A check box as a presenter sees it.
    /// </summary>
    public class CheckField : ICheckable
    {
        private readonly CheckBox box;

        public CheckField(CheckBox box)
        {
            this.box = box;
        }

        public event EventHandler IsCheckedChanged
        {
            add { box.CheckedChanged += value; }
            remove { box.CheckedChanged -= value; }
        }

        public bool IsChecked
        {
            get { return box.Checked; }
            set { box.Checked = value; }
        }

        bool ICheckable.Checked
        {
            get { return IsChecked; }
            set { IsChecked = value; }
        }

        event EventHandler ICheckable.CheckedChanged
        {
            add { IsCheckedChanged += value; }
            remove { IsCheckedChanged -= value; }
        }

        public bool IsEnabled
        {
            get { return box.Enabled; }
            set { box.Enabled = value; }
        }
    }

    /// <summary>
    /// A drop-down list as a presenter sees it: items are added, one is selected.
    /// </summary>
    public class ChoiceField
    {
        private readonly ComboBox box;

        public ChoiceField(ComboBox box)
        {
            this.box = box;
            box.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public event EventHandler ValueChanged
        {
            add { box.SelectedIndexChanged += value; }
            remove { box.SelectedIndexChanged -= value; }
        }

        public void AddItem(object item)
        {
            box.Items.Add(item);
        }

        public object SelectedItem
        {
            get { return box.SelectedItem; }
            set { box.SelectedItem = value; }
        }

        public string SelectedText
        {
            get { return box.Text; }
        }
    }

    /// <summary>
    /// A button as a presenter sees it.
    /// </summary>
    public class CommandButton : IClickable
    {
        private readonly Button button;

        public CommandButton(Button button)
        {
            this.button = button;
        }

        public event EventHandler Click
        {
            add { button.Click += value; }
            remove { button.Click -= value; }
        }

        public bool IsEnabled
        {
            get { return button.Enabled; }
            set { button.Enabled = value; }
        }
    }
}
