using System.Windows.Forms;

namespace App.Reporting
{
    /// <summary>
    /// The licence activation dialog: a serial code and a password, sent to the licence server
    /// when OK is pressed. The store it activates is m_LicenseService; Cancel is offered when
    /// m_ShowCancel is set.
    /// </summary>
    public class ActivationDialog : Form
    {
        internal ComStateStore m_LicenseService;
        internal bool m_ShowCancel = true;
        private readonly TextBox serialBox = new TextBox();
        private readonly TextBox passwordBox = new TextBox();
        private readonly Button cancelButton = new Button();

        public ActivationDialog(ComStateStore licenseService)
        {
            m_LicenseService = licenseService;
            Text = "Activation";
            ClientSize = new System.Drawing.Size(300, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            serialBox.SetBounds(10, 10, 280, 22);
            passwordBox.SetBounds(10, 40, 280, 22);
            passwordBox.UseSystemPasswordChar = true;
            Button okButton = new Button();
            okButton.Text = "OK";
            okButton.SetBounds(110, 75, 85, 26);
            okButton.Click += delegate
            {
                m_LicenseService.TryReadToken(SerialCode, Password);
                DialogResult = DialogResult.OK;
            };
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.SetBounds(205, 75, 85, 26);
            Controls.AddRange(new Control[] { serialBox, passwordBox, okButton, cancelButton });
            CancelButton = cancelButton;
            Load += delegate { cancelButton.Visible = m_ShowCancel; };
        }

        public string SerialCode
        {
            get { return serialBox.Text; }
            set { serialBox.Text = value; }
        }

        public string Password
        {
            get { return passwordBox.Text; }
            set { passwordBox.Text = value; }
        }

        public LinkDirection Direction { get; set; }
    }
}
