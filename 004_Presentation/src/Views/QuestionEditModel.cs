/*
 * The question editor: the question text, its type, the anonymous option and one row per answer
 * (letter, text, points, remove button). The presenter adds and removes the rows; the last row
 * may be the add row, whose click handler the presenter registers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelnoNia.Application_Core.XML.Binding;

namespace Presentation
{
    public class QuestionEditModel : Panel
    {
        private readonly FlowLayoutPanel answerPanel = new FlowLayoutPanel();
        private readonly List<AnswerRow> rows = new List<AnswerRow>();
        private Func<ControlPanelState, bool> enterAnswersHandler;
        private Func<ControlPanelState, bool> tabOutHandler;

        public QuestionEditModel()
        {
            Dock = DockStyle.Fill;
            QuestionTextCell = new TextCell(420);
            QuestionTypeCombo = new ChoiceCombo();
            AnonymousOption = new CheckBox { Text = "Anonymous", AutoSize = true };
            FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64 };
            top.Controls.Add(new Label { Text = "Question", AutoSize = true });
            top.Controls.Add(QuestionTextCell.Control);
            top.Controls.Add(new Label { Text = "Type", AutoSize = true });
            top.Controls.Add(QuestionTypeCombo.Control);
            top.Controls.Add(AnonymousOption);
            answerPanel.Dock = DockStyle.Fill;
            answerPanel.FlowDirection = FlowDirection.TopDown;
            answerPanel.WrapContents = false;
            answerPanel.AutoScroll = true;
            Controls.Add(answerPanel);
            Controls.Add(top);
            QuestionTextCell.Control.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Enter && enterAnswersHandler != null && enterAnswersHandler(QuestionTextCell))
                    e.SuppressKeyPress = true;
            };
        }

        public TextCell QuestionTextCell { get; private set; }

        public ChoiceCombo QuestionTypeCombo { get; private set; }

        /// <summary>
        /// The question's anonymous flag, which QuestionBinder binds.
        /// </summary>
        public CheckBox AnonymousOption { get; private set; }

        /// <summary>
        /// Enter in the question text: the handler moves on to the answers.
        /// </summary>
        public void SetEnterAnswersHandler(Func<ControlPanelState, bool> handler)
        {
            enterAnswersHandler = handler;
        }

        /// <summary>
        /// Tab in a points cell: when the handler takes it, the focus does not move on.
        /// </summary>
        public void SetTabOutHandler(Func<ControlPanelState, bool> handler)
        {
            tabOutHandler = handler;
        }

        public bool ShowAddRow
        {
            get { return answerPanel.Visible; }
            set { answerPanel.Visible = value; }
        }

        public int RowCount
        {
            get { return rows.Count; }
        }

        public void ClearAnswerRows()
        {
            rows.Clear();
            answerPanel.Controls.Clear();
        }

        public void AddAnswerRow(AnswerDefType answer, bool isAddRow)
        {
            AnswerRow row = new AnswerRow(answer);
            row.Points.Control.PreviewKeyDown += delegate(object sender, PreviewKeyDownEventArgs e)
            {
                if (e.KeyCode == Keys.Tab)
                    e.IsInputKey = true;
            };
            row.Points.Control.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyCode != Keys.Tab)
                    return;
                e.SuppressKeyPress = true;
                if (tabOutHandler == null || !tabOutHandler(row.Points))
                    SelectNextControl(row.Points.Control, !e.Shift, true, true, true);
            };
            rows.Add(row);
            answerPanel.Controls.Add(row.Panel);
        }

        public TextCell GetAnswerTextCell(int index)
        {
            return rows[index].Text;
        }

        public TextCell GetPointsCell(int index)
        {
            return rows[index].Points;
        }

        public AnswerRowControl GetAnswerRowControl(int index)
        {
            return rows[index].Remove;
        }

        public ChoiceLabel GetChoiceLabel(int index)
        {
            return rows[index].Letter;
        }

        public AnswerDefType GetAnswerAt(int index)
        {
            return rows[index].Answer;
        }

        public int IndexOfAnswer(AnswerDefType answer)
        {
            return rows.FindIndex(row => row.Answer == answer);
        }

        public void RemoveRowAt(int index)
        {
            answerPanel.Controls.Remove(rows[index].Panel);
            rows.RemoveAt(index);
        }

        public void RegisterAddRowHandler(int index, EventHandler handler)
        {
            rows[index].Text.Control.Click += handler;
        }

        public void UnregisterAddRowHandler(int index, EventHandler handler)
        {
            rows[index].Text.Control.Click -= handler;
        }

        private class AnswerRow
        {
            public AnswerRow(AnswerDefType answer)
            {
                Answer = answer;
                Panel = new FlowLayoutPanel { Width = 560, Height = 30, Margin = Padding.Empty };
                Panel.Controls.Add(Letter.Control);
                Panel.Controls.Add(Text.Control);
                Panel.Controls.Add(Points.Control);
                Panel.Controls.Add(Remove.Control);
            }

            public readonly AnswerDefType Answer;
            public readonly FlowLayoutPanel Panel;
            public readonly ChoiceLabel Letter = new ChoiceLabel();
            public readonly TextCell Text = new TextCell(330);
            public readonly TextCell Points = new TextCell(60);
            public readonly AnswerRowControl Remove = new AnswerRowControl();
        }
    }

    /// <summary>
    /// A choice list whose items are kept as given (a blank text too); the box shows them.
    /// </summary>
    public class ChoiceCombo : ControlPanelState
    {
        private readonly List<string> items = new List<string>();

        public ChoiceCombo() : base(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140 }) { }

        private ComboBox Box
        {
            get { return (ComboBox)Control; }
        }

        public void AddItem(string text)
        {
            items.Add(text);
            Box.Items.Add(text ?? string.Empty);
        }

        public event EventHandler SelectedIndexChanged
        {
            add { Box.SelectedIndexChanged += value; }
            remove { Box.SelectedIndexChanged -= value; }
        }

        public int SelectedIndex
        {
            get { return Box.SelectedIndex; }
            set { Box.SelectedIndex = value; }
        }

        public object SelectedItem
        {
            get { return Box.SelectedIndex < 0 ? null : items[Box.SelectedIndex]; }
            set { Box.SelectedIndex = items.IndexOf((string)value); }
        }

        public bool Editable
        {
            get { return Box.Enabled; }
            set { Box.Enabled = value; }
        }
    }

    /// <summary>
    /// Binds the question's anonymous flag to the editor's option; a change goes into the
    /// question list document.
    /// </summary>
    public class QuestionBinder
    {
        private readonly QuestionEditModel model;
        private QuestionDefType question;
        private IDocument<ORQuestionList> document;

        public QuestionBinder(QuestionEditModel model)
        {
            this.model = model;
        }

        public void Initialize()
        {
            model.AnonymousOption.Click += delegate
            {
                bool anonymous = model.AnonymousOption.Checked;
                if (question != null && question.Anonymous != anonymous)
                    document.Modify(delegate { question.Anonymous = anonymous; });
            };
        }

        public void Bind(QuestionDefType question, IDocument<ORQuestionList> document)
        {
            this.question = question;
            this.document = document;
            model.AnonymousOption.Checked = question.Anonymous;
        }

        public bool Enabled
        {
            get { return model.AnonymousOption.Enabled; }
            set { model.AnonymousOption.Enabled = value; }
        }
    }
}
