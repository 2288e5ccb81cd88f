using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Analysis;
using SelnoNia.Application_Core.XML.Binding;
using log4net;

namespace App.Reporting
{
    public class SimulatedResponseProvider : IChannel
    {
        public const string ProviderName = "SimulatedResponseProvider";

        public const int MaxResponses = 100;

        private ISyncVisitor context;

        private static readonly ILog _log = LogManager.GetLogger(typeof(SimulatedResponseProvider));

        private Random rand = new Random();

        public SimulatedResponseProvider()
        {

        }

        public void Close()
        {
        }

        public void Flush()
        {
        }

        /// <summary>
        /// Initialize the simulation
        /// </summary>
        /// <param name="sessionContext"></param>
        public void Attach(ISyncVisitor sessionContext)
        {
            if (sessionContext == null)
            {
                throw new ArgumentNullException("sessionContext");
            }

            this.context = sessionContext;

            // Simulation updates
            Thread updaterThread = new Thread(UpdateLoop);
            updaterThread.IsBackground = true;

            updaterThread.Start();

            // Debug logging
            _log.Debug("Simulation updater started");
        }

        /// <summary>
        /// Shutdown the simulation
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Disconnect()
        {
            // Remove reference to data warehouse
            context = null;
        }

        /// <summary>
        /// Inserts up to MaxResponses responses, one every 50 milliseconds.
        /// </summary>
        private void UpdateLoop()
        {
            // These are captured under the lock so the loop below keeps working from this snapshot
            // even if Disconnect clears context meanwhile.
            SessionConfig c = null;
            SessionBase session = null;
            RespondentListType rl = null;
            int max = 0;

            // First, acquire as many locks as necessary
            lock (this)
            {
                if (context == null)
                {
                    _log.Error("context null while trying run simulation");
                    return;
                }

                c = context.Simulation;
                // InitialRows is capped at MaxResponses, so a value of 250 still yields only 100
                // inserted responses, about five seconds at 50 ms each.
                max = c.InitialRows;
                if (max > MaxResponses)
                {
                    max = MaxResponses;
                }

                session = c.Session;
                // Assumes the session is a ContextWrapper of ORSession; any other session type
                // makes this cast throw on the background thread.
                rl = ((ContextWrapper<ORSession>)session).Value.RespondentList;
            }

            // Counter shared across calls by ref so fallback group names keep increasing; it is
            // bumped before use, so the first fallback is DefaultGroup2.
            int ans = 1;
            int i;
            for (i = 0; i < max; i++)
            {
                // Paces insertion at one response per 50 ms; the sleep happens before each insert,
                // including the first.
                Thread.Sleep(50);

                // Insert the next response into the warehouse
                bool run = CreateOneResponse(i, ref ans, c, session, rl);

                // Exit function if warehouse is not in scope
                if (!run)
                {
                    _log.Debug("simulation aborted (2)");
                    return;
                }
            }

            _log.Debug("simulation complete");
        }

