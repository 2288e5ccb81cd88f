using System.Drawing;
using System.Windows.Forms;
using App.Reporting;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// The plain WinForms merge window as SessionMergeController uses it: Add session...
    /// (PrimaryButton), Merge... (SecondaryButton), the merge mode by participant (LeftPanel) or by
    /// question (RightPanel), a help text (Content; FooterButton shows the one on merging by
    /// participant) and one line per chosen session (GetSelectedItem adds one: its file, a
    /// "primary" choice and a Remove button).
    /// </summary>
    public class MergeView : WindowItem, IPageLayout
    {
        private readonly FlowLayoutPanel sessions = new FlowLayoutPanel();
        private readonly CaptionItem content;
        private readonly ButtonItem add, merge, help;
        private readonly RadioItem byParticipant, byQuestion;

        public MergeView()
        {
            Text = "Merge sessions";
            ClientSize = new Size(520, 360);
            StartPosition = FormStartPosition.CenterScreen;
            Label help = new Label();
            help.SetBounds(10, 10, 500, 40);
            Controls.Add(help);
            content = new CaptionItem(help);
            RadioButton participant = new RadioButton();
            participant.Text = "By participant";
            participant.SetBounds(10, 55, 150, 22);
            RadioButton question = new RadioButton();
            question.Text = "By question";
            question.SetBounds(170, 55, 150, 22);
            Controls.Add(participant);
            Controls.Add(question);
            byParticipant = new RadioItem(participant);
            byQuestion = new RadioItem(question);
            sessions.SetBounds(10, 85, 500, 225);
            sessions.FlowDirection = FlowDirection.TopDown;
            sessions.WrapContents = false;
            sessions.AutoScroll = true;
            sessions.BorderStyle = BorderStyle.FixedSingle;
            Controls.Add(sessions);
            add = new ButtonItem(AddButton("Add session...", 10, 320, 110));
            this.help = new ButtonItem(AddButton("About merging", 125, 320, 110));
            merge = new ButtonItem(AddButton("Merge...", 400, 320, 110));
        }

        public void Refresh()
        {
            Reset();
            merge.IsEnabled = false;
        }

        public IEditableItem Header { get { return this; } }
        public INotifiable PrimaryButton { get { return add; } }
        public INotifiable SecondaryButton { get { return merge; } }
        public INotifiable FooterButton { get { return help; } }
        public IActionItem LeftPanel { get { return byParticipant; } }
        public IActionItem RightPanel { get { return byQuestion; } }
        public IQuestionItem Content { get { return content; } }

        public override void ShowInstructions()
        {
            content.Text = "Add the session files to merge; the primary one takes the others' questions and participants. Merge writes the result to a new session file.";
            Show();
        }

        public override void ShowCreateParticipant()
        {
            content.Text = "By participant: the sessions were answered by the same participants (by ID), their questions are joined. By question: the same questions were asked of other participants.";
            Show();
        }

        public IItemProvider GetSelectedItem()
        {
            SessionLine line = new SessionLine();
            sessions.Controls.Add(line.Row);
            return line;
        }

        public void SetSelectedItem(IItemProvider item)
        {
            sessions.Controls.Add(((SessionLine)item).Row);
        }

        public void Reset()
        {
            sessions.Controls.Clear();
        }

        /// <summary>
        /// One chosen session: its file (Parent: Name shown, Address the path), whether it is the
        /// primary one (Children) and its Remove button (Item).
        /// </summary>
        private class SessionLine : IItemProvider
        {
            public readonly Panel Row = new Panel();
            private readonly CaptionItem file;
            private readonly ButtonItem remove;
            private readonly RadioItem primary;

            public SessionLine()
            {
                Row.Size = new Size(470, 30);
                RadioButton primaryButton = new RadioButton();
                primaryButton.Text = "Primary";
                primaryButton.SetBounds(0, 4, 75, 22);
                Label name = new Label();
                name.SetBounds(80, 6, 300, 20);
                Button removeButton = new Button();
                removeButton.Text = "Remove";
                removeButton.SetBounds(385, 2, 80, 26);
                Row.Controls.Add(primaryButton);
                Row.Controls.Add(name);
                Row.Controls.Add(removeButton);
                primary = new RadioItem(primaryButton);
                file = new CaptionItem(name);
                remove = new ButtonItem(removeButton);
            }

            public IQuestionItem Parent { get { return file; } }
            public INotifiable Item { get { return remove; } }
            public IActionItem Children { get { return primary; } }
        }
    }
}
