using System;
using System.Collections.Generic;
using System.IO;

namespace App.Reporting
{
    /// <summary>
    /// Reads and replaces the respondent list of the current question-group session.
    /// </summary>
    public class RespondentListUpdater
    {
        static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(RespondentListUpdater));
        IQuestionGroup questionGroup;
        public void InitializeSession()
        {
            // Must run before SaveRespondentList or GetRespondentCount, which dereference
            // questionGroup without a null check.
            questionGroup = ServiceLocator.Create2<IQuestionGroup>();
        }
        public void SaveRespondentList(global::SelnoNia.Application_Core.XML.Binding.RespondentListType respondentList)
        {
            // A null list is rejected up front; clearing the list cannot be done through this
            // method.
            if (respondentList == null) throw new System.ArgumentNullException(StringResources.ReadString(137741));
            Log.Debug(StringResources.ReadString(137782));
            var session = questionGroup.Current;
            // The current session is assumed to be a ContextWrapper over ORSession; any other
            // implementation throws InvalidCastException here.
            var orSession = ((ContextWrapper<global::SelnoNia.Application_Core.XML.Binding.ORSession>)session).Value;
            var currentList = orSession.RespondentList;
            // When the stored list already matches the incoming one, this returns before the
            // session is marked modified or saved, so an unchanged list never triggers a write.
            if (RespondentIdentifiers.AreEqual(currentList, respondentList)) { Log.Debug(StringResources.ReadString(137821)); return; }
            ((ContextWrapper<global::SelnoNia.Application_Core.XML.Binding.ORSession>)session).Update(target => target.RespondentList = respondentList);
            session.MarkModified();
            session.Save();
            Log.Debug(StringResources.ReadString(138007));
        }
        public int GetRespondentCount()
        {
            var session = questionGroup.Current;
            var orSession = ((ContextWrapper<global::SelnoNia.Application_Core.XML.Binding.ORSession>)session).Value;
            var currentList = orSession.RespondentList;
            
            // Returns -1 when the session has no respondent list, so callers can tell "no list"
            // apart from an empty list that counts 0.
            int count = -1;
            if (currentList == null) return count;
            count = RespondentIdentifiers.GetRespondentCount(currentList);
            return count;
        }
    }
    /// <summary>
    /// Cache service that registers its SyncStore as the IActionRunner and reinitializes it on each
    /// refresh.
    /// </summary>
    public class ResponseSyncTask : CacheServiceBase
    {

        static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof( ResponseSyncTask ));
        SyncStore syncStore = new SyncStore();
        public void Register()
        {
            // The same SyncStore instance is registered and later initialized by Refresh, so
            // callers resolved from the locator see the refreshed state.
            ServiceLocator.Register<IActionRunner>( syncStore );
        }
        public void Refresh()
        {
            syncStore.Initialize();
        }
        /// <summary>
        /// Nothing is released on shutdown.
        /// </summary>
        public void Shutdown() { }
        public string Name
        {
            get
            {
                return StringResources.ReadString(138114);
            }
        }
    }
    public interface ISurveyClient : IDeviceClient, IDesktopContext
    {
        event EventHandler<ImportRequest> Connected;
        event EventHandler<LifecycleArgs> Disconnected;
        event EventHandler<DataEventArgs> DataReceived;
        event EventHandler<LifecycleArgs> ErrorOccurred;
        event EventHandler<System.EventArgs> Started;
        event EventHandler<ContextEventArgs> StatusChanged;
        event EventHandler<ContextEventArgs> Paused;
        event EventHandler<DeviceChangedEventArgs> Finished;
        event EventHandler<ConnectionStateEventArgs> Faulted;
        event EventHandler<System.EventArgs> Cancelled;
        event EventHandler<System.EventArgs> Closed;
        event EventHandler<ExitArgs> Loaded;
        event EventHandler<ExitArgs> Saved;
        bool IsConnected { get; }
        SessionContext CurrentState { get; }
        string ServerUrl { get; }
        string UserName { get; }
        FileFilter Settings2 { get; }
        bool IsBusy { get; }
    }
    public interface IReleasable { void Initialize(); void Release(); }
    public interface IRefreshable { void Refresh(); }
    public interface IChannelRange { void ApplyPair(ChannelPair channelPair); int MinChannel { get; } int MaxChannel { get; }  ChannelPair Pair { get; } }
    public interface IChannelManager : IConnectionSettings { event System.EventHandler Opening;  event System.EventHandler Opened; event System.EventHandler<ItemEventArgs> MessageReceived; event System.ComponentModel.CancelEventHandler Closing; IPreferenceItem GetChannel(string channelName); void AddChannel(IPreferenceItem channel); IPreferenceItem CreateChannel(string channelName); void RemoveChannel(IPreferenceItem channelToRemove); void SetRetryLimit(int retryLimit); void Start(); System.Collections.Generic.IList<IPreferenceItem> Channels { get; } System.Collections.Generic.IList<IPreferenceItem> ActiveChannels { get; } int IndexOfChannel(IPreferenceItem channel); void Close(); System.Collections.Generic.IList<int> ChannelIds { get; }  IEventSource CreateSession(); }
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
    public interface ISessionStatus
    {
        bool IsOnline();
        bool IsReady();
        bool IsSynced();
        bool TryUpdateSession(string sessionKey, SelnoNia.Application_Core.XML.Binding.ORSession session, string sessionPath);
    }
    public delegate void DeviceConnectionHandler(bool deviceConnected, ConnectionInfo2 responseLinkDeviceInfo);
    public delegate void ConfigurationHandler(bool configSuccess, ConnectionInfo2 responseLinkDeviceInfo, ChannelPair channelPair);
    public interface IDeviceLink
    {
        void SetAutoReconnect(bool enabled);
        IEditableItem Channel { get; }
        INotifiable Primary { get; }
        INotifiable Secondary { get; }
        IActionItem Input { get; }
        IActionItem Output { get; }
        IDeviceEventSource LinkStatus { get; }
        void Reconnect();
    }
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
    public interface IMessageBus
    {
        event EventHandler<QuestionChangedEventArgs> Received;
        event EventHandler<QuestionChangedEventArgs> Sent;
    }
}
