using System;

namespace App.Reporting
{
    /// <summary>
    /// Event data of the application's start and session life-cycle topics: the session concerned.
    /// </summary>
    public class LifecycleArgs : EventArgs
    {
        public LifecycleArgs()
        {
        }

        public LifecycleArgs(Analysis.SessionBase session)
        {
            Session = session;
        }

        public Analysis.SessionBase Session { get; private set; }
    }
}
