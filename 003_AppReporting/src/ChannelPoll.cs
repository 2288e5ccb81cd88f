using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using SelnoNia.Application_Core.XML.Binding;
using SelnoNia.Desktop_Core.Module.Response;

namespace App.Reporting
{
    /// <summary>
    /// The running poll that ChannelManager.Attach starts and hands to every response source. It
    /// keeps the latest response of each device; in a poll that is not anonymous each device is
    /// the session's respondent of that device (a device the list lacks is added to it). Its events
    /// are the handlers given to Attach: started (StatusChanged), ended (Paused), cancelled
    /// (Warning), and per response received (Accepted), updated (TimedOut) and rejected.
    /// </summary>
    public class ChannelPoll : ISyncVisitor
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ChannelPoll));

        private readonly object sync = new object();
        private readonly SessionConfig config;
        private readonly IInvoker invoker;
        private readonly Guid id = Guid.NewGuid();
        private readonly List<ResponseType> responses = new List<ResponseType>();
        private readonly Dictionary<string, DateTime> devices = new Dictionary<string, DateTime>();
        private readonly HashSet<string> published = new HashSet<string>();
        private PollState state = PollState.Created;
        private DateTime? startTime;
        private DateTime? endTime;
        private DateTime? sessionDate;

        public event EventHandler<ContextEventArgs> StatusChanged;
        public event EventHandler<ContextEventArgs> Warning;
        public event EventHandler<ContextEventArgs> Paused;
        public event EventHandler<ResponseEventArgs> Accepted;
        public event EventHandler<ResponseEventArgs> Rejected;
        public event EventHandler<ResponseEventArgs> TimedOut;

        /// <summary>
        /// The invoker runs the posted work (the main window's thread in the program).
        /// </summary>
        public ChannelPoll(SessionConfig config, IInvoker invoker)
        {
            if (config == null)
                throw new ArgumentNullException("config");
            if (invoker == null)
                throw new ArgumentNullException("invoker");
            this.config = config;
            this.invoker = invoker;
        }

        public void Start()
        {
            lock (sync)
            {
                if (state != PollState.Created)
                    throw new InvalidOperationException("invalid current polling state: " + state);
                startTime = DateTime.Now;
                state = PollState.Polling;
            }
            log.Debug("poll started");
            Raise(StatusChanged);
        }

        /// <summary>
        /// Ends the poll; later responses are rejected.
        /// </summary>
        public void Flush()
        {
            if (Stop())
                Raise(Paused);
        }

        /// <summary>
        /// Ends the poll as cancelled (a new poll replaced it).
        /// </summary>
        public void Cancel()
        {
            if (Stop())
                Raise(Warning);
        }

        private bool Stop()
        {
            lock (sync)
            {
                if (state == PollState.Stopped)
                    return false;
                state = PollState.Stopped;
                endTime = DateTime.Now;
            }
            log.Debug("poll ended");
            return true;
        }

        public SessionConfig Settings { get { return config; } }
        public SessionConfig Config { get { return config; } }
        public SessionConfig Simulation { get { return config; } }
        public Guid SessionId { get { return id; } }
        public PollState Poll { get { return state; } }
        public DateTime? StartTime { get { return startTime; } }
        public DateTime? EndTime { get { return endTime; } }
        public DateTime? PollStart { get { return startTime; } }
        public DateTime? PollEnd { get { return endTime; } }
        public bool IsCompleted { get { return state == PollState.Stopped; } }
        public bool IsClosed { get { return state != PollState.Polling; } }
        public DateTime? CurrentSessionDate { get { return sessionDate; } }

        public int Quantity
        {
            get { lock (sync) return responses.Count; }
        }

        public int RetryCount
        {
            get { return Quantity; }
        }

        public IList<ResponseType> Responses
        {
            get { lock (sync) return new List<ResponseType>(responses); }
        }

        public IList<RespondentType> Respondents
        {
            get
            {
                List<RespondentType> respondents = new List<RespondentType>();
                foreach (ResponseType response in Responses)
                {
                    RespondentType respondent = config.Session.GetRespondent(response.ID);
                    if (respondent != null)
                        respondents.Add(respondent);
                }
                return respondents;
            }
        }

        public void Post(Action action)
        {
            invoker.Schedule(action);
        }

        public void AsyncInvoke(Action action)
        {
            Post(action);
        }

        public void EnsureSessionStart(string deviceId)
        {
            lock (sync)
            {
                if (sessionDate == null)
                    sessionDate = DateTime.Now;
            }
        }

        public bool DeviceInSession(string deviceId)
        {
            lock (sync) return devices.ContainsKey(deviceId);
        }

        /// <summary>
        /// A device's sign of life without an answer: its last time moves on.
        /// </summary>
        public void AdvanceSession(string deviceId)
        {
            lock (sync) devices[deviceId] = DateTime.Now;
        }

        public bool LogResponse(ResponseType response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            lock (sync)
            {
                if (state == PollState.Polling)
                {
                    if (!config.IsAnonymous)
                    {
                        bool created;
                        RespondentType respondent = config.Session.TryGetRespondent(response.ID, out created);
                        response.RespondentID = respondent.ID;
                        response.RespondentIDSpecified = true;
                    }
                    int index = responses.FindIndex(r => r.ID == response.ID);
                    if (index < 0)
                        responses.Add(response);
                    else
                        responses[index] = response;
                    devices[response.ID] = DateTime.Now;
                    return true;
                }
            }
            log.Debug("poll closed, response rejected: " + response.ID);
            Raise(Rejected, response, TimerState.Stopped);
            return false;
        }

        public void PublishResponse(ResponseType response)
        {
            bool first;
            lock (sync) first = published.Add(response.ID);
            Raise(first ? Accepted : TimedOut, response, TimerState.Running);
        }

        public bool AddResponse(ResponseType response)
        {
            bool stored = LogResponse(response);
            if (stored)
                PublishResponse(response);
            return stored;
        }

        public ResponseType GetLatestResponse(string deviceId)
        {
            lock (sync) return responses.FirstOrDefault(r => r.ID == deviceId);
        }

        /// <summary>
        /// How often each answer was chosen (slot 0 for answer 1): every choice of each response,
        /// or with includeAll false only each response's first choice.
        /// </summary>
        public int[] GetSelectedIndexes(bool includeAll)
        {
            int[] counts = new int[Math.Max(config.AnswerCount, 0)];
            foreach (ResponseType response in Responses)
            {
                if (response.Part == null)
                    continue;
                foreach (ResponsePartType part in response.Part)
                {
                    if (part.IntValSpecified && part.IntVal >= 1 && part.IntVal <= counts.Length)
                        counts[part.IntVal - 1]++;
                    if (!includeAll)
                        break;
                }
            }
            return counts;
        }

        private void Raise(EventHandler<ContextEventArgs> handler)
        {
            if (handler != null)
                handler(this, new ContextEventArgs(this));
        }

        private void Raise(EventHandler<ResponseEventArgs> handler, ResponseType response, TimerState timer)
        {
            if (handler != null)
                handler(this, new ResponseEventArgs(timer, response, this));
        }
    }
}
