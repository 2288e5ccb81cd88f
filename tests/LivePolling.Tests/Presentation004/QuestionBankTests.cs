using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Presentation;
using SelnoNia.Application_Core.XML.Binding;
using Xunit;

namespace LivePolling.Tests.Presentation004
{
    /// <summary>
    /// The question bank (list and editor) and the packaged session, through the presenters the
    /// start joins (ExamSessionPresenter, QuestionListPresenter, QuestionEditorPresenter2).
    /// </summary>
    [Collection("Presentation004")]
    public class QuestionBankTests : IDisposable
    {
        private readonly PresentationStart start = new PresentationStart();
        private readonly QuestionBankView bank;
        private readonly QuestionEditModel editor;

        public QuestionBankTests()
        {
            bank = (QuestionBankView)start.Get<IListCommands>();
            editor = start.Get<QuestionEditModel>();
        }

        public void Dispose()
        {
            start.Dispose();
        }

        private string[] Texts()
        {
            return start.Store.Questions.Questions.Select(q => q.Text).ToArray();
        }

        private void AddQuestion(string text)
        {
            PresentationStart.Click(bank.AddButton.Control);
            editor.QuestionTextCell.Text = text;
        }


        [Fact]
        public void QuestionBankAddsCopiesPastesReordersDeletesAndExchangesQuestionLists()
        {
            // The start loads the empty bank and adds no question to it (E2).
            Assert.Empty(Texts());
            AddQuestion("One");
            AddQuestion("Two");
            Assert.Equal(new[] { "One", "Two" }, Texts());
            Assert.Equal(new[] { "One", "Two" }, bank.QuestionList.Nodes.Select(n => n.Text).ToArray());

            ListBox list = (ListBox)((QuestionListControl)bank.QuestionList).Control;
            ToolStripItemCollection clipboard = list.ContextMenuStrip.Items;
            list.ClearSelected();
            list.SetSelected(0, true);
            clipboard[0].PerformClick();
            clipboard[1].PerformClick();
            Assert.Equal(new[] { "One", "Two", "One" }, Texts());
            Assert.NotSame(start.Store.Questions.Questions[0], start.Store.Questions.Questions[2]);

            list.ClearSelected();
            list.SetSelected(0, true);
            PresentationStart.Click(bank.Controls.OfType<Panel>().Single(p => p.Dock == DockStyle.Left).Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "Down"));
            Assert.Equal(new[] { "Two", "One", "One" }, Texts());

            list.ClearSelected();
            list.SetSelected(2, true);
            clipboard[2].PerformClick();
            Assert.Equal(new[] { "Two", "One" }, Texts());

            string file = Path.GetTempFileName();
            start.Files.Enqueue(file);
            ToolStripItemCollection listMenu = ((ClipboardMenu)bank.Menu.ContextMenu).Menu.Items;
            listMenu[1].PerformClick();
            start.Files.Enqueue(file);
            listMenu[0].PerformClick();
            Assert.Equal(new[] { "Two", "One", "Two", "One" }, Texts());
            File.Delete(file);
        }

