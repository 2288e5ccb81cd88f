using System;

namespace App.Reporting
{
    /// <summary>
    /// Event data of the application's exit topics.
    /// </summary>
    public class ExitArgs : EventArgs
    {
    }
}
