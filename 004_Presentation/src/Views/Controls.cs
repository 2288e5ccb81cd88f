/*
 * The plain WinForms pieces behind this part's view types: each wraps one control and offers
 * the members the presenters use.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Presentation
{
    /// <summary>
    /// A control whose Enabled the presenters switch; the base of the other view pieces.
    /// </summary>
    public class ControlPanelState
    {
        public ControlPanelState(Control control)
        {
            Control = control;
        }

        public Control Control { get; private set; }

        public bool Enabled
        {
            get { return Control.Enabled; }
            set { Control.Enabled = value; }
        }
    }

    /// <summary>
    /// A link: Clicked is any click on it, Navigated a click on its link text.
    /// </summary>
    public class AnswerControl : ControlPanelState
    {
        public AnswerControl(string text)
            : base(new LinkLabel { Text = text, AutoSize = true })
        {
            ((LinkLabel)Control).LinkClicked += delegate(object sender, LinkLabelLinkClickedEventArgs e)
            {
                if (Navigated != null)
                    Navigated(this, EventArgs.Empty);
            };
        }

        public event EventHandler Clicked
        {
            add { Control.Click += value; }
            remove { Control.Click -= value; }
        }

        public event EventHandler Navigated;

        public string Text
        {
            get { return Control.Text; }
            set { Control.Text = value; }
        }
    }

    public class ChoiceLabel : ControlPanelState
    {
        public ChoiceLabel() : base(new Label { Width = 24 }) { }

        public string Text
        {
            get { return Control.Text; }
            set { Control.Text = value; }
        }
    }

    public class TextCell : ControlPanelState
    {
        public TextCell(int width) : base(new TextBox { Width = width }) { }

        public string Text
        {
            get { return Control.Text; }
            set { Control.Text = value; }
        }

        public bool Editable
        {
            get { return !((TextBox)Control).ReadOnly; }
            set { ((TextBox)Control).ReadOnly = !value; }
        }

        public void Focus()
        {
            Control.Focus();
        }

        public event EventHandler TextChanged
        {
            add { Control.TextChanged += value; }
            remove { Control.TextChanged -= value; }
        }
    }

    /// <summary>
    /// The remove button of an answer row: ShowAddRow shows it (a real answer, not the add row),
    /// Editable lets it be pressed.
    /// </summary>
    public class AnswerRowControl : ControlPanelState
    {
        public AnswerRowControl() : base(new Button { Text = "Remove", Width = 70 }) { }

        public event EventHandler RemoveClicked
        {
            add { Control.Click += value; }
            remove { Control.Click -= value; }
        }

        public bool ShowAddRow
        {
            get { return Control.Visible; }
            set { Control.Visible = value; }
        }

        public bool Editable
        {
            get { return Control.Enabled; }
            set { Control.Enabled = value; }
        }
    }

    public class ButtonControl : ControlPanelState
    {
        public ButtonControl(string text) : base(new Button { Text = text, AutoSize = true }) { }

        public event EventHandler Click
        {
            add { Control.Click += value; }
            remove { Control.Click -= value; }
        }
    }

    /// <summary>
    /// The option of a detail panel: a click ticks it and never clears it, so the box of the shown
    /// panel stays ticked; the presenter clears the others.
    /// </summary>
    public class DetailsCheckBox : ControlPanelState, IDetailsCheckBox
    {
        public DetailsCheckBox(string text) : base(new CheckBox { Text = text, AutoSize = true, AutoCheck = false })
        {
            Control.Click += delegate { Checked = true; };
        }

        public bool Checked
        {
            get { return ((CheckBox)Control).Checked; }
            set { ((CheckBox)Control).Checked = value; }
        }

        public event EventHandler Clicked
        {
            add { Control.Click += value; }
            remove { Control.Click -= value; }
        }
    }

    public class MenuItemControl : IMenuItem
    {
        private readonly ToolStripItem item;

        public MenuItemControl(ToolStripItem item)
        {
            this.item = item;
        }

        public bool Enabled
        {
            get { return item.Enabled; }
            set { item.Enabled = value; }
        }
    }

    public class MenuItemList : IMenuItems
    {
        private readonly ToolStripItemCollection items;

        public MenuItemList(ToolStripItemCollection items)
        {
            this.items = items;
        }

        public IMenuItem Add(string text, EventHandler onClick)
        {
            return new MenuItemControl(items.Add(text, null, onClick));
        }

        public bool Enabled
        {
            set
            {
                foreach (ToolStripItem item in items)
                    item.Enabled = value;
            }
        }
    }

    public class ClipboardMenu : IClipboardMenu
    {
        public ClipboardMenu(ContextMenuStrip menu)
        {
            Menu = menu;
            Items = new MenuItemList(menu.Items);
            menu.Opening += delegate(object sender, CancelEventArgs e)
            {
                if (Opening != null)
                    Opening(this, EventArgs.Empty);
            };
        }

        public ContextMenuStrip Menu { get; private set; }

        public IMenuItems Items { get; private set; }

        public event EventHandler Opening;
    }

    /// <summary>
    /// A window of this part. Closing it only hides it, so the presenters can show it again;
    /// StateChanged tells when it is shown or hidden.
    /// </summary>
    public class WindowForm : Form, IChartView
    {
        public WindowForm(string text, int width, int height)
        {
            Text = text;
            Width = width;
            Height = height;
            StartPosition = FormStartPosition.Manual;
            FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Hide();
                }
            };
            VisibleChanged += delegate
            {
                if (StateChanged != null)
                    StateChanged(this, new StateChangedArgs(false, Visible));
            };
        }

        public bool ShowAddRow { get; set; }

        public bool IsVisible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        public event EventHandler<StateChangedArgs> StateChanged;
    }
}
