using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using App.Reporting;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// A window as IEditableItem: ShowDialog shows it modal, Close closes it, AutoConnect is
    /// whether it shows, Address its title. ShowInstructions and ShowCreateParticipant show it.
    /// </summary>
    public class WindowItem : Form, IEditableItem
    {
        public event EventHandler<ResponseChangedEventArgs> ValueChanged;

        event EventHandler IEditableItem.Clicked { add { Click += value; } remove { Click -= value; } }
        event EventHandler IEditableItem.Focused { add { Activated += value; } remove { Activated -= value; } }
        event EventHandler IEditableItem.Blurred { add { Deactivate += value; } remove { Deactivate -= value; } }
        void IEditableItem.Show(DeviceRequest request) { Show(); }
        void IEditableItem.Hide(DeviceRequest request) { Hide(); }
        void IEditableItem.ShowDialog() { ShowDialog(); }
        public void Reset() { ShowDialog(); }
        public void Enable() { Enabled = true; }
        public void Disable() { Enabled = false; }
        public virtual void ShowInstructions() { Show(); }
        public virtual void ShowCreateParticipant() { Show(); }
        public bool IsFocusable { get { return CanFocus; } }
        DeviceRequest IEditableItem.Parent { get { return null; } }
        public bool IsEnabled { get { return Enabled; } set { Enabled = value; } }
        public bool CanConnect() { return Visible; }
        public bool AutoConnect { get { return Visible; } set { Visible = value; } }
        public string Address { get { return Text; } set { Text = value; } }
        public string Path { get; set; }

        /// <summary>
        /// Adds a button at the given place.
        /// </summary>
        protected Button AddButton(string text, int x, int y, int width)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(x, y, width, 26);
            Controls.Add(button);
            return button;
        }
    }

    /// <summary>
    /// A radio button or check box as IActionItem and INamedToggle: Checked, IsEnabled2 and
    /// IsEnabled3 are whether it is ticked, CheckedChanged and Changed its change, Activated its
    /// click, Address its text.
    /// </summary>
    public class RadioItem : IActionItem, INamedToggle
    {
        private readonly CheckBox check;
        private readonly RadioButton radio;

        public RadioItem(RadioButton radio)
        {
            this.radio = radio;
        }

        public RadioItem(CheckBox check)
        {
            this.check = check;
        }

        private ButtonBase Control { get { return radio != null ? (ButtonBase)radio : check; } }

        public bool Checked
        {
            get { return radio != null ? radio.Checked : check.Checked; }
            set { if (radio != null) radio.Checked = value; else check.Checked = value; }
        }

        public event EventHandler CheckedChanged
        {
            add { if (radio != null) radio.CheckedChanged += value; else check.CheckedChanged += value; }
            remove { if (radio != null) radio.CheckedChanged -= value; else check.CheckedChanged -= value; }
        }

        public bool IsEnabled2 { get { return Checked; } set { Checked = value; } }
        public bool IsEnabled3 { get { return Checked; } set { Checked = value; } }
        public event EventHandler Changed { add { CheckedChanged += value; } remove { CheckedChanged -= value; } }
        public string Name { get { return Control.Name; } set { Control.Name = value; } }
        public event EventHandler Activated { add { Control.Click += value; } remove { Control.Click -= value; } }
        public bool IsEnabled { get { return Control.Enabled; } set { Control.Enabled = value; } }
        public bool CanConnect() { return Control.Enabled; }
        public bool AutoConnect { get { return Control.Visible; } set { Control.Visible = value; } }
        public string Address { get { return Control.Text; } set { Control.Text = value; } }
        public string Path { get; set; }
    }

    /// <summary>
    /// A text box as IDeviceEventSource: Text and Description are its text, Connected and
    /// Disconnected its focus, Reconnect focuses it with its text selected.
    /// </summary>
    public class TextBoxItem : IDeviceEventSource
    {
        private readonly TextBox box;

        public TextBoxItem(TextBox box)
        {
            this.box = box;
        }

        public string Text { get { return box.Text; } set { box.Text = value; } }
        public string Description { get { return box.Text; } set { box.Text = value; } }
        public bool Enabled { get { return box.Enabled; } set { box.Enabled = value; } }
        public bool Focus() { return box.Focus(); }
        public void SelectAll() { box.SelectAll(); }
        public void Reconnect() { Focus(); SelectAll(); }
        public event EventHandler Connected { add { box.Enter += value; } remove { box.Enter -= value; } }
        public event EventHandler Disconnected { add { box.Leave += value; } remove { box.Leave -= value; } }
        public event EventHandler TextChanged { add { box.TextChanged += value; } remove { box.TextChanged -= value; } }
        public bool IsEnabled { get { return box.Enabled; } set { box.Enabled = value; } }
        public bool CanConnect() { return box.Enabled; }
        public bool AutoConnect { get { return box.Visible; } set { box.Visible = value; } }
        public string Address { get { return box.Text; } set { box.Text = value; } }
        public string Path { get; set; }
    }

    /// <summary>
    /// A label as IQuestionItem and IElementBuilder: Text, Caption and Name are its text,
    /// Address and Path what it stands for.
    /// </summary>
    public class CaptionItem : IQuestionItem, IElementBuilder
    {
        private readonly Label label;

        public CaptionItem(Label label)
        {
            this.label = label;
        }

        public string Text { get { return label.Text; } set { label.Text = value; } }
        public string Caption { get { return label.Text; } set { label.Text = value; } }
        public string Name { get { return label.Text; } set { label.Text = value; } }
        public string Description { get; set; }
        public string Address { get; set; }
        public string Path { get; set; }
        public bool IsVisible { get { return label.Visible; } set { label.Visible = value; } }
        public event EventHandler Changed { add { label.Click += value; } remove { label.Click -= value; } }

        public IElementBuilder AddHandler(string caption)
        {
            throw new NotSupportedException("A label has no items.");
        }
    }

    /// <summary>
    /// A menu item as IElementBuilder: Changed is its click, AddHandler adds an item under it.
    /// </summary>
    public class MenuItemBuilder : IElementBuilder
    {
        private readonly ToolStripMenuItem item;

        public MenuItemBuilder(ToolStripMenuItem item)
        {
            this.item = item;
        }

        public string Caption { get { return item.Text; } set { item.Text = value; } }
        public bool IsVisible { get { return item.Available; } set { item.Available = value; } }
        public event EventHandler Changed { add { item.Click += value; } remove { item.Click -= value; } }

        public IElementBuilder AddHandler(string caption)
        {
            ToolStripMenuItem child = new ToolStripMenuItem(caption);
            item.DropDownItems.Add(child);
            return new MenuItemBuilder(child);
        }
    }

    /// <summary>
    /// A context menu as IChannelHost and IEventSource: Raised when it opens, Subscribe adds an
    /// item, Close empties it, IsOpen whether it shows.
    /// </summary>
    public class MenuHost : IChannelHost, IEventSource
    {
        private readonly ContextMenuStrip menu = new ContextMenuStrip();

        public MenuHost()
        {
            menu.Opening += delegate(object sender, CancelEventArgs e)
            {
                if (Raised != null)
                    Raised(this, e);
                e.Cancel = menu.Items.Count == 0;
            };
        }

        public ContextMenuStrip Menu { get { return menu; } }
        public event EventHandler Raised;
        public IChannelHost Source { get { return this; } }
        public bool IsOpen { get { return menu.Visible; } set { menu.Visible = value; } }

        public IElementBuilder Subscribe(string name, EventHandler handler)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(name, null, handler);
            menu.Items.Add(item);
            return new MenuItemBuilder(item);
        }

        public IElementBuilder Subscribe(string name)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(name);
            menu.Items.Add(item);
            return new MenuItemBuilder(item);
        }

        public void Open()
        {
            menu.Show(Cursor.Position);
        }

        public void Close()
        {
            menu.Items.Clear();
        }
    }
}