        [Fact]
        public void EditorWritesTheQuestionItsAnswersAndPointsAndIgnoresAnEmptyPointsCell()
        {
            AddQuestion("Capital?");
            QuestionDefType question = start.Store.Questions.Questions[0];
            Assert.Equal("MultipleChoice", question.QuestionType);
            Assert.Equal(2, editor.RowCount);
            editor.GetAnswerTextCell(0).Text = "Paris";
            editor.GetPointsCell(0).Text = "5";
            PresentationStart.Click(editor.GetAnswerTextCell(1).Control);
            editor.GetAnswerTextCell(1).Text = "Lyon";
            Assert.Equal(3, editor.RowCount);
            Assert.Equal("C", editor.GetChoiceLabel(2).Text);
            Assert.Equal(new[] { "Paris", "Lyon" }, question.Answers.Select(a => a.Text).ToArray());
            Assert.Equal(5d, question.Answers[0].Points);
            Assert.Equal("Capital?", bank.QuestionList.Nodes[0].Text);

            PresentationStart.Click(editor.GetAnswerRowControl(0).Control);
            Assert.Equal(new[] { "Lyon" }, question.Answers.Select(a => a.Text).ToArray());

            editor.GetPointsCell(0).Text = "2";
            editor.GetPointsCell(0).Text = "";
            Assert.Equal(2d, question.Answers[0].Points);

            // With no question chosen, Enter in the question text is ignored.
            ((ListBox)((QuestionListControl)bank.QuestionList).Control).ClearSelected();
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor.QuestionTextCell.Control, new object[] { new KeyEventArgs(Keys.Enter) });
        }

        [Fact]
        public void EditorLoadingAnotherQuestionLeavesTheQuestionShownBeforeAsItIs()
        {
            // E1: setting the type box while a question loads must not retype the one shown before.
            AddQuestion("First");
            AddQuestion("Second");
            ListBox list = (ListBox)((QuestionListControl)bank.QuestionList).Control;
            list.ClearSelected();
            list.SetSelected(0, true);
            editor.QuestionTypeCombo.SelectedIndex = 1;
            QuestionDefType first = start.Store.Questions.Questions[0];
            first.Answers = new[] { new AnswerDefType { Text = "a" }, new AnswerDefType { Text = "b" }, new AnswerDefType { Text = "c" } };
            list.SelectedIndex = 1;
            Assert.Equal(3, first.Answers.Length);
        }

        [Fact]
        public void PackagedSessionIsSavedWithItsQuestionListAndOpenedAgain()
        {
            AddQuestion("Saved question");
            string package = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + AppEnvironment.SessionFileExtension);
            start.Files.Enqueue(package);
            Click("Save session package as...");
            Assert.False(start.Store.IsDirty());
            // E18, E19: the reader finds the entries under the names the writer gave them.
            MemoryStream questions = new MemoryStream();
            ZipArchiveWriter.Load(package, AppEnvironment.QuestionsEntryName, questions, null, false);
            Assert.True(questions.Length > 0);

            AddQuestion("Not saved");
            start.Files.Enqueue(package);
            Click("Open session package...");
            Assert.True(PresentationStart.WaitFor(() => bank.QuestionList.Nodes.Count == 1));
            Assert.Equal(new[] { "Saved question" }, Texts());

            // A file that is no package is refused with the program's message; the session stays.
            File.WriteAllText(package, "no archive");
            start.Files.Enqueue(package);
            Click("Open session package...");
            Assert.Single(start.Messages);
            Assert.Equal(new[] { "Saved question" }, Texts());
            File.Delete(package);
        }

        [Fact]
        public void QuestionListThatCannotBeReadIsLoggedAndOneOfANewerVersionRefusedWithAMessage()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<ORQuestionList><broken");
            start.Files.Enqueue(file);
            ((ClipboardMenu)bank.Menu.ContextMenu).Menu.Items[0].PerformClick();
            Assert.Empty(start.Messages);
            // E20: the reader's error code is read under one name, so a newer list is told apart.
            File.WriteAllText(file, "<ORQuestionList xmlns=\"http://www.responsesystem.example/response/questionlist\" QuestionListVersion=\"99\"><Questions /></ORQuestionList>");
            start.Files.Enqueue(file);
            ((ClipboardMenu)bank.Menu.ContextMenu).Menu.Items[0].PerformClick();
            Assert.Single(start.Messages);
            Assert.Empty(Texts());
            File.Delete(file);
        }

        private void Click(string menuItem)
        {
            foreach (ToolStripMenuItem top in start.MainForm.MainMenuStrip.Items)
                foreach (ToolStripItem item in top.DropDownItems)
                    if (item.Text == menuItem)
                        item.PerformClick();
        }
    }
}
