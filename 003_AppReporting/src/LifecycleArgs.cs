using System;

namespace App.Reporting
{
    /// <summary>
    /// Event data of the application's start and session life-cycle topics.
    /// </summary>
    public class LifecycleArgs : EventArgs
    {
    }
}
