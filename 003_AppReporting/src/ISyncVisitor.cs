using System;
using System.Collections.Generic;
using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
    /// <summary>
    /// The running poll as the response sources and the poll's callers see it (ISession.Attach
    /// hands it out; ChannelPoll is the one implementation). The callers name some members in two
    /// or three ways; each name is here and reads the same value.
    /// </summary>
    public interface ISyncVisitor : IPollSession
    {
        /// <summary>
        /// The settings the poll was started with; Settings, Config and Simulation are one value.
        /// </summary>
        SessionConfig Settings { get; }
        SessionConfig Config { get; }
        SessionConfig Simulation { get; }

        /// <summary>
        /// Start and end of the poll (the same values as StartTime and EndTime).
        /// </summary>
        DateTime? PollStart { get; }
        DateTime? PollEnd { get; }

        /// <summary>
        /// The number of responses held (one per device).
        /// </summary>
        int Quantity { get; }

        /// <summary>
        /// The session's respondents whose devices answered.
        /// </summary>
        IList<RespondentType> Respondents { get; }

        bool IsClosed { get; }

        /// <summary>
        /// Runs the action later on the poll's own thread (the main window's); Post and
        /// AsyncInvoke are one member.
        /// </summary>
        void Post(Action action);
        void AsyncInvoke(Action action);

        /// <summary>
        /// The date that response times are counted from; set by the first EnsureSessionStart.
        /// </summary>
        DateTime? CurrentSessionDate { get; }
        void EnsureSessionStart(string deviceId);
        bool DeviceInSession(string deviceId);
        void AdvanceSession(string deviceId);

        /// <summary>
        /// Stores the response as its device's latest; false (and Rejected) when the poll is no
        /// longer running.
        /// </summary>
        bool LogResponse(ResponseType response);

        /// <summary>
        /// Tells the poll's handlers of a stored response: received for a device's first one,
        /// updated for a later one.
        /// </summary>
        void PublishResponse(ResponseType response);

        /// <summary>
        /// LogResponse, then PublishResponse when it was stored.
        /// </summary>
        bool AddResponse(ResponseType response);

        /// <summary>
        /// The response held for the device, or null.
        /// </summary>
        ResponseType GetLatestResponse(string deviceId);
    }
}
