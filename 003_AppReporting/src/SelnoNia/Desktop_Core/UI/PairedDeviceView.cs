using System.Windows.Forms;
using App.Reporting;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// The plain remote pad window of PairedDeviceSync: the paired pad's id, Clear (the question
    /// button), Save (the footer button, which stores the pad) and Cancel (which closes without
    /// storing). Refresh builds the window anew, so each opening starts with fresh buttons.
    /// </summary>
    public class PairedDeviceView : IQuestionView
    {
        private ControlItem header;
        private LabelItem questionText;
        private ButtonItem questionButton, cancelButton, footerButton;

        public void Refresh()
        {
            Form form = new Form();
            form.Text = "Remote pad";
            form.ClientSize = new System.Drawing.Size(320, 110);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            Label caption = new Label();
            caption.Text = "Paired pad";
            caption.SetBounds(10, 13, 90, 20);
            Label device = new Label();
            device.SetBounds(105, 13, 200, 20);
            form.Controls.Add(caption);
            form.Controls.Add(device);
            header = new ControlItem(form);
            questionText = new LabelItem(device);
            questionButton = new ButtonItem(AddButton(form, "Clear", 10));
            footerButton = new ButtonItem(AddButton(form, "Save", 115));
            cancelButton = new ButtonItem(AddButton(form, "Cancel", 220));
        }

        public IEditableItem Header { get { return header; } }
        public INotifiable QuestionButton { get { return questionButton; } }
        public IQuestionItem QuestionText { get { return questionText; } }
        public INotifiable FooterButton { get { return footerButton; } }
        public INotifiable CancelButton { get { return cancelButton; } }

        private static Button AddButton(Form form, string text, int x)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(x, 60, 90, 26);
            form.Controls.Add(button);
            return button;
        }
    }
}
