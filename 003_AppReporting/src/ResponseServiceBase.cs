using System;
using System.Collections.Generic;

namespace App.Reporting
{
    /// <summary>
    /// Base of the services that take a keypad's answer into the running poll (ResponseService for
    /// one value, ResponseService2 for several): the poll's state as they check it, the answers they
    /// give, and one submit of a device at a time.
    /// </summary>
    public abstract class ResponseServiceBase
    {
        private readonly ISyncVisitor syncVisitor;
        private readonly ServiceState serviceState;
        private readonly Dictionary<string, object> devices = new Dictionary<string, object>();

        protected ResponseServiceBase(ISyncVisitor syncVisitor)
        {
            if (syncVisitor == null)
                throw new ArgumentNullException("syncVisitor");
            this.syncVisitor = syncVisitor;
            serviceState = new ServiceState(syncVisitor);
        }

        protected ServiceState ServiceState
        {
            get { return serviceState; }
        }

        /// <summary>
        /// Runs the submit while no other submit of the same device runs.
        /// </summary>
        protected SubmitResponse ExecuteForDevice(string deviceId, Func<SubmitResponse> submit)
        {
            object device;
            lock (devices)
            {
                if (!devices.TryGetValue(deviceId, out device))
                {
                    device = new object();
                    devices[deviceId] = device;
                }
            }
            lock (device)
            {
                return submit();
            }
        }

        /// <summary>
        /// An accepted answer carries the answer settings that the reply to the keypad needs (a
        /// ScaleAnswer); the other answers carry none.
        /// </summary>
        protected SubmitResponse CreateResponse(SubmitStatus status)
        {
            return new SubmitResponse(status, status == SubmitStatus.Accepted ? CacheHandler.AnswerSettings(syncVisitor.Settings) : null);
        }
    }

    /// <summary>
    /// The running poll as the response services check it: answers are taken while it runs
    /// (IsEnabled); SessionCount and Mode are one value, the number of answers one device gives to
    /// the question (-1: no limit). ResponseService ignores a single value when more are asked for,
    /// ResponseService2 refuses several values when one is asked for.
    /// </summary>
    public class ServiceState
    {
        private readonly ISyncVisitor syncVisitor;

        public ServiceState(ISyncVisitor syncVisitor)
        {
            this.syncVisitor = syncVisitor;
        }

        public bool IsEnabled
        {
            get { return !syncVisitor.IsClosed; }
        }

        public int SessionCount
        {
            get { return syncVisitor.Settings.LiveFrequency; }
        }

        public int Mode
        {
            get { return SessionCount; }
        }
    }
}
