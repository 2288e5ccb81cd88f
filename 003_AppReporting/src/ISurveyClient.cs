using System;

namespace App.Reporting
{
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
}
