using System;
using App.Reporting;

namespace SelnoNia.Desktop_Core
{
    /// <summary>
    /// The application as ISurveyClient: ApplicationBase's events (the same 13, in the same order,
    /// under the names its callers use), its session context, its data and report folders, the
    /// session file filter and the caption of its messages. Its base in SurveyApplication.cs is
    /// ApplicationBase.
    /// </summary>
    public partial class SurveyApplication : ISurveyClient
    {
        event EventHandler<ImportRequest> ISurveyClient.Connected { add { ImportRequested += value; } remove { ImportRequested -= value; } }
        event EventHandler<LifecycleArgs> ISurveyClient.Disconnected { add { Starting += value; } remove { Starting -= value; } }
        event EventHandler<LifecycleArgs> ISurveyClient.ErrorOccurred { add { Started += value; } remove { Started -= value; } }
        event EventHandler<EventArgs> ISurveyClient.Started { add { Activated += value; } remove { Activated -= value; } }
        event EventHandler<ContextEventArgs> ISurveyClient.StatusChanged { add { ContextCreated += value; } remove { ContextCreated -= value; } }
        event EventHandler<ContextEventArgs> ISurveyClient.Paused { add { ContextClosed += value; } remove { ContextClosed -= value; } }
        event EventHandler<DeviceChangedEventArgs> ISurveyClient.Finished { add { DeviceChanged += value; } remove { DeviceChanged -= value; } }
        event EventHandler<ConnectionStateEventArgs> ISurveyClient.Faulted { add { ConnectionStateChanged += value; } remove { ConnectionStateChanged -= value; } }
        event EventHandler<EventArgs> ISurveyClient.Cancelled { add { Idle += value; } remove { Idle -= value; } }
        event EventHandler<EventArgs> ISurveyClient.Closed { add { SettingsChanged += value; } remove { SettingsChanged -= value; } }
        event EventHandler<ExitArgs> ISurveyClient.Loaded { add { Exiting += value; } remove { Exiting -= value; } }
        event EventHandler<ExitArgs> ISurveyClient.Saved { add { Exited += value; } remove { Exited -= value; } }

        /// <summary>
        /// The application object keeps no device connection of its own (the receiver's is
        /// IParticipantChannel.IsConnected).
        /// </summary>
        public bool IsConnected
        {
            get { return false; }
        }

        public SessionContext CurrentState
        {
            get { return Session; }
        }

        public string ServerUrl
        {
            get { return DataPath; }
        }

        public string UserName
        {
            get { return ReportPath; }
        }

        /// <summary>
        /// The session files.
        /// </summary>
        public FileFilter Settings2
        {
            get { return new FileFilter(UiStrings.Ixrito_Response_Sessions, new string[] { ResourcePaths.ExportFolder }); }
        }

        string IDeviceClient.Title { get { return ApplicationTitle; } }

        public string Caption
        {
            get { return ApplicationTitle; }
        }
    }
}
