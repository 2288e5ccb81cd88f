using System;

namespace App.Reporting
{
    /// <summary>
    /// Event data of an item's value change.
    /// </summary>
    public class ResponseChangedEventArgs : EventArgs
    {
    }
}