        // Actual simulation logic:
        [MethodImpl(MethodImplOptions.Synchronized)]
        private bool CreateOneResponse(int i, ref int ans, SessionConfig c, 
                                       SessionBase session, RespondentListType rl)
        {
            // Runs synchronized with Disconnect, so once context is cleared no further response is
            // scheduled and the loop ends.
            if (context == null)
            {
                _log.Debug("warehouse removed; exiting simulation");
                return false;
            }

            // Get the group based on the order given initially
            string group = null;
            // Respondents are used in list order by index; past the end of the list, or when
            // anonymous, a generated group name is used instead.
            if (!c.IsAnonymous && i < rl.Respondents.Length)
            {
                var resp = rl.Respondents[i];
                var groups = RespondentListHelper.GetDeviceValues(resp);
                group = groups.FirstOrDefault();
                
                // Debug code to let us know if the group is missing
                if (group == null)
                {
                    _log.Debug("Group is null for respondent ID=" + resp.ID + StringResources.ReadString(35370));
                }
            }

            // Backup in case the above group is not present
            if (group == null)
            {
                // Counts upward until a generated name has no mapped respondent in the session;
                // for anonymous sessions the first generated name is taken without checking.
                for (; ; )
                {
                    ans = ans + 1;
                    group = string.Format("DefaultGroup{0}", ans);

                    // Return the group if we don't need to match it
                    if (c.IsAnonymous)
                    {
                        break;
                    }

                    // Break if the group was not found
                    object userId = session.GetRespondent(group);
                    if (userId == null)
                    {
                        break;
                    }

                    // Try the next user if the group was found (repeat this loop)
                }
            }

            // The actual insertion is queued through the context; by the time it runs the session
            // may be closed, which is rechecked inside.
            context.AsyncInvoke(delegate()
            {
                lock (this)
                {
                    if (context == null || context.IsClosed)
                    {
                        _log.Debug(StringResources.ReadString(139432));
                        return;
                    }

                    if (c.UseFreqModel)
                    {
                        RefreshSimulationFrequencyBased(group);
                    }
                    else
                    {
                        RefreshSimulationFreetext(group);
                    }
                }
            });

            return true;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void RefreshSimulationFrequencyBased(string group)
        {
            List<int> respsSeen = new List<int>();
            SessionConfig s = context.Simulation;

            // A LiveFrequency of -1 is accepted only for freetext-only simulations, where 10
            // answers are then added.
            if (s.LiveFrequency == -1 && !s.IsFreetextOnly)
            {
                throw new Exception("frequency must not be -1 and for free text");
            }

            int freq;
            if (s.LiveFrequency == -1)
            {
                freq = 10;
            }
            else
            {
                freq = s.LiveFrequency;
            }

            // Outside freetext-only mode answers are drawn without repeats, so a device gives at
            // most AnswerCount of them.
            if (!s.IsFreetextOnly && freq > s.AnswerCount)
            {
                freq = s.AnswerCount;
            }

            // Add multiple responses
            for (int resp = 1; resp <= freq; resp++)
            {
                // Get a new random response
                int rid;
                // Outside freetext-only mode answers are drawn without repeats.
                do
                {
                    rid = rand.Next(1, s.AnswerCount + 1);
                }
                while (!s.IsFreetextOnly && respsSeen.Contains(rid));

                // Debug statements
                _log.Debug("adding freq resp ID=rid " + rid + " [of " + s.AnswerCount);
                _log.Debug("adding response to question group=" + group + " quesAns=" + rid + " nth=" + resp);

                // Get the current timestamp, so multiple responses have the same time
                long timestamp = DateTime.Now.Ticks;

                // Add a response to the existing session
                ResponseType ad = null;

                // The first answer creates a new response
                if (resp == 1)
                {
                    // The first answer starts a new response; later answers are appended to the
                    // latest response of the same group, which must already exist.
                    ad = ResponseHelper.CreateResponse(group, timestamp);
                }

                // Each multiple answer shares the same response tag
                else
                {
                    // Download the alredy existing response
                    ad = context.GetLatestResponse(group);

                    if (ad == null)
                    {
                        throw new Exception("no latest response? resp=" + resp);
                    }
                }

                // Create the response on the stack
                ResponsePartType dt = ResponseHelper.CreateIntPart(rid, timestamp);

                // Add the response to the tag we've got
                ResponseHelper.AddPart(dt, ad);

                // Merge the response with the client changes
                ad.Time = dt.Time;

                // Add the answer to the client
                context.AddResponse(ad);

                respsSeen.Add(rid);
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void RefreshSimulationFreetext(string group)
        {
            // The freetext answer ends with a random letter
            string text = UiStrings.Free_Text + StringResources.ReadString(36105) + GetRandomLetter();
            _log.Debug(StringResources.ReadString(36108) + group + " quesAns=" + text);

            // Get the current timestamp, so the response and its part have the same time
            long timestamp = DateTime.Now.Ticks;

            // Add a new response
            ResponseType ad = ResponseHelper.CreateResponse(group, timestamp);

            // Create the response on the stack
            ResponsePartType dt = ResponseHelper.CreateStringPart(text, timestamp);

            // Add the response to the tag we've got
            ResponseHelper.AddPart(dt, ad);

            // Add the response to the context
            context.AddResponse(ad);
        }

        /// <summary>
        /// Returns an uppercase letter A through Z; Next's upper bound is exclusive, so 26 is never
        /// drawn.
        /// </summary>
        private char GetRandomLetter()
        {
            int index = rand.Next(0, 26);
            char letter = (char)('A' + index);
            return letter;
        }

        public string Address
        {
            get { return StringResources.ReadString(36187); }
        }
    } // class
}
