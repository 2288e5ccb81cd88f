/*
 * The question bank: the list of questions (one node each) with its clipboard menu, the add and
 * reorder buttons and the question list menu, beside the question editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Presentation
{
    public class QuestionBankView : Panel, IListCommands, IExamSummary
    {
        private readonly QuestionListControl list = new QuestionListControl();
        private readonly ButtonControl addButton = new ButtonControl("Add question");
        private readonly QuestionListMenu menu = new QuestionListMenu();
        private readonly Dictionary<Keys, Action> shortcuts = new Dictionary<Keys, Action>();

        public QuestionBankView(QuestionEditModel editor)
        {
            Dock = DockStyle.Fill;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64 };
            buttons.Controls.Add(addButton.Control);
            buttons.Controls.Add(MoveButton("Up", -1));
            buttons.Controls.Add(MoveButton("Down", 1));
            buttons.Controls.Add(menu.Control);
            Panel left = new Panel { Dock = DockStyle.Left, Width = 260 };
            list.Control.Dock = DockStyle.Fill;
            left.Controls.Add(list.Control);
            left.Controls.Add(buttons);
            Controls.Add(editor);
            Controls.Add(new Splitter { Dock = DockStyle.Left });
            Controls.Add(left);
            list.Control.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                Action action;
                if (shortcuts.TryGetValue(e.KeyData, out action))
                {
                    e.SuppressKeyPress = true;
                    action();
                }
            };
        }

        public IQuestionModel QuestionList
        {
            get { return list; }
        }

        public ButtonControl AddButton
        {
            get { return addButton; }
        }

        public IQuestionListMenu Menu
        {
            get { return menu; }
        }

        public event EventHandler Reordered;

        public void RegisterCopy(IMenuItem item, Action action)
        {
            shortcuts[Keys.Control | Keys.C] = action;
        }

        public void RegisterPaste(IMenuItem item, Action action)
        {
            shortcuts[Keys.Control | Keys.V] = action;
        }

        public void RegisterDelete(IMenuItem item, Action action)
        {
            shortcuts[Keys.Delete] = action;
        }

        public void Activate()
        {
            list.Control.Focus();
        }

        /// <summary>
        /// Moves the selected questions one place up or down, then reports the new order.
        /// </summary>
        private Control MoveButton(string text, int step)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += delegate
            {
                if (list.Move(step) && Reordered != null)
                    Reordered(this, EventArgs.Empty);
            };
            return button;
        }
    }

    public class QuestionNode
    {
        private readonly ListBox owner;
        private string text;

        public QuestionNode(ListBox owner, string text)
        {
            this.owner = owner;
            this.text = text;
        }

        public object Tag { get; set; }

        public bool Selected
        {
            get { return owner.SelectedItems.Contains(this); }
            set { owner.SetSelected(owner.Items.IndexOf(this), value); }
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                int index = owner.Items.IndexOf(this);
                if (index >= 0)
                    owner.Items[index] = this;
            }
        }

        public override string ToString()
        {
            return text ?? string.Empty;
        }
    }

    public class QuestionListControl : ControlPanelState, IQuestionModel
    {
        public QuestionListControl() : base(new ListBox { SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false }) { }

        private ListBox Box
        {
            get { return (ListBox)Control; }
        }

        public event EventHandler SelectionChanged
        {
            add { Box.SelectedIndexChanged += value; }
            remove { Box.SelectedIndexChanged -= value; }
        }

        public IClipboardMenu CreateClipboardMenu()
        {
            ClipboardMenu menu = new ClipboardMenu(new ContextMenuStrip());
            Box.ContextMenuStrip = menu.Menu;
            return menu;
        }

        public void Clear()
        {
            Box.Items.Clear();
        }

        public QuestionNode CreateNode(string text)
        {
            return new QuestionNode(Box, text);
        }

        public void AddNode(QuestionNode node)
        {
            Box.Items.Add(node);
        }

        public void RemoveNode(QuestionNode node)
        {
            Box.Items.Remove(node);
        }

        public void ClearSelection()
        {
            Box.ClearSelected();
        }

        public IList<int> SelectedIndices
        {
            get { return Box.SelectedIndices.Cast<int>().ToList(); }
        }

        public IList<QuestionNode> SelectedNodes
        {
            get { return Box.SelectedItems.Cast<QuestionNode>().ToList(); }
        }

        public IList<QuestionNode> Nodes
        {
            get { return Box.Items.Cast<QuestionNode>().ToList(); }
        }

        /// <summary>
        /// Moves the selected nodes by step places; false when one of them is at the end already.
        /// </summary>
        public bool Move(int step)
        {
            List<QuestionNode> nodes = Nodes.ToList();
            List<int> selected = SelectedIndices.ToList();
            if (selected.Count == 0 || selected.Any(i => i + step < 0 || i + step >= nodes.Count))
                return false;
            foreach (int index in step < 0 ? selected : Enumerable.Reverse(selected))
            {
                QuestionNode node = nodes[index];
                nodes.RemoveAt(index);
                nodes.Insert(index + step, node);
            }
            Box.BeginUpdate();
            Box.Items.Clear();
            Box.Items.AddRange(nodes.ToArray());
            foreach (int index in selected)
                Box.SetSelected(index + step, true);
            Box.EndUpdate();
            return true;
        }
    }

    /// <summary>
    /// The question list button and the menu it opens (import and export of question lists).
    /// </summary>
    public class QuestionListMenu : ControlPanelState, IQuestionListMenu
    {
        private readonly ClipboardMenu menu = new ClipboardMenu(new ContextMenuStrip());

        public QuestionListMenu() : base(new Button { Text = "Question list", AutoSize = true })
        {
            Control.Click += delegate { menu.Menu.Show(Control, 0, Control.Height); };
        }

        public IClipboardMenu ContextMenu
        {
            get { return menu; }
        }
    }
}
