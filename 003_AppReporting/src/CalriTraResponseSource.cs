/*
 * Bridges a configuration sink to a set of services built over one channel. Attach creates a
 * ResponseProcessor, two response services, a FileHandler and a CacheHandler, then points the
 * sink's five handler slots at private methods that each forward to one of them; Disconnect clears
 * both. The sink is obtained only in Close, so Close must run before Attach or Disconnect. Every
 * handler and both attach/detach methods are Synchronized and share one lock on the instance. A
 * handler reached while no channel is attached logs a debug line and returns a failure value
 * instead of forwarding.
 */
#region

using System;
using System.Runtime.CompilerServices;
using log4net;

#endregion

namespace App.Reporting
{
    /// <summary>
    /// Routes the responses of the wireless base station to the response services.
    /// </summary>
    public class CalriTraResponseSource : IChannel
    {
        public const string ProviderName = "CalriTraResponseProvider";

        /// <summary>
        /// Set only by Close; Attach and Disconnect use it without a null check.
        /// </summary>
        private IConfigurationSink configurationSink;

        private ResponseProcessor responseProcessor;

        /// <summary>
        /// Non-null exactly between Attach and Disconnect; the handlers test it to tell whether the
        /// service fields below exist.
        /// </summary>
        private ISyncVisitor channel;

        private ResponseService responseService;

        private ResponseService2 submitService;

        private FileHandler fileHandler;

        private CacheHandler cacheHandler;

        public CalriTraResponseSource()
        {

        }

        /// <summary>
        /// Log4Net logging.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof (CalriTraResponseSource));

        public void Close()
        {
            configurationSink = ServiceLocator.Create2<IConfigurationSink>();
        }

        public void Flush()
        {
        }

        /// <summary>
        /// Connects the services to the channel and registers the handlers.
        /// </summary>
        /// <param name="channel">The channel.</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Attach(ISyncVisitor channel)
        {
            if (channel == null)
            {
                throw new ArgumentNullException(StringResources.ReadString(5162));
            }

            // Every service is built over the same channel, so a second Attach replaces all of
            // them together.
            this.channel = channel;
            responseProcessor = new ResponseProcessor(channel);
            responseService = new ResponseService(channel);
            submitService = new ResponseService2(channel);
            fileHandler = new FileHandler(channel);
            cacheHandler = new CacheHandler(channel);

            // Slot names do not match the handler types, e.g. ConnectionTimeout receives the
            // ResponseReceivedHandler for ProcessResponse; go by the delegate type when rewiring.
            configurationSink.ConnectionTimeout = new ResponseReceivedHandler(ProcessResponse);
            configurationSink.Handler = new ValueResponseHandler(ValidateResponse);
            configurationSink.ResponseHandler = new DeviceResponseHandler(SubmitResponses);
            configurationSink.Logger = new ResponseHandler(WriteResponse);
            configurationSink.DispatchHandler = new ResponseDispatchHandler(PollResponses);
        }

        /// <summary>
        /// Releases the channel, the services and the handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Disconnect()
        {
            // Clearing channel under the instance lock means any handler that runs afterwards
            // takes its channel == null branch rather than touching the nulled services.
            channel = null;
            responseProcessor = null;
            responseService = null;
            submitService = null;
            fileHandler = null;
            cacheHandler = null;

            // Removes the five delegates Attach installed; without this the sink would keep
            // calling into this instance.
            configurationSink.ConnectionTimeout = null;
            configurationSink.Handler = null;
            configurationSink.ResponseHandler = null;
            configurationSink.Logger = null;
            configurationSink.DispatchHandler = null;
        }

        /// <summary>
        /// Returns false rather than throwing when detached; otherwise the result is whatever
        /// TryProcess reports.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private bool ProcessResponse(string address, int index, int value, long timestamp, bool force, ref Action retryError)
        {
            if (channel == null)
            {
                Log.Debug(StringResources.ReadString(64767) + address + StringResources.ReadString(7344) + index);
                return false;
            }

            return responseProcessor.TryProcess(address, index, value, timestamp, force);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private SubmitResponse ValidateResponse(string address, int index, int value, long timestamp, ref Action retryError)
        {
            if (channel == null)
            {
                Log.Debug(StringResources.ReadString(64947) + address + StringResources.ReadString(65171));
                // A detached call yields a Failed SubmitResponse with a null payload;
                // SubmitResponses and WriteResponse follow the same pattern.
                return new SubmitResponse(SubmitStatus.Failed, null);
            }

            return responseService.Validate(address, index, value, timestamp);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private SubmitResponse SubmitResponses(string address, int[] values, int value, long timestamp, ref Action retryError)
        {
            if (channel == null)
            {
                Log.Debug(StringResources.ReadString(65250) + address + StringResources.ReadString(65171));
                return new SubmitResponse(SubmitStatus.Failed, null);
            }

            return submitService.SubmitResponse(address, values, value, timestamp);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private SubmitResponse WriteResponse(string address, string text, int value, long timestamp, ref Action retryError)
        {
            if (channel == null)
            {
                Log.Debug(StringResources.ReadString(65472) + address + StringResources.ReadString(65171));
                return new SubmitResponse(SubmitStatus.Failed, null);
            }

            return fileHandler.Write(address, text, value, timestamp);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private CommLink.ResponseBase PollResponses(string address, int value, long timestamp, ref Action retryError)
        {
            if (channel == null)
            {
                Log.Debug(StringResources.ReadString(65680) + address + StringResources.ReadString(65171));
                // This is the only handler whose detached result is null, so callers of the
                // DispatchHandler slot must accept a null response.
                return null;
            }

            return cacheHandler.GetPollInfo(address, value, timestamp);
        }

        public string Address => StringResources.ReadString(64720);
    }
}
