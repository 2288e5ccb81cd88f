/*
 * Event data that hands one poll session to event handlers; the constructor rejects a null
 * session, so Context is never null.
 */
namespace App.Reporting
{
    using System;

    public class ContextEventArgs : EventArgs
    {
        public ContextEventArgs(IPollSession user)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }
            this.context = user;
        }
        
        public IPollSession Context { get { return context; } }
        private IPollSession context;
    }
}
