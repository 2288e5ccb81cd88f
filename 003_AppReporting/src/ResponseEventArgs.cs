/*
 * Event data that pairs a response kind with the poll session it belongs to and a timer state, all
 * set once by the constructor and then exposed read-only.
 */
namespace App.Reporting
{
    using System;
    using SelnoNia.Application_Core.XML.Binding;
    
    public class ResponseEventArgs : EventArgs
    {
        public ResponseEventArgs(TimerState subsession, ResponseType response, IPollSession user)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }
            // subsession is stored as given, with no null check, unlike the response and user
            // arguments above.
            this.request = subsession;
            this.responseKind = response;
            this.context = user;
        }
        
        public TimerState Request { get { return request; } }
        public ResponseType ResponseKind { get { return responseKind; } }
        public IPollSession Context { get { return context; } }
        private TimerState request;
        private ResponseType responseKind;
        private IPollSession context;
    }
}
