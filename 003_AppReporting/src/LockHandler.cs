using System.Windows.Forms;

namespace App.Reporting
{
    /// <summary>
    /// Tells the user that the program is not activated.
    /// </summary>
    internal static class LockHandler
    {
        public static void PromptToLockSystem()
        {
            MessageBox.Show(UiStrings.Unregistered, UiStrings.Application_Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
