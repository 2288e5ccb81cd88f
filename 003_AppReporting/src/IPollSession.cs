using System;
using System.Collections.Generic;

namespace App.Reporting
{
    public interface IPollSession
    {
        event EventHandler<ContextEventArgs> StatusChanged;
        event EventHandler<ContextEventArgs> Warning;
        event EventHandler<ContextEventArgs> Paused;
        event EventHandler<ResponseEventArgs> Accepted;
        event EventHandler<ResponseEventArgs> Rejected;
        event EventHandler<ResponseEventArgs> TimedOut;
        Guid SessionId { get; }
        int RetryCount { get; }
        SelnoNia.Desktop_Core.Module.Response.PollState Poll { get; }
        Nullable<DateTime> StartTime { get; }
        Nullable<DateTime> EndTime { get; }
        bool IsCompleted { get; }
        void Flush();
        IList<SelnoNia.Application_Core.XML.Binding.ResponseType> Responses { get; }
        int[] GetSelectedIndexes(bool includeAll);
    }
}
