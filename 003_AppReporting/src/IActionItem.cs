using System;

namespace App.Reporting
{
    /// <summary>
    /// An item that raises Activated and can be switched on or off through IsEnabled3.
    /// </summary>
    public interface IActionItem : IConnectionSettings
    {
        bool IsEnabled3 { get; set; }
        event EventHandler Activated;
        /// <summary>
        /// Whether the item is chosen; Changed is raised when that flips.
        /// </summary>
        bool IsEnabled2 { get; set; }
        event EventHandler Changed;
        /// <summary>
        /// Whether the item is ticked; CheckedChanged is raised when that flips.
        /// </summary>
        bool Checked { get; set; }
        event EventHandler CheckedChanged;
    }
}
