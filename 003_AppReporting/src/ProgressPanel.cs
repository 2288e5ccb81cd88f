/*
 * Builds a small control with a caption above a progress bar, clamping the requested value into 0
 * to maximum before setting it.
 */
using System.Windows.Forms;

namespace App.Reporting
{
    internal partial class ProgressPanel : UserControl
    {
        internal ProgressPanel()
        {
            InitializeComponent();
        }

        internal ProgressPanel(string text, int value, int maximum)
            : this()
        {
            // Keep the value within the range of the bar
            if (value > maximum)
            {
                value = maximum;
            }
            if (value < 0)
            {
                value = 0;
            }

            loadingLabel.Text = text;
            // Value is set last so the clamped value already fits the new range; for example,
            // value 12 with maximum 10 sets the bar to 10.
            loadingProgressBar.Minimum = 0;
            loadingProgressBar.Maximum = maximum;
            loadingProgressBar.Value = value;
        }
    }
}
