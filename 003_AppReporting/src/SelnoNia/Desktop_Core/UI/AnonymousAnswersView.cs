using System.Windows.Forms;
using App.Reporting;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// The plain WinForms dialog that asks whether a report exports the anonymous answers, as
    /// ResponseDialogPresenter uses it: leave them out (TotalLabel) or export them (ScoreLabel),
    /// Continue (SubmitButton) and Cancel (FooterButton). The dialog is its own Header.
    /// </summary>
    public class AnonymousAnswersView : WindowItem, IScoreView
    {
        private readonly RadioItem leaveOut, export;
        private readonly ButtonItem continueButton, cancel;

        public AnonymousAnswersView()
        {
            Text = "Anonymous answers";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(320, 120);
            RadioButton leaveOutOption = new RadioButton();
            leaveOutOption.Text = "Leave the anonymous answers out";
            leaveOutOption.SetBounds(10, 10, 300, 22);
            RadioButton exportOption = new RadioButton();
            exportOption.Text = "Export the anonymous answers";
            exportOption.SetBounds(10, 40, 300, 22);
            Controls.AddRange(new Control[] { leaveOutOption, exportOption });
            leaveOut = new RadioItem(leaveOutOption);
            export = new RadioItem(exportOption);
            continueButton = new ButtonItem(AddButton("Continue", 110, 82, 95));
            cancel = new ButtonItem(AddButton("Cancel", 215, 82, 95));
        }

        public IEditableItem Header { get { return this; } }
        public IActionItem ScoreLabel { get { return export; } }
        public IActionItem TotalLabel { get { return leaveOut; } }
        public INotifiable SubmitButton { get { return continueButton; } }
        public INotifiable FooterButton { get { return cancel; } }
    }
}
