using System;
using System.Windows.Forms;
using App.Reporting;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// The plain WinForms dialog that asks whether a report exports the anonymous answers, as
    /// ResponseDialogPresenter uses it: leave them out (TotalLabel) or export them (ScoreLabel),
    /// Continue (SubmitButton) and Cancel (FooterButton). The dialog is its own Header: showing it
    /// for an owner waits until it is closed.
    /// </summary>
    public class AnonymousAnswersView : Form, IScoreView, IEditableItem
    {
        private readonly ReportOption leaveOut, export;
        private readonly ReportButton continueButton, cancel;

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
            Button continueControl = new Button();
            continueControl.Text = "Continue";
            continueControl.SetBounds(110, 82, 95, 26);
            Button cancelControl = new Button();
            cancelControl.Text = "Cancel";
            cancelControl.SetBounds(215, 82, 95, 26);
            Controls.AddRange(new Control[] { leaveOutOption, exportOption, continueControl, cancelControl });
            leaveOut = new ReportOption(leaveOutOption);
            export = new ReportOption(exportOption);
            continueButton = new ReportButton(continueControl);
            cancel = new ReportButton(cancelControl);
        }

        public IEditableItem Header { get { return this; } }
        public IActionItem ScoreLabel { get { return export; } }
        public IActionItem TotalLabel { get { return leaveOut; } }
        public INotifiable SubmitButton { get { return continueButton; } }
        public INotifiable FooterButton { get { return cancel; } }

        // The dialog as the Header item.
        public bool IsEnabled { get { return Enabled; } set { Enabled = value; } }
        public bool CanConnect() { return Visible; }
        public bool AutoConnect { get { return Visible; } set { Visible = value; } }
        public string Address { get { return Text; } set { Text = value; } }
        public string Path { get; set; }
        public event EventHandler<ResponseChangedEventArgs> ValueChanged;
        event EventHandler IEditableItem.Clicked { add { Click += value; } remove { Click -= value; } }
        event EventHandler IEditableItem.Focused { add { GotFocus += value; } remove { GotFocus -= value; } }
        event EventHandler IEditableItem.Blurred { add { LostFocus += value; } remove { LostFocus -= value; } }
        void IEditableItem.Show(DeviceRequest request) { ShowDialog(); }
        void IEditableItem.Hide(DeviceRequest request) { Hide(); }
        void IEditableItem.Enable() { Enabled = true; }
        void IEditableItem.Disable() { Enabled = false; }
        bool IEditableItem.IsFocusable { get { return CanFocus; } }
        DeviceRequest IEditableItem.Parent { get { return null; } }
    }
}
