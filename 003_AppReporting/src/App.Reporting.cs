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
    public interface IRefreshable { void Refresh(); }
    public interface IChannelManager : IConnectionSettings { event System.EventHandler Opening;  event System.EventHandler Opened; event System.EventHandler<ItemEventArgs> MessageReceived; event System.ComponentModel.CancelEventHandler Closing; IPreferenceItem GetChannel(string channelName); void AddChannel(IPreferenceItem channel); IPreferenceItem CreateChannel(string channelName); void RemoveChannel(IPreferenceItem channelToRemove); void SetRetryLimit(int retryLimit); void Start(); System.Collections.Generic.IList<IPreferenceItem> Channels { get; } System.Collections.Generic.IList<IPreferenceItem> ActiveChannels { get; } int IndexOfChannel(IPreferenceItem channel); void Close(); System.Collections.Generic.IList<int> ChannelIds { get; }  IEventSource CreateSession(); }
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
    public interface ISessionStatus
    {
        bool IsOnline();
        bool IsReady();
        bool IsSynced();
        bool TryUpdateSession(string sessionKey, SelnoNia.Application_Core.XML.Binding.ORSession session, string sessionPath);
    }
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
    public interface IMessageBus
    {
        event EventHandler<QuestionChangedEventArgs> Received;
        event EventHandler<QuestionChangedEventArgs> Sent;
    }
}
