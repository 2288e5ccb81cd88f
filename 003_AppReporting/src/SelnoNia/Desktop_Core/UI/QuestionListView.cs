using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using App.Reporting;
using SelnoNia.Application_Core.XML.Binding;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// The plain WinForms list of the session's questions as QuestionListPresenter uses it: one
    /// line per question asked, its time and text and a Delete button.
    /// </summary>
    public class QuestionListView : WindowItem, IQuestionTracker
    {
        private readonly FlowLayoutPanel lines = new FlowLayoutPanel();
        private readonly List<QuestionType> questions = new List<QuestionType>();
        private readonly List<CaptionItem> texts = new List<CaptionItem>();
        private readonly List<ButtonItem> deletes = new List<ButtonItem>();

        public QuestionListView()
        {
            Text = "Questions asked";
            ClientSize = new Size(420, 400);
            StartPosition = FormStartPosition.CenterScreen;
            lines.Dock = DockStyle.Fill;
            lines.FlowDirection = FlowDirection.TopDown;
            lines.WrapContents = false;
            lines.AutoScroll = true;
            Controls.Add(lines);
            // The list lives as long as the program: closing it hides it.
            FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Hide();
                }
            };
        }

        public void MoveNext()
        {
            lines.Controls.Clear();
            questions.Clear();
            texts.Clear();
            deletes.Clear();
        }

        public void SetQuestionType(QuestionType question)
        {
            Panel line = new Panel();
            line.Size = new Size(390, 40);
            Label text = new Label();
            text.SetBounds(0, 2, 300, 36);
            Button delete = new Button();
            delete.Text = "Delete";
            delete.SetBounds(305, 6, 80, 26);
            line.Controls.Add(text);
            line.Controls.Add(delete);
            lines.Controls.Add(line);
            questions.Add(question);
            texts.Add(new CaptionItem(text));
            deletes.Add(new ButtonItem(delete));
        }

        public IQuestionItem GetQuestionItem(int index)
        {
            return texts[index];
        }

        public INotifiable GetItem(int index)
        {
            return deletes[index];
        }

        public int CountByType(QuestionType question)
        {
            return questions.IndexOf(question);
        }

        public void SetIndex(int index)
        {
            lines.Controls.RemoveAt(index);
            questions.RemoveAt(index);
            texts.RemoveAt(index);
            deletes.RemoveAt(index);
        }

        public int GetCount()
        {
            return questions.Count;
        }
    }
}
