using System.Windows.Forms;
using App.Reporting;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// The plain WinForms terms page: the address of the terms, an agreement box, Accept and
    /// Close. Open builds the page afresh and shows it beside the window that asked for it; going
    /// back to the last page closes it.
    /// </summary>
    public class TermsView : IDeviceSettings, IPageNavigator
    {
        private Form form;
        private Label address;
        private CheckField agree;
        private CommandButton accept, close;

        public void Open()
        {
            form = new Form();
            form.Text = "Terms";
            form.ClientSize = new System.Drawing.Size(360, 130);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            address = new Label();
            address.SetBounds(10, 10, 340, 40);
            CheckBox agreeBox = new CheckBox();
            agreeBox.Text = "I agree";
            agreeBox.SetBounds(10, 55, 340, 22);
            Button acceptButton = new Button();
            acceptButton.Text = "Accept";
            acceptButton.SetBounds(150, 90, 95, 26);
            Button closeButton = new Button();
            closeButton.Text = "Close";
            closeButton.SetBounds(255, 90, 95, 26);
            form.Controls.AddRange(new Control[] { address, agreeBox, acceptButton, closeButton });
            agree = new CheckField(agreeBox);
            accept = new CommandButton(acceptButton);
            close = new CommandButton(closeButton);
            form.Show();
        }

        public void SetName(string termsAddress)
        {
            address.Text = termsAddress;
        }

        public IClickable Brightness { get { return accept; } }
        public ICheckable Panel { get { return agree; } }
        public IClickable Volume { get { return close; } }
        public IPageNavigator View { get { return this; } }

        public void BackToLastPage()
        {
            form.Close();
        }
    }
}
