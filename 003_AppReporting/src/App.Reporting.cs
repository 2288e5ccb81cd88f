using System;
using System.Collections.Generic;
using System.IO;

namespace App.Reporting
{
    public interface IReleasable { void Initialize(); void Release(); }
    public interface IChannelRange { void ApplyPair(ChannelPair channelPair); int MinChannel { get; } int MaxChannel { get; }  ChannelPair Pair { get; } }
    public class ResponseMessage
    {
        string deviceId; string freeText; bool isConfirmed; byte[] payload; string token;
        /// <summary>
        /// Every reference argument is required; the token must also be non-empty, while deviceId
        /// and freeText may be empty strings.
        /// </summary>
        public ResponseMessage(string deviceId, string freeText, bool isConfirmed, byte[] payload, string token) { if (deviceId == null) throw new System.ArgumentNullException(StringResources.ReadString(6925), StringResources.ReadString(3515)); if (freeText == null) throw new System.ArgumentNullException(StringResources.ReadString(108135), StringResources.ReadString(3515)); if (payload == null) throw new System.ArgumentNullException(StringResources.ReadString(138147), StringResources.ReadString(3515)); if (token == null) throw new System.ArgumentNullException(StringResources.ReadString(138186)); if (string.Empty.Equals(token)) throw new System.ArgumentException(StringResources.ReadString(138243)); this.deviceId = deviceId; this.freeText = freeText; this.isConfirmed = isConfirmed; this.payload = payload; this.token = token; }
        public string DeviceId { get { return deviceId; } }
        public string FreeText { get { return freeText; } }
        public bool IsConfirmed { get { return isConfirmed; } }
        /// <summary>
        /// The caller's array is stored and returned as is, so changes made to it afterwards are
        /// visible through this property.
        /// </summary>
        public byte[] Payload { get { return payload; } }
        public string Token { get { return token; } }
    }
    public enum SyncState { Idle = 0, Queued = 1, Sending = 2, Sent = 3, Failed = 4, Retrying = 5, Cancelled = 6, Completed = 7 }
    /// <summary>
    /// Accepts keypad answers per device and stores them through a ResponseGateway built from the
    /// same visitor as the base service.
    /// </summary>
    public class ResponseService2 : ResponseServiceBase
    {
        ResponseGateway gateway;
        public ResponseService2(ISyncVisitor syncVisitor) : base(syncVisitor) { gateway = new ResponseGateway(syncVisitor); }
        static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(ResponseService2));
        public SubmitResponse SubmitResponse(string deviceId, int[] values, int txAttempt, long timeOfReception)
        {
            // An empty device id is rejected as well as null, since the id keys both the
            // per-device execution and the stored response.
            if (string.IsNullOrEmpty(deviceId)) throw new System.ArgumentException(StringResources.ReadString(5171));
            // Values are joined only for the debug log; a null values array passes through here
            // and reaches the gateway unchecked.
            var joinedValues = string.Join(StringResources.ReadString(86565), values);
            Log.Debug(StringResources.ReadString(138338) + deviceId + StringResources.ReadString(138552) + joinedValues);
            // The actual store runs inside ExecuteForDevice so that the base class controls how
            // submissions for the same device are executed.
            SubmitResponse result = ExecuteForDevice(deviceId, delegate
            {
                SubmitResponse response = SubmitResponseCore(deviceId, values, txAttempt, timeOfReception);
                return response; });
            return result;
        }
        private SubmitResponse SubmitResponseCore(string deviceId, int[] values, int txAttempt, long timeOfReception)
        {
            // A disabled service and service mode 1 both answer Unavailable without touching the
            // gateway, so nothing is stored in either case.
            if (!ServiceState.IsEnabled) { SubmitResponse disabledResponse = CreateResponse(SubmitStatus.Unavailable); return disabledResponse; }
            if (ServiceState.Mode == 1) { SubmitResponse blockedResponse = CreateResponse(SubmitStatus.Unavailable); return blockedResponse; }
            // A response already held for this device and reception time is looked up first and
            // passed to StoreResponse along with the new values.
            var existing = gateway.FindResponse(deviceId, timeOfReception);
            var stored = gateway.StoreResponse(deviceId, values, timeOfReception, existing);
            // Any false result from the gateway is reported as Failed rather than Unavailable, so
            // callers can tell a rejected store from a closed service.
            var status = stored ? SubmitStatus.Success : SubmitStatus.Failed;
            SubmitResponse result = CreateResponse(status);
            return result; }
    }
    /// <summary>
    /// The ref Action lets a handler hand back work for the caller to run after the response has
    /// been produced.
    /// </summary>
    public delegate SubmitResponse ResponseHandler(string deviceId, string freeTextValue, int txAttempt, long timeOfReception, ref Action postResponseAction);
    public delegate SubmitResponse ValueResponseHandler(string deviceId, int value, int txAttempt, long timeOfReception, ref Action postResponseAction);
    public delegate void DeviceConnectionHandler(bool deviceConnected, ConnectionInfo2 responseLinkDeviceInfo);
    public delegate void ConfigurationHandler(bool configSuccess, ConnectionInfo2 responseLinkDeviceInfo, ChannelPair channelPair);
    public interface IStatusChecks
    {
        bool HasChannels();
        bool HasResponses();
        bool IsOpen();
        bool IsClosed();
        bool CanSend();
        bool CanReceive();
        bool IsAuthorized();
        bool IsSyncing();
        bool IsPaused();
        bool IsFinished();
        bool HasErrors();
        bool IsRetryable();
        bool CanCancel();
        bool IsDirty();
    }
    public interface IChannelRoute
    {
        void Reconnect();
        IEditableItem Channel { get; }
        IProgressTracker Source { get; }
        IProgressTracker Target { get; }
        IQuestionItem Mode { get; }
        INotifiable IsIncoming { get; }
        INotifiable IsOutgoing { get; }
    }
}
