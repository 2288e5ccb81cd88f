using System;
using System.Collections.Generic;
using System.Windows.Forms;
using App.Reporting;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// The plain settings window. As IResponseProvider it offers one group holding every setting of
    /// the defaults table; as IResponseWriter it shows the active group, one row of name and value
    /// per setting. Leaving a changed value announces the change (SettingsMonitor stores and
    /// publishes it); Save is the Target whose change makes SettingsMonitor write every group.
    /// </summary>
    public class SettingsView : Form, IResponseProvider, IResponseWriter
    {
        private readonly List<BackupTarget> groups = new List<BackupTarget>();
        private readonly TableLayoutPanel rows = new TableLayoutPanel();
        private readonly ButtonItem save;

        public SettingsView(IDictionary<string, string> settings, string location)
        {
            Text = "Settings";
            ClientSize = new System.Drawing.Size(420, 300);
            BackupTarget group = new BackupTarget(location, location);
            foreach (string name in settings.Keys)
            {
                group.AddItem(new SettingItem(name));
            }
            groups.Add(group);
            Button saveButton = new Button();
            saveButton.Text = "Save";
            saveButton.Dock = DockStyle.Bottom;
            save = new ButtonItem(saveButton);
            rows.Dock = DockStyle.Fill;
            rows.AutoScroll = true;
            rows.ColumnCount = 2;
            Controls.Add(rows);
            Controls.Add(saveButton);
            // Closing hides the window, so the menu can show it again.
            FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Hide();
                }
            };
        }

        public List<BackupTarget> GetResponses()
        {
            return groups;
        }

        public INotifiable Target
        {
            get { return save; }
        }

        public void Write(BackupTarget target)
        {
            rows.Controls.Clear();
            rows.RowCount = 0;
            foreach (ISessionInfo setting in target.Items)
            {
                SettingItem item = (SettingItem)setting;
                Label name = new Label();
                name.Text = item.Name;
                name.AutoSize = true;
                TextBox value = new TextBox();
                value.Text = item.StudentName;
                value.Width = 250;
                item.Editor.Bind(value);
                rows.RowCount++;
                rows.Controls.Add(name);
                rows.Controls.Add(value);
                value.Leave += delegate
                {
                    if (value.Text != item.StudentName)
                    {
                        item.Change(value.Text);
                    }
                };
            }
        }
    }

    /// <summary>
    /// One setting: its name, its value, and the box it is edited in.
    /// </summary>
    public class SettingItem : ISessionInfo
    {
        private readonly string name;
        private readonly FieldSettings editor = new FieldSettings();

        public SettingItem(string name)
        {
            this.name = name;
        }

        public event EventHandler Updated;

        public string Name { get { return name; } }
        public string StudentName { get; set; }
        public string Path { get { return name; } }
        public IConnectionSettings Context { get { return editor; } }
        public IQuestionItem Options { get { return null; } }

        internal FieldSettings Editor { get { return editor; } }

        /// <summary>
        /// The user's new value, announced to whoever watches the setting.
        /// </summary>
        public void Change(string value)
        {
            StudentName = value;
            EventHandler handler = Updated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// The box a setting is edited in: enabled, its text, and the setting it shows.
    /// </summary>
    public class FieldSettings : IConnectionSettings
    {
        private Control control;

        internal void Bind(Control box)
        {
            control = box;
        }

        public bool IsEnabled
        {
            get { return control == null || control.Enabled; }
            set { if (control != null) control.Enabled = value; }
        }

        public bool CanConnect()
        {
            return IsEnabled;
        }

        public bool AutoConnect { get; set; }

        public string Address
        {
            get { return control == null ? null : control.Text; }
            set { if (control != null) control.Text = value; }
        }

        public string Path { get; set; }
    }

    /// <summary>
    /// A button as INotifiable: Changed, Click and Clicked are its click, Description its text.
    /// </summary>
    public class ButtonItem : INotifiable
    {
        private readonly Button button;

        public ButtonItem(Button button)
        {
            this.button = button;
        }

        public event EventHandler Changed
        {
            add { button.Click += value; }
            remove { button.Click -= value; }
        }

        public event EventHandler Click
        {
            add { button.Click += value; }
            remove { button.Click -= value; }
        }

        public event EventHandler Clicked
        {
            add { button.Click += value; }
            remove { button.Click -= value; }
        }

        public string Description
        {
            get { return button.Text; }
            set { button.Text = value; }
        }

        public bool IsEnabled
        {
            get { return button.Enabled; }
            set { button.Enabled = value; }
        }

        public bool CanConnect()
        {
            return button.Enabled && button.Visible;
        }

        public bool AutoConnect
        {
            get { return button.Visible; }
            set { button.Visible = value; }
        }

        public string Address
        {
            get { return button.Text; }
            set { button.Text = value; }
        }

        public string Path { get; set; }
    }
}
