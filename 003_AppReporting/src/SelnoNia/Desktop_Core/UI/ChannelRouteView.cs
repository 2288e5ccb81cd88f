using System.Windows.Forms;
using App.Reporting;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// The plain radio channel window of ChannelManager2: the transmit and receive channel lists,
    /// the channel code of the chosen pair, and Apply (sends and saves the pair) and Refresh.
    /// Reconnect builds the window anew, so each opening starts with fresh controls.
    /// </summary>
    public class ChannelRouteView : IChannelRoute
    {
        private Form form;
        private ControlItem channel;
        private ListItem source, target;
        private LabelItem mode;
        private ButtonItem apply, refresh;

        public void Reconnect()
        {
            form = new Form();
            form.Text = "Radio channels";
            form.ClientSize = new System.Drawing.Size(300, 150);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            channel = new ControlItem(form);
            source = new ListItem(Place(new ComboBox(), "Transmit", 10));
            target = new ListItem(Place(new ComboBox(), "Receive", 40));
            mode = new LabelItem(Place(new Label(), "Channel code", 70));
            apply = new ButtonItem(AddButton("Apply", 10, 110));
            refresh = new ButtonItem(AddButton("Refresh", 150, 110));
        }

        public IEditableItem Channel { get { return channel; } }
        public IProgressTracker Source { get { return source; } }
        public IProgressTracker Target { get { return target; } }
        public IQuestionItem Mode { get { return mode; } }
        public INotifiable IsIncoming { get { return apply; } }
        public INotifiable IsOutgoing { get { return refresh; } }

        private T Place<T>(T control, string label, int y) where T : Control
        {
            Label caption = new Label();
            caption.Text = label;
            caption.SetBounds(10, y + 3, 90, 20);
            control.SetBounds(105, y, 180, 22);
            form.Controls.Add(caption);
            form.Controls.Add(control);
            return control;
        }

        private Button AddButton(string text, int x, int y)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(x, y, 130, 26);
            form.Controls.Add(button);
            return button;
        }
    }
}
