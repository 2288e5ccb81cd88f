using System.Drawing;
using System.Windows.Forms;
using App.Reporting;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// The plain WinForms column header dialog as ColumnHeaderDialogPresenter uses it: a column is
    /// either named (Input, with the name in LinkStatus) or the voting weight column (Output); OK
    /// is Primary, Cancel Secondary. SetAutoReconnect offers the voting weight choice or not.
    /// </summary>
    public class ColumnHeaderView : WindowItem, IDeviceLink
    {
        private readonly ButtonItem ok, cancel;
        private readonly RadioItem named, weight;
        private readonly TextBoxItem name;

        public ColumnHeaderView()
        {
            Text = "Column";
            ClientSize = new Size(320, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            RadioButton namedButton = new RadioButton();
            namedButton.Text = "Column named";
            namedButton.SetBounds(10, 10, 110, 22);
            TextBox nameBox = new TextBox();
            nameBox.SetBounds(125, 10, 185, 22);
            RadioButton weightButton = new RadioButton();
            weightButton.Text = "Voting weight column";
            weightButton.SetBounds(10, 40, 200, 22);
            Controls.Add(namedButton);
            Controls.Add(nameBox);
            Controls.Add(weightButton);
            named = new RadioItem(namedButton);
            weight = new RadioItem(weightButton);
            name = new TextBoxItem(nameBox);
            ok = new ButtonItem(AddButton("OK", 150, 90, 75));
            cancel = new ButtonItem(AddButton("Cancel", 235, 90, 75));
        }

        public void SetAutoReconnect(bool enabled)
        {
            weight.IsEnabled = enabled;
        }

        public IEditableItem Channel { get { return this; } }
        public INotifiable Primary { get { return ok; } }
        public INotifiable Secondary { get { return cancel; } }
        public IActionItem Input { get { return named; } }
        public IActionItem Output { get { return weight; } }
        public IDeviceEventSource LinkStatus { get { return name; } }

        public void Reconnect()
        {
            name.Reconnect();
        }
    }
}
